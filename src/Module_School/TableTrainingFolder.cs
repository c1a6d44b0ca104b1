/*
 * Defines the schema of a training-folder record and a few helpers that read and act on one of its
 * rows. A record holds the training organisation, student, training kind and two syllabus
 * references, document data, staff references, six numbered flight-time slots plus a total, and
 * slots for airplane types, places and languages. The constructor adds the columns, then the audit
 * columns, then calls SetLocking, and only then creates the change helper. NewRecord adds a row
 * and seeds its block-time flag from the settings. Validate requires three references, and the
 * other helpers read totals or delete the stored photo.
 */
using System.Data;
using System.Collections.Generic;
using FO.Data;
using FO.Utility;
using FO.Settings;
using DevExpress.XtraReports.UI;

namespace FO.Module_School
{
    /// <summary>
    /// Besides the schema, the class exposes ChangedColumns through IChangedColumns by passing it
    /// straight to the helper created at the end of the constructor.
    /// </summary>
    public class TableTrainingFolder: EntityDataTable, IChangedColumns
    {
        /// <summary>
        /// The constructor assigns this to TableName, so it is the name the table carries.
        /// </summary>
        public const string TABLE_NAME = "tblTrainingFolder";
        
        /// <summary>
        /// Created last in the constructor, after the own and audit columns exist; ChangedColumns
        /// passes through to it.
        /// </summary>
        private ChangedColumnsHelper _chngHelper;
        
        #region columns
        
