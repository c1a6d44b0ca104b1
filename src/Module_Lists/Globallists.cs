/*
 * Keeps one set of lookup lists per database scope and exposes its members through static
 * properties that resolve against the scope current at the moment of each call. GlobalLists picks,
 * or lazily creates, the ListSet for DataStore.DatabaseScope, and each accessor forwards to the
 * matching field of that set. ListSet owns a fixed group of list managers created with it and
 * refreshes them all in declaration order. Because the lookup happens on every access, a manager
 * reference obtained before a scope change keeps pointing at the old scope's set.
 */
using System.Collections.Generic;
using FO.Data.DbStruct;

namespace FO.Module_Lists {
    /// <summary>
    /// Static facade with no caching of its own: every property read goes through the ListSet
    /// getter, so two reads of the same property can return managers from different sets if the
    /// scope changes between them.
    /// </summary>
    public static class GlobalLists {
        // Different lists for different databases. Guaranteed that there is always exactly 1 list set instance for each database scope.
        public static ListSet ListSet {
            // Reads DataStore.DatabaseScope afresh on each call, so the choice depends only on its
            // value now, e.g. scope A gives set A, after switching to B a call gives set B, and
            // switching back to A returns the same set A as before.
            get {
                // A null scope and an empty scope both select the same default set, which is
                // created on first use and reused after that.
                if(string.IsNullOrEmpty(DataStore.DatabaseScope)) {
                    if(_defaultScopeListSet == null) {
                        _defaultScopeListSet = new ListSet();
                    }
                    return _defaultScopeListSet;
                } else {
                    // TryGetValue leaves listSet null on a miss, and the new set is stored before
                    // it is returned so the next call with the same scope finds it.
                    ListSet listSet = null;
                    // A named scope keeps its set for the life of the process, since nothing in
                    // this class removes dictionary entries; scope names are matched with the
                    // dictionary's default ordinal comparer, so they are case-sensitive.
                    if(!_scopesListSets.TryGetValue(DataStore.DatabaseScope, out listSet)) {
                        listSet = new ListSet();
                        _scopesListSets[DataStore.DatabaseScope] = listSet;
                    }
                    return listSet;
                }
            }
        }

        #region Main lists accesor
        /// <summary>
        /// A property read costs a dictionary lookup, or a null check in the default scope, before
        /// the field is returned; a caller can keep the returned manager in a local as long as the
        /// scope does not change while it is used.
        /// </summary>
        public static ListManager<TariffTable> TariffList { get { return ListSet.TariffList; } }
        public static ListManager<MemberTariffTable> MemberTariffList { get { return ListSet.MemberTariffList; } }
        public static ListManager<MembershipTable> MembershipList { get { return ListSet.MembershipList; } }
        public static ListManager<LicenceTypeTable> LicenceTypeList { get { return ListSet.LicenceTypeList; } }
        public static ListManager<QualificationTypeTable> QualificationTypeList { get { return ListSet.QualificationTypeList; } }
        public static ListManager<UnionDataTable> UnionList { get { return ListSet.UnionList; } }
        public static ListManager<AirplaneKindDataTable> AirplaneKindList { get { return ListSet.AirplaneKindList; } }
        public static ListManager<AirplaneTypeDataTable> AirplaneTypeList { get { return ListSet.AirplaneTypeList; } }
        public static ListManager<LessorTable> LessorsList { get { return ListSet.LessorsList; } }
        public static ListManager<LeasingKindTable> LeasingKindList { get { return ListSet.LeasingKindList; } }
        public static ListManager<FO.Module_Accounts.AccountListTable> AccountList { get { return ListSet.AccountList; } }
        public static ListManager<AirplaneInitialStateTypeDataTable> AirplaneInitialStateTypeList { get { return ListSet.AirplaneInitialStateTypeList; } }
        public static ListManager<AggregateKindTable> AggregateKindList { get { return ListSet.AggregateKindList; } }

