/*
 * Holds one airplane and its account as a set of related in-memory tables: the airplane row,
 * account, tariffs, acro, initial states, aggregates, defects, para price lists with their height
 * items, consumption, flight time, aerodromes and attachments. The constructor registers the
 * tables and the relations between them, and the New and Copy helpers create child rows bound to
 * an airplane row. The Load methods clear the set and fill it through DataManagerAirplane at a
 * chosen AirplaneLoadingComplexity. SaveEntity normalizes and audits the rows, writes them through
 * the same data manager, reloads, and refreshes the global lookup lists. Other helpers read
 * organization emails, fuel charges and the weight-and-balance XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.FileStore;
using FO.Module_Lists;
using FO.Module_MainBooks;
using FO.Users;
using FO.Utility;
using FlightBalance.Utility;
using FlightBalance;

namespace FO.Module_Accounts
{
    public class EntityAirplane : EntityDataSet
    {
        // constants

        const string relAirplaneIdToParaItems = "AirplaneIdToParaItems";
        /// <summary>
        /// Relation names are kept as constants because NewParaTariffItem looks these relations up
        /// by name after the constructor registers them.
        /// </summary>
        const string relParaTariffCodeToItems = "ParaTariffCodeToItems";
        const string relParaIdToItems = "ParaIdToItems";
        /// <summary>
        /// Tariff code given to every para price list made by CopyParaPriceList, in place of the
        /// original list's code.
        /// </summary>
        public const string copiedParaPriceListTariffCode = "\r\n\r\n";

        // members

        AirplaneLoadingComplexity _complexity;
        AirplaneTable _tableAirplane = new AirplaneTable();	
        TableAccount _tableAccount = new TableAccount();
        AirplaneTariffTable _tableTariffs = new AirplaneTariffTable();
        AirplaneAcroTable _tableAcro = new AirplaneAcroTable();
        AirplaneInitialStateTable _tableInitialStates = new AirplaneInitialStateTable();
        AirplaneAggregateTable _tableAggregates = new AirplaneAggregateTable();
        TableTechnicalLogBookDefect _tableDefects = new TableTechnicalLogBookDefect();
        AirplaneParaPriceListTable _tableParaPriceLists = new AirplaneParaPriceListTable();
        AirplaneParaPriceListItemsTable _tableParaPriceListsItems = new AirplaneParaPriceListItemsTable();
        AirplaneConsumptionTable _tableConsumption = new AirplaneConsumptionTable();
        AirplaneToYearTable _tableFlightTime = new AirplaneToYearTable();
        AirplaneToAerodromeTable _tableAerodromes = new AirplaneToAerodromeTable();
        TableFileAttachment _tableAttachment = new TableFileAttachment("airplanes");
        /// <summary>
        /// Does all database loading and saving for this entity; every Load, save and delete method
        /// goes through it.
        /// </summary>
        DataManagerAirplane _dataManager = new DataManagerAirplane();


        // implementation

		public EntityAirplane(): base()
		{
            // Tables are added before any relation is created, because a DataRelation added to a
            // DataSet must join columns of tables already in that set.
            Tables.Add(_tableAirplane);
            Tables.Add(_tableAccount);
            Tables.Add(_tableTariffs);
            Tables.Add(_tableAcro);
            Tables.Add(_tableInitialStates);
            Tables.Add(_tableAggregates);
            Tables.Add(_tableDefects);
            Tables.Add(_tableParaPriceLists);
            Tables.Add(_tableParaPriceListsItems);
			Tables.Add(_tableConsumption);
			Tables.Add(_tableFlightTime);
            Tables.Add(_tableAerodromes);
            Tables.Add(_tableAttachment);

            // Every airplane child table hangs off colAirplaneID, while the account is the parent
            // of the airplane through colAccountID.
            Relations.Add("AccountToAirplane", TableAccount.colAccountID, TableAirplane.colAccountID);
            Relations.Add("AirplaneToTariffs", TableAirplane.colAirplaneID, TableTariffs.colAirplaneID);
            Relations.Add("AirplaneToAcro", TableAirplane.colAirplaneID, TableAcro.colAirplaneID);
            Relations.Add("AirplaneToInitialStates", TableAirplane.colAirplaneID, TableInitialStates.colAirplaneID);
            Relations.Add("AirplaneToAggreagtes", TableAirplane.colAirplaneID, TableAggregates.colAirplaneID);
            Relations.Add("AirplaneToDefects", TableAirplane.colAirplaneID, TableDefects.colAirplaneID);
            Relations.Add("AirplaneToParaPriceList", TableAirplane.colAirplaneID, TableParaPriceLists.colAirplaneID);
            Relations.Add("AirplaneToConsumption", TableAirplane.colAirplaneID, TableConsumption.colAirplaneID);
            Relations.Add("AirplaneToAerodromes", TableAirplane.colAirplaneID, TableAerodromes.colAirplaneID);
            Relations.Add("AirplaneToAttachments", TableAirplane.colAirplaneID, TableAttachments.colMasterRecordID);
            // An aggregate can reference two initial states, one for hours and one for takeoffs,
            // so two relations join the same parent column to different child columns.
            Relations.Add("InitialsStatesToAggregatesHours", TableInitialStates.colAirplaneInitialStateID,
                TableAggregates.colHoursInitStateID, true);
            Relations.Add("InitialsStatesToAggregatesTOs", TableInitialStates.colAirplaneInitialStateID,
                TableAggregates.colTakeoffsInitStateID, true);
            // Para price list items have three parents: the airplane, plus the price list both by
            // tariff code and by list ID. NewParaTariffItem sets both list links.
            Relations.Add(relAirplaneIdToParaItems, TableAirplane.colAirplaneID, 
                TableParaPriceListsItems.colAirplaneID);
            Relations.Add(relParaTariffCodeToItems, TableParaPriceLists.colTariffCode,
                TableParaPriceListsItems.colTariffCode);
            Relations.Add(relParaIdToItems, TableParaPriceLists.colAirplaneToParaPriceListID,
                TableParaPriceListsItems.colAirplaneToParaPriceListID);
		}

        /// <summary>
        /// Resolves the kind from the global type list using the current type ID, and returns null
        /// instead of a main book when no kind is found.
        /// </summary>
        public AirplaneKindMainBook MainBook
        {
            get
            {
                AirplaneKindRow airplaneKind = GlobalLists.AirplaneTypeList.TableList.GetAirplaneKind(
                    _tableAirplane.colAirplaneTypeID.GetValue<int>());
                if (airplaneKind == null)
                    return null;

                return airplaneKind.GetMainBook();
            }
        }

        public override void NewEntity()
        {
            // Clear comes first so a reused entity starts empty. The airplane row is then created
            // under the new account row, which becomes its parent.
            Clear();
            _tableAccount.NewAccount(AccountTypes.Airplane);
            _tableAirplane.NewRecord(_tableAccount.EntityRow);
		}

        public override EntityDataSet CopyEntity()
        {
            // Account, airplane, tariffs, acro, initial states, aggregates, aerodromes and
            // attachments are carried over; para price lists, defects, consumption and flight time
            // start empty in the copy.
            EntityAirplane ds = new EntityAirplane();
            ds.NewEntity();
            ds.TableAccount.CopyFromEntityTable(_tableAccount);
            ds.TableAirplane.CopyFromEntityTable(_tableAirplane);
            ds.TableTariffs.CopyAllRows(_tableTariffs, ds.TableAirplane.EntityRow);
            ds.TableAcro.CopyAllRows(_tableAcro, ds.TableAirplane.EntityRow);
            ds.TableInitialStates.CopyAllRows(_tableInitialStates, ds.TableAirplane.EntityRow);
            ds.TableAggregates.CopyAllRows(_tableAggregates, ds.TableAirplane.EntityRow);
            ds.TableAerodromes.CopyAllRows(_tableAerodromes, ds.TableAirplane.EntityRow);
            // CopyInTo fills the table it is called on from the table it is given, so this
            // entity's attachments go into ds.TableAttachments.
            ds.TableAttachments.CopyInTo(TableAttachments);

            // fix newly created initial states

            int newAirplanesIdx = 0;
            // Renumbers the copied initial states to -1, -2, -3 and so on in row order, replacing
            // whatever IDs CopyAllRows left on them.
            foreach (AirplaneInitialStateRow rowSt in ds.TableInitialStates.Rows)
            {
                rowSt.AirplaneInitialStateID = ++newAirplanesIdx * -1;
            }
            return ds;
        }

        /// <summary>
        /// Returns the row from NewChildRow without adding it to Rows; AddDefect and
        /// NewParaTariffItem, by contrast, add their rows explicitly.
        /// </summary>
        public DataRow NewTariff(DataRow rowAirplane)
        {
            return _tableTariffs.NewChildRow(rowAirplane);
        }

        public AirplaneParaPriceListRow NewParaTariff(DataRow rowAirplane)
        {
            return _tableParaPriceLists.NewChildRow(rowAirplane) as AirplaneParaPriceListRow;
        }

        public AirplaneParaPriceListItemRow NewParaTariffItem(DataRow rowAirplane,
            AirplaneParaPriceListRow rowParaTariff)
        {
            // The item is created under the airplane and added to the table, and only then linked
            // to the price list through both the tariff-code and list-ID relations. As a result,
            // its TariffCode and AirplaneToParaPriceListID take the list's values.
            AirplaneParaPriceListItemRow rowParaTariffItem =
                _tableParaPriceListsItems.NewChildRow(rowAirplane, relAirplaneIdToParaItems)
                    as AirplaneParaPriceListItemRow;
            _tableParaPriceListsItems.Rows.Add(rowParaTariffItem);
            rowParaTariffItem.SetParentRow(rowParaTariff, Relations[relParaTariffCodeToItems]);
            rowParaTariffItem.SetParentRow(rowParaTariff, Relations[relParaIdToItems]);
            return rowParaTariffItem;
        }

        public DataRow NewAcro(AggregateTypes aggregateType, DataRow rowAirplane)
        {
            DataRow rowAcro = _tableAcro.NewChildRow(rowAirplane);
            // The aggregate type value is stored directly in the new row's type column.
            rowAcro[_tableAcro.colAggregateTypeID] = aggregateType;
            return rowAcro;
        }

        public AirplaneToAerodromeRow NewAerodrome(DataRow rowAirplane)
        {
            AirplaneToAerodromeRow rowAerodrome = _tableAerodromes.NewChildRow(rowAirplane) as
                AirplaneToAerodromeRow;
            return rowAerodrome;
        }

        public DataRow NewInitialState(DataRow rowAirplane, bool initOrder = true)
        {
            DataRow rowInitState = _tableInitialStates.NewChildRow(rowAirplane);
            // Each initial state takes the airplane's registration as it is now; SaveEntity later
            // rewrites all of them to the registration current at save time.
            rowInitState[_tableInitialStates.colRegistration] = _tableAirplane.colRegistration.Value;

            // With initOrder, the order is one above the table's current maximum, so a maximum of
            // 4 gives 5. With initOrder false, the order column keeps whatever NewChildRow set.
            if (initOrder)
            {
                int order = _tableInitialStates.GetMaxOrder();
                rowInitState[_tableInitialStates.colOrder] = order + 1;
            }

            return rowInitState;
        }

        public DataRow NewAggregate(DataRow rowAirplane)
        {
            DataRow rowAgg = _tableAggregates.NewChildRow(rowAirplane);
            rowAgg[_tableAggregates.colRegistration] = _tableAirplane.colRegistration.Value;
            return rowAgg;
        }

        public DataRow CopyAggregate(DataRow rowAirplane, DataRow rowOrigAggregate)
        {
            DataRow rowCopyAgg = _tableAggregates.NewChildRow(rowAirplane);
            // The copy is created under rowAirplane first and then filled from the original by
            // CopyEntityRow; it is not added to the table here.
            _tableAggregates.CopyEntityRow(rowOrigAggregate, rowCopyAgg);

            return rowCopyAgg;
        }

        public DataRow AddDefect()
        {
            // Always attaches to this entity's own airplane row and adds the row to TableDefects
            // at once.
            DataRow defectRow = TableDefects.NewChildRow(TableAirplane.EntityRow);
            TableDefects.Rows.Add(defectRow);
            return defectRow;
        }

        public AirplaneTariffRow CopyTariff(DataRow rowAirplane, AirplaneTariffRow rowOrigTariff)
        {
            AirplaneTariffRow rowTariff = _tableTariffs.NewChildRow(rowAirplane) as AirplaneTariffRow;
            _tableTariffs.CopyEntityRow(rowOrigTariff, rowTariff);
            return rowTariff;
        }

        public AirplaneParaPriceListRow CopyParaPriceList(DataRow rowAirplane, AirplaneParaPriceListRow
            rowOrigPriceList)
        {
            // The new list is added to the table before its height items are made. It carries
            // copiedParaPriceListTariffCode, which the items then receive through the tariff-code
            // relation in NewParaTariffItem.
            AirplaneParaPriceListRow rowPriceList = NewParaTariff(rowAirplane);
            rowPriceList.TariffCode = copiedParaPriceListTariffCode;

            rowPriceList.PerParaDrop = rowOrigPriceList.PerParaDrop;
            rowPriceList.PilotPercent = rowOrigPriceList.PilotPercent;

            _tableParaPriceLists.Rows.Add(rowPriceList);

            // Heights are read by the original list's ID with CurrentRows, so deleted heights are
            // not copied. Only Height and Amount are carried over to each new item.
            AirplaneParaPriceListItemRow[] rowsOrigHeightTable = _tableParaPriceListsItems.GetItems(
                rowOrigPriceList.AirplaneToParaPriceListID, DataViewRowState.CurrentRows);

            foreach (AirplaneParaPriceListItemRow rowOrigHeight in rowsOrigHeightTable)
            {
                AirplaneParaPriceListItemRow rowNew = NewParaTariffItem(rowAirplane, rowPriceList);
                rowNew.Height = rowOrigHeight.Height;
                rowNew.Amount = rowOrigHeight.Amount;
            }

            return rowPriceList;
        }

        public override void LoadEntity(int id)
        {
            // Loads at full complexity, which is also what SaveEntity's reload uses.
            LoadEntity(id, AirplaneLoadingComplexity.All);
        }

        public void LoadEntity(int id, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
        {
            // Each load records the requested complexity, clears every table, fills the tables
            // through the data manager, then consolidates pay-for-flights on the account. The
            // overloads differ only in lookup key (account or airplane ID) and in whether a
            // DataContext is passed.
            _complexity = complex;
            Clear();

            _dataManager.LoadAirplaneDetailByAccountId(id, this, complex);
            _tableAccount.ConsolidatePayForFlights();
        }

        public void LoadEntity(DataContext ctx, int id, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
        {
            _complexity = complex;
            Clear();

            _dataManager.LoadAirplaneDetailByAccountId(ctx, this, id, complex);
            _tableAccount.ConsolidatePayForFlights();
        }

        public void LoadByAirplaneId(int id, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
        {
            _complexity = complex;
            Clear();

            _dataManager.LoadAirplaneById(id, this, complex);
            _tableAccount.ConsolidatePayForFlights();
        }

        public void LoadByAirplaneId(DataContext ctx, int id, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
        {
            _complexity = complex;
            Clear();

            _dataManager.LoadAirplaneById(ctx, id, this, complex);
            _tableAccount.ConsolidatePayForFlights();
        }

        public override void SaveEntity()
        {
            // Audit columns are stamped with the current user's name before anything is written.
            EntityDataTableStdColumns.SetAuditColumns(_tableAccount, User.Current.UserName);

            // Initial states and aggregates are rewritten to the airplane's registration at save
            // time, so a registration changed after those rows were created still reaches every
            // row.
            _tableInitialStates.NormalizeRegistration(_tableAirplane.colRegistration.GetValue<string>());
            _tableInitialStates.ConsolidateNullValues();
            _tableAggregates.NormalizeRegistration(_tableAirplane.colRegistration.GetValue<string>());

            _dataManager.SaveAirplaneDetail(this);
            // After saving, the entity reloads by account ID at full complexity, so an entity
            // first loaded with a narrower complexity comes back with all its tables filled. The
            // global lists are refreshed after the save and reload.
            LoadEntity(TableAccount.AccountId);

            GlobalLists.AirplaneLookupList.Refresh();
            GlobalLists.AccountLookupList.Refresh();
            GlobalLists.AccountList.Refresh();
        }

        public void SaveAggregates()
        {
            // Writes only the aggregates, without the audit stamping, registration normalization,
            // reload and list refresh that SaveEntity performs.
            _dataManager.SaveAggregates(this);
        }

        public void SaveAggregates(DataContext ctx)
        {
            _dataManager.SaveAggregates(ctx, this);
        }

        public override void DeleteEntity()
        {
            // Only the account row is marked deleted before the save; SaveAirplaneDetail receives
            // the whole set in that state.
            _tableAccount.EntityRow.Delete();
            _dataManager.SaveAirplaneDetail(this);

            GlobalLists.AirplaneLookupList.Refresh();
            GlobalLists.AccountLookupList.Refresh();
            GlobalLists.AccountList.Refresh();
        }

        public override void DeleteEntity(out string[] usings)
        {
            AccountUsingChecker chkr = new AccountUsingChecker();
            int accountID = _tableAccount.colAccountID.GetValue<int>();
            int airplaneID = _tableAirplane.colAirplaneID.GetValue<int>();
            usings = null;
            // Usage checks run only for an account ID above 0, and the airplane is checked before
            // the account. The first non-null usings list stops the delete, so a null usings on
            // return means DeleteEntity was called.
            if (accountID > 0)
            {
                usings = chkr.AirplaneUsing(airplaneID);
                if (usings != null)
                    return;

                usings = chkr.AccountUsing(accountID);
                if (usings != null)
                    return;
            }

            DeleteEntity();
        }

        public void SetImplicitValues()
        {
            _tableAirplane.SetImplicitValues();

            // The account name comes from the airplane type's name and the account's Indx from the
            // registration, so both follow the airplane row.
            TableAccount.colName.Value = GlobalLists.AirplaneTypeList.TableList.LookupTypeName(
                _tableAirplane.colAirplaneTypeID.GetValue<int>());
            TableAccount.colIndx.Value = TableAirplane.colRegistration.Value;
        }

        public override void Validate()
        {
            _tableAccount.Validate();
            _tableAirplane.Validate();
            // The row checks of the airplane's lists: tariff codes, para price lists and their
            // heights, aerodrome codes each once.
            foreach (DataRow r in _tableTariffs.UndeletedRows())
                r.SetColumnError(_tableTariffs.colTariffCode, _tableTariffs.ValidateRow(r));
            foreach (AirplaneParaPriceListRow r in _tableParaPriceLists.UndeletedRows())
                r.SetColumnError(_tableParaPriceLists.colTariffCode, _tableParaPriceLists.ValidateRow(r));
            // Only rows for which ContainsHeight reports a match get the duplicate-height message,
            // which includes that row's height.
            foreach (AirplaneParaPriceListItemRow r in _tableParaPriceListsItems.UndeletedRows().Where(r => _tableParaPriceListsItems.ContainsHeight((AirplaneParaPriceListItemRow)r)))
                r.SetColumnError(_tableParaPriceListsItems.colHeight, string.Format(Resources.err_paraItemDuplicitHeight, r.Height));
            // Aerodrome rows with a null code are skipped. Other rows are flagged when
            // ValidateAerodromeCodeUnique, given the code and the row's own ID, reports the code
            // as not unique.
            foreach (AirplaneToAerodromeRow r in _tableAerodromes.UndeletedRows().Cast<AirplaneToAerodromeRow>().Where(r => r.AerodromeCode != null && !_tableAerodromes.ValidateAerodromeCodeUnique(r.AerodromeCode, r.AirplaneToAerodromeID)))
                r.SetColumnError(_tableAerodromes.colAerodromeCode, "err_aerodromeIsInserted");
        }

        public AirplaneLoadingComplexity Complexity
        {
            get { return _complexity; }
        }

        public TableAccount TableAccount
        {
            get { return _tableAccount; }
        }

        public AirplaneTable TableAirplane
        {
            get { return _tableAirplane; }
        }

        public AirplaneTariffTable TableTariffs
        {
            get { return _tableTariffs; }
        }

        public AirplaneAcroTable TableAcro
        {
            get { return _tableAcro; }
        }

        public AirplaneInitialStateTable TableInitialStates
        {
            get { return _tableInitialStates; }
        }

        public AirplaneAggregateTable TableAggregates
        {
            get { return _tableAggregates; }
        }

        public TableTechnicalLogBookDefect TableDefects
        {
            get { return _tableDefects; }
        }

        public AirplaneParaPriceListTable TableParaPriceLists
        {
            get { return _tableParaPriceLists; }
        }

        public AirplaneParaPriceListItemsTable TableParaPriceListsItems
        {
            get { return _tableParaPriceListsItems; }
        }

        public AirplaneConsumptionTable TableConsumption
        {
            get { return _tableConsumption; }
        }

        public AirplaneToYearTable TableFlightTime
        {
            get { return _tableFlightTime; }
        }

        public AirplaneToAerodromeTable TableAerodromes
        {
            get { return _tableAerodromes; }
        }

        public TableFileAttachment TableAttachments
        {
            get { return _tableAttachment; }
        }

        public AirplaneTypeRow AirplaneType
        {
            get
            {
                return GlobalLists.AirplaneTypeList.TableList.GetAirplaneType(
                    _tableAirplane.colAirplaneTypeID.GetValue<int>());
            }
        }

        /// <summary>
        /// Resolves the kind in two steps, type then kind. It returns null when the type is
        /// unknown, and otherwise whatever FindKind returns.
        /// </summary>
        public AirplaneKindRow AirplaneKind
        {
            get
            {
                AirplaneKindRow airplaneKind = null;

                AirplaneTypeRow airplaneType = AirplaneType;
                if (airplaneType != null)
                {
                    airplaneKind = GlobalLists.AirplaneKindList.TableList.FindKind(airplaneType.AirplaneKindID);
                }

                return airplaneKind;
            }
        }

        public string[] GetEmailsForCamoReports()
        {
            List<string> emails = new List<string>();
            DataManagerOrganization dm = new DataManagerOrganization();
            string email = string.Empty;

            // An entity that is not loaded yields an empty array without opening a data context.
            if (!IsLoaded)
                return emails.ToArray();

            // All four lookups share one data context, and each organization is queried only when
            // its send flag is set. Blank or whitespace addresses are dropped. The order is owner,
            // operator, CAMO, service, and an address appears twice if two flagged organizations
            // return the same one.
            dm.RunInDataContext(delegate(DataContext ctx)
                {
                    if (TableAirplane.colSendLimitReportToOwnerOrg.GetValue<bool>())
                    {
                        email = DataManagerOrganization.GetOrganizationEmail(ctx, 
                            TableAirplane.colOwnerOrgID.GetValue<int>());
                        if (!string.IsNullOrWhiteSpace(email))
                            emails.Add(email);
                    }

                    if (TableAirplane.colSendLimitReportToOperatorOrg.GetValue<bool>())
                    {
                        email = DataManagerOrganization.GetOrganizationEmail(ctx, 
                            TableAirplane.colOperatorOrgID.GetValue<int>());
                        if (!string.IsNullOrWhiteSpace(email))
                            emails.Add(email);
                    }

                    if (TableAirplane.colSendLimitReportToCamoOrg.GetValue<bool>())
                    {
                        email = DataManagerOrganization.GetOrganizationEmail(ctx, 
                            TableAirplane.colCamoOrgID.GetValue<int>());
                        if (!string.IsNullOrWhiteSpace(email))
                            emails.Add(email);
                    }

                    if (TableAirplane.colSendLimitReportToServiceOrg.GetValue<bool>())
                    {
                        email = DataManagerOrganization.GetOrganizationEmail(ctx, 
                            TableAirplane.colServiceOrgID.GetValue<int>());
                        if (!string.IsNullOrWhiteSpace(email))
                            emails.Add(email);
                    }
              }
            );

            return emails.ToArray();
        }

        public string GetEmailOwner(DataContext ctx)
        {
            return GetOrgEmail(ctx, TableAirplane.colSendLimitReportToOwnerOrg, TableAirplane.colOwnerOrgID);
        }

        public string GetEmailOperator(DataContext ctx)
        {
            return GetOrgEmail(ctx, TableAirplane.colSendLimitReportToOperatorOrg, TableAirplane.colOperatorOrgID);
        }

        public string GetEmailCamo(DataContext ctx)
        {
            return GetOrgEmail(ctx, TableAirplane.colSendLimitReportToCamoOrg, TableAirplane.colCamoOrgID);
        }

        public string GetEmailService(DataContext ctx)
        {
            return GetOrgEmail(ctx, TableAirplane.colSendLimitReportToServiceOrg, TableAirplane.colServiceOrgID);
        }

        /// <summary>
        /// Returns string.Empty when the flag is off. When it is on, the lookup result is returned
        /// as is, without the blank check that GetEmailsForCamoReports applies.
        /// </summary>
        public string GetOrgEmail(DataContext ctx, EntityDataColumn colFlag, EntityDataColumn colOrgId)
        {
            if (colFlag.GetValue<bool>())
            {
                return DataManagerOrganization.GetOrganizationEmail(ctx, colOrgId.GetValue<int>());
            }

            return string.Empty;
        }

        public void CopyAggregatesFromAirplane(int airplaneAccountID)
        {
            EntityAirplane dsSrc = new EntityAirplane();
            // Only account, initial states and aggregates are loaded from the source. If the
            // source does not load, this entity is left unchanged.
            dsSrc.LoadEntity(airplaneAccountID, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.InitialStates
                             | AirplaneLoadingComplexity.Aggregates);
            if (!dsSrc.IsLoaded)
                return;

            // Copies only source aggregates whose colIsDone converts to false.
            var lv = dsSrc.TableAggregates.UndeletedRows().Where(r => !DataUtility.ConvertField<bool>(r, dsSrc.TableAggregates.colIsDone));
            // Maps each source aggregate ID to the ID of its copy, so that a copied child can
            // point at its copied parent.
            Dictionary<int,int> newSrcKeys = new Dictionary<int,int>();

            foreach(DataRow rowAggSrc in lv)
            {
                DataRow rowAgg = NewAggregate(TableAirplane.EntityRow);
                TableAggregates.Rows.Add(rowAgg);
                int idAggSrc = rowAggSrc.Field<int>(dsSrc.TableAggregates.colAirplaneToAggregateID);
                int idAggDst = rowAgg.Field<int>(TableAggregates.colAirplaneToAggregateID);
                newSrcKeys[idAggSrc] = idAggDst;

                TableAggregates.CopyFromOtherAirplane(rowAgg, rowAggSrc);

                // The parent link is remapped only when the parent was already copied earlier in
                // this loop; for example, source parent 7 copied as new ID 42 gives parent 42. A
                // parent that comes later or was not copied keeps whatever CopyFromOtherAirplane
                // wrote.
                int parentSrc= DataUtility.ConvertField<int>(rowAggSrc, dsSrc.TableAggregates.colParentID);
                if(parentSrc != 0)
                {
                    int parentDst = 0;

                    if(newSrcKeys.TryGetValue(parentSrc, out parentDst))
                    {
                        rowAgg[TableAggregates.colParentID] = parentDst;
                    }
                }

                // Each copy gets the current time as its edit date, normalized for OleDb.
                rowAgg[TableAggregates.colRecordEditDate.ColumnName] = DataUtility.NormalizeForOleDb(DateTime.Now);
            }
        }

        /// <summary>
        /// The definition is stored as XML in colBalanceDef, and each get parses it anew. Changes
        /// to the returned Aircraft are therefore stored only by assigning it back through the
        /// setter. A null column gives null, and assigning null writes DBNull.
        /// </summary>
        public Aircraft WeightAndBalance
        {
            get
            {
                string xmlAircraft = DataUtility.ConvertField<string>(
                    TableAirplane.EntityRow, TableAirplane.colBalanceDef);

                if (xmlAircraft == null)
                    return null;

                return Aircraft.LoadFomXml(xmlAircraft);
            } 
            
            set
            {
                if (value != null)
                    TableAirplane.EntityRow[TableAirplane.colBalanceDef] = value.GetXml();
                else
                    TableAirplane.EntityRow[TableAirplane.colBalanceDef] = DBNull.Value;
            }
        }

        public decimal ComputeFuelChargePerHour(decimal fuelChargePerUnit)
        {
            // The per-hour charge is the airplane's integer fuel consumption times the per-unit
            // charge, so 30 and 2.5 give 75.
            int fuelConsumption =  TableAirplane.colFuelConsumption.GetValue<int>();

            decimal fuelChargePerHour = (decimal)fuelConsumption * fuelChargePerUnit;
            return fuelChargePerHour;
        }

        public void SetFuelChargeToTariffs(decimal fuelChargePerUnit)
        {
            decimal fuelChargePerhour = ComputeFuelChargePerHour(fuelChargePerUnit);

            // Tariffs receive both the per-unit charge and the per-hour charge derived from it.
            TableTariffs.SetFuelCharge(fuelChargePerUnit, fuelChargePerhour);
        }

        public void IncludeAndResetFuelCharge()
        {
            TableTariffs.IncludeAndResetFuelCharge();
        }
    }
}
