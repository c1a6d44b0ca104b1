/*
 * Builds an in-memory account table with a fixed column set and offers lookups by account id or
 * index over its rows. Each lookup scans the rows and takes the first match. When nothing matches
 * it returns a default: null, an empty string, zero or an Unknown type. Rows are added either with
 * an explicit id, index, name and type, or as a people account with only a name. A sorted copy
 * orders rows by the same friendly name that GetFriendlyAccountName produces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Accounts
{
	public class AccountListTable : DataTable
	{
	    private const string TABLE_NAME = "tblAccount";

        public readonly DataColumn colAccountID = new EntityDataColumnAutoIncrement("AccountID");
        public readonly DataColumn colIndx = new DataColumn("Indx", typeof(string));
        public readonly DataColumn colName = new DataColumn("AccountName", typeof(string));
        public readonly DataColumn colType = new DataColumn("AccountType", typeof(string));
        /// <summary>
        /// Expression column computed by the table itself: Indx "A12" and AccountName "Smith" give
        /// "A12 - Smith". It is read-only and cannot be assigned directly.
        /// </summary>
        public readonly DataColumn colFullName = new DataColumn("FullName", typeof(string), "Indx + ' - ' + AccountName");
        public readonly DataColumn colInsertDate = new DataColumn("InsertDate", typeof(DateTime));
        public readonly DataColumn colEndingDate = new DataColumn("EndingDate", typeof(DateTime));
        public readonly DataColumn colFooIsMediator = new DataColumn("FooIsMediator", typeof(bool));
        public readonly DataColumn colFooIsInstructor = new DataColumn("FooIsInstructor", typeof(bool));
        public readonly DataColumn colInvoiceNumber = new DataColumn("InvoiceNumber", typeof(string));
        public readonly DataColumn colLicenseOfPilot = new DataColumn("LicenseOfPilot", typeof(string));
        public readonly DataColumn colLicenseOfMechanic = new DataColumn("LicenseOfMechanic", typeof(string));


        public AccountListTable()
        {
            var columnsAccount = new DataColumn[]
            {
                colAccountID,
                colIndx,
                colName,
                colType,
                colFullName,
                colInsertDate,
                colEndingDate,
                colFooIsMediator,
                colFooIsInstructor,
                colInvoiceNumber,
				colLicenseOfPilot,
				colLicenseOfMechanic
            };

            Columns.AddRange(columnsAccount);
            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Filters with a DataTable expression such as "AccountID=5". No row gives
        /// AccountTypes.Unknown, and a row with an empty type gives null. Otherwise the type is
        /// looked up from its stored code.
        /// </summary>
        public AccountTypeInfo GetAccountType(int accountId)
        {
            AccountTypeInfo result = AccountTypes.Unknown;

            string filter = String.Format("{0}={1}", this.colAccountID.ColumnName, accountId);
            DataRow[] foundRows = this.Select(filter);
            if (foundRows.Length > 0)
            {
                string accType = Convert.ToString(foundRows[0][this.colType]);
                if (String.IsNullOrEmpty(accType))
                    return null;

                result = AccountTypes.GetAccountType(accType);
            }

            return result;
        }


		/// <summary>
		/// Airplane accounts return the computed full name (index and name), and every other type
		/// returns just the name. An unknown id gives an empty string, unlike the string getters
		/// below, which give null.
		/// </summary>
		public string GetFriendlyAccountName(int accountId)
		{
            var qry =
                from r in this.AsEnumerable()
                where r.Field<int>(colAccountID) == accountId
                select r;
            DataRow accRow = qry.FirstOrDefault();

            if (accRow == null)
                return string.Empty;

            // Compares the stored AccountType code with the ID of the Airplane type.
            if (accRow.Field<string>(this.colType) == AccountTypes.Airplane.ID)
                return accRow.Field<string>(this.colFullName);
            else
                return accRow.Field<string>(this.colName);
		}

		public string GetAccountName(int accountId)
		{
			var qry =
				from r in this.AsEnumerable()
				where r.Field<int>(colAccountID) == accountId
				select r.Field<string>(colName);
			var result = qry.FirstOrDefault();

			return result;
		}

	    public string GetAccountFullName(int accountId)
	    {
	        var qry =
	            from r in this.AsEnumerable()
	            where r.Field<int>(colAccountID) == accountId
	            select r.Field<string>(colFullName);
            var result = qry.FirstOrDefault();

            return result;
	    }
	    /// <summary>
	    /// Returns null when no row has the id.
	    /// </summary>
	    public string GetAccountIndex(int accountId) {
            var qry =
                from r in this.AsEnumerable()
                where r.Field<int>(colAccountID) == accountId
                select r.Field<string>(colIndx);
            string result = qry.FirstOrDefault();

            return result;
        }
        /// <summary>
        /// Matches the index with exact, case-sensitive string equality and returns 0, the default
        /// int, when nothing matches. With onlyActive set, it considers only rows whose EndingDate,
        /// read through ConvertField, equals DateTime.MinValue, and the first such row wins.
        /// </summary>
        public int GetAccountId(string index, bool onlyActive = false) {
            var qry =
                from r in this.AsEnumerable()
                where r.Field<string>(colIndx) == index
                select r;


            if (onlyActive) {
                int id = qry.Where(r => r.ConvertField<DateTime>(colEndingDate) == DateTime.MinValue)
                            .Select(r => r.Field<int>(colAccountID))
                            .FirstOrDefault();

                return id;
            }
            else {
                int id = qry.Select(r => r.Field<int>(colAccountID))
                            .FirstOrDefault();

                return id;
            }

        }

        public string GetAccountTypeId(int accountId)
        {
            var qry =
                from r in this.AsEnumerable()
                where r.Field<int>(colAccountID) == accountId
                select r;
            var result = qry.Select(r => r.Field<string>(colType)).FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Reads the value through ConvertField rather than Field.
        /// </summary>
        public string GetInvoiceNumber(int accountId)
        {
            var qry =
                from r in this.AsEnumerable()
                where r.Field<int>(colAccountID) == accountId
                select r;
            var result = qry
                .Select(r => r.ConvertField<string>(colInvoiceNumber))
                .FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Adds a people-type row that sets only the name; index, dates and flags stay unset, and
        /// AccountID is not assigned here.
        /// </summary>
        public void AddZeroAccount(string name)
        {
            var newRow = NewRow();
            newRow[colName] = name;
            newRow[colType] = AccountTypes.People.ID;
            Rows.Add(newRow);
        }

        /// <summary>
        /// Returns the row already added to Rows, so later writes to it change the table.
        /// </summary>
        public DataRow AddRow(int accountId, string indx, string name, string accType)
        {
            DataRow newRow = NewRow();
            newRow[colAccountID] = accountId;
            newRow[colIndx] = indx;
            newRow[colName] = name;
            newRow[colType] = accType;
            Rows.Add(newRow);

            return newRow;
        }

        /// <summary>
        /// Sorts by friendly name, calling GetFriendlyAccountName for each row, and that call scans
        /// the table again. The Count check is needed because CopyToDataTable throws on an empty
        /// source, so an empty table yields a new DataTable with no columns. The query runs twice:
        /// once to count and once to copy.
        /// </summary>
        public DataTable GetSortedTableCopyByFriendlyAccountName()
        {
            DataTable result = new DataTable();
            var sorted = from r in this.AsEnumerable()
                         orderby GetFriendlyAccountName(r.Field<int>(colAccountID))
                         select r;
            if (sorted.Count() > 0)
            {
                result = (from r in this.AsEnumerable()
                          orderby GetFriendlyAccountName(r.Field<int>(colAccountID))
                          select r)
                          .CopyToDataTable();
            }

            return result;
        }

		/// <summary>
		/// Both license getters read through UndeletedRows and ConvertField and return null when no
		/// row has the id.
		/// </summary>
		public string GetLicenseOfPilot(int accountId)
		{
			var qry =
				from r in this.UndeletedRows()
				where r.Field<int>(colAccountID) == accountId
				select r.ConvertField<string>(colLicenseOfPilot);
			string result = qry.FirstOrDefault();

			return result;
		}

		public string GetLicenseOfMechanic(int accountId)
		{
			var qry =
				from r in this.UndeletedRows()
				where r.Field<int>(colAccountID) == accountId
				select r.ConvertField<string>(colLicenseOfMechanic);
			string result = qry.FirstOrDefault();

			return result;
		}

	}
}
