/*
 * Pairs each calendar event type with a label id through a fixed set of static instances, so that
 * a label id can be turned back into its type info. GetTypeInfoByLabelId scans the List array in
 * order and returns null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using FO.Module_Lists;
using DevExpress.XtraScheduler;
using System.Data;

namespace FO.Module_Calendar
{
    public class CalendarEventTypeInfo
    {
        public static readonly CalendarEventTypeInfo Generic = new CalendarEventTypeInfo(CalendarEventType.Generic)
        {
            LabelId = EntityCalendarEvent.LabelIdGenericEvent
        };

        public static readonly CalendarEventTypeInfo AirplaneReservation = new CalendarEventTypeInfo(CalendarEventType.AirplaneReservation)
        {
            LabelId = EntityCalendarEvent.LabelIdAirplaneReservation
        };

        /// <summary>
        /// GetTypeInfoByLabelId searches only this array, so a new static instance must also be
        /// added here to be found.
        /// </summary>
        public static readonly CalendarEventTypeInfo[] List = new CalendarEventTypeInfo[]
            { Generic, AirplaneReservation
            };

        /// <summary>
        /// Returns the first entry whose LabelId equals labelId, or null if none does; if two
        /// entries shared a label id, the one earlier in List would win.
        /// </summary>
        public static CalendarEventTypeInfo GetTypeInfoByLabelId(int labelId)
        {
            var result = List.Where(e => e.LabelId == labelId).FirstOrDefault();
            return result;
        }

        public CalendarEventType EventType { get; set; }

        public int LabelId { get; set; }


        /// <summary>
        /// Private, so the static fields above are the only way to obtain instances; their LabelId
        /// is set by each field's object initializer after this constructor runs.
        /// </summary>
        private CalendarEventTypeInfo(CalendarEventType eventType)
        {
            this.EventType = eventType;
        }

    }
}
