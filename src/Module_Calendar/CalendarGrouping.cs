/*
 * Named presets for how the calendar groups appointments: a scheduler group type, which kind of
 * resource to show, and whether to show only resources that are in use.
 */
using DevExpress.XtraScheduler;

namespace FO.Module_Calendar {
    
    public class CalendarGrouping {
        /// <summary>
        /// Ungrouped view over all resource kinds.
        /// </summary>
        public static readonly CalendarGrouping DefaultGrouping = new CalendarGrouping {
            GroupType = SchedulerGroupType.None,
            ResourceKindFilter = ResourceKind.All,
            OnlyUsedResources = false,
        };

        /// <summary>
        /// Groups by resource and shows only airplanes that are in use, and PilotsUtilization below
        /// does the same for pilots.
        /// </summary>
        public static readonly CalendarGrouping AirplanesUtilization = new CalendarGrouping {
            GroupType = SchedulerGroupType.Resource,
            ResourceKindFilter = ResourceKind.Airplanes,
            OnlyUsedResources = true,
        };

        public static readonly CalendarGrouping PilotsUtilization = new CalendarGrouping {
            GroupType = SchedulerGroupType.Resource,
            ResourceKindFilter = ResourceKind.Pilots,
            OnlyUsedResources = true,
        };

        public SchedulerGroupType GroupType { get; set; }
        public ResourceKind ResourceKindFilter { get; set; }
        public bool OnlyUsedResources { get; set; }

    }
}
