/*
 * Typed table of settlement rows that declares the settlement columns and serves several queries
 * over them. It caches a SettlementSumItem with the total percent, total amount and count of
 * non-deleted rows. Sum builds the cache on first use, and OnRowChanged, OnRowDeleted and ResetSum
 * set it back to null so the next read recomputes it. Account lookups filter with
 * DataTable.Select, which skips deleted rows. CopySettlements appends copies of another table's
 * live rows; for rows that already carry an invoice, it clears the invoice number and subject flag
 * on the copy.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Gen
{
    public class SettlementTable : TypedEntityDataTable<SettlementRow>
    {
        public readonly EntityDataColumnAutoIncrement colSettlementID = new EntityDataColumnAutoIncrement("SettlementID");
        public readonly EntityDataColumn colMasterID = new EntityDataColumn("MasterID", typeof(int)) {Copy = false};
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof (int));
        public readonly EntityDataColumn colPercent = new EntityDataColumn("Percent", typeof (decimal));
        public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof (decimal));
        public readonly EntityDataColumn colIsInvoiceSubject = new EntityDataColumn("IsInvoiceSubject", typeof (bool)) { DefaultValue = false };
        public readonly EntityDataColumn colInvoiceId = new EntityDataColumn("InvoiceID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colInvoiceItemId = new EntityDataColumn("InvoiceItemID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colInvoiceNumber = new EntityDataColumn("InvoiceNumber", typeof (string));
        /// <summary>
        /// Because IsComputed starts as true, the NoRecompute column begins as an in-memory flag;
        /// IsNoRecomputeInDB reverses this per table instance.
        /// </summary>
        public readonly EntityDataColumn colNoRecompute = new EntityDataColumn("NoRecompute", typeof(bool))
        {
            IsComputed = true //dummy property, pak se neuklada do DB
        };
        public readonly EntityDataColumn colIsForAdvance = new EntityDataColumn("IsForAdvance", typeof (bool)) { DefaultValue = false};
        public readonly EntityDataColumn colAdvanceAmount = new EntityDataColumn("AdvanceAmount", typeof(decimal)) { DefaultValue = 0, Copy = false }; 

        /// <summary>
        /// Cached totals; null means they must be recomputed before the next read of Sum.
        /// </summary>
        private SettlementSumItem _sum;

        public SettlementTable(string tableName)
        {
            this.Columns.AddRange(new EntityDataColumn[] 
            { 
                this.colSettlementID, 
                this.colMasterID,
                this.colAccountID,
                this.colPercent,
                this.colAmount,
                this.colIsInvoiceSubject,
                this.colInvoiceId,
                this.colInvoiceItemId,
                this.colInvoiceNumber,
                this.colNoRecompute,
                this.colIsForAdvance,
                this.colAdvanceAmount
            });

            this.TableName = tableName;
        }

        /// <summary>
        /// Stored as the inverse of colNoRecompute.IsComputed: setting true clears IsComputed on
        /// this table's column, and setting false sets it again.
        /// </summary>
        public bool IsNoRecomputeInDB
        {
            get
            {
                return !this.colNoRecompute.IsComputed;
            }
            set
            {
                this.colNoRecompute.IsComputed = !value;
            }
        }

        /// <summary>
        /// Computes lazily, so a read right after any row change pays for a full pass over Rows.
        /// </summary>
        public SettlementSumItem Sum
        {
            get
            {
                if (this._sum == null) this.ComputeSum();
                return this._sum;
            }
        }

        public void ResetSum()
        {
            this._sum = null;
        }

        /// <summary>
        /// Builds a filter such as "AccountID=42"; Select returns only current rows, so a deleted
        /// settlement for that account does not count.
        /// </summary>
        public bool ContainsSettlementFromAccount(int accountId)
        {
            string filter = string.Format("{0}={1}", this.colAccountID.ColumnName, accountId);
            var rows = this.Select(filter);
            return rows.Length > 0;
        }

        /// <summary>
        /// Sums amount and percent over non-deleted rows other than the given one, and does not
        /// touch the cache. The count is Rows.Count - 1 and includes deleted rows: with 4 rows, one
        /// of them deleted, the count is 3.
        /// </summary>
        public SettlementSumItem ComputeSumExceptRow(SettlementRow row)
        {
            decimal amount = 0;
            decimal percent = 0;

            foreach (SettlementRow item in this.Rows)
            {
                if (item != row)
                {
                    if (item.RowState != DataRowState.Deleted)
                    {
                        amount += item.Amount;
                        percent += item.Percent;
                    }
                }
            }

            return new SettlementSumItem(percent, amount, this.Rows.Count - 1);
        }

        /// <summary>
        /// Uses the same filter as ContainsSettlementFromAccount and returns the first match in
        /// Select order, or null when no current row has that account.
        /// </summary>
        public SettlementRow FindSettlementByAccountId(int accountId)
        {
            string filter = string.Format("{0}={1}", this.colAccountID.ColumnName, accountId);
            var rows = (SettlementRow[])this.Select(filter);

            if (rows.Length > 0)
            {
                return rows[0];
            }

            return null;
        }

        public string GetInvoiceNumbers()
        {
            // Keeps current rows marked as invoice subjects that have a non-blank number, sorts
            // them, and removes duplicates by grouping: numbers "B2", "A1", "B2" give "A1, B2".
            var query = this.AsEnumerable().Cast<SettlementRow>().Where(r => r.RowState != DataRowState.Deleted && r.IsInvoiceSubject && !string.IsNullOrWhiteSpace(r.InvoiceNumber))
                .OrderBy(r => r.InvoiceNumber).GroupBy(r => r.InvoiceNumber).Select(g => g.Key);

            return string.Join(", ", query);
        }

        /// <summary>
        /// For each non-deleted source row, creates a new row (a child of parentRow when one is
        /// given) and fills it through CopyEntityRow. Each Rows.Add raises the row-change event,
        /// which clears the cached sum.
        /// </summary>
        public void CopySettlements(SettlementTable srcTable, DataRow parentRow = null)
        {
            var items = from SettlementRow srcRow in srcTable.AsEnumerable()
                        where srcRow.RowState != DataRowState.Deleted
                        select srcRow;

            SettlementRow dstRow;

            foreach (var srcRow in items)
            {
                dstRow = null;

                if(parentRow != null)
                    dstRow = this.NewChildRow(parentRow) as SettlementRow;
                else
                    dstRow = this.NewRow() as SettlementRow;

                this.CopyEntityRow(srcRow, dstRow);
                
                // A source row with a nonzero InvoiceId keeps the copy from showing that invoice's
                // number or being flagged as an invoice subject.
                if(srcRow.InvoiceId != 0)
                {
                    dstRow.InvoiceNumber = string.Empty;
                    dstRow.IsInvoiceSubject = false;
                }

                this.Rows.Add(dstRow);
            }
        }

        private void ComputeSum()
        {
            decimal amount = 0;
            decimal percent = 0;

            foreach (SettlementRow item in this.Rows)
            {
                if (item.RowState != DataRowState.Deleted)
                {
                    amount += item.Amount;
                    percent += item.Percent;
                }
            }

            // The count is taken in a second pass over the same non-deleted rows, so it matches
            // the rows that were summed.
            int count = (from SettlementRow r in this.AsEnumerable()
                        where r.RowState != DataRowState.Deleted
                        select r).Count();

            this._sum = new SettlementSumItem(percent, amount, count);
        }

        /// <summary>
        /// Any row-change notification, including adds and edits, clears the cache so that Sum
        /// reflects the new values.
        /// </summary>
        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);
            this._sum = null;
        }

        protected override void OnRowDeleted(DataRowChangeEventArgs e)
        {
            base.OnRowDeleted(e);
            this._sum = null;
        }

        /// <summary>
        /// Read-only snapshot of one set of totals; its values do not follow later edits to the
        /// table.
        /// </summary>
        public class SettlementSumItem
        {
            private decimal _percent;
            private decimal _amount;
            private int _count;

            public SettlementSumItem(decimal percent, decimal amount, int count)
            {
                this._percent = percent;
                this._amount = amount;
                this._count = count;
            }

            public decimal Percent
            {
                get { return this._percent; }
            }

            public decimal Amount
            {
                get { return this._amount; }
            }

            public int Count
            {
                get { return this._count; }
            }
        }
    }
}
