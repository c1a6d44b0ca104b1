/*
 * Holds one internal move as a dataset made of a header table and two settlement tables, one for
 * payers and one for recipients, each linked to the header by InternalMoveID. Each settlement
 * table is wrapped in an InternalMoveSettlementProxy, and both proxies read and write the same
 * header Amount as their TotalPrice. Loading, saving and deleting go through
 * DataManagerInternalMove. Saving stamps the audit columns, persists the data, then reloads the
 * entity by its ID. Validate requires each settlement side to sum exactly to the header amount,
 * and GetEntries turns the current settlement rows into accounting entries.
 */
namespace FO.Module_FinancialEvidence {
    using System.Data;
    using System.Collections.Generic;

    using FO.Data;
    using FO.Gen;

    using FO.Module_Accounts;
    using FO.Users;

    public class EntityInternalMove : EntityDataSet, IAccountingEntity {
        /// <summary>
        /// Set in the constructor only after the tables and relations exist, because each proxy
        /// reaches the header through this dataset and builds child rows of the header row.
        /// </summary>
        private InternalMoveSettlementProxy _proxyPayers = null;
        private InternalMoveSettlementProxy _proxyRecipients = null;

        private InternalMoveTable _tblInternalMove = new FO.Module_FinancialEvidence.InternalMoveTable();
        private SettlementTable _tblPayers = new SettlementTable("tblInternalMovePayer");
        private SettlementTable _tblRecipients = new SettlementTable("tblInternalMoveRecipient");
        private DataManagerInternalMove _dm = new DataManagerInternalMove();


        /// <summary>
        /// Create new instatnce of EntityInternalMove object.
        /// </summary>
        public EntityInternalMove() : base() {
            // The tables have to belong to the dataset before the relations below are added, since
            // a DataSet relation can only link columns of tables it contains.
            Tables.AddRange(new DataTable[] {
                _tblInternalMove,
                _tblPayers,
                _tblRecipients});
            // Payer and recipient rows point to the header through MasterID. CopyEntity and the
            // proxy's CreateSettlementRow both use the header EntityRow as the parent row.
            Relations.Add("MovementToPayer", _tblInternalMove.colInternalMoveID, _tblPayers.colMasterID);
            Relations.Add("MovementToRecipient", _tblInternalMove.colInternalMoveID, _tblRecipients.colMasterID);
            
            _proxyPayers = new InternalMoveSettlementProxy(this, _tblPayers);
            _proxyRecipients = new InternalMoveSettlementProxy(this, _tblRecipients);
        }

        /// <summary>
        /// Get instance of class InternalMoveSettlementProxy for payers.
        /// </summary>
        public InternalMoveSettlementProxy ProxyPayers {
            get {
                return _proxyPayers;
            }
        }

        /// <summary>
        /// Get instance of class InternalMoveSettlementProxy for recipients.
        /// </summary>
        public InternalMoveSettlementProxy ProxyRecipients {
            get {
                return _proxyRecipients;
            }
        }

        /// <summary>
        /// Create new entity dataset.
        /// </summary>
        public override void NewEntity() {
            // Only the settlement tables are cleared here, because NewRecord clears the header
            // table itself and adds a single fresh row with defaults.
            _tblPayers.Clear();
            _tblRecipients.Clear();
            _tblInternalMove.NewRecord();
        }

        /// <summary>
        /// Create entity form this entity.
        /// </summary>
        /// <returns>new entity</returns>
        public override EntityDataSet CopyEntity() {
            // The copy first gets its own new header through NewEntity, including a fresh document
            // number and date. InternalMoveTable marks those two columns Copy = false before the
            // header values are copied across.
            var e = new EntityInternalMove();
            e.NewEntity();
            e.TableInternalMove.CopyFromEntityTable(_tblInternalMove);
            // Settlement rows are copied under the copy's header row, so they are not attached to
            // this entity's row.
            e.TablePayers.CopySettlements
                (this._tblPayers, e.TableInternalMove.EntityRow);
            e.TableRecipients.CopySettlements
                (this._tblRecipients, e.TableInternalMove.EntityRow);
            return e;
        }

