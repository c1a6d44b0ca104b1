/*
 * Holds one person's account in memory: an account row, a people row linked to it, and child
 * tables for memberships, licences with their qualifications, expertness, unions, flight times,
 * tariffs, work duty, attachments, related accounts and instructor certificates, all joined by
 * relations built in the constructor. Loading goes through DataManagerPeople, with flags choosing
 * which child tables to fill. Saving sends the whole set back through the same manager, refreshes
 * work-duty results for each year and then reloads the entity. Validate marks rows with column
 * errors, and the lookup methods read tariff codes, paying accounts and addresses from the loaded
 * rows. The account's member flag follows the membership rows through table events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Utility;
using FO.Gen;
using FO.Users;
using FO.Module_Lists;

namespace FO.Module_Accounts
{
    /// <summary>
    /// General record related data and rules - holds all detail information about the record.
    /// </summary>
    [Serializable]
    public class PeopleEntity : EntityDataSet
    {
        PeopleTable _tablePeople = new PeopleTable();
        TableAccount _tableAccount = new TableAccount();
        PeopleMembershipTable _tableMemberships = new PeopleMembershipTable();
        PeopleLicenceTable _tableLicences = new PeopleLicenceTable();
        /// <summary>
        /// Both this table and the expertness table below use the same class over different
        /// database tables. The qualifications are keyed to a licence row, and the expertness rows
        /// are keyed to the person.
        /// </summary>
        PeopleLicenceQualificationTable _tableQualifications = new PeopleLicenceQualificationTable("tblPeopleLicenceToQualification", "PeopleLicenceToQualificationID", "PeopleToLicenceTypeID");
        PeopleLicenceQualificationTable _tableExpertness = new PeopleLicenceQualificationTable("tblPeopleToExpertness", "PeopleToExpertnessID", "PeopleID");
        PeopleUnionTable _tableUnions = new PeopleUnionTable();
        AccountFlightTimeByKindTable _tableFlightTimeByKind = new AccountFlightTimeByKindTable();
        AccountFlightTimeByTypeTable _tableFlightTimeByType = new AccountFlightTimeByTypeTable();
        PeopleTariffsTable _tableTariffs = new PeopleTariffsTable();
        PeopleToWorkDutyTable _tableWorkDuty = new PeopleToWorkDutyTable();
        FileStore.TableFileAttachment _tableAttachment = new FileStore.TableFileAttachment("people");
        TableAccountsRelated _tableAccountsRelated = new TableAccountsRelated();
        PeopleInstrCertTable _tableInstrCert = new PeopleInstrCertTable();

        //-----------------------------

        DataManagerPeople _dataManager = new DataManagerPeople();
        /// <summary>
        /// Stays true only while LoadByAccountId is filling the tables, so that membership row
        /// changes raised during the load do not recompute the member flag once per row.
        /// </summary>
        bool _isLoaded = false;
        //---------------------------------------------
        // Constructor

        public PeopleEntity()
        {
            // Every table must be in this DataSet before the relations below are added, because a
            // relation can only join columns of tables that belong to the same DataSet.
            Tables.Add(_tableAccount);
            Tables.Add(_tablePeople);
            Tables.Add(_tableMemberships);
            Tables.Add(_tableLicences);
            Tables.Add(_tableQualifications);
            Tables.Add(_tableExpertness);
            Tables.Add(_tableUnions);
            Tables.Add(_tableFlightTimeByKind);
            Tables.Add(_tableFlightTimeByType);
            Tables.Add(_tableTariffs);
            Tables.Add(_tableWorkDuty);
            Tables.Add(_tableAttachment);
            Tables.Add(_tableAccountsRelated);
            Tables.Add(_tableInstrCert);

            // Deleting or changing a membership row recomputes the account's member flag through
            // SetIsMember.
            _tableMemberships.RowDeleted += new DataRowChangeEventHandler(_tableMemberships_RowDeleted);
            _tableMemberships.RowChanged += new DataRowChangeEventHandler(_tableMemberships_RowChanged);

            // The account row is the root: the people row hangs off it by AccountID, and most
            // lists hang off the people row by PeopleID.
            Relations.Add("AccountToPeople", this.TableAccount.colAccountID, TablePeople.colAccountID);
            Relations.Add("PeopleToMembership", TablePeople.colPeopleID, _tableMemberships.colPeopleID);
            Relations.Add("PeopleToLicence", TablePeople.colPeopleID, _tableLicences.colPeopleID);
            Relations.Add("PeopleToExpertness", TablePeople.colPeopleID, _tableExpertness.colForeignName);
            Relations.Add("PeopleToUnion", TablePeople.colPeopleID, _tableUnions.colPeopleID);
            // Qualifications are grandchildren: they link to a licence row, not directly to the
            // person.
            Relations.Add("PeopleLicenceToQualifiction", _tableLicences.colPeopleLicenceID, _tableQualifications.colForeignName);
            // Flight-time tables link by AccountID rather than PeopleID, so they follow the
            // account key.
            Relations.Add("PeopleToFlightTimeByKind", TablePeople.colAccountID, _tableFlightTimeByKind.colAccountID);
            Relations.Add("PeopleToFlightTimeByType", TablePeople.colAccountID, _tableFlightTimeByType.colAccountID);
            Relations.Add("PeopleToTariff", TablePeople.colPeopleID, _tableTariffs.colPeopleID);
            Relations.Add("PeopleToWorkDuty", TablePeople.colPeopleID, _tableWorkDuty.colPeopleID);
            Relations.Add("PeopleToAttachments", TablePeople.colPeopleID, _tableAttachment.colMasterRecordID);
            Relations.Add("AccountToRelatedAccounts", this.TableAccount.colAccountID, _tableAccountsRelated.colMasterAccountID);
            Relations.Add("PeopleToInstrCert", TablePeople.colPeopleID, _tableInstrCert.colPeopleID);
        }


        //---------------------------------------------
        // Methods

        public DataRow NewMembership(DataRow rowPeople)
        {
            // Each New* method only creates a row parented to the given row. The caller must still
            // add it to the table, as InsertNewTariff and InsertNewWorkDuty do.
            return _tableMemberships.NewChildRow(rowPeople, null);
        }


        public DataRow NewLicence(DataRow rowPeople)
        {
            return _tableLicences.NewChildRow(rowPeople, null);
        }


        public DataRow NewQualification(DataRow rowLicense)
        {
            return _tableQualifications.NewChildRow(rowLicense, null);
        }


        public DataRow NewExpertness(DataRow rowPeople)
        {
            return _tableExpertness.NewChildRow(rowPeople, null);
        }


        public DataRow NewUninon(DataRow rowPeople)
        {
            return _tableUnions.NewChildRow(rowPeople, null);
        }


        public DataRow NewTariff(DataRow rowPeople)
        {
            return _tableTariffs.NewChildRow(rowPeople, null);
        }


        /// <summary>
        /// Creates and adds a tariff row under the current people row, so NewEntity or a load must
        /// have run first. A null row from NewTariff is returned without being added.
        /// </summary>
        public DataRow InsertNewTariff()
        {
            DataRow row = NewTariff(_tablePeople.EntityRow);
            if (row != null)
            {
                _tableTariffs.Rows.Add(row);
            }
            return row;
        }


        public DataRow NewWorkDuty(DataRow rowPeople)
        {
            return _tableWorkDuty.NewChildRow(rowPeople, null);
        }


        /// <summary>
        /// Same as InsertNewTariff, but the caller supplies the parent people row.
        /// </summary>
        public DataRow InsertNewWorkDuty(DataRow rowPeople)
        {
            DataRow row = NewWorkDuty(rowPeople);
            if (row != null)
            {
                _tableWorkDuty.Rows.Add(row);
            }
            return row;
        }


        public FlightTimeByKindRow NewFlightTimeByKind(DataRow rowAccount)
        {
            return _tableFlightTimeByKind.NewChildRow(rowAccount, null) as FlightTimeByKindRow;
        }


        public FlightTimeByTypeRow NewFlightTimeByType(DataRow rowAccount)
        {
            return _tableFlightTimeByType.NewChildRow(rowAccount, null) as FlightTimeByTypeRow;
        }


        public bool IsPeopleLoaded
        {
            get
            {
                // This needs both the base loaded state and at least one people row. An account
                // loaded without a people row counts as not loaded here.
                return IsLoaded && _tablePeople.Rows.Count > 0;
            }
        }


        public void DeleteFlightTime(FlightTimeByKindRow row)
        {
            // The matching by-type rows are removed first, while the by-kind row can still be
            // read. After Delete its fields can no longer be accessed.
            _tableFlightTimeByType.DeleteTypesByKindInPeriod(row);

            int flightTimeKindID = row.AirplaneKindID;
            int accountID = row.AccountID;

            row.Delete();
        }


        //---------------------------------------------
        // Public interface

        public override void NewEntity()
        {
            // Clears every table, then creates an account row of the People type and a people row
            // as its child, leaving exactly one of each.
            Clear();
            _tableAccount.NewAccount(AccountTypes.People);
            DataRow rowmain = _tablePeople.NewChildRow(_tableAccount.EntityRow, null);
            _tablePeople.Rows.Add(rowmain);
        }


        public override EntityDataSet CopyEntity()
        {
            // The copy starts as a fresh entity, so it gets new account and people rows. Their
            // values are copied in, and the child rows are re-parented to the copy's people row.
            // Qualifications, work duty, flight times and related accounts are not copied.
            PeopleEntity tmp = new PeopleEntity();
            tmp.NewEntity();
            tmp.TableAccount.CopyFromEntityTable(this._tableAccount);
            tmp.TablePeople.CopyFromEntityTable(this._tablePeople);

            tmp.TableMemberships.CopyAllRows(this._tableMemberships, tmp.TablePeople.EntityRow);
            tmp.TableLicences.CopyAllRows(this._tableLicences, tmp.TablePeople.EntityRow);
            tmp.TableExpertness.CopyAllRows(this._tableExpertness, tmp.TablePeople.EntityRow);
            tmp.TableUnions.CopyAllRows(this._tableUnions, tmp.TablePeople.EntityRow);
            tmp.TableTariffs.CopyAllRows(this._tableTariffs, tmp.TablePeople.EntityRow);
            tmp.TableInstrCert.CopyAllRows(this._tableInstrCert, tmp.TablePeople.EntityRow);

            tmp.TableAttachments.CopyInTo(this.TableAttachments);
            return tmp;
        }


        public override void LoadEntity(int id)
        {
            // Loads every child table, because the defaults of LoadByAccountId are all true. Both
            // consolidation steps then run on the freshly loaded rows.
            LoadByAccountId(id);
            _tableAccount.ConsolidatePayForFlights();
            _tableTariffs.ConsolidatePaymentAccountID(_tableAccount.AccountId);
        }


        /// <summary>
        /// A lighter load: by default only tariffs and work duty are filled besides the account and
        /// people rows. The same consolidation steps follow.
        /// </summary>
        public void LoadPeopleAccount(int id, bool memberships = false, bool licences = false, bool expertness = false, bool unions = false, 
                                      bool flightTime = false, bool tariffs = true, bool workDuty = true, bool relatedAccounts = false)
        {
            LoadByAccountId(id, memberships, licences, expertness, unions, flightTime, tariffs, workDuty, relatedAccounts);
            _tableAccount.ConsolidatePayForFlights();
            _tableTariffs.ConsolidatePaymentAccountID(_tableAccount.AccountId);
        }


        /// <summary>
        /// Removes the account row and saves so the deletion reaches the store, then the signature
        /// image, so the image is kept if the delete fails, and refreshes the cached account lists.
        /// </summary>
        public override void DeleteEntity()
        {
            // The signature path is read before the row is deleted, because the fields of a
            // deleted row cannot be read.
            string signature = _tablePeople.colImgSignature.GetValue<string>();
            this._tableAccount.EntityRow.Delete();
            _dataManager.SavePeopleDetail(this);
            ImageStoreManager.DeleteImage(signature);

            GlobalLists.AccountLookupList.Refresh();
            GlobalLists.AccountList.Refresh();

        }


        /// <summary>
        /// Refuses the deletion when the account is in use, returning early with usings set. An
        /// account with an ID of zero or less skips the check and is deleted with usings left null.
        /// </summary>
        public override void DeleteEntity(out string[] usings)
        {
            AccountUsingChecker usingChecker = new AccountUsingChecker();
            int accountId = _tableAccount.colAccountID.GetValue<int>();
            usings = null;
            if (accountId > 0)
            {
                usings = usingChecker.AccountUsing(accountId);
                if (usings != null) return; // in using
            }

            DeleteEntity();
        }


        /// <summary>
        /// Uses the person's default flight tariff when no airplane-specific tariff applies on the
        /// flight date.
        /// </summary>
        public string GetFlightTariffCode(int airplaneId, DateTime flightDate)
        {
            return GetTariffCode(airplaneId, _tablePeople.colTariffCode, flightDate);
        }


        /// <summary>
        /// The para tariff lookup passes no date, so GetTariffCode searches with DateTime.MinValue.
        /// </summary>
        public string GetParaTariffCode(int airplaneId)
        {
            return GetTariffCode(airplaneId, _tablePeople.colParaTariffCode);
        }


        string GetTariffCode(int airplaneId, EntityDataColumn colDefault)
        {
            return GetTariffCode(airplaneId, colDefault, DateTime.MinValue);
        }


        /// <summary>
        /// Tries the tariff table for the airplane first and falls back to the default column when
        /// that yields nothing. For example, airplaneId 0 skips the lookup and returns the default
        /// column's value. When the entity is not loaded, the result is an empty string.
        /// </summary>
        string GetTariffCode(int airplaneId, EntityDataColumn colDefault, DateTime flightDate)
        {
            string tariffCode = string.Empty;
            if(!IsLoaded) return tariffCode;

            if (airplaneId != 0)
            {
                tariffCode = _tableTariffs.GetTariffCodeForAirplane(airplaneId, flightDate);
            }
            if (string.IsNullOrEmpty(tariffCode))
            {
                tariffCode = colDefault.GetValue<string>();
            }
            return tariffCode;
        }
        //------------------------------------------

        protected void LoadByAccountId(int accountId, bool memberships = true, bool licences = true, bool expertness = true, bool unions = true,
                                                        bool flightTime = true, bool tariffs = true, bool workDuty = true,  bool relatedAccounts = true)
        {
            // Clear runs first so that rows from an earlier load do not remain. The finally block
            // resets _isLoaded even if the data manager throws, so membership events resume after
            // a failed load.
            try
            {
                _isLoaded = true;
                this.Clear();
                _dataManager.LoadPeopleDetailByAccountId(accountId, this, memberships, licences, expertness, unions, flightTime, tariffs, workDuty, relatedAccounts);
            }
            finally
            {
                _isLoaded = false;
            }
        }

        #region Validation

        /// <summary>
        /// Saves all data in the entity tables.
        /// </summary>
        public override void SaveEntity()
        {
            // Unused signature images are removed before the save, and audit columns are stamped
            // with the current user.
            ImageStoreManager.RemoveEnityUnusedImage(TablePeople.EntityRow, TablePeople.colImgSignature.ColumnName);
            
            EntityDataTableStdColumns.SetAuditColumns(_tableAccount, User.Current.UserName);

            _dataManager.SavePeopleDetail(this);
            
            // Work duty is refreshed after the save and before the reload, so the refresh works on
            // the rows just stored. LoadEntity then replaces all tables with the stored state, and
            // the global lists are refreshed last.
            RefreshWorkDuty();

            LoadEntity((int)this.TableAccount.colAccountID.Value);

            GlobalLists.AccountLookupList.Refresh();
            GlobalLists.AccountList.Refresh();
            GlobalLists.PeopleList.Refresh();
        }


        public void RefreshWorkDuty()
        {
            // The query is deferred, so it is enumerated inside the data context. It runs one
            // refresh per undeleted work-duty row; Validate flags duplicate years beforehand.
            var yearQ = from r in _tableWorkDuty.AsEnumerable().Cast<DataRow>()
                        where r.RowState != DataRowState.Deleted
                        select r.Field<int>(_tableWorkDuty.colYear);

            _dataManager.RunInDataContext(
                ctx =>
                {
                    foreach (var year in yearQ)
                    {
                        FO.Module_WorkActivity.WorkActivityResultManager.RefreshPeople(this, year, ctx);
                    }
                });
        }



        /// <summary>
        /// Builds the account name as last name, a space, then first name, trimmed. With only a
        /// last name, the result is that name without a trailing space.
        /// </summary>
        public void SetImplicitValues()
        {
            string name = string.Format("{0} {1}", _tablePeople.colLastName.Value, _tablePeople.colFirstName.Value).Trim();
            _tableAccount.colName.Value = name;
        }


        public override void Validate()
        {
            _tableAccount.Validate();
            _tablePeople.Validate();
            // Empty rows in these three lists are dropped rather than reported as errors.
            _tableMemberships.RemoveEmptyRows();
            _tableLicences.RemoveEmptyRows();
            _tableUnions.RemoveEmptyRows();
            // The row checks of the person's lists; work duty is edited only while its year allows it.
            foreach (DataRow r in _tableWorkDuty.UndeletedRows())
                if (_tableWorkDuty.ContainsYearInAnotherRow(r.ConvertField<int>(_tableWorkDuty.colYear), r))
                    r.SetColumnError(_tableWorkDuty.colYear, "err_setUniqueName");
                else if (r.RowState != DataRowState.Unchanged && !Module_WorkActivity.WorkActivityPeriodManager.AllowEditPeopleWorkDuty(r.ConvertField<int>(_tableWorkDuty.colYear)))
                    r.SetColumnError(_tableWorkDuty.colYear, "err_periodCloseSave");
            // Each tariff row is checked with its airplane, date limit and own ID, and a reported
            // duplicate is flagged on the airplane column.
            foreach (DataRow r in _tableTariffs.UndeletedRows().Where(r => _tableTariffs.AirplaneTariffExists(r.Field<int>(_tableTariffs.colAirplaneID), r.ConvertField<DateTime>(_tableTariffs.colDateLimit), r.Field<int>(_tableTariffs.colPeopleToTariffID))))
                r.SetColumnError(_tableTariffs.colAirplaneID, "err_airplaneTarrifDuplicated");
            // The instructor certificate and related-account checks below follow the same pattern,
            // each passing the row's own ID with the value being checked.
            foreach (DataRow r in _tableInstrCert.UndeletedRows().Where(r => _tableInstrCert.CertExists(r.Field<int>(_tableInstrCert.colInstrCertID), r.Field<int>(_tableInstrCert.colPeopleToInstrCertID))))
                r.SetColumnError(_tableInstrCert.colInstrCertID, "err_instrCertAlreadyAssigned");
            foreach (DataRow r in _tableAccountsRelated.UndeletedRows().Where(r => _tableAccountsRelated.ContainsSameAccount(r.ConvertField<int>(_tableAccountsRelated.colAccountID), r.Field<int>(_tableAccountsRelated.colAccountsRelatedID))))
                r.SetColumnError(_tableAccountsRelated.colAccountID, "err_relatedAccoutns_accountAlreadyIncluded");
        }


        /// <summary>
        /// Returns an empty list when the entity is not loaded. Otherwise it lists the account IDs
        /// of related Airplane-type accounts. With onlyUnfinished, it keeps only those whose ending
        /// date converts to DateTime.MinValue. The result is materialized with ToList.
        /// </summary>
        public IEnumerable<int> GetRelatedAirplanesAccountIDs(bool onlyUnfinished = true)
        {
            var res = new System.Collections.Generic.List<int>();

            if (!IsLoaded) return res;
            
            var q = from r in TableAccountsRelated.UndeletedRows()
                    where r.ConvertField<string>(TableAccountsRelated.colAccountType) == AccountTypes.Airplane.ID
                    select r;
            if (onlyUnfinished)
            {
                q = from r in q
                    where r.ConvertField<DateTime>(TableAccountsRelated.colEndingDate) == DateTime.MinValue
                    select r;
            }
          
            return (from r in q
                    select r.ConvertField<int>(TableAccountsRelated.colAccountID)).ToList();
        }


        private void _tableMemberships_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            SetIsMember();
        }


        private void _tableMemberships_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // The recomputation is skipped while a load is running. Deletions always trigger it.
            if (!_isLoaded)
            {
                SetIsMember();
            }
        }

        #endregion

        #region Properties

        public PeopleTable TablePeople
        {
            get { return _tablePeople; }
        }


        public TableAccount TableAccount
        {
            get { return _tableAccount;  }
        }


        public PeopleMembershipTable TableMemberships
        {
            get { return _tableMemberships; }
        }


        public PeopleLicenceTable TableLicences
        {
            get { return _tableLicences; }
        }


        public PeopleLicenceQualificationTable TableQualifications
        {
            get { return _tableQualifications; }
        }


        public PeopleLicenceQualificationTable TableExpertness
        {
            get { return _tableExpertness; }
        }


        public PeopleUnionTable TableUnions
        {
            get { return _tableUnions; }
        }


        public AccountFlightTimeByKindTable TableFlightTimeByKind
        {
            get { return _tableFlightTimeByKind; }
        }


        public AccountFlightTimeByTypeTable TableFlightTimeByType
        {
            get { return _tableFlightTimeByType; }
        }


        public PeopleTariffsTable TableTariffs
        {
            get { return _tableTariffs; }
        }


        public PeopleToWorkDutyTable TableWorkDuty
        {
            get { return _tableWorkDuty; }
        }


        public FileStore.TableFileAttachment TableAttachments
        {
            get { return _tableAttachment; }
        }


        public TableAccountsRelated TableAccountsRelated
        {
            get { return _tableAccountsRelated; }
        }


        public PeopleInstrCertTable TableInstrCert
        {
            get { return _tableInstrCert; }
        }

        #endregion

        private void SetIsMember()
        {
            // Without an account row there is no flag to set.
            if (_tableAccount.Rows.Count == 0) return;

            var tableMems = GlobalLists.MembershipList.TableList;
            // Select with no arguments returns only current rows, so a membership just deleted no
            // longer counts.
            DataRow[] memberships = _tableMemberships.Select();

            // A person is a member when at least one of their memberships matches, by
            // MembershipID, a global membership entry whose IsMember flag is true.
            var isMemberQ = from mbsRow in tableMems.Rows.Cast<DataRow>()
                            join mRow in memberships.Cast<DataRow>() on mbsRow[tableMems.colMembershipID] equals mRow[_tableMemberships.colMembershipID]
                            where (bool)mbsRow[tableMems.colIsMember]
                            select mbsRow;
            bool isMember = isMemberQ.Count() > 0;

            _tableAccount.colIsMember.Value = isMember;
        }
    

        public Address GetAddress()
        {
            // Returns Address.Empty when the entity is not loaded. Otherwise the name comes from
            // the account row and the contact fields from the people row.
            if (!IsLoaded)
                return Address.Empty;
            return new Address {AccountId = _tableAccount.AccountId,
                                Name = _tableAccount.colName.GetValue<string>(),
		                        City = _tablePeople.colCity.GetValue<string>(),
                                Street = _tablePeople.colStreet.GetValue<string>(),
                                Zip = _tablePeople.colZip.GetValue<string>(),
                                Phone = _tablePeople.colPhone.GetValue<string>(),
                                Mobil = _tablePeople.colMobil.GetValue<string>(),
                                Email = _tablePeople.colEmail.GetValue<string>(),
                                ICO = _tablePeople.colICO.GetValue<string>(),
                                DIC = _tablePeople.colDIC.GetValue<string>()
                               };
        }


        public Address GetInvoiceAddress()
        {
            if (!IsLoaded)
                return Address.Empty;
            Address adr = new Address();
            // A non-zero invoice account ID loads that organization and uses its address. If the
            // organization fails to load, or no invoice account is set, the person's own address
            // is returned.
            int invAccountId = _tableAccount.colInvoiceAccountID.GetValue<int>();
            if (invAccountId != 0)
            {
                EntityOrganization ent = new EntityOrganization();
                ent.LoadEntity(invAccountId);
                if (!ent.IsLoaded) return GetAddress();
                return ent.GetAddress();
            }
            else
                return GetAddress();
        }


        /// <summary>
        /// With airplaneId 0, the result is the account's PayForFlights value. Otherwise the
        /// matching tariff rows are those whose date limit is unset (MinValue) or falls on or after
        /// dt, ordered by that limit. Because MinValue sorts first, an unlimited row wins over
        /// dated ones; among dated rows, the earliest limit wins. If the pick is 0 or no row
        /// matches, the result falls back to PayForFlights.
        /// </summary>
        public int GetAccountIdToPayFlights(int airplaneId, DateTime dt)
        {
            if (airplaneId == 0) return this._tableAccount.colPayForFlights.GetValue<int>();

            int res = (from r in _tableTariffs.AsEnumerable()
                       where r.RowState != DataRowState.Deleted && 
                             r.ConvertField<int>(_tableTariffs.colAirplaneID) == airplaneId && 
                             (r.ConvertField<DateTime>(_tableTariffs.colDateLimit) == DateTime.MinValue || r.ConvertField<DateTime>(_tableTariffs.colDateLimit) >= dt)
                       orderby r.ConvertField<DateTime>(_tableTariffs.colDateLimit)
                       select r.ConvertField<int>(_tableTariffs.colPaymentAccountID)).FirstOrDefault();

            if (res == 0) return _tableAccount.colPayForFlights.GetValue<int>();
            return res;
        }


        public int GetAccountIdToPayFlights()
        {
            return GetAccountIdToPayFlights(0, DateTime.MinValue);
        }


        /// <summary>
        /// True when any undeleted qualification linked to the licence ID is flagged as expired.
        /// </summary>
        public bool HasLicenseExpiredQualification(int licenceId)
        {
            return (from r in _tableQualifications.UndeletedRows()
                    where r.ConvertField<int>(_tableQualifications.colForeignName) == licenceId && r.Field<bool>(_tableQualifications.colIsExpired) == true
                    select r).Count() > 0;
        }
        // eof class
    }


    // eof namespace
}
