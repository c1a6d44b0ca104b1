/*
 * Holds one external movement of a given ExternalMoveKind as a data set of a move table and a
 * settlement table, related by MoveID to MasterID. The kind passed to the factory names both
 * database tables and is reused when copying. Settlement editing is forwarded to a
 * SettlementHelper built over this entity, while loading, saving and deleting go through
 * DataManagerExternalMove. Validate requires the settlements to add up exactly to the move amount,
 * and GetEntries turns current settlement rows into accounting entries, inverted for outgoing
 * moves.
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
    /// Entita pohybu bez vazby na let, tj. pro banku a pokladnu
    /// </summary>
    public class EntityExternalMove : EntityDataSet, ISettlementMaster, IAccountingEntity
    {
        ExternalMoveKind _kind;

        /* tabulky */
        ExternalMoveTable _tblMove;
        SettlementTable _tblSettlements;

        SettlementHelper _settlementHelper;

        /// <summary>
        /// The only way to create an instance, since the constructor is private.
        /// </summary>
        public static EntityExternalMove CreateExternalMove(ExternalMoveKind kind)
        {
            return new EntityExternalMove(kind);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the data manager exists before
        /// any table is built.
        /// </summary>
        DataManagerExternalMove _dm = new DataManagerExternalMove();

        private EntityExternalMove(ExternalMoveKind kind)
        {
            _kind = kind;

            _tblMove = new ExternalMoveTable(_kind);
            _tblSettlements = new SettlementTable(_kind.DbTableSettlements);

            // Both tables must be in the data set before the relation is added, because a
            // DataRelation can only join tables of the same DataSet.
            Tables.Add(_tblMove);
            Tables.Add(_tblSettlements);

            Relations.Add("MoveToSettlements", _tblMove.colMoveID, _tblSettlements.colMasterID);

            // Created last, after the tables and the relation it works with are in place.
            _settlementHelper = new SettlementHelper(this);
        }

        /* -- tabulka posunu -- */
        public ExternalMoveTable TableMove
        {
            get { return _tblMove; }
        }

        public SettlementTable TableSettlements
        {
            get { return _tblSettlements; }
        }

        public ExternalMoveKind Kind
        {
            get { return _kind; }
        }

        /// <summary>
        /// Settlements are cleared first; NewRecord then clears the move table and adds one fresh
        /// row as an income move.
        /// </summary>
        public override void NewEntity()
        {
            _tblSettlements.Clear();
            _tblMove.NewRecord();
        }

        /// <summary>
        /// Vytvori novy zaznam
        /// </summary>
        public void NewEntity(ExternalMoveType moveType = ExternalMoveType.Income)
        {
            _tblSettlements.Clear();
            _tblMove.NewRecord(moveType);
        }

        /// <summary>
        /// NewEntity runs first so the copy has its own move row with a fresh date, VAT rate and
        /// document number for the same move type. Fields are then copied over that row, and the
        /// settlements are copied and attached to the new move row.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityExternalMove newEntity = CreateExternalMove(_kind);

            newEntity.NewEntity(_tblMove.MoveType);

            newEntity.TableMove.CopyFromEntityTable(_tblMove);
            newEntity.TableSettlements.CopySettlements(_tblSettlements, newEntity.TableMove.EntityRow);

            return newEntity;
        }

        public override void LoadEntity(int id)
        {
            Clear();
            _dm.LoadMove(id, this);
        }

        /// <summary>
        /// Audit columns are stamped with the current user's name before saving. Afterwards the
        /// entity is reloaded by the MoveID the move row holds, and LoadEntity clears everything
        /// before loading.
        /// </summary>
        public override void SaveEntity()
        {
            _tblMove.SetAuditColumns(User.Current.UserName);
            _dm.SaveMove(this);

            LoadEntity(_tblMove.colMoveID.GetValue<int>());
        }

        public override void DeleteEntity()
        {
            _dm.DeleteMove(this);
        }

        public override void Validate()
        {
            base.Validate();

            LockingManager.ValidateEntityLocking(this);

            _tblMove.Validate();

            #region Validace alokaci

            // Settlements must equal the move amount exactly: with an amount of 1000, settlements
            // of 900 add err_settlementsLessFlightPrice, 1100 add err_settlementAmountSumToHigh,
            // and 1000 add nothing.
            decimal sumAmount = _tblMove.colAmount.GetValue<decimal>();
            decimal sumSettlements = _tblSettlements.Sum.Amount;

            if (sumSettlements < sumAmount)
            {
                BusinessErrors.Add("err_settlementsLessFlightPrice");
            }
            else if (sumSettlements > sumAmount)
            {
                BusinessErrors.Add("err_settlementAmountSumToHigh");
            }

            #endregion Validace alokaci
        }

        #region ISettlementMaster members

        public decimal TotalPrice
        {
            get { return _tblMove.colAmount.GetValue<decimal>(); }
            set { _tblMove.colAmount.SetValue<decimal>(value); }
        }

        public decimal RestToSettlement
        {
            get { return _settlementHelper.RestToSettlement; }
        }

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

        /// <summary>
        /// The new row is made as a child of the current move row but stays outside the table until
        /// InsertSettlementRow adds it.
        /// </summary>
        public SettlementRow CreateSettlementRow()
        {
            return (SettlementRow)_tblSettlements.NewChildRow(_tblMove.EntityRow);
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
            _settlementHelper.SetInvoicing(accountId, invoiceNumber, isInvoiceSubject);
        }

        public void SetIsForAdvance(int accountId, bool isForAdvance)
        {
            _settlementHelper.SetIsForAdvance(accountId, isForAdvance);
        }

        public string UpdateSettlementsByTotalPrice()
        {
            return _settlementHelper.UpdateSettlementsByTotalPrice();
        }

        #endregion ISettlementMaster members

        #region IAccountingEntity Members

        public IEnumerable<AccountingEntry> GetEntries()
        {
            List<AccountingEntry> entries = new List<AccountingEntry>();
            // CurrentRows leaves deleted settlement rows out, so only live allocations become
            // entries.
            SettlementRow[] sRows = (SettlementRow[])_tblSettlements.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows);

            ExternalMoveType moveType = _tblMove.colMoveType.GetValue<ExternalMoveType>();

            foreach (SettlementRow r in sRows)
            {
                AccountingEntry entry = new AccountingEntry() { AccountId = r.AccountID, Amount = r.Amount };
                entry.Note = "Externí pohyb";

                // Entries of outgoing moves are inverted; income moves keep the settlement amount
                // as it is.
                if (moveType == ExternalMoveType.Outgoing)
                    entry.Invert();

                entries.Add(entry);
            }

            return entries;
        }

        #endregion IAccountingEntity Members
    }
}
