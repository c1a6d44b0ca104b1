/*
 * Defines the single-row header table of an internal move. Its typed columns carry defaults, and
 * the constructor adds audit columns, sets period validation on DocDate and enables locking.
 * NewRecord resets the table to one new row and fills in the date, the next document number for
 * the current economic period and the VAT rate from common settings.
 */
namespace FO.Module_FinancialEvidence {
    using System;

    using FO.Data;
    using FO.Gen;
    using FO.Settings;

    /// <summary>
    /// Reprezentuje implicitní tabulku obsahující hlavičku interního pohybu.
    /// </summary>
    public class InternalMoveTable : EntityDataTable {
        private const string TABLE_NAME = "tblInternalMove";

        /// <summary>
        /// Serves as the parent key for both settlement tables through MasterID.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colInternalMoveID = new EntityDataColumnAutoIncrement("InternalMoveID");
        /// <summary>
        /// Copy = false here and on DocDate, so a copied entity keeps the number and date that its
        /// own NewRecord gave it.
        /// </summary>
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colDocDate = new EntityDataColumn("DocDate", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));
        /// <summary>
        /// Both settlement sides must sum to exactly this value for Validate to pass.
        /// </summary>
        public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colVATRate = new EntityDataColumn("VATRate", typeof(double)) { DefaultValue = 0 };
        public readonly EntityDataColumn colNoVAT = new EntityDataColumn("NoVAT", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colNoInvoice = new EntityDataColumn("NoInvoice", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colEnableAmountEdit = new EntityDataColumn("EnableAmountEdit", typeof(bool)) { DefaultValue = true };

        /// <summary>
        /// Create new instance of InternalMovement object.
        /// </summary>
        public InternalMoveTable() {
            Columns.AddRange(new EntityDataColumn[] {
                colInternalMoveID,
                colDocNumber,
                colDocDate,
                colSubject,
                colAmount,
                colVATRate,
                colNoVAT,
                colNoInvoice,
                colEnableAmountEdit});
            this.AddAuditColumns();
            TableName = InternalMoveTable.TABLE_NAME;
            SetPeriodValidation(colDocDate);
            SetLocking();
        }

        /// <summary>
        /// Create new record
        /// </summary>
        public void NewRecord() {
            // Clearing first means the table holds only the new row when the Value assignments
            // below run.
            Clear();

            var row = NewRow();
            Rows.Add(row);

            colDocDate.Value = ImplicitFlightDate.Date;
            // Each call asks the numbering line for a number, keyed by the year of the current
            // economic period.
            colDocNumber.Value = DocNumberLineManagers.InternalMovementNumLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
            colVATRate.Value = CommonSettings.Instance.VAT;
            this.colEnableAmountEdit.Value = true;
        }
    }
}
