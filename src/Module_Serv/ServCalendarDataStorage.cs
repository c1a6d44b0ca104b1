using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraScheduler;
using FO.Data;
using FO.Data.Filtering;
using FO.Gen;
using FO.Module_Calendar;

namespace FO.Module_Serv
{
  /// <summary>Class to manage servicing events calendar in an instance of <see cref="DevExpress.XtraScheduler.SchedulerStorage"/>.
  /// This class also provides the instance of <see cref="DevExpress.XtraScheduler.SchedulerControl"/> which displays the data.</summary>
  public class ServCalendarDataStorage
  {
    /// <summary>Get the global singleton instance.</summary>
    public static ServCalendarDataStorage Instance
    {
      get { return ServCalendarDataStorage._scopeInstResolver.Instance; }
    }

    //---------------------------------

    private DataManagerServCalendar _dm = new DataManagerServCalendar();
    private SchedulerControl _schedulerControl = new SchedulerControl();
    private SchedulerStorage _schedulerStorage = new SchedulerStorage();
    private TableServCalendar _tblCalendar = new TableServCalendar();
    private TableServCalendarWorkers _tblWorkers = new TableServCalendarWorkers();
    private TableServCalendarWorkers _tblEventWorkers = new TableServCalendarWorkers();
    private TableServCalendarWorkers _tblRespWorkers = new TableServCalendarWorkers();
    private TableServCalendarDependencies _tblDependencies = new TableServCalendarDependencies();
    private DateInterval _lastFetchInterval;

    /// <summary>Construrctor.</summary>
    private ServCalendarDataStorage()
    {
      // With smart fetch on, FetchAppointments is raised only when the visible interval needs
      // data, and each fetch reloads the tables for that interval.
      _schedulerStorage.EnableSmartFetch = true;
      _schedulerStorage.FetchAppointments += new FetchAppointmentsEventHandler(_schedulerStorage_FetchAppointments);
      _schedulerStorage.FilterResource += new PersistentObjectCancelEventHandler(_schedulerStorage_FilterResource);

      // Mappings must be set before the data sources are assigned so the storage can bind the
      // columns.
      SetSchedulerStorage(_schedulerStorage);

      _schedulerStorage.Appointments.DataSource = _tblCalendar;

      // Resources are service places from the global list.
      _schedulerStorage.Resources.DataSource = FO.Module_Lists.GlobalLists.ServPlaceList.TableList.TableCalendarResources;

      _schedulerControl.Storage = _schedulerStorage;
    }

    private void _schedulerStorage_FilterResource(object sender, PersistentObjectCancelEventArgs e)
    {
      // select resources for appointments which have no direct relation to service place list (e.g. calendar cannnot show events' resources)
      Resource cr = e.Object as Resource;
      if (cr == null) return;

      int resId = (int)cr.Id;
      // Resource ID 0 is shown only when some loaded appointment uses it; other resources are
      // never hidden.
      if (resId == 0)
      {
        e.Cancel = !_tblCalendar.ContainsResource(resId);
      }
    }

    /// <summary>The instance of <see cref="DevExpress.XtraScheduler.SchedulerStorage"/>.</summary>
    public SchedulerStorage Storage
    {
      get { return _schedulerStorage; }
    }

    /// <summary>The instance of <see cref="DevExpress.XtraScheduler.SchedulerControl"/> which displays the data.</summary>
    public SchedulerControl InternalControl
    {
      get { return _schedulerControl; }
    }

    /// <summary>Function which retrieves the value of filtering object on mouse click - since this object is not dependant on scheduler componenet (neither is this class).
    /// <para>The returned filter is used by client <c>FetchAppointments</c> eventhandler to select the data to be loaded and displayed in the calendar storage.</para></summary>
    public Func<ServCalendarFilter> GetFilterProc { get; set; }

