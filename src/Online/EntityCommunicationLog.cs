/*
 * Holds one communication log row and its error rows in a single data set, linked by the
 * LogToErrors relation on LogID. A typical flow is NewLog, then FillFromResponse or InsertError to
 * add child error rows, then SaveEntity. SaveEntity persists through the data manager and reloads
 * by LogID. NewEntity and LoadEntity both clear the set first, so an instance holds at most one
 * log at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Online
{
    public class EntityCommunicationLog : EntityDataSet
    {
        #region Private Members
        
        CommunicationLogTable _tblLog = new CommunicationLogTable();
        CommunicationLogErrorsTable _tblErrors = new CommunicationLogErrorsTable();
        DataManagerCommunicationLog _dm = new DataManagerCommunicationLog();
                
        #endregion

        #region Constructor

        public EntityCommunicationLog() : base()
        {
            Tables.Add(_tblLog);
            Tables.Add(_tblErrors);

            // Links each error row to its log row by LogID; InsertError creates error rows as
            // children of the log's entity row.
            Relations.Add("LogToErrors", _tblLog.colLogID, _tblErrors.colLogID);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Table Log
        /// </summary>
        public CommunicationLogTable TableLog { get { return _tblLog; } }
        /// <summary>
        /// Table Errors
        /// </summary>
        public CommunicationLogErrorsTable TableErrors { get { return _tblErrors; } }        
       
        #endregion

        #region Public Members

        /// <summary>
        /// Creates new entity
        /// </summary>
        public override void NewEntity()
        {
            this.Clear();
            _tblLog.NewLog();
        }
        /// <summary>
        /// NewEntity clears the set and adds a log row stamped with the current time. That time is
        /// then overwritten with the given time, normalized for OleDb, and the address, user, type
        /// and status are set.
        /// </summary>
        public void NewLog(DateTime time, string address, string commType, string userName, ServiceStatus status)
        {
            this.NewEntity();
            _tblLog.colLogDate.Value = DataUtility.NormalizeForOleDb(time);
            _tblLog.colAddress.Value = address;
            _tblLog.colUserName.Value = userName;
            _tblLog.colCommunicationType.Value = commType;
            _tblLog.colLogState.Value = status;
        }
        /// <summary>
        /// Inserts new Error
        /// </summary>
        /// <param name="message"></param>
        public DataRow InsertError(string message)
        {
            // Call after NewLog or NewEntity, which create the log row that becomes the parent.
            // The row is added to the table before its message is set.
            DataRow row = _tblErrors.NewChildRow(_tblLog.EntityRow, null);

            _tblErrors.Rows.Add(row);

            row[_tblErrors.colMessage] = message;

            return row;
        }
        /// <summary>
        /// Status is stored as its int value and the exception string as the state description.
        /// Each response error adds one more error row, after any rows already present.
        /// </summary>
        public void FillFromResponse(ServiceResponse response)
        {
            _tblLog.colLogState.Value = (int)response.StatusInfo.Status;
            _tblLog.colStateDescription.Value = response.StatusInfo.ExceptionString;

            foreach (string error in response.Errors)
            {
                this.InsertError(error);
            }
        }
        /// <summary>
        /// Deep copy of entity, not implemented
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Loads entity from datasource
        /// </summary>
        /// <param name="id">id of record</param>
        public override void LoadEntity(int id)
        {
            // Clearing first keeps rows of a previously held log from mixing with the loaded one.
            this.Clear();
            _dm.LoadCommunicationLog(this, id);
        }
        /// <summary>
        /// Saves entity to datasource
        /// </summary>
        public override void SaveEntity()
        {
            // After saving, the entity is reloaded by its LogID, so it then holds what the data
            // source has stored for that ID.
            _dm.SaveCommunicationLog(this);
            this.LoadEntity(_tblLog.colLogID.GetValue<int>());
        }
        /// <summary>
        /// Deletes entity from datasource
        /// </summary>
        public override void DeleteEntity()
        {
            _dm.DeleteCommunicationLog(this);
        }

        #endregion
    }

    /// <summary>
    /// Repzresents table with communication log entity rows
    /// </summary>
    public class CommunicationLogTable : EntityDataTable
    {
        public const String TABLE_NAME = "tblFooCommLog";
	    /// <summary>
	    /// Key of the log row, referenced by the error table's LogID through the LogToErrors
	    /// relation.
	    /// </summary>
	    public readonly EntityDataColumnAutoIncrement colLogID = new EntityDataColumnAutoIncrement("LogID");
	    public readonly EntityDataColumn colLogDate = new EntityDataColumn("LogDate", typeof(DateTime));
	    public readonly EntityDataColumn colLogState = new EntityDataColumn("LogState", typeof(int));
	    public readonly EntityDataColumn colAddress = new EntityDataColumn("Address", typeof(String));
	    public readonly EntityDataColumn colUserName = new EntityDataColumn("UserName", typeof(String));
	    public readonly EntityDataColumn colCommunicationType = new EntityDataColumn("CommunicationType", typeof(String));
	    public readonly EntityDataColumn colStateDescription = new EntityDataColumn("StateDescription", typeof(String));

        public CommunicationLogTable() : base()
		{
			DataColumn[] tmp = { colLogID, colLogDate, colLogState, colAddress, colUserName, colCommunicationType, colStateDescription };
			this.Columns.AddRange(tmp);

            this.TableName = TABLE_NAME;
		}

        public void NewLog()
        {
            DataRow row = this.NewRow();
            // Stamped with the current time; NewLog on the entity overwrites this with its own
            // time.
            row[colLogDate] = DataUtility.NormalizeForOleDb(DateTime.Now);
            this.Rows.Add(row);
        }
    }

    /// <summary>
    /// Represents CommunicationLogError table with error info
    /// </summary>
    public class CommunicationLogErrorsTable : EntityDataTable
    {
        public const String TABLE_NAME = "tblFooCommLogError";
	    public readonly EntityDataColumnAutoIncrement colLogErrorID = new EntityDataColumnAutoIncrement("LogErrorID");
	    public readonly EntityDataColumn colLogID = new EntityDataColumn("LogID", typeof(int)) { Copy=false };
	    public readonly EntityDataColumn colMessage = new EntityDataColumn("Message", typeof(String));

        public CommunicationLogErrorsTable() : base()
		{
			DataColumn[] tmp = { colLogErrorID, colLogID, colMessage };
			this.Columns.AddRange(tmp);

            this.TableName = TABLE_NAME;
		}
    }
}
