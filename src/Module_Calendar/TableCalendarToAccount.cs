/*
 * A typed table and row pair that assigns accounts to calendar records, one row per assignment.
 * The table defines five entity columns and offers lookups by account, by account and calendar,
 * and by calendar. Each lookup skips rows removed by UndeletedRows and compares ids read through
 * DataUtility.ConvertField. CalendarToAccountRow exposes each column as a typed property that
 * reads through GetValue and writes straight into the row's column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using FO.Data;

namespace FO.Module_Calendar
{
    /// <summary>
    /// Prirazeni pracovnici do zaznamu kalendare
    /// </summary>
    public class TableCalendarToAccount : TypedEntityDataTable<CalendarToAccountRow>
    {
        /// <summary>
        /// Database table name, assigned to TableName in the constructor.
        /// </summary>
        public const string TABLE_NAME = "tblCalendarToAccount";

        /* -- sloupce tabulky -- */
        public readonly EntityDataColumnAutoIncrement colCalendarToAccountID = new EntityDataColumnAutoIncrement("CalendarToAccountID");
        /// <summary>
        /// CalendarID is the only column here flagged Copy = false; AssocType and
        /// ConfirmedByResource default to 0 and false on new rows.
        /// </summary>
        public readonly EntityDataColumn colCalendarID = new EntityDataColumn("CalendarID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int));
        public readonly EntityDataColumn colAssocType = new EntityDataColumn("AssocType", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colConfirmedByResource = new EntityDataColumn("ConfirmedByResource", typeof(bool)) { DefaultValue = false };

        public TableCalendarToAccount()
            : base()
        {
            /* -- pridani standard. sloupcu do struktury tabulky -- */
            DataColumn[] columns ={	colCalendarToAccountID,colCalendarID,colAccountID,colAssocType ,colConfirmedByResource};
            Columns.AddRange(columns);
            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Scans the whole table across all calendars and counts matches, e.g. two rows for account
        /// 7 give a count of 2 and so true; rows filtered out by UndeletedRows never count.
        /// </summary>
        public bool ContainsAccount(int accountId)
        {
            int count = this.AsEnumerable()
                            .UndeletedRows()
                            .Where(r => DataUtility.ConvertField<int>(r, colAccountID) == accountId)
                            .Count();

            return (count > 0);
        }

        /// <summary>
        /// Same check narrowed to one calendar: a single row must match both the account and the
        /// calendar id.
        /// </summary>
        public bool ContainsAccount(int accountId, int calendarId)
        {
            int count = this.AsEnumerable()
                            .UndeletedRows()
                            .Where(r => DataUtility.ConvertField<int>(r, colAccountID) == accountId &&
                                        DataUtility.ConvertField<int>(r, colCalendarID) == calendarId)
                            .Count();

            return (count > 0);
        }

        /// <summary>
        /// Returns the first matching row from any calendar, or null when none matches, because
        /// FirstOrDefault yields null and the as cast passes it through.
        /// </summary>
        public CalendarToAccountRow FindAccountRow(int accountId)
        {
            CalendarToAccountRow accountRow = this.AsEnumerable()
                                                  .UndeletedRows()
                                                  .Where(r => DataUtility.ConvertField<int>(r, colAccountID) == accountId)
                                                  .FirstOrDefault() as CalendarToAccountRow;

            return accountRow;
        }

        /// <summary>
        /// The query is deferred, so it runs again on each enumeration and reflects rows added or
        /// removed after this call; Cast throws if a matching row is not a CalendarToAccountRow.
        /// </summary>
        public IEnumerable<CalendarToAccountRow> FindAccountRows(int calendarId)
        {
            IEnumerable<CalendarToAccountRow> rows = this.UndeletedRows()
                                                         .Where(r => DataUtility.ConvertField<int>(r, colCalendarID) == calendarId)
                                                         .Cast<CalendarToAccountRow>();

            return rows;
        }
    }

    /// <summary>
    /// Radek tabulky prirazenych pracovniku
    /// </summary>
    public class CalendarToAccountRow : TypedDataRow<TableCalendarToAccount>
    {
        public CalendarToAccountRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        #region GET/SET VALUES

        /// <summary>
        /// Each getter converts through GetValue, while each setter assigns the value directly by
        /// column.
        /// </summary>
        public int CalendarToAccountID
        {
            get { return GetValue<int>(TypedTable.colCalendarToAccountID); }
            set { this[TypedTable.colCalendarToAccountID] = value; }
        }

        public int CalendarID
        {
            get { return GetValue<int>(TypedTable.colCalendarID); }
            set { this[TypedTable.colCalendarID] = value; }
        }

        public int AccountID
        {
            get { return GetValue<int>(TypedTable.colAccountID); }
            set { this[TypedTable.colAccountID] = value; }
        }

        public int AssocType
        {
            get { return GetValue<int>(TypedTable.colAssocType); }
            set { this[TypedTable.colAssocType] = value; }
        }

        public bool ConfirmedByResource
        {
            get { return GetValue<bool>(TypedTable.colConfirmedByResource); }
            set { this[TypedTable.colConfirmedByResource] = value; }
        }

        #endregion
    }
}