    /// <summary>Load the calendar data.
    /// <para>Note: This function fills <see cref="ServCalendarDataStorage.Storage"/> storage with the new data.
    /// It loads all records regardless the original content of the storage.</para>
    /// </summary>
    /// <param name="flt">The instance of <see cref="ServCalendarFilter"/> setting filtering rules for records while loading calendar.</param>
    /// <param name="interval">The interval for loading data. If this argument is <c>null</c> the data for all time period are loaded.</param>
    public void LoadStorage(ServCalendarFilter flt, DateInterval interval = null)
    {
      try
      {
        // BeginUpdate and EndUpdate in finally make the clear and the reload show as one change,
        // even if loading throws.
        this.Storage.BeginUpdate();

        // The dependencies are not cleared here; BuildOrderDependencies clears them only when
        // service orders are loaded.
        _tblCalendar.Clear();
        _tblWorkers.Clear();
        _tblEventWorkers.Clear();
        _tblRespWorkers.Clear();

        if (flt == null)
        {
          // A null filter means a default ServCalendarFilter.
          flt = new ServCalendarFilter();
        }

        _dm.RunInDataContext(delegate(DataContext ctx)
        {
          if (flt.ServOrders)
          {
            // Loads service orders along with their assigned workers and responsible workers.
            DataManagerServCalendar.LoadServOrders(ctx, _tblCalendar, _tblWorkers, _tblRespWorkers, timeRange: interval);

            // load dependencies
            BuildOrderDependencies();
          }
          if (flt.Events)
          {
            DataManagerServCalendar.LoadEvents(ctx, _tblCalendar, _tblEventWorkers, timeRange: interval);
          }
          if (flt.Aggregates)
          {
            DataManagerServCalendar.LoadAggregates(ctx, _tblCalendar, timeRange: interval);
          }
        });
      }
      finally
      {
        this.Storage.EndUpdate();
      }
    }
    #region LoadServOrders

    // from Table: tblServCalendar; adds the dependencies between the appointments of each service order to the storage
    private void BuildOrderDependencies()
    {
      _tblDependencies.Clear();
      _schedulerStorage.AppointmentDependencies.Items.Clear();

      // Only service order appointments, whose label GetWorkers and GetRespWorkers test too.
      var rowOrder = from r in _tblCalendar.AsEnumerable()
                     where r.Field<int>(_tblCalendar.colLabel) == ServCalendarLabels.LabelIdServOrder
                     select new
                     {
                       ServOrderId = r.ConvertField<int>(_tblCalendar.colServOrderID),
                       PlanItemId = r.ConvertField<int>(_tblCalendar.colPlanItemID),
                       StartDate = r.ConvertField<DateTime>(_tblCalendar.colStartDate),
                       EndDate = r.ConvertField<DateTime>(_tblCalendar.colEndDate),
                       CalendarId = r.Field<int>(_tblCalendar.colCalendarID)
                     };
      // Grouping gives the distinct order IDs; the rows of each order are then queried again from
      // rowOrder.
      var groupby = from o in rowOrder
                    group o by o.ServOrderId into g
                    select new
                    {
                      OrderId = g.Key
                    };

      foreach (var go in groupby)
      {
        var sords = from o in rowOrder
                    where o.ServOrderId == go.OrderId
                    orderby o.StartDate
                    select o;

        // Zero stands for "no previous appointment", so the first one gets no dependency; the
        // calendar IDs are taken to be non-zero.
        int lastID = 0;
        // Each appointment of an order depends on the one that starts before it, e.g. A, B, C give
        // A->B and B->C.
        foreach (var so in sords)
        {
          if (lastID != 0)
          {
            // add dependency
            AppointmentDependency dep = _schedulerStorage.AppointmentDependencies.CreateAppointmentDependency(lastID, so.CalendarId);
            // The dependencies are added to the storage, not to _tblDependencies.
            _schedulerStorage.AppointmentDependencies.Add(dep);
          }
          lastID = so.CalendarId;
        }
      }

      _tblDependencies.AcceptChanges();
    }

