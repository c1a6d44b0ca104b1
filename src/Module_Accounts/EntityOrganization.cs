namespace FO.Module_Accounts {
    using System.Collections.Generic;
    using System.Data;
    using FO;
    using FO.Data;
    using FO.Gen;
    using FO.Module_Lists; 
    using FO.Users;

    /// <summary>
    /// Implementation of <see cref="EntityDataSet"/> for organization entity.
    /// </summary>
    public class EntityOrganization : EntityDataSet {
        private TableAccount _tableAccount = new TableAccount();
        private OrganizationTable _tableOrganization = new OrganizationTable();
        private TableAccountsRelated _tableAccountsRelated = new TableAccountsRelated();
        private DataManagerOrganization _dataManager = new DataManagerOrganization();

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityOrganization"/> class.
        /// </summary>
        public EntityOrganization() {
            // The tables must be in the dataset before the relations below are created, because a
            // relation needs both of its columns to belong to this dataset.
            this.Tables.Add(_tableAccount);
            this.Tables.Add(_tableOrganization);
            this.Tables.Add(_tableAccountsRelated);
            // Organization rows and related-account rows are children of the account row through
            // its AccountID.
            this.Relations.Add("AccountToOrganization", _tableAccount.colAccountID, _tableOrganization.colAccountID);
            this.Relations.Add("AccountToRelatedAccounts", this.TableAccount.colAccountID, _tableAccountsRelated.colMasterAccountID);
        }

        /// <summary>
        /// Gets <see cref="TableAccount"/> inside the dataset.
        /// </summary>
        public TableAccount TableAccount {
            get { return _tableAccount; }
        }

        /// <summary>
        /// Gets <see cref="OrganizationTable"/> inside the dataset.
        /// </summary>
        public OrganizationTable TableOrganization {
            get { return _tableOrganization; }
        }

        /// <summary>
        /// Gets <see cref="TableAccountsRelated"/> inside the dataset.
        /// </summary>
        public TableAccountsRelated TableAccountsRelated {
            get { return _tableAccountsRelated; }
        }

        /// <summary>
        /// Returns null both when no account has this ICO, signalled by ID 0, and when the load
        /// leaves the entity unloaded.
        /// </summary>
        public static EntityOrganization LoadByIco(string ico, DataContext ctx) {
            int accountId = DataManagerOrganization.GetOrgAccountIDByICO(ico, ctx);
            if (accountId == 0) {
                return null;
            }
            EntityOrganization org = new EntityOrganization();
            org.LoadByAccountId(ctx, accountId);
            if (!org.IsLoaded) {
                return null;
            }
            return org;
        }

        /// <summary>
        /// Clears current entity and populates it with initial data.
        /// </summary>
        public override void NewEntity() {
            // Clears the entity first so the new account row is the only entity row and the
            // organization row hangs off it.
            this.Clear();
            _tableAccount.NewAccount(AccountTypes.Organization);
            DataRow orgRow = _tableOrganization.NewChildRow(_tableAccount.EntityRow);
            _tableOrganization.Rows.Add(orgRow);
        }

        /// <summary>
        /// Creates and returns new instance of <see cref="EntityDataSet"/> containing a copy of data of the current dataset.
        /// </summary>
        public override EntityDataSet CopyEntity() {
            // Calls NewEntity first so the copy already has an account row and a linked
            // organization row before the data is copied in. Related accounts are not copied.
            EntityOrganization copy = new EntityOrganization();
            copy.NewEntity();
            copy.TableAccount.CopyFromEntityTable(_tableAccount);
            copy.TableOrganization.CopyFromEntityTable(_tableOrganization);
            return copy;
        }

        /// <summary>
        /// Tries to load current entity tables.
        /// </summary>
        public override void LoadEntity(int id) {
            LoadByAccountId(id);
        }

        public void LoadEntity(DataContext ctx, int id) {
            LoadByAccountId(ctx, id);
        }

        /// <summary>
        /// Loads organization data from the specified account id.
        /// </summary>
        /// <param name="accountId">Account id.</param>
        protected void LoadByAccountId(int accountId) {
            this.Clear();
            _dataManager.LoadOrganizationByAccountId(accountId, this);
        }

        /// <summary>
        /// Loads organization data from the specified account id using a data context.
        /// </summary>
        /// <param name="ctx">Data context.</param>
        /// <param name="accountId">Account id.</param>
        protected void LoadByAccountId(DataContext ctx, int accountId) {
            this.Clear();
            _dataManager.LoadOrganizationByAccountId(ctx, accountId, this);
        }

        /// <summary>
        /// Deletes all data rows in tables belonging to the current entity.
        /// </summary>
        public override void DeleteEntity() {
            // Deleting the account row comes before the save, so the save runs with the deletion
            // pending. The global lists are refreshed only after the save has been issued.
            _tableAccount.EntityRow.Delete();
            _dataManager.SaveOrganization(this);
            GlobalLists.AccountLookupList.Refresh();
            GlobalLists.AccountList.Refresh();
            GlobalLists.OrganizationList.Refresh();
        }

        /// <summary>
        /// usings is null when the delete went ahead. When it is not null, the account is still in
        /// use and nothing is deleted. An account ID of 0 or less skips the usage check.
        /// </summary>
        public override void DeleteEntity(out string[] usings) {
            AccountUsingChecker checker = new AccountUsingChecker();
            int accountId = _tableAccount.colAccountID.GetValue<int>();
            usings = null;
            if (accountId > 0) {
                usings = checker.AccountUsing(accountId);
                if (usings != null) {
                    return;
                }
            }
            this.DeleteEntity();
        }


        /// <summary>
        /// Saves data in current entity using the data manager class.
        /// </summary>
        public override void SaveEntity() {
            // Audit columns are stamped with the current user before saving, so the save writes
            // them.
            EntityDataTableStdColumns.SetAuditColumns(_tableAccount, User.Current.UserName);
            _dataManager.SaveOrganization(this);
            // Reloads after the save so the entity reflects values stored by the database, such as
            // a newly assigned account ID.
            LoadByAccountId(_tableAccount.AccountId);
            GlobalLists.AccountLookupList.Refresh();
            GlobalLists.AccountList.Refresh();
            GlobalLists.OrganizationList.Refresh();
        }

        /// <summary>
        /// The account name is copied from the organization name, so it must be called after the
        /// organization name is set.
        /// </summary>
        public void SetImplicitValues() {
            _tableAccount.colName.Value = _tableOrganization.colOrganizationName.Value;
        }

        public override void Validate() {
            _tableAccount.Validate();
            _tableOrganization.Validate();
        }

        /// <summary>
        /// Returns Address.Empty instead of reading columns when nothing is loaded.
        /// </summary>
        public Address GetAddress() {
            if (!this.IsLoaded) {
                return Address.Empty;
            }
            Address addr = new Address() {
                AccountId = _tableAccount.AccountId,
                Name = _tableAccount.colName.GetValue<string>(),
                City = _tableOrganization.colCity.GetValue<string>(),
                Street = _tableOrganization.colStreet.GetValue<string>(),
                Zip = _tableOrganization.colZip.GetValue<string>(),
                Phone = _tableOrganization.colPhone.GetValue<string>(),
                Mobil = _tableOrganization.colMobil.GetValue<string>(),
                Email = _tableOrganization.colEmail.GetValue<string>(),
                ICO = _tableOrganization.colICO.GetValue<string>(),
                DIC = _tableOrganization.colDIC.GetValue<string>()
            };
            return addr;
        }

        /// <summary>
        /// Gets organization's CAMO email, falling back to the general email.
        /// </summary>
        public string GetCamoEmail() {
            // Returns an empty string when the entity is not loaded.
            string eml = string.Empty;
            if (!this.IsLoaded) {
                return eml;
            }
            eml = _tableOrganization.colEmailCAMO.GetValue<string>();
            // Whitespace-only CAMO addresses count as missing, so the general e-mail is used
            // instead. That fallback may itself be empty.
            if (string.IsNullOrWhiteSpace(eml)) {
                eml = _tableOrganization.colEmail.GetValue<string>();
            }
            return eml;
        }

        /// <summary>
        /// Returns an empty list when nothing is loaded. Otherwise the organization's four Foo*
        /// flags, which control owner, operator, service and CAMO airplanes, are passed on together
        /// with the caller's filters.
        /// </summary>
        public IEnumerable<int> GetRelatedAirplanesAccountIDs(bool onlyForFoo = false, bool onlyUnfinished = true) {
            List<int> lspAccountIDs = new List<int>();
            if (!this.IsLoaded) {
                return lspAccountIDs;
            }
            return _dataManager.GetRelatedAirplanesAccountIDs(_tableAccount.AccountId, _tableOrganization.colFooOwnerAirplanes.GetValue<bool>(), 
                _tableOrganization.colFooOperatorAirplanes.GetValue<bool>(), _tableOrganization.colFooServiceAirplanes.GetValue<bool>(), _tableOrganization.colFooCAMOAirplanes.GetValue<bool>(), onlyForFoo, 
                onlyUnfinished);
        }
    }
}