        /// <summary>
        /// AirplaneLookupList supplies the registration that CalendarHelper shows in bold for a
        /// reservation's airplane.
        /// </summary>
        public static AirplaneListManager AirplaneLookupList { get { return ListSet.AirplaneLookupList; } }
        public static AccountListManager AccountLookupList { get { return ListSet.AccountLookupList; } }

        public static ListManager<TablePeopleList> PeopleList { get { return ListSet.PeopleList; } }
        public static ListManager<TaskTable> TaskList { get { return ListSet.TaskList; } }
        public static ListManager<FlightTypeTable> FlightTypesList { get { return ListSet.FlightTypesList; } }
        public static ListManager<FlightTypeOtherTable> FlightTypeOthersList { get { return ListSet.FlightTypeOthersList; } }
        public static ListManager<ParaPriceListTable> ParaPriceList { get { return ListSet.ParaPriceList; } }

        public static ListManager<FO.Module_Stores.StockTariffTable> StockTariffList { get { return ListSet.StockTariffList; } }
        public static ListManager<FO.Module_Stores.StockSupplyTypeTable> StockSupplyTypeList { get { return ListSet.StockSupplyTypeList; } }
        public static ListManager<FO.Module_Stores.StockSupplyListTable> StockSupplyList { get { return ListSet.StockSupplyList; } }
        public static ListManager<FO.Module_Stores.StockSupplySerialNumberListTable> SerialNumberList { get { return ListSet.SerialNumberList; } }

        public static ListManager<FO.Module_Accounts.TableOrganizationList> OrganizationList { get { return ListSet.OrganizationList; } }

        public static ListManager<ParaTaskTable> ParaTaskList { get { return ListSet.ParaTaskList; } }
        public static ListManager<ParachuteTypeTable> ParachuteTypeList { get { return ListSet.ParachuteTypeList; } }

        public static ListManager<EngineTypeTable> EngineTypeList { get { return ListSet.EngineTypeList; } }
        public static ListManager<PropellerTypeTable> PropellerTypeList { get { return ListSet.PropellerTypeList; } }
        public static ListManager<AerodromeListTable> AerodromeList { get { return ListSet.AerodromeList; } }

        public static ListManager<AggregateActivityTable> AggregateActivityList { get { return ListSet.AggregateActivityList; } }

        public static ListManager<FlightSyllabusListTable> FlightSyllabusList { get { return ListSet.FlightSyllabusList; } }

        public static ListManager<TheorSyllabusListTable> TheorSyllabusList { get { return ListSet.TheorSyllabusList; } }

        public static ListManager<TrainingOrgListTable> TrainingOrgList { get { return ListSet.TrainingOrgList; } }

        public static ListManager<FO.Module_School.TableTrainingKind> TrainingKindList { get { return ListSet.TrainingKindList; } }

        public static TrainingStaffListManager TrainingStaffList { get { return ListSet.TrainingStaffList; } }


        public static TrainingFolderListManager TrainingFolderList { get { return ListSet.TrainingFolderList; } }

        public static ListManager<TableInstrCertList> InstrCertList { get { return ListSet.InstrCertList; } }

        public static ListManager<ManufacturerTable> ManufacturerList { get { return ListSet.ManufacturerList; } }

        public static MaintenanceTaskListManager MaintenanceTaskList { get { return ListSet.MaintenanceTaskList; } }
        /// <summary>
        /// The only accessor whose name differs from its backing field, which ListSet calls
        /// MaintenanceTaskAssignment.
        /// </summary>
        public static ListManager<MaintenanceTaskListAssignmentTable> MaintenanceTaskAssignmentList { get { return ListSet.MaintenanceTaskAssignment; } }

        

        public static ListManager<TableTechnicalLogBookCorrectiveAction> CorrectionActionList { get { return ListSet.CorrectionActionList; } }

