/*
 * Holds one invoice as a DataSet: a header table, item tables for flights, para jumps, external
 * moves, stock moves, common items and advances, three per-rate VAT recap tables and a settlement
 * table, all tied to the header by invoice ID. RecalculateSum rebuilds the recaps and header sums
 * from the items in a fixed order and then brings the settlements into line with the result.
 * SaveEntity recalculates, stamps audit columns, saves through the data manager and reloads the
 * invoice by its ID. The settlement members hand their work to a SettlementHelper built over this
 * entity, and GetEntries turns the current settlement rows into accounting entries.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Gen;
using FO.Module_Accounts;
using FO.Settings;
using FO.Users;

namespace FO.Module_FinancialEvidence
{
    /// <summary>
    /// Works as a settlement master and as an accounting entity. Its tables are created once per
    /// instance and are reused across NewEntity and LoadEntity, which clear them.
    /// </summary>
    public class EntityInvoice : EntityDataSet, ISettlementMaster, IAccountingEntity
    {
        private DataManagerInvoicing _dm = new DataManagerInvoicing();
        private TableInvoice _tblInvoice = new TableInvoice();
        private TableInvoiceToExternalMove _tblExternalMoves = new TableInvoiceToExternalMove();
        private TableInvoiceToFlight _tblFlights = new TableInvoiceToFlight();
        private TableInvoiceToParaJump _tblParaJumps = new TableInvoiceToParaJump();
        private TableInvoiceToStockMove _tblStockMoves = new TableInvoiceToStockMove();
        private TableInvoiceToCommonItem _tblCommonItems = new TableInvoiceToCommonItem();
        private TableInvoiceToAdvance _tblAdvanceItems = new TableInvoiceToAdvance();
        /// <summary>
        /// Per-rate recap of the five ordinary item tables, rebuilt by RecalculateVAT.
        /// </summary>
        private TableInvoiceVATRecap _tblVATrecap = new TableInvoiceVATRecap("tblInvoiceVATRecap");
        /// <summary>
        /// Recap of the advance items only, filled by RecalculateAdvanceVAT.
        /// </summary>
        private TableInvoiceVATRecap _tblVATrecapAdvance = new TableInvoiceVATRecap("tblInvoiceVATRecapAdvance");
        /// <summary>
        /// Per-rate difference between the ordinary recap and the advance recap.
        /// </summary>
        private TableInvoiceVATRecap _tblVATrecapResult = new TableInvoiceVATRecap("tblInvoiceVATRecapResult");
        /// <summary>
        /// Settlement rows point to the invoice through colMasterID, not colInvoiceID.
        /// </summary>
        private SettlementTable _tblSettlements = new SettlementTable("tblInvoiceSettlement");
        /// <summary>
        /// The five item tables whose recaps are merged into the main recap. Advance items are left
        /// out here because they feed a recap of their own that is subtracted later.
        /// </summary>
        private readonly TableInvoiceItemBase[] _vatTables;
        private SettlementHelper _settlementHelper;

        public EntityInvoice()
        {
            // Every table must be in this DataSet before the relations below are added, because a
            // relation can only join tables that belong to the same DataSet.
            this.Tables.AddRange(new DataTable[] {_tblInvoice,
				_tblExternalMoves,_tblFlights,_tblParaJumps,_tblStockMoves,_tblCommonItems,_tblAdvanceItems,
                _tblVATrecap,_tblVATrecapAdvance,_tblVATrecapResult
                ,_tblSettlements});
            // Relations added with only parent and child columns also create constraints, so a
            // child row's invoice ID must match an existing header row.
            Relations.Add("InvoiceToExternalMove", _tblInvoice.colInvoiceID, _tblExternalMoves.colInvoiceID);
            Relations.Add("InvoiceToFlight", _tblInvoice.colInvoiceID, _tblFlights.colInvoiceID);
            Relations.Add("InvoiceToPara", _tblInvoice.colInvoiceID, _tblParaJumps.colInvoiceID);
            Relations.Add("InvoiceToStock", _tblInvoice.colInvoiceID, _tblStockMoves.colInvoiceID);
            Relations.Add("InvoiceToCommonItems", _tblInvoice.colInvoiceID, _tblCommonItems.colInvoiceID);
            Relations.Add("InvoiceToAdvanceItems", _tblInvoice.colInvoiceID, _tblAdvanceItems.colInvoiceID);
            Relations.Add("InvoiceToVATrecap", _tblInvoice.colInvoiceID, _tblVATrecap.colInvoiceID);
            Relations.Add("InvoiceToVATrecapAdvance", _tblInvoice.colInvoiceID, _tblVATrecapAdvance.colInvoiceID);
            Relations.Add("InvoiceToVATrecapResult", _tblInvoice.colInvoiceID, _tblVATrecapResult.colInvoiceID);
            Relations.Add("InvoiceToSettlement", _tblInvoice.colInvoiceID, _tblSettlements.colMasterID);

            // Built after the tables exist so the array holds the same instances that were added
            // to the DataSet.
            _vatTables = new TableInvoiceItemBase[] { _tblExternalMoves, _tblFlights, _tblParaJumps, _tblStockMoves, _tblCommonItems };
            // Created last, once every table and relation is in place.
            _settlementHelper = new SettlementHelper(this);
        }

        public TableInvoice TableInvoice
        {
            get { return _tblInvoice; }
        }

        public TableInvoiceToExternalMove TableExternalMoves
        {
            get { return _tblExternalMoves; }
        }

        public TableInvoiceToFlight TableFlights
        {
            get { return _tblFlights; }
        }

        public TableInvoiceToParaJump TableParaJumps
        {
            get { return _tblParaJumps; }
        }

        public TableInvoiceToStockMove TableStockMoves
        {
            get { return _tblStockMoves; }
        }

        public TableInvoiceToCommonItem TableCommonItems
        {
            get { return _tblCommonItems; }
        }

        public TableInvoiceToAdvance TableAdvanceItems
        {
            get { return _tblAdvanceItems; }
        }

        public TableInvoiceVATRecap TableVATrecap
        {
            get { return _tblVATrecap; }
        }

        public TableInvoiceVATRecap TableVATrecapAdvance
        {
            get { return _tblVATrecapAdvance; }
        }

        public TableInvoiceVATRecap TableVATrecapResult
        {
            get { return _tblVATrecapResult; }
        }

        public SettlementTable TableSettlements
        {
            get { return _tblSettlements; }
        }

        /// <summary>
        /// Clears every table and then adds one empty header row, so item and settlement rows start
        /// with nothing to reference but that header.
        /// </summary>
        public override void NewEntity()
        {
            this.Clear();
            _tblInvoice.NewRecord();
        }

        /// <summary>
        /// Only the header and the common items are carried over. Flights, para jumps, external and
        /// stock moves, advances and settlements are not copied.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityInvoice result = new EntityInvoice();
            result.NewEntity();
            result.TableInvoice.CopyFromEntityTable(_tblInvoice);
            // The copied rows are attached to the new header row, so they take the copy's invoice
            // ID.
            result.TableCommonItems.CopyAllRows(_tblCommonItems, result.TableInvoice.EntityRow);
            // The recap tables and sums are not copied, so they are rebuilt from the copied common
            // items.
            result.RecalculateSum();
            return result;
        }

        public override void LoadEntity(int id)
        {
            // Clearing first stops rows of a previously loaded invoice from staying mixed in with
            // the new ones.
            this.Clear();
            _dm.LoadInvoice(id, this);
        }

        public override void SaveEntity()
        {
            // The sums and settlements follow the items as they stand, edited ones too.
            RecalculateSum();
            // Stamps the current user's name on the header before it is saved.
            _tblInvoice.SetAuditColumns(User.Current.UserName);
            _dm.SaveInvoice(this);
            // The ID is read from the header after the save, and the entity is then loaded again
            // under that ID.
            this.LoadEntity(_tblInvoice.colInvoiceID.GetValue<int>());
        }

        /// <summary>
        /// Gives each live settlement row this invoice's ID and general invoice number and marks it
        /// as an invoice subject. Rows marked Deleted are skipped, since writing to their fields
        /// would throw.
        /// </summary>
        public void ConsolidateSettlements()
        {
            foreach (SettlementRow r in _tblSettlements.AsEnumerable().Cast<SettlementRow>().Where(r => r.RowState != DataRowState.Deleted))
            {
                r.InvoiceId = this._tblInvoice.colInvoiceID.GetValue<int>();
                r.InvoiceNumber = _tblInvoice.GetGeneralInvoiceNumber();
                r.IsInvoiceSubject = true;
            }
        }

        public override void DeleteEntity()
        {
            _dm.DeleteInvoice(this);
        }

        public override void Validate()
        {
            // The base checks run first, then the locking check on this entity.
            base.Validate();

            LockingManager.ValidateEntityLocking(this);
        }

        /// <summary>
        /// The order matters. The result step subtracts the advance sums from the item sums, so
        /// both must be current before it runs, and the settlement update runs last, once the sums
        /// are final.
        /// </summary>
        public void RecalculateSum()
        {
            RecalculateVAT();
            RecalculateAdvanceVAT();
            RecalculateResultVAT();
            _settlementHelper.UpdateSettlementsByTotalPrice();
        }

        private void RecalculateVAT()
        {
            // A new scratch table on every call, passed to each of the five item tables in turn,
            // so the grouping below sees the recap rows of all of them together.
            TableInvoiceVATRecap tmpVATrecap = new TableInvoiceVATRecap("tmpVATRecap");
            foreach (TableInvoiceItemBase tbl in this._vatTables)
            {
                tbl.GetVATrecap(tmpVATrecap);
            }
            // Groups by rate in ascending order and sums each group before any rounding. For
            // example, two rows at rate 21 with VAT 2.10 and 4.20 become one row with VAT 6.30.
            var q = from r in tmpVATrecap.AsEnumerable().Cast<InvoiceVATRecapRow>()
                    orderby r.VATrate
                    group r by r.VATrate into g
                    select new { VatRate = g.Key, VatAmountSum = g.Sum(r => r.VATamount), VatBaseSum = g.Sum(r => r.PriceWithoutVAT), TotalPriceSum = g.Sum(r => r.TotalPrice) };

            // Old rows are removed first so that a rate no longer used by any item does not remain
            // in the recap.
            _tblVATrecap.DeleteAllRows();
            foreach (var rs in q)
            {
                InvoiceVATRecapRow row = _tblVATrecap.InsertNewRow();
                row.VATrate = rs.VatRate;
                // Each rate's VAT, base and total are rounded with the VAT rounding setting.
                row.VATamount = CommonSettings.Instance.VATroundingKind.Rounding.Round(rs.VatAmountSum);
                row.PriceWithoutVAT = CommonSettings.Instance.VATroundingKind.Rounding.Round(rs.VatBaseSum);
                row.TotalPrice = CommonSettings.Instance.VATroundingKind.Rounding.Round(rs.TotalPriceSum);
            }

            // Grouping by a constant gives one group, or none when the recap is empty, in which
            // case FirstOrDefault returns null. Rows marked Deleted are skipped because their
            // values cannot be read.
            var rsSum = (from r in _tblVATrecap.AsEnumerable().Cast<InvoiceVATRecapRow>().Where(r => r.RowState != DataRowState.Deleted)
                         group r by 1 into grp
                         select new { TotalPriceSum = grp.Sum(r => r.TotalPrice), VatAmountSum = grp.Sum(r => r.VATamount), VatBaseSum = grp.Sum(r => r.PriceWithoutVAT) }).FirstOrDefault();

            if (rsSum != null)
            {
                // The total price is rounded with the invoice rounding setting, while VAT and base
                // use the VAT rounding setting. Each is a sum of rates that were already rounded.
                _tblInvoice.colSumTotalPrice.Value = CommonSettings.Instance.InvoiceRounding.Rounding.Round(rsSum.TotalPriceSum);
                _tblInvoice.colSumVATamount.Value = CommonSettings.Instance.VATroundingKind.Rounding.Round(rsSum.VatAmountSum);
                _tblInvoice.colSumWithoutVAT.Value = CommonSettings.Instance.VATroundingKind.Rounding.Round(rsSum.VatBaseSum);
            }
            else
            {
                // With no recap rows the sums are set to zero, so sums from earlier items do not
                // linger.
                _tblInvoice.colSumTotalPrice.Value = 0;
                _tblInvoice.colSumVATamount.Value = 0;
                _tblInvoice.colSumWithoutVAT.Value = 0;
            }
        }

        private void RecalculateAdvanceVAT()
        {
            // The advance recap is filled directly by the advance table and is not regrouped by
            // rate or rounded row by row.
            _tblVATrecapAdvance.DeleteAllRows();
            _tblAdvanceItems.GetVATrecap(_tblVATrecapAdvance);
            var rsSum = (from r in _tblVATrecapAdvance.UndeletedRows().Cast<InvoiceVATRecapRow>()
                         group r by 1 into grp
                         select new { TotalPriceSum = grp.Sum(r => r.TotalPrice), VatAmountSum = grp.Sum(r => r.VATamount), VatBaseSum = grp.Sum(r => r.PriceWithoutVAT) }).FirstOrDefault();

            if (rsSum != null)
            {
                // Uses the same split as the item sums: invoice rounding for the price, VAT
                // rounding for VAT and base.
                _tblInvoice.colSumAdvancePrice.Value = CommonSettings.Instance.InvoiceRounding.Rounding.Round(rsSum.TotalPriceSum);
                _tblInvoice.colSumAdvanceVATamount.Value = CommonSettings.Instance.VATroundingKind.Rounding.Round(rsSum.VatAmountSum);
                _tblInvoice.colSumAdvanceWithoutVAT.Value = CommonSettings.Instance.VATroundingKind.Rounding.Round(rsSum.VatBaseSum);
            }
            else
            {
                _tblInvoice.colSumAdvancePrice.Value = 0;
                _tblInvoice.colSumAdvanceVATamount.Value = 0;
                _tblInvoice.colSumAdvanceWithoutVAT.Value = 0;
            }
        }

        private void RecalculateResultVAT()
        {
            // Copies the item recap into a scratch table, adds each advance recap row with its
            // signs flipped, and regroups by rate. For example, rate 21 with total 121 and an
            // advance total of 50 gives a result total of 71.
            TableInvoiceVATRecap tmpVATrecap = new TableInvoiceVATRecap("tmpVATRecap");

            tmpVATrecap.CopyAllRows(_tblVATrecap, null);
            foreach (InvoiceVATRecapRow rowAdv in _tblVATrecapAdvance.UndeletedRows())
            {
                // The row is added to the table before its values are set.
                InvoiceVATRecapRow newRow = tmpVATrecap.NewRow() as InvoiceVATRecapRow;
                tmpVATrecap.Rows.Add(newRow);
                newRow.VATrate = rowAdv.VATrate;
                newRow.VATamount = -1 * rowAdv.VATamount;
                newRow.TotalPrice = -1 * rowAdv.TotalPrice;
                newRow.PriceWithoutVAT = -1 * rowAdv.PriceWithoutVAT;
            }

            // A rate that occurs only among the advances comes out with negative amounts.
            var q = from r in tmpVATrecap.AsEnumerable().Cast<InvoiceVATRecapRow>()
                    orderby r.VATrate
                    group r by r.VATrate into g
                    select new { VatRate = g.Key, VatAmountSum = g.Sum(r => r.VATamount), VatBaseSum = g.Sum(r => r.PriceWithoutVAT), TotalPriceSum = g.Sum(r => r.TotalPrice) };

            // Cleared before refilling for the same reason as the item recap.
            _tblVATrecapResult.DeleteAllRows();
            foreach (var rs in q)
            {
                InvoiceVATRecapRow row = _tblVATrecapResult.InsertNewRow();
                row.VATrate = rs.VatRate;
                row.VATamount = CommonSettings.Instance.VATroundingKind.Rounding.Round(rs.VatAmountSum);
                row.PriceWithoutVAT = CommonSettings.Instance.VATroundingKind.Rounding.Round(rs.VatBaseSum);
                row.TotalPrice = CommonSettings.Instance.VATroundingKind.Rounding.Round(rs.TotalPriceSum);
            }

            // The header's result sums are taken from the header sums, not from the result recap
            // rows, so they follow the header rounding. A total of 1210 with advances of 500 gives
            // 710.
            _tblInvoice.colSumResultPrice.Value = _tblInvoice.colSumTotalPrice.GetValue<decimal>() - _tblInvoice.colSumAdvancePrice.GetValue<decimal>();
            _tblInvoice.colSumResultVATamount.Value = _tblInvoice.colSumVATamount.GetValue<decimal>() - _tblInvoice.colSumAdvanceVATamount.GetValue<decimal>();
            _tblInvoice.colSumResultWithoutVAT.Value = _tblInvoice.colSumWithoutVAT.GetValue<decimal>() - _tblInvoice.colSumAdvanceWithoutVAT.GetValue<decimal>();
        }

        /// <summary>
        /// Pulls items from the account activity into the flight, para jump, external move, stock
        /// move and advance tables, in that order, and collects the messages each transfer returns.
        /// Common items are not transferred. Returns an empty array when no table reports anything.
        /// </summary>
        public string[] TransferFromAccountActivity(EntityAccountActivity activityDS, bool transferAddress = false)
        {
            List<string> result = new List<string>();
            string[] strs = null;
            strs = _tblFlights.TransferMoveFromActivity(activityDS);
            // Each transfer must return an array, even an empty one, because its Length is read
            // without a null check.
            if (strs.Length > 0)
                result.AddRange(strs);
            strs = _tblParaJumps.TransferFromActivity(activityDS);
            if (strs.Length > 0)
                result.AddRange(strs);
            strs = _tblExternalMoves.TransferMoveFromActivity(activityDS);
            if (strs.Length > 0)
                result.AddRange(strs);
            strs = _tblStockMoves.TransferFromActivity(activityDS);
            if (strs.Length > 0)
                result.AddRange(strs);
            strs = _tblAdvanceItems.TransferMoveFromActivity(activityDS);
            if (strs.Length > 0)
                result.AddRange(strs);
            // Sums are recalculated after all transfers, before the optional address step.
            RecalculateSum();
            if (transferAddress)
            {
                // Only when asked, the header takes the activity's account and the invoice address
                // found for that account.
                this._tblInvoice.colAccountID.Value = activityDS.AccountId;
                Address adr = AccountsHelper.GetInvoiceAddressFromAccount(activityDS.AccountId);
                this._tblInvoice.SetAddress(adr);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the result price, meaning the item total minus the advances. Setting it throws
        /// an ApplicationException.
        /// </summary>
        public decimal TotalPrice
        {
            get { return _tblInvoice.colSumResultPrice.GetValue<decimal>(); }
            set { throw new System.ApplicationException("It is not possible set Invoice TotalPrice!"); }
        }

        public decimal RestToSettlement
        {
            get
            {
                return _settlementHelper.RestToSettlement;
            }
        }

        public string AddSettlementPercent(int accountId, decimal percent)
        {
            return this._settlementHelper.AddSettlementPercent(accountId, percent);
        }

        public string AddSettlementAmount(int accountId, decimal amount, bool noRecompute)
        {
            return this._settlementHelper.AddSettlementAmount(accountId, amount, noRecompute);
        }

        public string EditSettlementPercent(SettlementRow row, decimal percent)
        {
            return this._settlementHelper.EditSettlementPercent(row, percent);
        }

        public string EditSettlementAmount(SettlementRow row, decimal amount)
        {
            return this._settlementHelper.EditSettlementAmount(row, amount);
        }


        public string EditSettlementAccount(SettlementRow row, int accountId)
        {
            return this._settlementHelper.EditSettlementAccount(row, accountId);
        }

        public string InsertOrAddAccountAmount(int accountId, decimal amount)
        {
            return this._settlementHelper.InsertOrAddAccountAmount(accountId, amount);
        }

        /// <summary>
        /// The new row is linked to the header but is not yet in the table. InsertSettlementRow has
        /// to add it.
        /// </summary>
        public SettlementRow CreateSettlementRow()
        {
            return (SettlementRow)_tblSettlements.NewChildRow(_tblInvoice.EntityRow, null);
        }

        public void InsertSettlementRow(SettlementRow row)
        {
            _tblSettlements.Rows.Add(row);
        }

        public bool ContainsAccountSettlement(int accountId)
        {
            return _tblSettlements.ContainsSettlementFromAccount(accountId);
        }

        public void SetInvoicing(int accountId, string origInvoiceNumber, string invoiceNumber, bool isInvoiceSubject)
        {
            this._settlementHelper.SetInvoicing(accountId, invoiceNumber, isInvoiceSubject);
        }

        public void SetIsForAdvance(int accountId, bool isForAdvance)
        {
            this._settlementHelper.SetIsForAdvance(accountId, isForAdvance);
        }

        /// <summary>
        /// Makes one entry per settlement row in its current state, so rows marked Deleted are left
        /// out. Each entry carries the row's account, its amount and a fixed note text.
        /// </summary>
        public IEnumerable<AccountingEntry> GetEntries()
        {
            List<AccountingEntry> entries = new List<AccountingEntry>();
            SettlementRow[] stlRows = (SettlementRow[])this._tblSettlements.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows);
            foreach (SettlementRow stlRow in stlRows)
            {
                AccountingEntry entry = new AccountingEntry()
                {
                    AccountId = stlRow.AccountID,
                    Amount = stlRow.Amount
                };
                entry.Note = "Fakturace";
                entries.Add(entry);
            }
            return entries;
        }
    }
}
