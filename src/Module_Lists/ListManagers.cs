/*
 * Defines typed DataTable classes for list data: tariffs, member tariffs, maintenance workers,
 * licence and qualification types, and an airplane lookup. It also defines a manager that loads
 * the airplane lookup from the database. The two tariff tables add their own columns on top of a
 * generic base and pair with row classes whose properties read and write those columns. Most
 * lookup methods scan rows with LINQ and return the first match through FirstOrDefault, so a
 * missing key gives null, 0 or false instead of an error. AirplaneListManager loads its dataset
 * lazily on first property access and caches two book-filtered views; Refresh discards the views
 * and refills the same dataset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;
using FO.Module_Accounts;
using System.Linq;
using System.Xml.Serialization;

namespace FO.Module_Lists
{
    /// <summary>
    /// Třída zapouzdřující tabulku tariffă s ceníky letounů.
    /// </summary>
    public class TariffTable : TariffTableBase<TariffRow>
    {
        #region Constants

        private const string TABLE_NAME = "tblTariff";

        #endregion

        /// <summary>
        /// New rows get VAT 0 and UseFuelCharge true from these defaults. ValidFrom and ValidTo
        /// have no default, so they stay DBNull until set.
        /// </summary>
        public readonly DataColumn colVAT = new DataColumn("VAT", typeof(double)) { DefaultValue = 0 };
        public readonly DataColumn colValidFrom = new DataColumn("ValidFrom", typeof(DateTime));
        public readonly DataColumn colValidTo = new DataColumn("ValidTo", typeof(DateTime));
        public readonly DataColumn colUseFuelCharge = new DataColumn("UseFuelCharge", typeof(bool)) { DefaultValue = true };

        /// <summary>
        /// Adds only the four columns declared here. The code, name and full-name columns that
        /// TariffRow reads through TypedTable are not declared in this class, so they come from the
        /// base class.
        /// </summary>
        public TariffTable()
        {
            TableName = TABLE_NAME;
            Columns.AddRange(
                new[]
                    {
                        colVAT, colValidFrom, colValidTo,
                        colUseFuelCharge
                    });
        }

        /// <summary>
        /// Copies the validity period of matching tariffs into another table. For each row from
        /// UndeletedRows, the value in idField is converted to a string and passed to GetTariff. If
        /// a tariff is found, its ValidFrom and ValidTo are written to the columns of the same
        /// names in tblTariffs, and rows without a match keep their values. tblTariffs must already
        /// have both columns, because the string indexer throws ArgumentException for an unknown
        /// column name.
        /// </summary>
        public void SetValidPeriodToTariffTable(DataTable tblTariffs, string idField)
        {
            foreach (DataRow r in tblTariffs.UndeletedRows())
            {
                string id = DataUtility.ConvertField<string>(r, idField);
                TariffRow t = GetTariff(id);
                if (t != null)
                {
                    // Columns are addressed by name because colValidFrom belongs to this table,
                    // and indexing a row of tblTariffs with it would throw.
                    r[colValidFrom.ColumnName] = t[colValidFrom];
                    r[colValidTo.ColumnName] = t[colValidTo];
                }
            }
        }
    }

    /// <summary>
    /// Typed row for TariffTable. Each property reads through GetValue and writes through the row
    /// indexer, using the matching column of TypedTable.
    /// </summary>
    public class TariffRow : TypedDataRow<TariffTable>
    {
        public TariffRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        /// <summary>
        /// Kód.
        /// </summary>
        [XmlIgnore]
		public string Code
        {
            get { return GetValue<string>(TypedTable.colCode); }
            set { this[TypedTable.colCode] = value; }
        }
        /// <summary>
        /// Název.
        /// </summary>
        [XmlIgnore]
		public string Name
        {
            get { return GetValue<string>(TypedTable.colName); }
            set { this[TypedTable.colName] = value; }
        }
        /// <summary>
        /// Plně kvalifikovaný název.
        /// </summary>
        [XmlIgnore]
		public string FullName
        {
            get { return GetValue<string>(TypedTable.colFullName); }
            set { this[TypedTable.colFullName] = value; }
        }
        /// <summary>
        /// DPH.
        /// </summary>
        [XmlIgnore]
		public double VAT
        {
            get { return GetValue<double>(TypedTable.colVAT); }
            set { this[TypedTable.colVAT] = value; }
        }
        /// <summary>
        /// Platnost ceníků od.
        /// </summary>
        [XmlIgnore]
		public DateTime ValidFrom
        {
            get { return GetValue<DateTime>(TypedTable.colValidFrom); }
            set { this[TypedTable.colValidFrom] = value; }
        }
        /// <summary>
        /// Platnost ceníků do (včetně).
        /// </summary>
        [XmlIgnore]
		public DateTime ValidTo
        {
            get { return GetValue<DateTime>(TypedTable.colValidTo); }
            set { this[TypedTable.colValidTo] = value; }
        }
        /// <summary>
        /// New rows start at true through the column default set in TariffTable.
        /// </summary>
        [XmlIgnore]
		public bool UseFuelCharge
		{
            get { return GetValue<bool>(TypedTable.colUseFuelCharge); }
            set { this[TypedTable.colUseFuelCharge] = value; }
		}
    }

    /// <summary>
    /// Member tariff table that adds three integer voluntary-duty columns, each defaulting to 0, to
    /// the columns of the generic tariff base.
    /// </summary>
    public class MemberTariffTable : TariffTableBase<MemberTariffRow>
    {
        #region Constants

        private const string TABLE_NAME = "tblMemberTariff";

        #endregion

        public readonly DataColumn colVoluntaryDutyAnnual = new DataColumn("VoluntaryDutyAnnual", typeof(int)) { DefaultValue = 0 };
        public readonly DataColumn colVoluntaryDutyPast = new DataColumn("VoluntaryDutyPast", typeof(int)) { DefaultValue = 0 };
        public readonly DataColumn colVoluntaryDutyActual = new DataColumn("VoluntaryDutyActual", typeof(int)) { DefaultValue = 0 };

        public MemberTariffTable()
        {
            DataColumn[] cols = { colVoluntaryDutyAnnual, colVoluntaryDutyPast, colVoluntaryDutyActual };
            Columns.AddRange(cols);
            TableName = TABLE_NAME;
        }
    }

    /// <summary>
    /// Typed row for MemberTariffTable. Code and Name use columns from the base table, and the
    /// three duty properties use the columns declared in MemberTariffTable.
    /// </summary>
    public class MemberTariffRow : TypedDataRow<MemberTariffTable>
    {
        public MemberTariffRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        /// <summary>
        /// Kód.
        /// </summary>
        [XmlIgnore]
		public string Code
        {
            get { return GetValue<string>(TypedTable.colCode); }
            set { this[TypedTable.colCode] = value; }
        }
        /// <summary>
        /// Název.
        /// </summary>
        [XmlIgnore]
		public string Name
        {
            get { return GetValue<string>(TypedTable.colName); }
            set { this[TypedTable.colName] = value; }
        }
        /// <summary>
        /// No relation between the annual, past and actual values is enforced here; each is stored
        /// and read on its own.
        /// </summary>
        [XmlIgnore]
		public int VoluntaryDutyAnnual
        {
            get { return GetValue<int>(TypedTable.colVoluntaryDutyAnnual); }
            set { this[TypedTable.colVoluntaryDutyAnnual] = value; }
        }
        [XmlIgnore]
		public int VoluntaryDutyPast
        {
            get { return GetValue<int>(TypedTable.colVoluntaryDutyPast); }
            set { this[TypedTable.colVoluntaryDutyPast] = value; }
        }
        [XmlIgnore]
		public int VoluntaryDutyActual
        {
            get { return GetValue<int>(TypedTable.colVoluntaryDutyActual); }
            set { this[TypedTable.colVoluntaryDutyActual] = value; }
        }
    }

    // tabulka pracovníků údržby s rolemi

    public class ServWorkerListTable : DataTable
    {
        #region Columns

        /// <summary>
        /// Maintenance worker table: each row links a ServWorkerID to a worker account ID, a
        /// function name, an account name and a CanCheck flag.
        /// </summary>
        public readonly EntityDataColumn colServWorkerID = new EntityDataColumn("ServWorkerID", typeof(int));
        public readonly EntityDataColumn colWorkerAccountID = new EntityDataColumn("WorkerAccountID", typeof(int));
        public readonly EntityDataColumn colFunctionName = new EntityDataColumn("FunctionName", typeof(string));
        public readonly EntityDataColumn colAccountName = new EntityDataColumn("AccountName", typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colCanCheck = new EntityDataColumn("CanCheck", typeof(bool));

        #endregion

        public ServWorkerListTable()
        {
            TableName = "tblServWorker";
            Columns.AddRange(new DataColumn[] { colServWorkerID, colWorkerAccountID, colFunctionName, colAccountName, colCanCheck });
        }
        /// <summary>
        /// Vrátí jméno pracovníka podle ID.
        /// </summary>
        /// <param name="workerID">ID pracovníka pro lookup.</param>
        /// <returns>Jméno účtu patřícího pracovníkovi.</returns>
        public string GetAccountName(int workerID)
        {
            // Scans rows from UndeletedRows for the first row with this ServWorkerID and returns
            // its account name, or null when no row matches.
            return this.UndeletedRows()
                .Where(r => r.Field<int>(colServWorkerID) == workerID)
                .Select(r => r.ConvertField<string>(colAccountName))
                .FirstOrDefault();
        }

        /// <summary>
        /// Reverse of GetAccountName, using exact, case-sensitive string equality. Returns the
        /// first matching ServWorkerID, or 0 when no name matches.
        /// </summary>
        public int GetIdByAccountName(string accountName)
        {
            return this.UndeletedRows()
                .Where(r => r.ConvertField<string>(colAccountName) == accountName)
                .Select(r => r.Field<int>(colServWorkerID))
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns the CanCheck flag of the first row with this ServWorkerID, and false when the
        /// worker is not found.
        /// </summary>
        public bool CanCheck(int workerID)
        {
            return this.UndeletedRows()
                .Where(r => r.Field<int>(colServWorkerID) == workerID)
                .Select(r => r.Field<bool>(colCanCheck))
                .FirstOrDefault();
        }
    }

    /// <summary>
    /// Licence type lookup holding an auto-increment ID and a name.
    /// </summary>
    public class LicenceTypeTable : DataTable
    {
        #region Constants

        public const string TABLE_NAME = "tblLicenceType";

        #endregion

        #region Columns

        public readonly EntityDataColumnAutoIncrement colLicenceTypeID = new EntityDataColumnAutoIncrement("LicenceTypeID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));

        #endregion Columns

        public LicenceTypeTable()
        {
            Columns.AddRange(new DataColumn[] { colLicenceTypeID, colName });
            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Returns the name of the first row with this ID, or null when none matches. It searches
        /// all rows through AsEnumerable, while the qualification lookups below go through
        /// UndeletedRows.
        /// </summary>
        public string GetLicenceTypeName(int id)
        {
            return
                (from r in this.AsEnumerable()
                 where r.Field<int>(colLicenceTypeID) == id
                 select r.ConvertField<string>(colName)).FirstOrDefault();
        }
    }
    /// <summary>
    /// Qualification types: a type can be time-restricted, right-restricted or both, and
    /// right-restricted types carry a definition string that
    /// QualificationRRCheckerParam.LoadFromXml parses.
    /// </summary>
    public class QualificationTypeTable : DataTable
    {
        #region Constants

        public const string TABLE_NAME = "tblQualificationType";

        #endregion

        #region Columns

        public readonly EntityDataColumnAutoIncrement colQualificationTypeID = new EntityDataColumnAutoIncrement("QualificationTypeID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        /// <summary>
        /// Both restriction flags default to false for new rows.
        /// </summary>
        public readonly EntityDataColumn colIsTimeRestricted = new EntityDataColumn("IsTimeRestricted", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsRightRestricted = new EntityDataColumn("IsRightRestricted", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colRightRestrictionDefinition = new EntityDataColumn("RightRestrictionDefinition", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        #endregion Columns

        public QualificationTypeTable()
        {
            Columns.AddRange(new DataColumn[] { colQualificationTypeID, colName, colIsTimeRestricted, colIsRightRestricted, colRightRestrictionDefinition, colNote });
            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Returns the first row from UndeletedRows with this ID, or null when none matches.
        /// </summary>
        public DataRow FindQualificationTypeById(int qualificationTypeId)
        {
            return
                (from r in this.UndeletedRows()
                 where r.Field<int>(colQualificationTypeID) == qualificationTypeId
                 select r).FirstOrDefault();
        }

        public string GetQualificationTypeName(int id)
        {
            return
                (from r in this.UndeletedRows()
                 where r.Field<int>(colQualificationTypeID) == id
                 select r.ConvertField<string>(colName)).FirstOrDefault();
        }

        /// <summary>
        /// NewRow builds a row with this table's schema and column defaults but does not add it.
        /// The caller must add it to Rows for it to become part of the table.
        /// </summary>
        public DataRow NewQualificationType()
        {
            return NewRow();
        }

        /// <summary>
        /// Returns the parsed right-restriction definition for a type. It returns null when the
        /// type is not found or IsRightRestricted is false, and reads the definition text only
        /// after both checks pass.
        /// </summary>
        public QualificationRRCheckerParam GetRightRestrictionDefinition(int qualTypeId)
        {
            var qualType = FindQualificationTypeById(qualTypeId);
            if (qualType == null) { return null; }
            if (!qualType.ConvertField<bool>(colIsRightRestricted)) { return null; }
            string xDef = qualType.ConvertField<string>(colRightRestrictionDefinition);
            return QualificationRRCheckerParam.LoadFromXml(xDef);
        }

    }

    /// <summary>
    /// Holds the airplane lookup list in a ListDataSet and fills it from the database the first
    /// time any of its properties is read.
    /// </summary>
    public class AirplaneListManager : DataManager
    {
        #region fields

        /// <summary>
        /// Stays null until the first load; CheckAndReloadDataset treats null as the signal to
        /// load.
        /// </summary>
        private ListDataSet<TableAirplaneLookupList> listDataSet;
        /// <summary>
        /// Views over the lookup table, built on first request and reset to null by Refresh.
        /// </summary>
        private DataView planesToEngineBook;
        private DataView planesToGliderBook;
        #endregion

        public TableAirplaneLookupList TableAirplanes
        {
            get
            {
                CheckAndReloadDataset();
                return listDataSet.TableList;
            }
        }

        /// <summary>
        /// A view over rows whose AirplaneKindBook is "M", created once and reused until Refresh
        /// clears it.
        /// </summary>
        public DataView PlanesToEngineBook
        {
            get
            {
                CheckAndReloadDataset();
                if (planesToEngineBook == null)
                {
                    planesToEngineBook = listDataSet.TableList.GetViewForBook("M");
                }
                return planesToEngineBook;
            }
        }

        /// <summary>
        /// Same caching as PlanesToEngineBook, for rows whose book is "P".
        /// </summary>
        public DataView PlanesToGliderBook
        {
            get
            {
                CheckAndReloadDataset();
                if (planesToGliderBook == null)
                {
                    planesToGliderBook = listDataSet.TableList.GetViewForBook("P");
                }
                return planesToGliderBook;
            }
        }

        /// <summary>
        /// Clears the existing dataset instead of replacing it, then drops both cached views so the
        /// next access rebuilds them over the reloaded rows. If nothing was loaded yet, LoadList
        /// creates the dataset.
        /// </summary>
        public void Refresh()
        {
            if (listDataSet != null)
                listDataSet.Clear();

            planesToEngineBook = null;
            planesToGliderBook = null;

            LoadList();
        }

        /// <summary>
        /// Creates the dataset only when it is absent, then fills the table named by
        /// TableList.TableName with one row per airplane joined to its type, kind and account.
        /// </summary>
        private void LoadList()
        {
            if (listDataSet == null)
            {
                listDataSet = new ListDataSet<TableAirplaneLookupList>();
            }

            // The inner joins leave out airplanes whose type or kind row is missing. The left join
            // keeps airplanes without an account row, leaving InsertDate and EndingDate null for
            // them. The aliases line up with the column names of TableAirplaneLookupList.
            string sql = @"SELECT 
	    A.AccountID, 
	    A.AirplaneID, 
	    A.RegistrationPrefix, 
	    A.RegistrationSufix, 
	    A.Registration, 
	    A.AirplaneTypeID, 
	    A.AirplaneTypeSpec, 
	    T.AirplaneTypeName, 
	    K.AirplaneKindID, 
	    A.IsOnline, 
        K.Book as AirplaneKindBook,
        K.AirplaneKindName,
        AC.InsertDate,
        AC.EndingDate,
        A.OwnerOrgID,
        A.OperatorOrgID,
        A.ServiceOrgID,
        A.CamoOrgID,
        A.TechnicalLogbookIsUsed,
        A.TechnicalLogbookPrefix
    FROM (tblAirplane A
        INNER JOIN 
	    (tblAirplaneType T 
	     INNER JOIN tblAirplaneKind K ON K.AirplaneKindID=T.AirplaneKindID) ON T.AirplaneTypeID=A.AirplaneTypeID)
        LEFT JOIN tblAccount AC On AC.AccountID = A.AccountID";

            var cmd = DB.GetSqlStringCommand(sql);
            DB.LoadDataSet(cmd, listDataSet, listDataSet.TableList.TableName);

        }

        /// <summary>
        /// Loads only when the dataset has never been created. Later calls do nothing, so fresh
        /// data needs Refresh.
        /// </summary>
        private void CheckAndReloadDataset()
        {
            if (listDataSet == null)
            {
                LoadList();
            }
        }
    }

    /// <summary>
    /// Airplane rows joined with type, kind, account dates and organisation IDs, plus helpers that
    /// return a value from the first matching row.
    /// </summary>
    public class TableAirplaneLookupList : DataTable
    {
        #region Constants

        private const string TABLE_NAME = "TableAirplaneLookupList";

        #endregion

        #region Columns

        public readonly DataColumn colAccountID = new DataColumn("AccountID", typeof(int));
        public readonly DataColumn colAirplaneID = new DataColumn("AirplaneID", typeof(int));
        public readonly DataColumn colRegistrationPrefix = new DataColumn("RegistrationPrefix", typeof(string));
        public readonly DataColumn colRegistrationSufix = new DataColumn("RegistrationSufix", typeof(string));
        public readonly DataColumn colRegistration = new DataColumn("Registration", typeof(string));
        public readonly DataColumn colAirplaneTypeID = new DataColumn("AirplaneTypeID", typeof(int));
        public readonly DataColumn colAirplaneTypeName = new DataColumn("AirplaneTypeName", typeof(string));
        public readonly EntityDataColumn colAirplaneTypeSpec = new EntityDataColumn("AirplaneTypeSpec", typeof(string));
        public readonly DataColumn colAirplaneKindID = new DataColumn("AirplaneKindID", typeof(int));
        public readonly DataColumn colAirplaneKindBook = new DataColumn("AirplaneKindBook", typeof(string));
        public readonly DataColumn colAirplaneKindName = new DataColumn("AirplaneKindName", typeof(string));
        public readonly DataColumn colIsOnline = new DataColumn("IsOnline", typeof(bool));
        public readonly DataColumn colInsertDate = new DataColumn("InsertDate", typeof(DateTime));
        public readonly DataColumn colEndingDate = new DataColumn("EndingDate", typeof(DateTime));
        public readonly DataColumn colOwnerOrgID = new DataColumn("OwnerOrgID", typeof(int));
        public readonly DataColumn colOperatorOrgID = new DataColumn("OperatorOrgID", typeof(int));
        public readonly DataColumn colServiceOrgID = new DataColumn("ServiceOrgID", typeof(int));
        public readonly DataColumn colCamoOrgID = new DataColumn("CamoOrgID", typeof(int));
        public readonly DataColumn colTlbIsUsed = new DataColumn("TechnicalLogbookIsUsed", typeof(bool));
        public readonly DataColumn colTechnicalLogbookPrefix = new DataColumn("TechnicalLogbookPrefix", typeof(string));
        #endregion

        public TableAirplaneLookupList()
        {
            DataColumn[] cols = { colAccountID, colAirplaneID, colRegistrationPrefix, colRegistrationSufix, colRegistration, colAirplaneTypeID, colAirplaneTypeName, colAirplaneTypeSpec, colAirplaneKindID, colAirplaneKindBook, colAirplaneKindName, colIsOnline, colInsertDate, colEndingDate, colOwnerOrgID, colOperatorOrgID, colServiceOrgID, colCamoOrgID, colTlbIsUsed, colTechnicalLogbookPrefix };
            Columns.AddRange(cols);
            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Returns a value from the first row whose AirplaneID matches, or default(T), such as null
        /// or 0, when no row matches. Field&lt;T&gt; throws InvalidCastException for DBNull when T
        /// is a non-nullable value type, which is why GetOperatorName asks for int?.
        /// </summary>
        private T GetAirplaneValue<T>(int airplaneId, DataColumn col)
        {
            return (from DataRow r in this.AsEnumerable()
                    where r.Field<int>(colAirplaneID) == airplaneId
                    select r.Field<T>(col)).FirstOrDefault();
        }


        /// <summary>
        /// Same as GetAirplaneValue, but matches on AccountID.
        /// </summary>
        private T GetAccountValue<T>(int accountId, DataColumn col)
        {
            return (from DataRow r in this.AsEnumerable()
                    where r.Field<int>(colAccountID) == accountId
                    select r.Field<T>(col)).FirstOrDefault();
        }

        /// <summary>
        /// Matches registrations without regard to case by lowering both sides, and reads the value
        /// with ConvertField. registration must not be null, since ToLower is called on it.
        /// </summary>
        private T GetRegistrationValue<T>(string registration, DataColumn col)
        {
            return (from DataRow r in this.AsEnumerable()
                    where r.ConvertField<string>(colRegistration).ToLower() == registration.ToLower()
                    select r.ConvertField<T>(col)).FirstOrDefault();
        }

        /// <summary>
        /// Adds a validity window. A row matches when date is on or after InsertDate, and either on
        /// or before EndingDate or EndingDate equals DateTime.MinValue. For example, with
        /// EndingDate at MinValue every date from InsertDate onward matches, while a set EndingDate
        /// excludes dates after it.
        /// </summary>
        private T GetRegistrationValue<T>(string registration, DateTime date, DataColumn col)
        {
            return (from DataRow r in this.AsEnumerable()
                    where r.ConvertField<string>(colRegistration).ToLower() == registration.ToLower()
                    && ((date >= r.ConvertField<DateTime>(colInsertDate)
                    && ((date <= r.ConvertField<DateTime>(colEndingDate))
                    || r.ConvertField<DateTime>(colEndingDate)==DateTime.MinValue)))
                    select r.ConvertField<T>(col)).FirstOrDefault();
        }

        public DataView GetViewForBook(string book)
        {
            // For book "M" the filter expression reads AirplaneKindBook='M'; the view shows only
            // current rows.
            string filter = string.Format("{0}='{1}'", colAirplaneKindBook.ColumnName, book);

            var v = new DataView(this, filter, string.Empty, DataViewRowState.CurrentRows);

            return v;
        }

        public string GetTypeName(int airplaneId)
        {
            return GetAirplaneValue<string>(airplaneId, colAirplaneTypeName);
        }

        public string GetTypeSpec(int airplaneId)
        {
            return GetAirplaneValue<string>(airplaneId, colAirplaneTypeSpec);
        }

        public int GetKindId(int airplaneId)
        {
            return GetAirplaneValue<int>(airplaneId, colAirplaneKindID);
        }

        public int GetTypeId(int airplaneId)
        {
            return GetAirplaneValue<int>(airplaneId, colAirplaneTypeID);
        }

        public string GetRegistration(int airplaneId)
        {
            return GetAirplaneValue<string>(airplaneId, colRegistration);
        }

        public string GetRegistrationByAID(int airplaneId)
        {
            return GetAccountValue<string>(airplaneId, colRegistration);
        }

        /// <summary>
        /// Uses exact, case-sensitive matching with Field, unlike GetAirplaneIdByRegistration,
        /// which ignores case. Returns 0 when no row matches.
        /// </summary>
        public int GetAccountId(string registration)
        {
            var accs = (from DataRow r in this.AsEnumerable()
                        where r.Field<string>(colRegistration) == registration
                        select r.Field<int>(colAccountID));
            return accs.FirstOrDefault();
        }

        /// <summary>
        /// Returns 0 when the airplane ID is not in the table.
        /// </summary>
        public int GetAccountIdByAirplaneId(int airplaneId)
        {
            return (from DataRow r in this.AsEnumerable()
                             where r.Field<int>(colAirplaneID) == airplaneId
                             select r.Field<int>(colAccountID)).FirstOrDefault();
        }

        public string GetBookByAccountId(int accountId)
        {
            return GetAccountValue<string>(accountId, colAirplaneKindBook);
        }
        
        public string GetBookByAirplaneId(int airplaneId)
        {
            return GetAirplaneValue<string>(airplaneId, colAirplaneKindBook);
        }

        public string GetBookByAirplaneRegistration(string reg)
        {
            return GetRegistrationValue<string>(reg, colAirplaneKindBook);
        }

        public int GetAirplaneIdByRegistration(string reg)
        {
            return GetRegistrationValue<int>(reg, colAirplaneID);
        }

        public int GetAirplaneIdByAccountId(int accountId)
        {
            return GetAccountValue<int>(accountId, colAirplaneID);
        }


        /// <summary>
        /// When several rows share a registration, this picks the first one whose account window
        /// covers date.
        /// </summary>
        public int GetAirplaneIdByRegistration(string reg, DateTime date)
        {
            return GetRegistrationValue<int>(reg, date, colAirplaneID);
        }


        /// <summary>
        /// Same date-window rule as GetAirplaneIdByRegistration with a date, but returns the book
        /// column.
        /// </summary>
        public string GetBookByAirplaneRegistration(string reg, DateTime date)
        {
            return GetRegistrationValue<string>(reg, date, colAirplaneKindBook);
        }

        /// <summary>
        /// Returns a lazily evaluated filter over rows with IsOnline true, so it reflects the table
        /// contents at the moment it is enumerated.
        /// </summary>
        public IEnumerable<DataRow> AirplanesToReservation()
        {
            return this.AsEnumerable().Where(r => r.Field<bool>(colIsOnline));
        }

        public string GetAirplaneTlbPrefix(int airplaneId)
        {
            return GetAirplaneValue<string>(airplaneId, colTechnicalLogbookPrefix);
        }

        /// <summary>
        /// A null OperatorOrgID becomes 0 before the name lookup in GlobalLists.AccountLookupList.
        /// </summary>
        public string GetOperatorName(int airplaneId)
        {
            int orgId = GetAirplaneValue<int?>(airplaneId, colOperatorOrgID) ?? 0;
            return GlobalLists.AccountLookupList.TableList.GetAccountName(orgId);
        }
    }
}
