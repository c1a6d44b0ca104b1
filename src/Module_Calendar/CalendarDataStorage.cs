/*
 * Keeps one shared DevExpress scheduler storage bound to an in-memory calendar table, loads it
 * from the data manager, and writes edits made in the scheduler back to the database. The
 * storage's AppointmentChanging event vetoes edits. AppointmentsChanged sends each changed
 * appointment through UpdateAppointment, which picks offer, airplane limit, crew member limit or
 * ordinary event by label. FilterResource hides account resources according to the current
 * grouping. A lazily built list of used account ids is dropped whenever appointments load or
 * change, and is rebuilt on the next read. Callers keep single rows current after their own edits
 * through the Add, Delete and Refresh methods, which copy fresh database rows over the loaded
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.Data;
using System.ComponentModel;
using FO.Settings;
using FO.Users;
using FO.Data;
using FO.Data.Filtering;
using FO.Gen;
using FO.Module_Accounts;
using FO.Module_Lists;
using FO.Module_MainBooks;
using System.Data;
using System.Windows.Forms;


namespace FO.Module_Calendar {
    /// <summary>
    /// Reached only through Instance, since the constructor is private.
    /// </summary>
    public class CalendarDataStorage {

        #region Fields

        /// <summary>
        /// Data manager reused for loading and row refreshes; UpdateLimit and FillUsedAccounts
        /// create their own instances instead.
        /// </summary>
        private DataManagerCalendar    _dm               = new DataManagerCalendar();
        
        /// <summary>
        /// Gets the storage assigned and is handed out through InternalControl; this class does
        /// nothing else with it.
        /// </summary>
        private SchedulerControl        _schedulerControl = new SchedulerControl();
        private SchedulerStorage        _schedulerStorage = new SchedulerStorage();
        /// <summary>
        /// Appointment data source of the storage; every row lookup below searches this table,
        /// skipping Deleted and Detached rows.
        /// </summary>
        private TableCalendar           _tblCalendar      = new TableCalendar();

        /// <summary>
        /// Cache behind UsedAccounts; RefillUsedAccounts sets it to null and the next read rebuilds
        /// it.
        /// </summary>
        private List<int>               _usedAccounts     = new List<int>();

        /// <summary>
        /// Drives SchedulerStorage_FilterResource; the setters below replace it and call
        /// RefreshData so resources are filtered again.
        /// </summary>
        private CalendarGrouping        _grouping         = CalendarGrouping.DefaultGrouping;

        #endregion


        #region Events

        /// <summary>
        /// Raised once per batch after AppointmentsChanged saved at least one appointment.
        /// </summary>
        public event EventHandler                           AppointmentUpdated;
        /// <summary>
        /// Lets a handler decide whether a moved event may keep a conflict; see CheckConflicts.
        /// </summary>
        public event EventHandler<AllowConflictsEventArg>   AllowConflicts;
        #endregion


        #region Singleton contruct

        /// <summary>
        /// Column mappings are applied first, then the table and a copy of the account list sorted
        /// by friendly account name are bound as appointment and resource sources. The three lambda
        /// handlers only drop the used-accounts cache, so FilterResource rebuilds it from the
        /// current table on its next check.
        /// </summary>
        private CalendarDataStorage() {
            SetSchedulerStorage(_schedulerStorage);

            _schedulerStorage.Appointments.DataSource = _tblCalendar;
            _schedulerStorage.Resources.DataSource    = GlobalLists.AccountLookupList.TableList.GetSortedTableCopyByFriendlyAccountName();

            _schedulerControl.Storage                 = _schedulerStorage;

            _schedulerStorage.AppointmentChanging    += SchedulerStorage_AppointmentChanging;
            _schedulerStorage.AppointmentsChanged    += SchedulerStorage_AppointmentsChanged;
            _schedulerStorage.FilterResource         += SchedulerStorage_FilterResource;

            _schedulerStorage.AppointmentCollectionLoaded += (o, e) => RefillUsedAccounts();
            _schedulerStorage.AppointmentDependenciesInserted += (o, e) => RefillUsedAccounts();
            _schedulerStorage.AppointmentDependenciesDeleted += (o, e) => RefillUsedAccounts();
        }

        /// <summary>
        /// Sets Visible for each resource. With OnlyUsedResources, an account is shown only if
        /// UsedAccounts contains its id; a kind filter then narrows the result further. Example:
        /// with the Pilots filter an Organization account stays visible while an Airplane account
        /// is hidden; with Airplanes only the Airplane type passes. A resource already hidden by
        /// the used check is not looked up again.
        /// </summary>
        private void SchedulerStorage_FilterResource(object sender, PersistentObjectCancelEventArgs e) {
            var r    = e.Object as Resource;
            bool show = true;

            if(_grouping.OnlyUsedResources) {
                show = UsedAccounts.Contains(r.GetId());
            }
            else {
                show = true;
            }

            if(_grouping.ResourceKindFilter != ResourceKind.All) {
                if(show) {
                    // The account type comes from the global account lookup by resource id, not
                    // from the resource object.
                    var accTypeId                 = Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountTypeId(r.GetId());
                    // People, organizations and others all count as pilots for the Pilots filter.
                    var anyPeopleAccountTypeIds = new string[] { AccountTypes.People.ID, AccountTypes.Organization.ID, AccountTypes.Others.ID };

                    switch(_grouping.ResourceKindFilter) {
                        case ResourceKind.Airplanes:
                            show = (accTypeId == AccountTypes.Airplane.ID);
                            break;

                        case ResourceKind.Pilots:
                            show = anyPeopleAccountTypeIds.Contains(accTypeId);
                            break;
                    }
                }
            }

            r.Visible = show;
        }

        /// <summary>
        /// Vetoes edits before they happen: anything that is not an Appointment, every order
        /// appointment, and airplane or crew member limits that are not all-day.
        /// </summary>
        private void SchedulerStorage_AppointmentChanging(object sender, PersistentObjectCancelEventArgs e) {
            var apt = e.Object as Appointment;

            if(apt == null) {
                e.Cancel = true;
                return;
            }

            // Order appointments are cancelled here; the limit test below can only set Cancel,
            // never clear it.
            if(apt.GetLabelId() == (int)CalendarLabelTypes.Order) {
                e.Cancel = true;
            }

            //limits can be changed only to whole day
            if(
                ( apt.GetLabelId() == Convert.ToInt32(CalendarLabelTypes.AirplaneLimit) ) || 
                ( apt.GetLabelId() == Convert.ToInt32(CalendarLabelTypes.CrewMemberLimit) ) ) 
            {
                if(!apt.AllDay) {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Saves each changed appointment through UpdateAppointment. anyUpd becomes true if at
        /// least one save returned true, and only then is the cache dropped and AppointmentUpdated
        /// raised, once for the whole batch.
        /// </summary>
        private void SchedulerStorage_AppointmentsChanged(object sender, PersistentObjectsEventArgs e) {
            bool anyUpd = false;

            foreach(var o in e.Objects) {
                var apt = o as Appointment;

                if(apt != null) {
                    anyUpd |= UpdateAppointment(apt);
                }
            }

            if(e.Objects.Count > 0) {
                if(anyUpd) {
                    RefillUsedAccounts();
                    OnAppointmentUpdated();
                }
            }
        }

        /// <summary>
        /// Instance is produced by this resolver from the private constructor.
        /// </summary>
        private static DatabaseScopeObjectResolver<CalendarDataStorage> _scopeInstResolver = new DatabaseScopeObjectResolver<CalendarDataStorage>(() => { return new CalendarDataStorage(); });

        public static CalendarDataStorage Instance {
            get { return _scopeInstResolver.Instance; }
        }
        #endregion


        #region Properties

        public SchedulerStorage Storage {
            get { return _schedulerStorage; }
        }

        public SchedulerControl InternalControl {
            get { return _schedulerControl; }
        }

        /// <summary>
        /// Setting it builds a new CalendarGrouping that copies GroupType and ResourceKindFilter,
        /// leaving the previous grouping object unmodified, then refreshes so FilterResource runs
        /// again.
        /// </summary>
        public bool FilterOnlyUsedResources {
            get {
                return _grouping.OnlyUsedResources;
            }
            set {
                _grouping = new CalendarGrouping { GroupType = _grouping.GroupType, ResourceKindFilter = _grouping.ResourceKindFilter, OnlyUsedResources = value };
                _schedulerStorage.RefreshData();
            }
        }

        /// <summary>
        /// A null value falls back to CalendarGrouping.DefaultGrouping, so _grouping is not null
        /// after a set.
        /// </summary>
        public CalendarGrouping Grouping {
            get {
                return _grouping;
            }
            set {
                _grouping = value;

                if(_grouping == null)
                    _grouping = CalendarGrouping.DefaultGrouping;

                _schedulerStorage.RefreshData();
            }
        }

        /// <summary>
        /// A null cache triggers FillUsedAccounts, so the list reflects the table as of the first
        /// read after the last invalidation.
        /// </summary>
        public IList<int> UsedAccounts {
            get {
                if(_usedAccounts == null) {
                    FillUsedAccounts();
                }

                return _usedAccounts;
            }
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Replaces the whole table content: clears it, then loads calendar events limited by the
        /// security filter, then orders, then aggregates. A null filter becomes a default
        /// CalendarFilter; a null interval goes to the data manager unchanged. The finally keeps
        /// EndUpdate running even if a load throws.
        /// </summary>
        public void LoadStorage(CalendarFilter calFlt, DateInterval interval = null) {
            try {
                if(calFlt == null)
                    calFlt = new CalendarFilter();

                _schedulerStorage.BeginUpdate();
                _tblCalendar.Clear();

                var securityFilter = GetSecurityFilterSql();

                _dm.LoadAllCalendar(_tblCalendar, securityFilter, interval, calFlt);
                _dm.LoadOrders(_tblCalendar, calFlt, new int[0]);
                _dm.LoadAggregates(_tblCalendar, interval, calFlt);
            }
            finally {
                _schedulerStorage.EndUpdate();
            }
        }

        /// <summary>
        /// Runs LoadStorage with the current user's profile filter on a BackgroundWorker and
        /// returns at once. On completion an exception's message is shown in a message box, and
        /// procAfter still runs afterwards, even when the load failed.
        /// </summary>
        public void LoadStorageAsync(Action procAfter) {
            var bw = new BackgroundWorker();

            bw.DoWork += (o, e) => {
                LoadStorage(User.Current.Profile.CalendarFilter);
            };

            bw.RunWorkerCompleted += (o, e) => {
                if(e.Error != null)
                    MessageBox.Show(e.Error.Message);

                if(procAfter != null)
                    procAfter();
            };

            bw.RunWorkerAsync();
        }

        /// <summary>
        /// The row is added with only its CalendarID set and then filled from the database by
        /// RefreshRow, which finds it by that id; if the database has no such event the row keeps
        /// just the id.
        /// </summary>
        public CalendarRow AddRow(int calendarId) {
            var row = _tblCalendar.NewRow() as CalendarRow;
            _tblCalendar.Rows.Add(row);

            row.CalendarID = calendarId;
            RefreshRow(calendarId);

            return row;
        }

        /// <summary>
        /// Same pattern as AddRow, keyed by RelatedRecordId and filled through RefreshOrderRow; no
        /// row is returned.
        /// </summary>
        public void AddOrder(int orderId) {
            var row = _tblCalendar.NewRow() as CalendarRow;
            _tblCalendar.Rows.Add(row);

            row.RelatedRecordId = orderId;
            RefreshOrderRow(orderId);
        }

        /// <summary>
        /// Removes the loaded row with this CalendarID; an unknown id is ignored.
        /// </summary>
        public void DeleteRow(int calendarId) {
            var row = GetCalendarRow(calendarId);

            if(row != null) {
                _tblCalendar.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Matches by RelatedRecordId, so it removes the first live row related to the order, if
        /// any.
        /// </summary>
        public void DeleteOrder(int orderId) {
            var row = GetCalendarRowByRelated(orderId);

            if(row != null) {
                _tblCalendar.Rows.Remove(row);
            }
        }

        /// <summary>
        /// For an event with an airplane, every loaded row of that airplane is reloaded, not just
        /// this one; otherwise only this row is. An id not present in the table does nothing.
        /// </summary>
        public void RefreshRow(int calendarId) {
            var calRow = GetCalendarRow(calendarId);

            if(calRow == null) {
                return;
            }

            if(calRow.AirplaneID != 0) {
                RefreshAirplaneRows(calRow.AirplaneID);
            }
            else {
                RefreshRowSimple(calendarId);
            }
        }

        /// <summary>
        /// Copies the database version over the loaded row in place; nothing happens if either side
        /// is missing, so this never inserts or deletes rows.
        /// </summary>
        public void RefreshRowSimple(int calendarId) {
            try {
                _schedulerStorage.BeginUpdate();

                var newRow = _dm.GetCalendarRow(calendarId);
                var oldRow = GetCalendarRow(calendarId);

                if(newRow != null && oldRow != null) {
                    DataUtility.CopyDataRow(newRow, oldRow, _tblCalendar);
                }

            }
            finally {
                _schedulerStorage.EndUpdate();
            }
        }

        /// <summary>
        /// Database rows for the airplane that are not already in the table are skipped, so the set
        /// of loaded rows does not grow.
        /// </summary>
        public void RefreshAirplaneRows(int airplaneId) {
            try {
                _schedulerStorage.BeginUpdate();

                var airplaneRows = _dm.GetAirplaneRows(airplaneId);

                foreach(var newRow in airplaneRows) {
                    var oldRow = GetCalendarRow(newRow.CalendarID);

                    if(oldRow != null) {
                        DataUtility.CopyDataRow(newRow, oldRow, _tblCalendar);
                    }
                }
            }
            finally {
                _schedulerStorage.EndUpdate();
            }
        }

        /// <summary>
        /// Order counterpart of RefreshRowSimple, matching the loaded row by RelatedRecordId
        /// instead of CalendarID.
        /// </summary>
        public void RefreshOrderRow(int orderId) {
            try {
                _schedulerStorage.BeginUpdate();

                var newRow = _dm.GetOrderRow(orderId);
                var oldRow = GetCalendarRowByRelated(orderId);

                if(newRow != null && oldRow != null) {
                    DataUtility.CopyDataRow(newRow, oldRow, _tblCalendar);
                }
            }
            finally {
                _schedulerStorage.EndUpdate();
            }
        }

        /// <summary>
        /// Returns the first live row with the id, or null; rows marked Deleted or Detached are
        /// ignored.
        /// </summary>
        public CalendarRow GetCalendarRow(int calendarId) {
            return (
                from r in _tblCalendar.AsEnumerable().Cast<CalendarRow>()
                where r.RowState != DataRowState.Detached && r.RowState != DataRowState.Deleted && r.CalendarID == calendarId
                select r
                ).FirstOrDefault();
        }

        /// <summary>
        /// Like GetCalendarRow but matches RelatedRecordId, which the update methods read as the
        /// order id for offers and the record id for limits.
        /// </summary>
        public CalendarRow GetCalendarRowByRelated(int relatedId) {
            return (
                from r in _tblCalendar.AsEnumerable().Cast<CalendarRow>()
                where r.RowState != DataRowState.Detached && r.RowState != DataRowState.Deleted && r.RelatedRecordId == relatedId
                select r
                ).FirstOrDefault();
        }

        /// <summary>
        /// Occurrences of a recurring event resolve to the row of their recurrence pattern. An id
        /// of zero or less means no stored event; then a labelled appointment is resolved through
        /// its bound DataRowView, and anything else yields null.
        /// </summary>
        public CalendarRow GetAppointmentRow(Appointment apt) {
            int recordId = 0;

            if(apt.Type == AppointmentType.Occurrence) {
                recordId = apt.RecurrencePattern.GetId();
            }
            else {
                recordId = apt.GetId();
            }

            if(recordId > 0) {
                return GetCalendarRow(recordId);
            }
            else {
                if(apt.LabelKey != null) { //real appointment
                    var dRow = apt.GetRow(_schedulerStorage) as DataRowView;
                    if(dRow != null) {
                        return dRow.Row as CalendarRow;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Counts appointments in the range whose resources include the account, skipping the one
        /// whose id equals calendarId so an event being moved is not compared with itself. A
        /// reversed range collapses to the single instant from; for example from 10:00 and to 09:00
        /// checks only 10:00.
        /// </summary>
        public bool HasAccountConflict(int accountId, DateTime from, DateTime to, int calendarId = 0) {
            if(to < from)
                to = from;

            var apts     = _schedulerStorage.GetAppointments(from, to, false);
            int conflict = 0;

            foreach(var apt in apts) {
                if(apt.GetId() != calendarId) {
                    if(apt.ResourceIds.Contains(accountId)) {
                        conflict++;
                    }
                }
            }

            return conflict > 0;
        }

        /// <summary>
        /// Static, so any SchedulerStorage can receive the same column mappings. ResourceSharing
        /// lets one appointment carry several resources through the ResourceIDs column, which
        /// HasAccountConflict reads through ResourceIds.
        /// </summary>
        public static void SetSchedulerStorage(DevExpress.XtraScheduler.SchedulerStorage stg) {
            //set the resource sharing mode
            stg.Appointments.ResourceSharing = true;

            //appointments
            stg.Appointments.Mappings.AppointmentId     = "CalendarID";
            stg.Appointments.Mappings.Description       = "Description";
            stg.Appointments.Mappings.End               = "EndDate";
            stg.Appointments.Mappings.Label             = "Label";
            stg.Appointments.Mappings.Location          = "Location";
            stg.Appointments.Mappings.RecurrenceInfo    = "RecurrenceInfo";
            stg.Appointments.Mappings.ReminderInfo      = "ReminderInfo";
            stg.Appointments.Mappings.ResourceId        = "ResourceIDs";
            stg.Appointments.Mappings.AllDay            = "AllDay";
            stg.Appointments.Mappings.Start             = "StartDate";
            stg.Appointments.Mappings.Status            = "Status";
            stg.Appointments.Mappings.Subject           = "Subject";
            stg.Appointments.Mappings.Type              = "Type";

            {
                // Each custom field takes its column name as the field name, with the value type
                // given beside it.
                var cm = new AppointmentCustomFieldMapping("AirplaneID", "AirplaneID", FieldValueType.Integer);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("PilotAccountID", "PilotAccountID", FieldValueType.Integer);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("Pilot2AccountID", "Pilot2AccountID", FieldValueType.Integer);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("TakeoffCount", "TakeoffCount", FieldValueType.Integer);
                stg.Appointments.CustomFieldMappings.Add(cm);

                cm = new AppointmentCustomFieldMapping("IsAcro", "IsAcro", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("RecordCreateDate", "RecordCreateDate", FieldValueType.DateTime);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("ExceedLimitsAirplane", "ExceedLimitsAirplane", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("ExceedLimitsLicence", "ExceedLimitsLicence", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("ExceedLimitsAccount", "ExceedLimitsAccount", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("IsConfirmed", "IsConfirmed", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("IsRefused", "IsRefused", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("PublicityLevel", "PublicityLevel", FieldValueType.Integer);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("CreateAccountID", "CreateAccountID", FieldValueType.Integer);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("EnableResourcesSelfInsert", "EnableResourcesSelfInsert", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("RelatedRecordId", "RelatedRecordId", FieldValueType.Integer);
                stg.Appointments.CustomFieldMappings.Add(cm);
                cm = new AppointmentCustomFieldMapping("IsInternal", "IsInternal", FieldValueType.Boolean);
                stg.Appointments.CustomFieldMappings.Add(cm);

                cm = new AppointmentCustomFieldMapping("CustomColor", "CustomColor", FieldValueType.String);
                stg.Appointments.CustomFieldMappings.Add(cm);
            }

            //resources
            stg.Resources.Mappings.Id = GlobalLists.AccountLookupList.TableList.colAccountID.ColumnName;
            // Resource id and caption come from the account lookup columns, matching the resource
            // data source bound in the constructor.
            stg.Resources.Mappings.Caption = GlobalLists.AccountLookupList.TableList.colFullName.ColumnName;
        }
        #endregion


        #region Private methods

        /// <summary>
        /// Calendar permission level of the current user, read again on every access.
        /// </summary>
        private FO.Users.PermissionLevel CurrentPermissionLevel {
            get {
                return FO.Users.User.Current.GetPermissionLevel(FO.Users.PermissionObject.Calendar);
            }
        }

        /// <summary>
        /// At ReadOwnRecords or below, only entries where the user is pilot, second pilot or a linked
        /// account are loaded. An empty string adds no condition.
        /// </summary>
        private string GetSecurityFilterSql() {
            // The current user's account id is inserted into all three conditions.
            if(CurrentPermissionLevel <= FO.Users.PermissionLevel.ReadOwnRecords) {
                return string.Format(@"PilotAccountID={0} OR Pilot2AccountID={0} OR tblCalendar.CalendarID IN (SELECT CalendarID FROM tblCalendarToAccount WHERE AccountID={0})", 
                    User.Current.AccountId);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns true only when something was written; without Edit permission nothing is saved.
        /// Offers and both limit kinds are handed off by label. Other appointments need an integer
        /// Id and an existing event, whose subject, times and all-day flag are overwritten from the
        /// appointment. If the time moved and CheckConflicts refuses, the appointment's start and
        /// end are restored and nothing is saved. Otherwise the entity's limit, qualification and
        /// account checks run before saving, and RefreshRow reloads the table rows.
        /// </summary>
        public bool UpdateAppointment(Appointment apt) {

            if(!User.Current.HasPermission(PermissionObject.Calendar, PermissionLevel.Edit)) {
                return false;
            }

            if(apt.GetLabelId() == (int)CalendarLabelTypes.Offer) {
                return UpdateOffer(apt);
            }
            else if(apt.GetLabelId() == (int)CalendarLabelTypes.AirplaneLimit) {
                return UpdateLimit(apt, "tblAirplaneToAggregate", "AirplaneToAggregateID");
            }
            else if(apt.GetLabelId() == (int)CalendarLabelTypes.CrewMemberLimit) {
                return UpdateLimit(apt, "tblTechnicalLogBookDefect", "TechnicalLogBookDefectID");
            }

            int calendarId = 0;
            if(apt.Id == null || !int.TryParse(apt.Id.ToString(), out calendarId)) {
                return false;
            }

            var ds = new EntityCalendarEvent();
            ds.LoadEntity(calendarId);

            if(!ds.IsLoaded) {
                return false;
            }

            var prevStart   = (DateTime)ds.TableCalendar.EntityTypedRow.StartDate;
            var prevEnd     = (DateTime)ds.TableCalendar.EntityTypedRow.EndDate;
            bool timeChanged = prevStart != apt.Start || prevEnd != apt.End;

            ds.TableCalendar.EntityTypedRow.Subject = apt.Subject;
            ds.TableCalendar.EntityTypedRow.StartDate = apt.Start; ;
            ds.TableCalendar.EntityTypedRow.EndDate = apt.End; ;
            ds.TableCalendar.EntityTypedRow.AllDay = apt.AllDay;

            if(timeChanged) {//if time changed - check conflicts
                if(!CheckConflicts(ds, apt)) {
                    apt.Start = prevStart;
                    apt.End = prevEnd;
                    return false;
                }
            }

            ds.CheckAirplaneLimits();
            ds.CheckPilotQualifications();
            ds.CheckPilotAccount();

            ds.SaveEntity();
            RefreshRow(calendarId);

            return true;
        }

        /// <summary>
        /// Saves a moved offer back to its flight order; orders in any other state are left alone.
        /// Example: an appointment from 10:00 to 11:30 stores its date, the consolidated 10:00 as
        /// ATD and an ETE of 90 minutes.
        /// </summary>
        public bool UpdateOffer(Appointment apt) {
            int        orderId = apt.RelatedRecordId();
            if(orderId == 0) {
                return false;
            }

            var ds    = new EntityFlightOrder();
            ds.LoadEntity(orderId);

            if(!ds.IsLoaded) {
                return false;
            }

            if(ds.TableOrder.colOrderState.GetValue<int>() != (int)FlightOrderState.Offer) {
                return false;
            }

            ds.TableOrder.colRequiredDate.Value = apt.Start.Date;
            ds.TableOrder.colRequiredATD.Value = FlightTimeConsolidator.ConsolidateDateTime(apt.Start);
            ds.TableOrder.colETE.Value = (int)( apt.End - apt.Start ).TotalMinutes;

            ds.SaveEntity();
            RefreshOrderRow(orderId);

            return true;
        }

        /// <summary>
        /// Moves a limit record to the appointment's start date in the given table and id column;
        /// only the date part is kept, and a MinValue date or a zero related id saves nothing.
        /// </summary>
        public bool UpdateLimit(Appointment apt, string tblName, string idName) {
            var dm   = new DataManagerCalendar();
            var date = apt.Start.Date;

            if(date == DateTime.MinValue)
                return false;

            int id = apt.RelatedRecordId();

            if(id == 0) {
                return false;
            }

            dm.UpdateLimitPlanDate(id, date, tblName, idName);
            return true;
        }

        /// <summary>
        /// Checks conflicts only when the warning setting is on. If a conflict exists and
        /// AllowConflicts has a handler, its answer decides; without a handler, or without a
        /// conflict, the change is allowed.
        /// </summary>
        private bool CheckConflicts(EntityCalendarEvent ds, Appointment apt) {
            if(CommonSettings.Instance.CalendarWarnToConficts) {
                ds.CheckConflicts();

                if(( ds.AirplaneConflict || ds.PilotConflict || ds.Pilot2Conflict )) {
                    if(AllowConflicts != null) {
                        var ev = new AllowConflictsEventArg();
                        AllowConflicts(this, ev);
                        return ev.AllowConflicts;
                    }
                }
            }

            return true;
        }

        private void OnAppointmentUpdated() {
            if(AppointmentUpdated != null) {
                AppointmentUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only invalidates; UsedAccounts rebuilds the list lazily on its next read.
        /// </summary>
        private void RefillUsedAccounts() {
            _usedAccounts = null;
        }

        /// <summary>
        /// Collects pilot account ids and the account ids of airplanes from live table rows, then
        /// appends the accounts the data manager reports for calendar entries that are not already
        /// in the list.
        /// </summary>
        private void FillUsedAccounts() {
            _usedAccounts = new List<int>();

            var flightAccs = from r in _tblCalendar.AsEnumerable().Cast<CalendarRow>()
                             where r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached && r.PilotAccountID != 0
                             select r.PilotAccountID;

            _usedAccounts.AddRange(flightAccs.Distinct());

            var flightAirAccs = from r in _tblCalendar.AsEnumerable().Cast<CalendarRow>()
                                where r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached && r.AirplaneID != 0
                                select GlobalLists.AirplaneLookupList.TableAirplanes.GetAccountIdByAirplaneId(r.AirplaneID);

            _usedAccounts.AddRange(flightAirAccs.Distinct());

            var dm        = new DataManagerCalendar();
            var otherAccs = dm.GetAllDistinctAccountsToCalendar();

            var rest = from i in otherAccs
                       where !_usedAccounts.Contains(i)
                       select i;

            _usedAccounts.AddRange(rest);
        }
        #endregion
    }

    /// <summary>
    /// Passed to AllowConflicts handlers; AllowConflicts starts as true, so a handler that leaves
    /// it unset lets the conflicting change through.
    /// </summary>
    public class AllowConflictsEventArg : EventArgs {

        public bool AllowConflicts { get; set; }

        public AllowConflictsEventArg() {
            AllowConflicts = true;
        }

    }

}
