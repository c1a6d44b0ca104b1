/*
 * Lets the settlements of one `ParaBookJump` row be edited on a private copy before they reach the
 * shared settlement table. Construction copies the main table's undeleted rows for this jump's ID
 * into a separate helper table. All edits, through `SettlementHelper` or directly, act only on
 * that copy. `MergeTo` then writes the copy back. It deletes main rows of this jump that are no
 * longer in the copy, updates matching rows, and adds missing ones. `RejectSettlementChanges`
 * reverts the main table's rows for the jump, not the copy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Gen;

namespace FO.Module_MainBooks
{
    public class ParaBookJumpSettlementProxy : ISettlementMaster
    {
        private SettlementHelper _settlementHelper;

        //***********************************************

        public ParaBookJumpTableRow Row { get; private set; }
        public SettlementTable TableParaSettlement { get; private set; }
        public SettlementTable TableMainSettlement { get; private set; }
        public decimal TotalPrice
        {
            get { return Row.FlightPrice; }
            // The total always comes from the jump row's `FlightPrice`; assigning it always
            // throws.
            set { throw new System.ApplicationException("It is not possible set ParaBook record TotalPrice!"); }
        }
        public decimal RestToSettlement { get { return _settlementHelper.RestToSettlement; } }
        public SettlementTable TableSettlements { get { return TableParaSettlement; } }


        //***********************************************

        public ParaBookJumpSettlementProxy(ParaBookJumpTableRow jumpRow, SettlementTable mainSettlementTable)
        {
            Create(jumpRow, mainSettlementTable);

            // The helper is built after `Create`, so `Row` and `TableParaSettlement` are already
            // set when it receives this object.
            _settlementHelper = new SettlementHelper(this, Settings.CommonSettings.Instance.FlightRoundingKind.Rounding);
        }

        //***********************************************

        private void Create(ParaBookJumpTableRow jumpRow, SettlementTable mainSettlementTable)
        {
            Row = jumpRow;
            TableMainSettlement = mainSettlementTable;
            // The copy inherits `IsNoRecomputeInDB` so it treats `NoRecompute` the same way as the
            // main table.
            TableParaSettlement = new SettlementTable("ParaBookJumpHELPERSettlementTable") { IsNoRecomputeInDB = mainSettlementTable.IsNoRecomputeInDB };

            IEnumerable<SettlementRow> settRows = mainSettlementTable
                .AsEnumerable()
                .Cast<SettlementRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r.BookRecordID == jumpRow.ParaBookJumpID);
            foreach (SettlementRow r in settRows)
            {
                // `ItemArray` values are positional. Both tables are `SettlementTable`, so the
                // columns line up. The copy holds new rows in Added state that are separate from
                // the main table's rows.
                TableParaSettlement.Rows.Add(r.ItemArray);
            }
        }

        //***********************************************

        public void MergeTo(SettlementTable mainSettlementTable)
        {
            // prepareRows
            SettlementRow[] currentSettRows = TableParaSettlement
                .AsEnumerable()
                .Cast<SettlementRow>()
                .Where(r => r.RowState != DataRowState.Deleted)
                .ToArray();
            // These keys decide which main-table rows survive. For example, if the copy holds A
            // and B and the main table holds A, B and C for this jump, C gets deleted.
            string[] currentSettIds = currentSettRows.Select(r => r.UniqueRowAndMasterID).ToArray();

            // clean old rows
            SettlementRow[] origSettRows = mainSettlementTable
                .AsEnumerable()
                .Cast<SettlementRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r.BookRecordID == Row.ParaBookJumpID && !currentSettIds.Contains(r.UniqueRowAndMasterID))
                .ToArray();
            foreach (SettlementRow r in origSettRows)
            {
                r.Delete();
            }
            

            // commit current rows
            foreach (SettlementRow rCur in currentSettRows)
            {
                // Rows are paired by `SettlementID` and `BookRecordID`, not by the unique key used
                // for the deletions above.
                SettlementRow rOrig = mainSettlementTable
                    .AsEnumerable()
                    .Cast<SettlementRow>()
                    .Where(rr => rr.RowState != DataRowState.Deleted && rr.SettlementID == rCur.SettlementID && rr.BookRecordID == rCur.BookRecordID)
                    .FirstOrDefault();

                if (rOrig == null)
                {
                    // When no partner exists, the new row is created as a child of the jump row,
                    // added, and then filled below.
                    rOrig = mainSettlementTable.NewChildRow(Row, null) as SettlementRow;
                    mainSettlementTable.Rows.Add(rOrig);
                }
                // Only `BookRecordID`, `AccountID`, `Percent`, `Amount` and, when enabled,
                // `NoRecompute` are carried to the main table.
                rOrig.BookRecordID = rCur.BookRecordID;
                rOrig.AccountID = rCur.AccountID;
                rOrig.Percent = rCur.Percent;
                rOrig.Amount = rCur.Amount;
                if (mainSettlementTable.IsNoRecomputeInDB)
                {
                    rOrig.NoRecompute = rCur.NoRecompute;
                }
            }
        }

        //***********************************************

        public void UpdateSettlements()
        {
            _settlementHelper.UpdateSettlementsByTotalPrice();
        }

        //***********************************************

        public string ChangeSettlementAccount(int origAccountId, int newAccountId)
        {
            // An unknown account leaves the copy unchanged. The result is the empty string in both
            // cases.
            SettlementRow row = TableParaSettlement.FindSettlementByAccountId(origAccountId);
            if (row != null)
                row.AccountID = newAccountId;
            return string.Empty;
        }
        //***********************************************

        public void RejectSettlementChanges()
        {
            // Only undeleted main rows of this jump are reverted. Rows deleted by `MergeTo` are
            // filtered out and stay deleted, and the copy is left as it is.
            SettlementRow[] rows = TableMainSettlement
                .AsEnumerable()
                .Cast<SettlementRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r.BookRecordID == Row.ParaBookJumpID)
                .ToArray();

            foreach (SettlementRow r in rows)
            {
                r.RejectChanges();
            }
        }






        //***********************************************
        // Settlement Helper

        public string AddSettlementPercent(int accountId, decimal percent)
        {
            return _settlementHelper.AddSettlementPercent(accountId, percent);
        }

        public string AddSettlementAmount(int accountId, decimal amount, bool noRecompute)
        {
            return _settlementHelper.AddSettlementAmount(accountId, amount, noRecompute);
        }

        public string EditSettlementPercent(SettlementRow row, decimal percent)
        {
            return _settlementHelper.EditSettlementPercent(row, percent);
        }

        public string EditSettlementAmount(SettlementRow row, decimal amount)
        {
         
            return _settlementHelper.EditSettlementAmount(row, amount);

        }

        public string EditSettlementAccount(SettlementRow row, int accountId)
        {
            return _settlementHelper.EditSettlementAccount(row, accountId);
        }

        public string InsertOrAddAccountAmount(int accountId, decimal amount)
        {
            return _settlementHelper.InsertOrAddAccountAmount(accountId, amount);
        }

        public SettlementRow CreateSettlementRow()
        {
            // The new row is tagged with the jump's ID but not yet added. `InsertSettlementRow`
            // adds it to the copy.
            SettlementRow row = TableParaSettlement.NewRow() as SettlementRow;
            row.BookRecordID = Row.ParaBookJumpID;
            return row;
        }

        public void InsertSettlementRow(SettlementRow row)
        {
            TableParaSettlement.Rows.Add(row);
        }

        public bool ContainsAccountSettlement(int accountId)
        {
            return TableParaSettlement.ContainsSettlementFromAccount(accountId);
        }

        public void SetInvoicing(int accountId, string origInvoiceNumber, string invoiceNumber, bool isInvoiceSubject)
        {
            // The helper works on this proxy and therefore on the copy, not the main table.
            _settlementHelper.SetInvoicing(accountId, invoiceNumber, isInvoiceSubject);
        }

        public void SetIsForAdvance(int accountId, bool isForAdvance)
        {
            _settlementHelper.SetIsForAdvance(accountId, isForAdvance);
        }
    }
}
