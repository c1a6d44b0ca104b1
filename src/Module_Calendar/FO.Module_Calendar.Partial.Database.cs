using DevExpress.XtraScheduler;
using FO.Data;
using System.Data.Linq.Mapping;


namespace FO.Module_Calendar {
  /// <summary>
  /// ENUMERATION - type of resource, which may appear in the calendar
  /// </summary>
  public enum ResourceKind {
    /// <summary>
    /// All is zero, so a default value selects every kind of resource.
    /// </summary>
    All = 0,
    Airplanes = 1,
    Pilots = 2
  }

  /// <summary>
  /// ENUMERATION - type of calendar view
  /// </summary>
  public enum CalendarViewType {
    /// <summary>
    /// Month is zero and so is the view used when none is set.
    /// </summary>
    Month = 0,
    Week = 1,
    WorkWeek = 2,
    Day = 3
  }
}