        /// <summary>
        /// Load entoty dataset for specified internal movement
        /// </summary>
        /// <param name="id">identification</param>
        public override void LoadEntity(int id) {
            // Clearing first stops rows from a previously loaded move from mixing with the loaded
            // one.
            Clear();

            _dm.LoadInternalMove(id, this);
        }

        /// <summary>
        /// Save entity to instance of IDataManager object.
        /// </summary>
        public override void SaveEntity() {
            _tblInternalMove.SetAuditColumns(User.Current.UserName);
            // After saving, the entity is reloaded using the ID read from the header, so the
            // dataset shows what was stored.
            _dm.SaveInternalMove(this);

            // reload entity
            LoadEntity(_tblInternalMove.colInternalMoveID.GetValue<int>());
        }

        /// <summary>
        /// Delete entity
        /// </summary>
        public override void DeleteEntity() {
            _dm.DeleteIternalMove(this);
        }

        /// <summary>
        /// Get maintable.
        /// </summary>
        public InternalMoveTable TableInternalMove { get { return this._tblInternalMove; } }
        /// <summary>
        /// Get table with payers relation.
        /// </summary>
        public SettlementTable TablePayers { get { return this._tblPayers; } }
        /// <summary>
        /// Get table with recepients relation.
        /// </summary>
        public SettlementTable TableRecipients { get { return this._tblRecipients; } }

        /// <summary>
        /// The order of checks is base, user locking, each table, then the sums. Each side adds at
        /// most one error to BusinessErrors. For example, with Amount 1000, payers 600 + 300 give
        /// err_settlementsPayersLess, while recipients totalling 1000 add nothing.
        /// </summary>
        public override void Validate() {
            base.Validate();

            // check user locking
            LockingManager.ValidateEntityLocking(this);

            _tblInternalMove.Validate();
            _tblPayers.Validate();
            _tblRecipients.Validate();

            // check sum of payers
            var totalPrice = _tblInternalMove.colAmount.GetValue<decimal>();
            if (_tblPayers.Sum.Amount < totalPrice) {
                BusinessErrors.Add("err_settlementsPayersLess");
            } else {
                if (_tblPayers.Sum.Amount > totalPrice) {
                    BusinessErrors.Add("err_settlementsPayersHigher");
                }
            }

            // check sum of recipients
            if (_tblRecipients.Sum.Amount < totalPrice) {
                BusinessErrors.Add("err_settlementsRecipientsLess");
            } else {
                if (_tblRecipients.Sum.Amount > totalPrice) {
                    BusinessErrors.Add("err_settlementsRecipientsHigher");
                }
            }
        }

        /// <summary>
        /// Update settlements amount by proxy totalprice.
        /// </summary>
        public void UpdateSettlementsByTotalPrice() {
            // Both proxies rescale their settlements against the same header Amount, so the two
            // sides stay in step.
            _proxyPayers.UpdateSettlementsByTotalPrice();
            _proxyRecipients.UpdateSettlementsByTotalPrice();
        }

        #region interface IAccountingEntity
        /// <summary>
        /// Get entries for acconting.
        /// </summary>
        /// <returns>entries</returns>
        public IEnumerable<AccountingEntry> GetEntries() {
            var ret = new List<AccountingEntry>();
            
            // An empty filter and sort with CurrentRows select every row except deleted ones, so
            // rows removed but not yet saved produce no entry.
            foreach (SettlementRow r in _tblPayers.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows)) {
                var entry = new AccountingEntry() {
                    AccountId = r.AccountID,
                    Amount = r.Amount,
                    Note = "Interní doklad - plátce"
                };

                // Only payer entries go through Invert, while recipient entries keep the row
                // amount as stored.
                entry.Invert();
                ret.Add(entry);
            }

            foreach (SettlementRow r in _tblRecipients.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows)) {
                var entry = new AccountingEntry() {
                    AccountId = r.AccountID,
                    Amount = r.Amount,
                    Note = "Interní doklad - příjemce",
                };

                ret.Add(entry);
            }

            return ret;
        }
        #endregion
    }
}
