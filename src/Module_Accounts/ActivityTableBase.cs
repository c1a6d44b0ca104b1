/*
 * Defines the column set shared by the account activity tables, so the code that totals and
 * filters them can address any of them through the same column fields. The constructor adds the
 * twelve columns declared here, and every subclass inherits them unchanged.
 */
using System;
using System.Data;
using FO.Data;
using FO.Module_FinancialEvidence;

namespace FO.Module_Accounts
{
    public class ActivityTableBase : EntityDataTable
    {
        #region /* --- COLUMNS --- */

        public readonly EntityDataColumn colRecordID = new EntityDataColumn("RecordID", typeof(int));
        public readonly EntityDataColumn colWA = new EntityDataColumn("WA", typeof(string));
        public readonly EntityDataColumn colDate = new EntityDataColumn("Date", typeof(DateTime));
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
        /// <summary>
        /// Typed as ExternalMoveType. The sums in EntityAccountActivity read it as an int and
        /// compare it with the enum's integer value to tell income rows from outgoing rows.
        /// </summary>
        public readonly EntityDataColumn colMoveType = new EntityDataColumn("MoveType", typeof(ExternalMoveType));
        public readonly EntityDataColumn colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal));
        public readonly EntityDataColumn colIsInvoiceSubject = new EntityDataColumn("IsInvoiceSubject", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colInvoiceId = new EntityDataColumn("InvoiceID", typeof(int));
        public readonly EntityDataColumn colInvoiceNumber = new EntityDataColumn("InvoiceNumber", typeof(string));
        public readonly EntityDataColumn colInvoiceItemId = new EntityDataColumn("InvoiceItemId", typeof(int));
        /// <summary>
        /// Rows with this flag set count toward the usable advance totals. Each such row
        /// contributes TotalPrice minus AdvanceAmount, so with AdvanceAmount defaulting to 0 a new
        /// row counts its full TotalPrice.
        /// </summary>
        public readonly EntityDataColumn colIsForAdvance = new EntityDataColumn("IsForAdvance", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colAdvanceAmount = new EntityDataColumn("AdvanceAmount", typeof(decimal)) { DefaultValue = 0 };

        #endregion /* --- COLUMNS --- */

        public ActivityTableBase()
            : base()
        {
            DataColumn[] entityDataColumns = new DataColumn[] {
                colRecordID,
                colWA,
                colDate,
                colDocNumber,
                colMoveType,
                colTotalPrice,
                colIsInvoiceSubject,
                colInvoiceId,
                colInvoiceNumber,
                colInvoiceItemId,
                colIsForAdvance,
                colAdvanceAmount
            };

            // The array order becomes the column ordinal order of the table.
            Columns.AddRange(entityDataColumns);
        }
    }
}