        public static ListManager<TableFlightKind> FlightKindList { get { return ListSet.FlightKindList; } }

        public static ListManager<OilUnitTable> OilUnitList { get { return ListSet.OilUnitList; } }

        public static ListManager<FuelUnitTable> FuelUnitList { get { return ListSet.FuelUnitList; } }

        public static ListManager<RiskCategoryListTable> RiskCategoryList { get { return ListSet.RiskCategoryList; } }

        public static ListManager<ServAccessoriesItemsTable> ServAccessoriesItems { get { return ListSet.ServAccessoriesItems; } }

        public static ServWorkerListManager ServWorkerList { get { return ListSet.ServWorkerList; } }

        public static ListManager<ServJobCardList> ServJobCardList { get { return ListSet.ServJobCardList; } }


        public static ListManager<ServPlaceListTable> ServPlaceList { get { return ListSet.ServPlaceList; } }

        public static ListManager<ServOrderListTable> ServOrderList { get { return ListSet.ServOrderList; } }

        /// <summary>
        /// CalendarHelper reads activity names from this list, by the activity id on an appointment
        /// row, when composing appointment text.
        /// </summary>
        public static ListManager<CalendarActivityListTable> CalendarActivityList { get { return ListSet.CalendarActivityList; } }

        #endregion
        /// <summary>
        /// Refreshes only the set of the scope active now; sets already created for other scopes,
        /// and the default set while a named scope is active, keep their current contents.
        /// </summary>
        public static void RefreshAllLists() {
            ListSet.RefreshAllLists();
        }

        /// <summary>
        /// Default-scope set, left null until the first access with a null or empty scope.
        /// </summary>
        private static ListSet _defaultScopeListSet = null;
        /// <summary>
        /// Sets for named scopes keyed by scope name, filled on demand by the ListSet getter.
        /// </summary>
        private static Dictionary<string, ListSet> _scopesListSets = new Dictionary<string, ListSet>();
    }

    /// <summary>
    /// Holds one instance of every list manager for a single scope; all fields are readonly and
    /// initialised with the object, so creating a set constructs all of its managers at once and a
    /// set never swaps a manager for another. GlobalLists hands out only the sets it has stored,
    /// one per scope.
    /// </summary>
    public class ListSet {
        /// <summary>
        /// InsertToIdentity is turned on for five managers in this class: this one,
        /// MemberTariffList, ParaPriceList, StockTariffList and StockSupplyTypeList; the rest keep
        /// that property's default.
        /// </summary>
        public readonly ListManager<TariffTable> TariffList = new ListManager<TariffTable>() { InsertToIdentity = true };
        public readonly ListManager<MemberTariffTable> MemberTariffList = new ListManager<MemberTariffTable>() { InsertToIdentity = true };
        public readonly ListManager<MembershipTable> MembershipList = new ListManager<MembershipTable>();
        public readonly ListManager<LicenceTypeTable> LicenceTypeList = new ListManager<LicenceTypeTable>();
        public readonly ListManager<QualificationTypeTable> QualificationTypeList = new ListManager<QualificationTypeTable>();
        public readonly ListManager<UnionDataTable> UnionList = new ListManager<UnionDataTable>();
        public readonly ListManager<AirplaneKindDataTable> AirplaneKindList = new ListManager<AirplaneKindDataTable>();
        public readonly ListManager<AirplaneTypeDataTable> AirplaneTypeList = new ListManager<AirplaneTypeDataTable>();
        public readonly ListManager<LessorTable> LessorsList = new ListManager<LessorTable>();
        public readonly ListManager<LeasingKindTable> LeasingKindList = new ListManager<LeasingKindTable>();
        public readonly ListManager<FO.Module_Accounts.AccountListTable> AccountList = new ListManager<FO.Module_Accounts.AccountListTable>();
        public readonly ListManager<AirplaneInitialStateTypeDataTable> AirplaneInitialStateTypeList = new ListManager<AirplaneInitialStateTypeDataTable>();
        public readonly ListManager<AggregateKindTable> AggregateKindList = new ListManager<AggregateKindTable>();