    #endregion

    #region GetWorkers

    /// <summary>Return the IDs of workers who are associated with given <paramref name="apt"/>.
    /// <para>The method assumes that the <paramref name="apt"/> originated in the instance of <c>ServCalendarDataStorage</c>.</para>
    /// The return value may be empty if the appointment belongs to no master object in the <b>tblServCalendar</b> 
    /// or that the master does not have any workers assigned.</summary>
    /// <param name="apt">The appointment whose worker IDs to return.</param>
    /// <param name="includingCheckOutPerson">Specifies wheter the worker ID of 'check-out pilot' should be included in the result.</param>
    public List<int> GetWorkers(Appointment apt, bool includingCheckOutPerson = false)
    {
      int masterID = 0;
      int label = apt.GetLabelId();
      // Other labels keep masterID 0, so only workers stored under master 0 are returned.
      switch (label)
      {
        case ServCalendarLabels.LabelIdGeneric: // event
          masterID = apt.GetServEventID();
          break;
        case ServCalendarLabels.LabelIdServOrder:
          // Service order workers are keyed by plan item, while responsible workers are keyed by
          // order ID.
          masterID = apt.GetPlanItemID();
          break;
      }

      // Event workers are kept apart from plan-item workers, whose IDs may be the same numbers.
      TableServCalendarWorkers tblWorkers = label == ServCalendarLabels.LabelIdGeneric ? _tblEventWorkers : _tblWorkers;
      var wids = (from row in tblWorkers.AsEnumerable()
                  where row.Field<int>(tblWorkers.colMasterID) == masterID
                  select row.Field<int>(tblWorkers.colWorkerID)).ToList();

      if (includingCheckOutPerson)
      {
        int checkOutPerson = apt.GetCheckOutWorkerID();
        // The check-out worker is added only when set (non-zero) and not already in the list.
        if ((checkOutPerson != 0) && (!wids.Contains(checkOutPerson)))
        {
          wids.Add(checkOutPerson);
        }
      }

      return wids;
    }

    /// <summary>Return the names of workers who are actually associated with given <paramref name="apt"/>.
    /// <para>For elaboration on <paramref name="includingCheckOutPerson"/> see <see cref="ServCalendarDataStorage.GetWorkers"/>.</para></summary>
    public IEnumerable<string> GetWorkerNames(Appointment apt, bool includingCheckOutPerson = false)
    {
      IEnumerable<int> workerIDs = this.GetWorkers(apt, includingCheckOutPerson: includingCheckOutPerson);

      // GetWorkers always returns a list, so this check never returns null.
      if (workerIDs == null) return null;

      // Names come out in the order of the worker list, not in the order of workerIDs; IDs missing
      // from the list are dropped.
      return from row in FO.Module_Lists.GlobalLists.ServWorkerList.TableList.AsEnumerable()
             where workerIDs.Contains(row.Field<int>("ServWorkerID"))
             select FO.Module_Lists.GlobalLists.ServWorkerList.TableList.GetAccountName(row.Field<int>("ServWorkerID"));
    }

    /// <summary>Get responsible workers for the given order <paramref name="apt"/>.</summary>
    /// <param name="apt">The calendar appointment.</param>
    public string GetRespWorkers(Appointment apt)
    {
      string res = string.Empty;

      int label = apt.GetLabelId();
      if (label == ServCalendarLabels.LabelIdServOrder)
      {
        // Responsible workers are keyed by service order ID, not by plan item.
        int masterID = apt.GetServOrderID();

        var wids = (from row in this._tblRespWorkers.AsEnumerable()
                    where row.Field<int>(this._tblRespWorkers.colMasterID) == masterID
                    select row.Field<int>(this._tblRespWorkers.colWorkerID));

        var res2 = from row in FO.Module_Lists.GlobalLists.ServWorkerList.TableList.AsEnumerable()
                   where wids.Contains(row.Field<int>("ServWorkerID"))
                   select FO.Module_Lists.GlobalLists.ServWorkerList.TableList.GetAccountName(row.Field<int>("ServWorkerID"));

        // The names are joined with ", "; anything other than a service order gives an empty
        // string.
        res = string.Join(", ", res2);
      }

      return res;
    }

