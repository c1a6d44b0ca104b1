namespace FO.Module_FinancialEvidence {
    using FO.Gen;
    using FO.Module_Accounts;

    /// <summary>
    /// Adapts one settlement table of an internal move to ISettlementMaster; the helper does the
    /// arithmetic, and this class supplies the total and row storage.
    /// </summary>
    public class InternalMoveSettlementProxy: ISettlementMaster {
        private EntityInternalMove _entityDS;
        private SettlementTable _tableSettlements;
        private SettlementHelper _settlementHelper;

        /// <summary>
        /// Create new instance of InternalMoveSettlementProxy object.
        /// </summary>
        /// <param name="entityDS">entity dataset</param>
        /// <param name="tableSettlements">Table with settlements relation</param>
        public InternalMoveSettlementProxy(EntityInternalMove entityDS, SettlementTable tableSettlements) {
            _entityDS = entityDS;
            _tableSettlements = tableSettlements;
            // The helper receives this proxy, so its calculations read TotalPrice and rows through
            // the members below.
            _settlementHelper = new SettlementHelper(this);
        }

        /// <summary>
        /// Celk cena
        /// </summary>
        public decimal TotalPrice
        {
            // Setting the total writes the header amount, which is shared by the payer and
            // recipient proxies, so a change through either affects validation of both.
            get { return _entityDS.TableInternalMove.colAmount.GetValue<decimal>(); }
            set { _entityDS.TableInternalMove.colAmount.SetValue(value); }
        }

        /// <summary>
        /// Rest to settlement
        /// </summary>
        public decimal RestToSettlement { 
            get {
                return _settlementHelper.RestToSettlement; 
            } 
        }

        public SettlementTable TableSettlements
        {
            get { return _tableSettlements; }
        }
        /// <summary>
        /// Přidat vypořádání procentem.
        /// </summary>
        /// <param name="accountId">konto</param>
        /// <param name="percent">procento</param>
        public string AddSettlementPercent(int accountId, decimal percent) {
            return _settlementHelper.AddSettlementPercent(accountId, percent);
        }

        /// <summary>
        /// Přidat vypořádání částkou.
        /// </summary>
        /// <param name="accountId">konto</param>
        /// <param name="amount">částka</param>
        /// <param name="noRecompute"></param>
        public string AddSettlementAmount(int accountId, decimal amount, bool noRecompute) {
            return _settlementHelper.AddSettlementAmount(accountId,amount,noRecompute); 
        }

        /// <summary>
        /// Upravit vypořádání procentem
        /// </summary>
        /// <param name="row">řádek vypořádání</param>
        /// <param name="percent">procento</param>
        public string EditSettlementPercent(SettlementRow row, decimal percent) {
            return _settlementHelper.EditSettlementPercent(row, percent);
        }

        /// <summary>
        /// Upravit vypořádání částkou
        /// </summary>
        /// <param name="row">řádek vypořádání</param>
        /// <param name="amount">částka</param>
        public string EditSettlementAmount(SettlementRow row, decimal amount) {
            return _settlementHelper.EditSettlementAmount(row, amount);
        }

        /// <summary>
        /// Upravit účet.
        /// </summary>
        /// <param name="row">Row relation.</param>
        /// <param name="accountId">New account.</param>
        public string EditSettlementAccount(SettlementRow row, int accountId) {
            return _settlementHelper.EditSettlementAccount(row, accountId);
        }

        /// <summary>
        /// Vloží nový řádek relation vypořádání nebo se pokusí přičíst částku k existujícímu kontu
        /// </summary>
        /// <param name="accountId">Account to add.</param>
        /// <param name="amount">Amount to add.</param>
        /// <returns>information</returns>
        public string InsertOrAddAccountAmount(int accountId, decimal amount) {
            return _settlementHelper.InsertOrAddAccountAmount(accountId, amount);
        }

        /// <summary>
        /// Vytvoří nový řádek vypořádání.
        /// </summary>
        /// <returns>Nově vytvořený řádek vypořádání.</returns>
        public SettlementRow CreateSettlementRow() {
            // New rows are created as children of the header row so the MasterID relation is
            // filled in; the row is not in the table until InsertSettlementRow adds it.
            var r = (SettlementRow)_tableSettlements.NewChildRow(
                _entityDS.TableInternalMove.EntityRow);
            return r;
        }

        /// <summary>
        /// Přidá nový řádek vypořádání.
        /// </summary>
        /// <param name="row">Nově vložený řádek vypořádání.</param>
        /// <seealso cref="FO.Gen.SettlementProxy.CreateSettlementRow"/>
        public void InsertSettlementRow(SettlementRow row) {
            _tableSettlements.Rows.Add(row);
        }

        /// <summary>
        /// Obsahuje řádek vypořádání s daným accountID.
        /// </summary>
        /// <param name="accountId">ID účtu</param>
        /// <returns>true pokud existuje vypořádání pro dané konto</returns>
        public bool ContainsAccountSettlement(int accountId) {
            return _tableSettlements.ContainsSettlementFromAccount(accountId);
        }

        /// <summary>
        /// Nastaví fakturační údaje pro vypořádání.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="origInvoiceNumber"></param>
        /// <param name="invoiceNumber">Číslo faktury</param>
        /// <param name="isInvoiceSubject">True, pokud je firma plátce DPH.</param>
        public void SetInvoicing(int accountId, string origInvoiceNumber, string invoiceNumber, bool isInvoiceSubject) {
            // origInvoiceNumber is accepted for the interface but is not passed to the helper.
            _settlementHelper.SetInvoicing(accountId, invoiceNumber, isInvoiceSubject);
        }

        /// <summary>
        /// Set IsForAdvance flag for the account.
        /// </summary>
        /// <param name="accountId">Account identification.</param>
        /// <param name="isForAdvance">Value for the flag</param>
        public void SetIsForAdvance(int accountId, bool isForAdvance) {
            _settlementHelper.SetIsForAdvance(accountId, isForAdvance);
        }

        /// <summary>
        /// Update settlements values by TotalPrice value.
        /// </summary>
        /// <returns>Error message.</returns>
        public string UpdateSettlementsByTotalPrice() {
            return _settlementHelper.UpdateSettlementsByTotalPrice();
        }

        /// <summary>
        /// Aktualizuje hodnoty procent v relation vypořádání.
        /// </summary>
        /// <remarks>Není-li možné aktualizaci provést je hodnota procent nastavena na -1.</remarks>
        public void UpdateSettlementsPercent() {
            _settlementHelper.UpdateSettlementsPercent();
        }
    }
}