        /// <summary>
        /// Six fields use dedicated manager classes instead of ListManager&lt;T&gt;: the two lookup
        /// managers here, TrainingStaffList, TrainingFolderList, MaintenanceTaskList and
        /// ServWorkerList; all of them are refreshed with the rest.
        /// </summary>
        public readonly AirplaneListManager AirplaneLookupList = new AirplaneListManager();
        public readonly AccountListManager AccountLookupList = new AccountListManager();

        public readonly ListManager<TablePeopleList> PeopleList = new ListManager<TablePeopleList>();
        public readonly ListManager<TaskTable> TaskList = new ListManager<TaskTable>();
        public readonly ListManager<FlightTypeTable> FlightTypesList = new ListManager<FlightTypeTable>();
        public readonly ListManager<FlightTypeOtherTable> FlightTypeOthersList = new ListManager<FlightTypeOtherTable>();
        public readonly ListManager<ParaPriceListTable> ParaPriceList = new ListManager<ParaPriceListTable>() { InsertToIdentity = true };
        public readonly ListManager<FO.Module_Stores.StockTariffTable> StockTariffList = new ListManager<FO.Module_Stores.StockTariffTable>() { InsertToIdentity = true };
        public readonly ListManager<FO.Module_Stores.StockSupplyTypeTable> StockSupplyTypeList = new ListManager<FO.Module_Stores.StockSupplyTypeTable>() { InsertToIdentity = true };
        public readonly ListManager<FO.Module_Stores.StockSupplyListTable> StockSupplyList = new ListManager<FO.Module_Stores.StockSupplyListTable>();
        public readonly ListManager<FO.Module_Stores.StockSupplySerialNumberListTable> SerialNumberList = new ListManager<FO.Module_Stores.StockSupplySerialNumberListTable>();
        public readonly ListManager<FO.Module_Accounts.TableOrganizationList> OrganizationList = new ListManager<FO.Module_Accounts.TableOrganizationList>();
        public readonly ListManager<ParaTaskTable> ParaTaskList = new ListManager<ParaTaskTable>();
        public readonly ListManager<ParachuteTypeTable> ParachuteTypeList = new ListManager<ParachuteTypeTable>();
        public readonly ListManager<EngineTypeTable> EngineTypeList = new ListManager<EngineTypeTable>();
        public readonly ListManager<PropellerTypeTable> PropellerTypeList = new ListManager<PropellerTypeTable>();
        public readonly ListManager<AerodromeListTable> AerodromeList = new ListManager<AerodromeListTable>();
        public readonly ListManager<AggregateActivityTable> AggregateActivityList = new ListManager<AggregateActivityTable>();
        public readonly ListManager<FlightSyllabusListTable> FlightSyllabusList = new ListManager<FlightSyllabusListTable>();
        public readonly ListManager<TheorSyllabusListTable> TheorSyllabusList = new ListManager<TheorSyllabusListTable>();
        public readonly ListManager<TrainingOrgListTable> TrainingOrgList = new ListManager<TrainingOrgListTable>();
        public readonly ListManager<FO.Module_School.TableTrainingKind> TrainingKindList = new ListManager<FO.Module_School.TableTrainingKind>();

        public readonly TrainingStaffListManager TrainingStaffList = new TrainingStaffListManager();
        public readonly TrainingFolderListManager TrainingFolderList = new TrainingFolderListManager();
        public readonly ListManager<TableInstrCertList> InstrCertList = new ListManager<TableInstrCertList>();
        public readonly ListManager<ManufacturerTable> ManufacturerList = new ListManager<ManufacturerTable>();

        public readonly MaintenanceTaskListManager MaintenanceTaskList = new MaintenanceTaskListManager();
        public readonly ListManager<MaintenanceTaskListAssignmentTable> MaintenanceTaskAssignment = new ListManager<MaintenanceTaskListAssignmentTable>();

