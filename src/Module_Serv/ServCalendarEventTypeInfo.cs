/*
 * Pairs each calendar event type and approval level enum value with a display name from Resources,
 * as fixed shared instances gathered in one List array per class. GetEventType searches its array
 * by integer value and falls back to Generic, while GetName searches by the level itself. The
 * int-typed properties let callers read and write the enum as a number. Their setters map any
 * undefined number to a default, so TypeID and LevelID never receive an undefined value through
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FO.Module_Serv
{
    /// <summary>
    /// Represents information about event type.
    /// </summary>
    public class ServCalendarEventTypeInfo
    {
        public static readonly ServCalendarEventTypeInfo Generic = new ServCalendarEventTypeInfo() { TypeID = ServCalendarEventType.Generic, Name = Resources.calendarEventType_generic };
        public static readonly ServCalendarEventTypeInfo Absence = new ServCalendarEventTypeInfo() { TypeID = ServCalendarEventType.Absence, Name = Resources.calendarEventType_absence };
        public static readonly ServCalendarEventTypeInfo Overtime = new ServCalendarEventTypeInfo() { TypeID = ServCalendarEventType.Overtime, Name = Resources.calendarEventType_overtime };

        /// <summary>
        /// Static fields initialize in textual order, so this array must stay below Generic,
        /// Absence and Overtime; moved above them, it would hold nulls.
        /// </summary>
        public static readonly ServCalendarEventTypeInfo[] List = new ServCalendarEventTypeInfo[] { Generic, Absence, Overtime };
        
        /// <summary>
        /// Gets the <see cref="ServCalendarEventTypeInfo"/> by the specified type identifier.
        /// </summary>
        /// <remarks>Returns Generic if not found.</remarks>
        public static ServCalendarEventTypeInfo GetEventType(int typeId)
        {
            // Compares against TypeIDint, which is the enum cast to int. For example, a typeId
            // that matches none of the three entries yields null here and Generic below.
            var type = (from i in List where i.TypeIDint == typeId select i).FirstOrDefault();
            if (type == null)
                type = Generic;
            return type;
        }
        
        public ServCalendarEventType TypeID
        {
            get;
            set;
        }

        public int TypeIDint
        {
            get
            {
                return (int)TypeID;
            }
            set
            {
                // Any number that is not a defined member falls back to Generic, so TypeID never
                // holds an out-of-range value set through this property.
                if (Enum.IsDefined(typeof(ServCalendarEventType), value))
                    TypeID = (ServCalendarEventType)value;
                else
                    TypeID = ServCalendarEventType.Generic;
            }
        }

        public string Name
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Represents information about approval level.
    /// </summary>
    public class ServCalendarApprovalLevelInfo
    {
        public static readonly ServCalendarApprovalLevelInfo Requested = new ServCalendarApprovalLevelInfo() { LevelID = ServCalendarApprovalLevel.Requested, Name = Resources.calendarApprovalLevel_requested };
        public static readonly ServCalendarApprovalLevelInfo Approved = new ServCalendarApprovalLevelInfo() { LevelID = ServCalendarApprovalLevel.Approved, Name = Resources.calendarApprovalLevel_approved };
        public static readonly ServCalendarApprovalLevelInfo Refused = new ServCalendarApprovalLevelInfo() { LevelID = ServCalendarApprovalLevel.Refused, Name = Resources.calendarApprovalLevel_refused };

        public static readonly ServCalendarApprovalLevelInfo[] List = new ServCalendarApprovalLevelInfo[] { Requested, Approved, Refused };

        public ServCalendarApprovalLevel LevelID
        {
            get;
            set;
        }

        public int LevelIDint
        {
            get
            {
                return (int)LevelID;
            }
            set
            {
                // Same rule as TypeIDint, except that an undefined number becomes Requested.
                if (Enum.IsDefined(typeof(ServCalendarApprovalLevel), value))
                    LevelID = (ServCalendarApprovalLevel)value;
                else
                    LevelID = ServCalendarApprovalLevel.Requested;
            }
        }

        public string Name
        {
            get;
            set;
        }

        public static string GetName(ServCalendarApprovalLevel level)
        {
            // Linear search over the three fixed entries, matching on the enum itself rather than
            // on its int value.
            return (from i in List
                    where i.LevelID == level
                    select i).FirstOrDefault().Name;
        }
    }
}
