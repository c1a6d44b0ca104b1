/*
 * Holds the licences assigned to a person. The table keeps the IsExpired column current on its
 * own: every row change or commit triggers a comparison of ValidTo with today. The _isExpiredSet
 * flag guards against re-entry, because writing IsExpired inside the RowChanged handler raises
 * RowChanged again.
 */
using System;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    /// <summary>
    /// tabulka licencí člověka (nastavených jakou licenci daný člověk má)
    /// </summary>
    public class PeopleLicenceTable : EntityDataTable
    {
        /// <summary>
        /// Set while the table itself is writing IsExpired or accepting changes; while it is set,
        /// SetIsExpired returns at once.
        /// </summary>
        private bool _isExpiredSet = false;

        private const string TABLE_NAME = "tblPeopleToLicenceType";

        public readonly EntityDataColumnAutoIncrement colPeopleLicenceID = new EntityDataColumnAutoIncrement("PeopleToLicenceTypeID");
        public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colLicenceTypeID = new EntityDataColumn("LicenceTypeID", typeof(int));
        public readonly EntityDataColumn colNumber = new EntityDataColumn("Number", typeof(string));
        public readonly EntityDataColumn colValidTo = new EntityDataColumn("ValidTo", typeof(DateTime));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        /// <summary>
        /// Marked computed but has no expression; its value is written only by SetIsExpired.
        /// </summary>
        public readonly EntityDataColumn colIsExpired = new EntityDataColumn("IsExpired", typeof(bool)) { IsComputed = true, DefaultValue = false };
        public readonly EntityDataColumn colIsWarning = new EntityDataColumn("IsWarning", typeof(bool)) { DefaultValue = true };

        public PeopleLicenceTable()
            : base()
        {
            DataColumn[] columns = new DataColumn[] {
                this.colPeopleLicenceID,
                this.colPeopleID,
                this.colLicenceTypeID,
                this.colNumber,
                this.colValidTo,
                this.colNote,
                this.colIsExpired,
                this.colIsWarning,
            };
            this.Columns.AddRange(columns);
            this.TableName = PeopleLicenceTable.TABLE_NAME;
        }

        public void RemoveEmptyRows()
        {
        }

        public void SetIsExpired(DataRow row, DateTime limitDate)
        {
            // Stops the recursion: the EndEdit below raises RowChanged, which calls back into this
            // method.
            if (_isExpiredSet)
            {
                return;
            }

            // Field values of a deleted or detached row cannot be read or edited as current
            // values, so such rows are skipped.
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return;
            }

            _isExpiredSet = true;

            bool isExpired = false;
            DateTime validTo = DataUtility.ConvertField<DateTime>(row, this.colValidTo.ColumnName);
            // A ValidTo of DateTime.MinValue means no expiry, and the row keeps IsExpired false.
            if (validTo > DateTime.MinValue)
            {
                isExpired = validTo <= limitDate;
            }

            // EndEdit fires RowChanged with Change, which reaches the guard above and returns.
            row.BeginEdit();
            row.SetField<bool>(this.colIsExpired.ColumnName, isExpired);
            row.EndEdit();

            _isExpiredSet = false;
        }

        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);
            if (e.Action == DataRowAction.Commit || e.Action == DataRowAction.Change)
            {
                SetIsExpired(e.Row, DateTime.Today);
                // Writing IsExpired after a commit leaves the row Modified. Accepting again
                // restores Unchanged, and the guard keeps the resulting Commit event from running
                // SetIsExpired a second time.
                if (e.Action == DataRowAction.Commit && e.Row.RowState == DataRowState.Modified)
                {
                    _isExpiredSet = true;
                    e.Row.AcceptChanges();
                    _isExpiredSet = false;
                }
            }
        }
    }
}