        public readonly ListManager<TableTechnicalLogBookCorrectiveAction> CorrectionActionList = new ListManager<TableTechnicalLogBookCorrectiveAction>();

        public readonly ListManager<TableFlightKind> FlightKindList = new ListManager<TableFlightKind>();

        public readonly ListManager<OilUnitTable> OilUnitList = new ListManager<OilUnitTable>();

        public readonly ListManager<FuelUnitTable> FuelUnitList = new ListManager<FuelUnitTable>();

        public readonly ListManager<RiskCategoryListTable> RiskCategoryList = new ListManager<RiskCategoryListTable>();

        public readonly ListManager<ServAccessoriesItemsTable> ServAccessoriesItems = new ListManager<ServAccessoriesItemsTable>();

        public readonly ServWorkerListManager ServWorkerList = new ServWorkerListManager();

        public readonly ListManager<ServJobCardList> ServJobCardList = new ListManager<ServJobCardList>();

        public readonly ListManager<ServPlaceListTable> ServPlaceList = new ListManager<ServPlaceListTable>();

        public readonly ListManager<ServOrderListTable> ServOrderList = new ListManager<ServOrderListTable>();

        public readonly ListManager<CalendarActivityListTable> CalendarActivityList = new ListManager<CalendarActivityListTable>();


        /// <summary>
        /// Calls Refresh on every field of the set, 52 in all, one after another in declaration
        /// order; if one call throws, the ones after it do not run. A manager added as a field also
        /// needs a call here and an accessor in GlobalLists, or it is skipped by this method and
        /// unreachable through the static facade.
        /// </summary>
        public void RefreshAllLists() {
            // Each call goes to the manager instance owned by this set, so refreshing one scope's
            // set never touches the managers of another scope.
            TariffList.Refresh();
            MemberTariffList.Refresh();
            MembershipList.Refresh();
            LicenceTypeList.Refresh();
            QualificationTypeList.Refresh();
            UnionList.Refresh();
            AirplaneKindList.Refresh();
            AirplaneTypeList.Refresh();
            LessorsList.Refresh();
            LeasingKindList.Refresh();
            AccountList.Refresh();
            AirplaneInitialStateTypeList.Refresh();
            AggregateKindList.Refresh();
            AirplaneLookupList.Refresh();
            AccountLookupList.Refresh();
            PeopleList.Refresh();
            TaskList.Refresh();
            FlightTypesList.Refresh();
            FlightTypeOthersList.Refresh();
            ParaPriceList.Refresh();
            StockTariffList.Refresh();
            StockSupplyTypeList.Refresh();
            StockSupplyList.Refresh();
            SerialNumberList.Refresh();
            OrganizationList.Refresh();
            ParaTaskList.Refresh();
            ParachuteTypeList.Refresh();
            EngineTypeList.Refresh();
            PropellerTypeList.Refresh();
            AerodromeList.Refresh();
            AggregateActivityList.Refresh();
            FlightSyllabusList.Refresh();
            TheorSyllabusList.Refresh();
            TrainingOrgList.Refresh();
            TrainingKindList.Refresh();
            TrainingStaffList.Refresh();
            TrainingFolderList.Refresh();
            InstrCertList.Refresh();
            ManufacturerList.Refresh();
            MaintenanceTaskList.Refresh();
            MaintenanceTaskAssignment.Refresh();
            CorrectionActionList.Refresh();
            FlightKindList.Refresh();
            OilUnitList.Refresh();
            FuelUnitList.Refresh();
            RiskCategoryList.Refresh();
            ServAccessoriesItems.Refresh();
            ServWorkerList.Refresh();
            ServJobCardList.Refresh();
            ServPlaceList.Refresh();
            ServOrderList.Refresh();
            CalendarActivityList.Refresh();
        }
    }
}