    #endregion

    #region SetSchedulerStorage

    /// <summary>Sets up scheduler storage.</summary>
    public static void SetSchedulerStorage(SchedulerStorage stg)
    {
      // appointments
      stg.Appointments.ResourceSharing = false;

      // map primary columns
      stg.Appointments.Mappings.AppointmentId = "CalendarID";
      stg.Appointments.Mappings.Description = "Description";
      stg.Appointments.Mappings.End = "EndDate";
      stg.Appointments.Mappings.Label = "Label";
      stg.Appointments.Mappings.Location = "Location";
      stg.Appointments.Mappings.RecurrenceInfo = "RecurrenceInfo";
      stg.Appointments.Mappings.ReminderInfo = "ReminderInfo";
      stg.Appointments.Mappings.ResourceId = "ResourceID";
      stg.Appointments.Mappings.AllDay = "AllDay";
      stg.Appointments.Mappings.Start = "StartDate";
      stg.Appointments.Mappings.Status = "Status";
      stg.Appointments.Mappings.Subject = "Subject";
      stg.Appointments.Mappings.Type = "Type";

      // map secondary columns
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("ServOrderID", "ServOrderID", FieldValueType.Integer));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("Registration", "Registration", FieldValueType.String));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("ServOrderState", "ServOrderState", FieldValueType.Integer));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("FieldStart", "FieldStart", FieldValueType.String));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("FieldEnd", "FieldEnd", FieldValueType.String));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("ServEventID", "ServEventID", FieldValueType.String));

      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("ApprovalLevelID", "ApprovalLevelID", FieldValueType.String));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("RecordTypeID", "RecordTypeID", FieldValueType.String));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("CheckOutWorkerID", "CheckOutWorkerID", FieldValueType.String));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("ResponsibleWorkerID", "ResponsibleWorkerID", FieldValueType.String));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("PlanItemID", "PlanItemID", FieldValueType.String));

      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("AggregateID", "AggregateID", FieldValueType.Integer));
      stg.Appointments.CustomFieldMappings.Add(new AppointmentCustomFieldMapping("AirplaneID", "AirplaneID", FieldValueType.Integer));

      // Resource column names come from the global service place list, which must be the resources
      // data source.
      stg.Resources.Mappings.Id = FO.Module_Lists.GlobalLists.ServPlaceList.TableList.colServPlaceID.ColumnName;
      stg.Resources.Mappings.Caption = FO.Module_Lists.GlobalLists.ServPlaceList.TableList.colName.ColumnName;
    }
    #endregion

    private void _schedulerStorage_FetchAppointments(object sender, FetchAppointmentsEventArgs e)
    {
      // fill interval
      DateInterval di = new DateInterval()
      {
        DateFrom = e.Interval.Start,
        DateTo = e.Interval.End
      };

      // set filter
      ServCalendarFilter flt = null;
      if (this.GetFilterProc != null) flt = this.GetFilterProc();
      if (flt == null) flt = new ServCalendarFilter();

      // Every fetch reloads all the data for the requested interval through LoadStorage.
      LoadStorage(flt, interval: di);

      // The last interval is kept once loading succeeds; if it throws, the previous value stays.
      if (_lastFetchInterval == null) _lastFetchInterval = new DateInterval();
      _lastFetchInterval.DateFrom = di.DateFrom;
      _lastFetchInterval.DateTo = di.DateTo;
    }

    // singleton
    private static DatabaseScopeObjectResolver<ServCalendarDataStorage> _scopeInstResolver = new DatabaseScopeObjectResolver<ServCalendarDataStorage>(() => new ServCalendarDataStorage());
  }
}