        /// <summary>
        /// Auto-increment key of the folder. TableTrainingFolderFlightSyllabusTask carries a
        /// TrainingFolderID column of its own.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colTrainingFolderID = new EntityDataColumnAutoIncrement("TrainingFolderID");
        public readonly EntityDataColumn colTrainingOrgID = new EntityDataColumn("TrainingOrgID", typeof(int));
        public readonly EntityDataColumn colStudentAccountID = new EntityDataColumn("StudentAccountID", typeof(int));
        public readonly EntityDataColumn colTrainingKindID = new EntityDataColumn("TrainingKindID", typeof(int));
        public readonly EntityDataColumn colFlightSyllabusID = new EntityDataColumn("FlightSyllabusID", typeof(int));
        public readonly EntityDataColumn colTheorSyllabusID = new EntityDataColumn("TheorSyllabusID", typeof(int));
        /// <summary>
        /// DocNumber and DateEnd are the only columns here marked Copy = false; every other column
        /// keeps the constructor's default.
        /// </summary>
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colDateStart = new EntityDataColumn("DateStart", typeof(System.DateTime));
        public readonly EntityDataColumn colDateEnd = new EntityDataColumn("DateEnd", typeof(System.DateTime)) { Copy = false };
        public readonly EntityDataColumn colStaffID_1 = new EntityDataColumn("StaffID_1", typeof(int));
        public readonly EntityDataColumn colStaffID_2 = new EntityDataColumn("StaffID_2", typeof(int));
        public readonly EntityDataColumn colStaffID_3 = new EntityDataColumn("StaffID_3", typeof(int));
        public readonly EntityDataColumn colStaffID_Approve = new EntityDataColumn("StaffID_Approve", typeof(int));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        /// <summary>
        /// Both preselect flags start as true on new rows, unlike the other boolean columns, which
        /// default to false.
        /// </summary>
        public readonly EntityDataColumn colPreselectFolder = new EntityDataColumn("PreselectFolder", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colPreselectTask = new EntityDataColumn("PreselectTask", typeof(bool)) { DefaultValue = true };
        /// <summary>
        /// Six kind/time/PIC triples follow, numbered 1 to 6, then a "_total" triple. This class
        /// never computes the total from the six slots; it only reads FlightTime_total and
        /// PICTime_total.
        /// </summary>
        public readonly EntityDataColumn colFlightTimeKind_1 = new EntityDataColumn("FlightTimeKind_1", typeof(string));
        public readonly EntityDataColumn colFlightTime_1 = new EntityDataColumn("FlightTime_1", typeof(int));
        public readonly EntityDataColumn colPICTime_1 = new EntityDataColumn("PICTime_1", typeof(int));
        public readonly EntityDataColumn colFlightTimeKind_2 = new EntityDataColumn("FlightTimeKind_2", typeof(string));
        public readonly EntityDataColumn colFlightTime_2 = new EntityDataColumn("FlightTime_2", typeof(int));
        public readonly EntityDataColumn colPICTime_2 = new EntityDataColumn("PICTime_2", typeof(int));
        public readonly EntityDataColumn colFlightTimeKind_3 = new EntityDataColumn("FlightTimeKind_3", typeof(string));
        public readonly EntityDataColumn colFlightTime_3 = new EntityDataColumn("FlightTime_3", typeof(int));
        public readonly EntityDataColumn colPICTime_3 = new EntityDataColumn("PICTime_3", typeof(int));
        public readonly EntityDataColumn colFlightTimeKind_4 = new EntityDataColumn("FlightTimeKind_4", typeof(string));
        public readonly EntityDataColumn colFlightTime_4 = new EntityDataColumn("FlightTime_4", typeof(int));
        public readonly EntityDataColumn colPICTime_4 = new EntityDataColumn("PICTime_4", typeof(int));
        public readonly EntityDataColumn colFlightTimeKind_5 = new EntityDataColumn("FlightTimeKind_5", typeof(string));
        public readonly EntityDataColumn colFlightTime_5 = new EntityDataColumn("FlightTime_5", typeof(int));
        public readonly EntityDataColumn colPICTime_5 = new EntityDataColumn("PICTime_5", typeof(int));
        public readonly EntityDataColumn colFlightTimeKind_6 = new EntityDataColumn("FlightTimeKind_6", typeof(string));
        public readonly EntityDataColumn colFlightTime_6 = new EntityDataColumn("FlightTime_6", typeof(int));
        public readonly EntityDataColumn colPICTime_6 = new EntityDataColumn("PICTime_6", typeof(int));
        public readonly EntityDataColumn colFlightTimeKind_total = new EntityDataColumn("FlightTimeKind_total", typeof(string));
        public readonly EntityDataColumn colFlightTime_total = new EntityDataColumn("FlightTime_total", typeof(int));
        public readonly EntityDataColumn colPICTime_total = new EntityDataColumn("PICTime_total", typeof(int));
        /// <summary>
        /// The numbered slots are fixed columns: three airplane types, three training places and
        /// two languages.
        /// </summary>
        public readonly EntityDataColumn colAirplaneTypeID_1 = new EntityDataColumn("AirplaneTypeID_1", typeof(int));
        public readonly EntityDataColumn colAirplaneTypeID_2 = new EntityDataColumn("AirplaneTypeID_2", typeof(int));
        public readonly EntityDataColumn colAirplaneTypeID_3 = new EntityDataColumn("AirplaneTypeID_3", typeof(int));
        public readonly EntityDataColumn colTrainingPlace_1 = new EntityDataColumn("TrainingPlace_1", typeof(string));
        public readonly EntityDataColumn colTrainingPlace_2 = new EntityDataColumn("TrainingPlace_2", typeof(string));
        public readonly EntityDataColumn colTrainingPlace_3 = new EntityDataColumn("TrainingPlace_3", typeof(string));
        public readonly EntityDataColumn colLanguage_1 = new EntityDataColumn("Language_1", typeof(string));
        public readonly EntityDataColumn colLanguage_2 = new EntityDataColumn("Language_2", typeof(string));
        /// <summary>
        /// The DefaultValue of false is overwritten by NewRecord, which writes the school setting
        /// into every row it adds.
        /// </summary>
        public readonly EntityDataColumn colUseBlockTime = new EntityDataColumn("UseBlockTime", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colAllowStudentEdit = new EntityDataColumn("AllowStudentEdit", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// DeletePhotoFromStore passes this stored name to ImageStoreManager.
        /// </summary>
        public readonly EntityDataColumn colPhotoImgName = new EntityDataColumn("PhotoImgName", typeof(string));
        #endregion columns
        
        public TableTrainingFolder(): base()
        {
            this.TableName = TABLE_NAME;
            
            // The order of this array sets the ordinal of each column, so the audit columns added
            // afterwards get ordinals after PhotoImgName.
            this.Columns.AddRange(new DataColumn[] {
                    colTrainingFolderID,
                    colTrainingOrgID,
                    colStudentAccountID,
                    colTrainingKindID,
                    colFlightSyllabusID,
                    colTheorSyllabusID,
                    colDocNumber,
                    colDateStart,
                    colDateEnd,
                    colStaffID_1,
                    colStaffID_2,
                    colStaffID_3,
                    colStaffID_Approve,
                    colNote,
                    colPreselectFolder,
                    colPreselectTask,
                    colFlightTimeKind_1,
                    colFlightTime_1,
                    colPICTime_1,
                    colFlightTimeKind_2,
                    colFlightTime_2,
                    colPICTime_2,
                    colFlightTimeKind_3,
                    colFlightTime_3,
                    colPICTime_3,
                    colFlightTimeKind_4,
                    colFlightTime_4,
                    colPICTime_4,
                    colFlightTimeKind_5,
                    colFlightTime_5,
                    colPICTime_5,
                    colFlightTimeKind_6,
                    colFlightTime_6,
                    colPICTime_6,
                    colFlightTimeKind_total,
                    colFlightTime_total,
                    colPICTime_total,
                    colAirplaneTypeID_1,
                    colAirplaneTypeID_2,
                    colAirplaneTypeID_3,
                    colTrainingPlace_1,
                    colTrainingPlace_2,
                    colTrainingPlace_3,
                    colLanguage_1,
                    colLanguage_2,
                    colUseBlockTime,
                    colAllowStudentEdit,
                    colPhotoImgName
                });
            
            // Runs after the own columns are added, so the audit columns come after them and are
            // present before SetLocking and the change helper are set up.
            EntityDataTableStdColumns.AddAuditColumns(this);
            SetLocking();
            
            // Built only now, once all columns and the locking setup are in place, so the helper
            // is constructed on the finished table.
            _chngHelper = new ChangedColumnsHelper(this);
        }

        /// <summary>
        /// Adds a row first and then sets UseBlockTime on it. Every other column keeps its
        /// DefaultValue or stays empty.
        /// </summary>
        public void NewRecord()
        {
            DataRow newRow = this.NewRow();
            this.Rows.Add(newRow);
            // Takes precedence over the column's DefaultValue of false, so a new folder follows
            // CommonSettings.Instance.SchoolUseBlockTime.
            newRow[colUseBlockTime] = CommonSettings.Instance.SchoolUseBlockTime;
        }

        /// <summary>
        /// Runs the base checks first, then the three required-reference checks. Each check is
        /// independent, so one call can mark up to three columns with an error at once.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // A value of 0 counts as "not chosen". The error text is stored on the column itself,
            // not returned.
            if (colTrainingOrgID.GetValue<int>() == 0)
            {
                colTrainingOrgID.Error = "err_trainingFolder_setTrainingOrg";
            }
            if (colStudentAccountID.GetValue<int>() == 0)
            {
                colStudentAccountID.Error = "err_trainingFolder_setStudentAccount";
            }
            if (colTrainingKindID.GetValue<int>() == 0)
            {
                colTrainingKindID.Error = "err_trainingFolder_setTrainingKind";
            }
        }

        /// <summary>
        /// The parameterless overloads here and below act on EntityRow. The DataRow overloads let
        /// callers use any row of this table.
        /// </summary>
        public int GetTotalFlightTime()
        {
            return GetTotalFlightTime(this.EntityRow);
        }

        public int GetTotalFlightTime(DataRow row)
        {
            // Returns the stored total column, not a sum of FlightTime_1 to FlightTime_6. If the
            // slots change, the total stays as it was until something writes it.
            return row.ConvertField<int>(colFlightTime_total);
        }
        
        public int GetTotalPICTime()
        {
            return GetTotalPICTime(this.EntityRow);
        }
        
        /// <summary>
        /// Same as GetTotalFlightTime, but for the stored PICTime_total column.
        /// </summary>
        public int GetTotalPICTime(DataRow row)
        {
            return row.ConvertField<int>(colPICTime_total);
        }
        
        public void DeletePhotoFromStore()
        {
            DeletePhotoFromStore(this.EntityRow);
        }
        
        /// <summary>
        /// Deletes only the image file named by the row. PhotoImgName keeps its old value, so the
        /// caller must clear or replace the column afterwards.
        /// </summary>
        public void DeletePhotoFromStore(DataRow r)
        {
            string oldName = r.ConvertField<string>(colPhotoImgName);
            // A null or empty name means the row has no photo, so the image store is not called at
            // all.
            if (!string.IsNullOrEmpty(oldName))
            {
                ImageStoreManager.DeleteImage(oldName);
            }
        }
        
        #region IChangedColumns implementation

        /// <summary>
        /// Passes straight through to the helper, so what counts as changed is decided entirely by
        /// ChangedColumnsHelper.
        /// </summary>
        public IEnumerable<DataColumn> ChangedColumns
        {
            get { return _chngHelper.ChangedColumns; }
        }
        #endregion IChangedColumns implementation
        
    }
}
