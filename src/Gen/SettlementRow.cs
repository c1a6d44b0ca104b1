/*
 * Typed row over a SettlementTable: each property reads its cell with GetValue<T> and writes it
 * through the DataRow indexer, using the column fields of the owning table. One property maps to a
 * column with a different name: BookRecordID is stored in the MasterID column. CopyInToSelf copies
 * a small subset of values from another row of the same kind.
 */
using System.Data;
using FO.Data;

namespace FO.Gen
{
    public class SettlementRow : TypedDataRow<SettlementTable>
    {
        public SettlementRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        public int SettlementID
        {
            get { return this.GetValue<int>(this.TypedTable.colSettlementID); }
            set { this[this.TypedTable.colSettlementID] = value; }
        }

        /// <summary>
        /// Reads and writes the table's MasterID column, so the setter changes the same cell as the
        /// table's colMasterID.
        /// </summary>
        public int BookRecordID
        {
            get { return this.GetValue<int>(this.TypedTable.colMasterID); }
            set { this[this.TypedTable.colMasterID] = value; }
        }

        public int AccountID
        {
            get { return this.GetValue<int>(this.TypedTable.colAccountID); }
            set { this[this.TypedTable.colAccountID] = value; }
        }

        public decimal Percent
        {
            get { return this.GetValue<decimal>(this.TypedTable.colPercent); }
            set { this[this.TypedTable.colPercent] = value; }
        }

        public decimal Amount
        {
            get { return this.GetValue<decimal>(this.TypedTable.colAmount); }
            set { this[this.TypedTable.colAmount] = value; }
        }

        public bool IsInvoiceSubject
        {
            get { return this.GetValue<bool>(this.TypedTable.colIsInvoiceSubject); }
            set { this[this.TypedTable.colIsInvoiceSubject] = value; }
        }

        public int InvoiceId
        {
            get { return this.GetValue<int>(this.TypedTable.colInvoiceId); }
            set { this[this.TypedTable.colInvoiceId] = value; }
        }

        public int InvoiceItemId
        {
            get { return this.GetValue<int>(this.TypedTable.colInvoiceItemId); }
            set { this[this.TypedTable.colInvoiceItemId] = value; }
        }

        public string InvoiceNumber
        {
            get { return this.GetValue<string>(this.TypedTable.colInvoiceNumber); }
            set { this[this.TypedTable.colInvoiceNumber] = value; }
        }

        /// <summary>
        /// The table creates this column with IsComputed = true, so by default the value is kept in
        /// memory only; SettlementTable.IsNoRecomputeInDB switches that flag.
        /// </summary>
        public bool NoRecompute 
        {
            get { return this.GetValue<bool>(this.TypedTable.colNoRecompute); }
            set { this[this.TypedTable.colNoRecompute] = value; }
        }

        /// <summary>
        /// Built from the two IDs joined by a dash: SettlementID 5 and BookRecordID 12 give "5-12".
        /// </summary>
        public string UniqueRowAndMasterID
        {
            get { return string.Format("{0}-{1}", this.SettlementID, this.BookRecordID); }
        }

        public bool IsForAdvance
        {
            get { return this.GetValue<bool>(this.TypedTable.colIsForAdvance); }
            set { this[this.TypedTable.colIsForAdvance] = value; }
        }

        public decimal AdvanceAmount
        {
            get
            {
                return this.GetValue<decimal>(this.TypedTable.colAdvanceAmount);
            }
            set
            {
                this[this.TypedTable.colAdvanceAmount] = value;
            }
        }

        /// <summary>
        /// Copies only AccountID, Percent, Amount and IsForAdvance. The row's own IDs, invoice
        /// fields, NoRecompute and AdvanceAmount keep their current values.
        /// </summary>
        public void CopyInToSelf(SettlementRow src)
        {
            this.AccountID = src.AccountID;
            this.Percent = src.Percent;
            this.Amount = src.Amount;
            this.IsForAdvance = src.IsForAdvance;
        }
    }
}
