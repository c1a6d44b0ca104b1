// Stand-in for DevExpress.XtraScheduler (DevExpress scheduler storage and control), which no package
// registry here serves. No scheduler control is rebuilt and recurrences are not expanded: the storage
// makes one appointment per row of Appointments.DataSource and one resource per row of
// Resources.DataSource through the mappings FO sets, reads and writes the rows through them (so
// changes come back to the rows; an appointment's BeginUpdate/EndUpdate makes one change of several),
// keeps dependencies, and raises the events FO handles
// (FetchAppointments, AppointmentChanging, AppointmentsChanged, FilterResource, collection loaded,
// dependencies inserted).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType
    {
        Normal,
        Pattern,
        Occurrence,
        ChangedOccurrence,
        DeletedOccurrence
    }

    public enum SchedulerGroupType
    {
        None,
        Date,
        Resource
    }

    public enum FieldValueType
    {
        Object,
        Integer,
        Decimal,
        Boolean,
        DateTime,
        String
    }

    public class TimeInterval
    {
        public TimeInterval(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
    }

    public class TimeOfDayInterval
    {
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
    }

    public class AppointmentMappingInfo
    {
        public string AppointmentId { get; set; }
        public string Description { get; set; }
        public string End { get; set; }
        public string Label { get; set; }
        public string Location { get; set; }
        public string RecurrenceInfo { get; set; }
        public string ReminderInfo { get; set; }
        public string ResourceId { get; set; }
        public string AllDay { get; set; }
        public string Start { get; set; }
        public string Status { get; set; }
        public string Subject { get; set; }
        public string Type { get; set; }
    }

    public class ResourceMappingInfo
    {
        public string Id { get; set; }
        public string Caption { get; set; }
    }

    public class AppointmentCustomFieldMapping
    {
        public AppointmentCustomFieldMapping(string name, string member, FieldValueType valueType)
        {
            Name = name;
            Member = member;
            ValueType = valueType;
        }

        public string Name { get; private set; }
        public string Member { get; private set; }
        public FieldValueType ValueType { get; private set; }
    }

    public class AppointmentCustomFieldMappingCollection : List<AppointmentCustomFieldMapping>
    {
    }

    public class AppointmentResourceIdCollection : List<object>
    {
    }

    public class CustomFieldCollection
    {
        readonly Appointment _owner;

        internal CustomFieldCollection(Appointment owner)
        {
            _owner = owner;
        }

        /// <summary>The mapped column of the appointment's row; null for a field with no mapping.</summary>
        public object this[string name]
        {
            get
            {
                // In this stub, a name that has no custom field mapping reads as null, and a value
                // set under it is dropped. In DevExpress, an appointment's CustomFields can also
                // hold values under names that are not mapped.
                var m = _owner.Storage.Appointments.CustomFieldMappings.FirstOrDefault(x => x.Name == name);
                return m == null ? null : _owner.Read(m.Member);
            }
            set
            {
                var m = _owner.Storage.Appointments.CustomFieldMappings.FirstOrDefault(x => x.Name == name);
                if (m != null) _owner.Write(m.Member, value);
            }
        }
    }

    /// <summary>An appointment over one data row: every property reads and writes the mapped column.</summary>
    public class Appointment
    {
        readonly DataRowView _row;
        readonly CustomFieldCollection _customFields;

        internal Appointment(SchedulerStorage storage, DataRowView row)
        {
            Storage = storage;
            _row = row;
            _customFields = new CustomFieldCollection(this);
        }

        internal SchedulerStorage Storage { get; private set; }
        internal DataRow Row { get { return _row.Row; } }
        AppointmentMappingInfo Map { get { return Storage.Appointments.Mappings; } }

        internal object Read(string member)
        {
            if (string.IsNullOrEmpty(member) || _row.Row.RowState == DataRowState.Detached ||
                _row.Row.RowState == DataRowState.Deleted || !_row.Row.Table.Columns.Contains(member))
                return null;
            var value = _row.Row[member];
            return value == DBNull.Value ? null : value;
        }

        internal void Write(string member, object value)
        {
            if (string.IsNullOrEmpty(member) || !_row.Row.Table.Columns.Contains(member)) return;
            if (Equals(Read(member), value)) return;
            if (_before != null)
            {
                if (!_before.ContainsKey(member)) _before[member] = Read(member);
                _row.Row[member] = value ?? DBNull.Value;
                return;
            }
            if (!Storage.OnAppointmentChanging(this)) return;
            _row.Row[member] = value ?? DBNull.Value;
            Storage.OnAppointmentsChanged(this);
        }

        Dictionary<string, object> _before;
        int _updateLevel;

        /// <summary>Changes up to EndUpdate (e.g. a drag's start and end) make one change: one AppointmentChanging, one AppointmentsChanged.</summary>
        public void BeginUpdate()
        {
            if (_updateLevel++ == 0) _before = new Dictionary<string, object>();
        }

        /// <summary>Raises the events for the changes since BeginUpdate; a cancelled change puts the old values back.</summary>
        public void EndUpdate()
        {
            if (_updateLevel == 0 || --_updateLevel > 0) return;
            var before = _before;
            _before = null;
            if (before.Count == 0) return;
            if (!Storage.OnAppointmentChanging(this))
            {
                foreach (var kv in before) _row.Row[kv.Key] = kv.Value ?? DBNull.Value;
                return;
            }
            Storage.OnAppointmentsChanged(this);
        }

        T Get<T>(string member)
        {
            var value = Read(member);
            return value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T));
        }

        public object Id { get { return Read(Map.AppointmentId); } }
        public string Subject { get { return Get<string>(Map.Subject); } set { Write(Map.Subject, value); } }
        public DateTime Start { get { return Get<DateTime>(Map.Start); } set { Write(Map.Start, value); } }
        public DateTime End { get { return Get<DateTime>(Map.End); } set { Write(Map.End, value); } }
        public bool AllDay { get { return Get<bool>(Map.AllDay); } set { Write(Map.AllDay, value); } }
        public object LabelKey { get { return Read(Map.Label); } set { Write(Map.Label, value); } }
        public AppointmentType Type { get { return (AppointmentType)Get<int>(Map.Type); } }
        /// <summary>Recurrences are not expanded, so no appointment is an occurrence of a pattern.</summary>
        public Appointment RecurrencePattern { get { return null; } }
        public CustomFieldCollection CustomFields { get { return _customFields; } }

        /// <summary>
        /// With resource sharing the column holds &lt;ResourceIds&gt;&lt;ResourceId Type=".." Value=".." /&gt;...;
        /// else it holds the one resource id.
        /// </summary>
        public AppointmentResourceIdCollection ResourceIds
        {
            get
            {
                var ids = new AppointmentResourceIdCollection();
                var value = Read(Map.ResourceId);
                if (value == null) return ids;
                if (!Storage.Appointments.ResourceSharing)
                {
                    ids.Add(value);
                    return ids;
                }
                var xml = value.ToString();
                if (xml.Trim().Length == 0) return ids;
                foreach (var e in XElement.Parse(xml).Elements("ResourceId"))
                {
                    var type = System.Type.GetType((string)e.Attribute("Type") ?? "System.String") ?? typeof(string);
                    ids.Add(Convert.ChangeType((string)e.Attribute("Value"), type));
                }
                return ids;
            }
        }

        public object GetRow(SchedulerStorage storage)
        {
            return storage == Storage ? _row : null;
        }
    }

    public class Resource
    {
        public object Id { get; internal set; }
        public string Caption { get; internal set; }
        public bool Visible { get; set; } = true;
    }

    public class AppointmentDependency
    {
        public AppointmentDependency(object parentId, object dependentId)
        {
            ParentId = parentId;
            DependentId = dependentId;
        }

        public object ParentId { get; private set; }
        public object DependentId { get; private set; }
    }

    public class AppointmentStorage
    {
        readonly AppointmentMappingInfo _mappings = new AppointmentMappingInfo();
        readonly AppointmentCustomFieldMappingCollection _customFieldMappings = new AppointmentCustomFieldMappingCollection();

        public object DataSource { get; set; }
        public bool ResourceSharing { get; set; }
        public AppointmentMappingInfo Mappings { get { return _mappings; } }
        public AppointmentCustomFieldMappingCollection CustomFieldMappings { get { return _customFieldMappings; } }
    }

    public class ResourceStorage
    {
        readonly ResourceMappingInfo _mappings = new ResourceMappingInfo();

        public object DataSource { get; set; }
        public ResourceMappingInfo Mappings { get { return _mappings; } }
    }

    public class AppointmentDependencyStorage
    {
        readonly SchedulerStorage _storage;
        readonly List<AppointmentDependency> _items = new List<AppointmentDependency>();

        internal AppointmentDependencyStorage(SchedulerStorage storage)
        {
            _storage = storage;
        }

        public IList<AppointmentDependency> Items { get { return _items; } }

        public AppointmentDependency CreateAppointmentDependency(object parentId, object dependentId)
        {
            return new AppointmentDependency(parentId, dependentId);
        }

        public void Add(AppointmentDependency dependency)
        {
            _items.Add(dependency);
            _storage.OnDependenciesInserted(dependency);
        }
    }

    public class SchedulerStorage : Component
    {
        readonly AppointmentStorage _appointments = new AppointmentStorage();
        readonly ResourceStorage _resources = new ResourceStorage();
        readonly AppointmentDependencyStorage _dependencies;
        readonly Dictionary<DataRow, Appointment> _byRow = new Dictionary<DataRow, Appointment>();
        int _updateLevel;
        bool _inChangedEvent;

        public SchedulerStorage()
        {
            _dependencies = new AppointmentDependencyStorage(this);
        }

        public AppointmentStorage Appointments { get { return _appointments; } }
        public ResourceStorage Resources { get { return _resources; } }
        public AppointmentDependencyStorage AppointmentDependencies { get { return _dependencies; } }
        public bool EnableSmartFetch { get; set; }

        public event FetchAppointmentsEventHandler FetchAppointments;
        public event PersistentObjectCancelEventHandler AppointmentChanging;
        public event PersistentObjectsEventHandler AppointmentsChanged;
        public event PersistentObjectCancelEventHandler FilterResource;
        public event EventHandler AppointmentCollectionLoaded;
        public event PersistentObjectsEventHandler AppointmentDependenciesInserted;
        /// <summary>
        /// Nothing in this stub raises this event, because dependencies can only be added here.
        /// DevExpress raises it when dependencies are deleted from the storage.
        /// </summary>
        public event PersistentObjectsEventHandler AppointmentDependenciesDeleted;

        static IEnumerable<DataRowView> RowsOf(object source)
        {
            var table = source as DataTable;
            if (table == null && source is DataView) return ((DataView)source).Cast<DataRowView>();
            if (table == null) return new DataRowView[0];
            return new DataView(table).Cast<DataRowView>();
        }

        /// <summary>The appointments of the current rows of the data source, one per row.</summary>
        public IList<Appointment> AppointmentItems
        {
            get
            {
                var result = new List<Appointment>();
                var seen = new HashSet<DataRow>();
                foreach (var view in RowsOf(_appointments.DataSource))
                {
                    Appointment apt;
                    if (!_byRow.TryGetValue(view.Row, out apt))
                    {
                        apt = new Appointment(this, view);
                        _byRow.Add(view.Row, apt);
                    }
                    seen.Add(view.Row);
                    result.Add(apt);
                }
                foreach (var gone in _byRow.Keys.Where(r => !seen.Contains(r)).ToList()) _byRow.Remove(gone);
                return result;
            }
        }

        /// <summary>The resources of the data source's rows that FilterResource leaves visible.</summary>
        public IList<Resource> ResourceItems
        {
            get
            {
                var result = new List<Resource>();
                foreach (var view in RowsOf(_resources.DataSource))
                {
                    var r = new Resource
                    {
                        Id = ReadColumn(view, _resources.Mappings.Id),
                        Caption = Convert.ToString(ReadColumn(view, _resources.Mappings.Caption))
                    };
                    var e = new PersistentObjectCancelEventArgs(r);
                    if (FilterResource != null) FilterResource(this, e);
                    if (r.Visible && !e.Cancel) result.Add(r);
                }
                return result;
            }
        }

        static object ReadColumn(DataRowView view, string column)
        {
            if (string.IsNullOrEmpty(column) || !view.Row.Table.Columns.Contains(column)) return null;
            var value = view.Row[column];
            return value == DBNull.Value ? null : value;
        }

        public void BeginUpdate()
        {
            _updateLevel++;
        }

        public void EndUpdate()
        {
            if (_updateLevel > 0 && --_updateLevel == 0) RefreshData();
        }

        /// <summary>Takes the rows again, filters the resources and raises AppointmentCollectionLoaded.</summary>
        public void RefreshData()
        {
            var appointments = AppointmentItems;
            var resources = ResourceItems;
            if (AppointmentCollectionLoaded != null) AppointmentCollectionLoaded(this, EventArgs.Empty);
        }

        /// <summary>
        /// The appointments that overlap the interval. With EnableSmartFetch, FetchAppointments is
        /// raised first (unless fetch is false) so that the handler can load the rows of the interval.
        /// </summary>
        public IList<Appointment> GetAppointments(DateTime start, DateTime end, bool fetch = true)
        {
            if (fetch && EnableSmartFetch && FetchAppointments != null)
                FetchAppointments(this, new FetchAppointmentsEventArgs(new TimeInterval(start, end)));
            // Rows are matched only by their own Start and End, so a recurring pattern row yields
            // no occurrences in the interval. DevExpress instead returns the occurrences of
            // recurring appointments that fall in the interval.
            return AppointmentItems.Where(a => a.Start <= end && a.End >= start).ToList();
        }

        internal bool OnAppointmentChanging(Appointment apt)
        {
            if (_inChangedEvent || AppointmentChanging == null) return true;
            var e = new PersistentObjectCancelEventArgs(apt);
            AppointmentChanging(this, e);
            return !e.Cancel;
        }

        /// <summary>Changes a handler makes to appointments go to the rows without raising events again.</summary>
        internal void OnAppointmentsChanged(Appointment apt)
        {
            if (_inChangedEvent || AppointmentsChanged == null) return;
            _inChangedEvent = true;
            try
            {
                AppointmentsChanged(this, new PersistentObjectsEventArgs(new ArrayList { apt }));
            }
            finally
            {
                _inChangedEvent = false;
            }
        }

        internal void OnDependenciesInserted(AppointmentDependency dependency)
        {
            if (AppointmentDependenciesInserted != null)
                AppointmentDependenciesInserted(this, new PersistentObjectsEventArgs(new ArrayList { dependency }));
        }
    }

    public class SchedulerControl : Component
    {
        public SchedulerStorage Storage { get; set; }
    }

    public class PersistentObjectCancelEventArgs : EventArgs
    {
        public PersistentObjectCancelEventArgs(object obj)
        {
            Object = obj;
        }

        public object Object { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void PersistentObjectCancelEventHandler(object sender, PersistentObjectCancelEventArgs e);

    public class PersistentObjectsEventArgs : EventArgs
    {
        public PersistentObjectsEventArgs(IList objects)
        {
            Objects = objects;
        }

        public IList Objects { get; private set; }
    }

    public delegate void PersistentObjectsEventHandler(object sender, PersistentObjectsEventArgs e);

    public class FetchAppointmentsEventArgs : EventArgs
    {
        public FetchAppointmentsEventArgs(TimeInterval interval)
        {
            Interval = interval;
        }

        public TimeInterval Interval { get; private set; }
    }

    public delegate void FetchAppointmentsEventHandler(object sender, FetchAppointmentsEventArgs e);

    public class AppointmentDisplayTextEventArgs : EventArgs
    {
        public AppointmentDisplayTextEventArgs(Appointment appointment, string text)
        {
            Appointment = appointment;
            Text = text;
        }

        public Appointment Appointment { get; private set; }
        public string Text { get; set; }
    }

    public delegate void AppointmentDisplayTextEventHandler(object sender, AppointmentDisplayTextEventArgs e);
}
