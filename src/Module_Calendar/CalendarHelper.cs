/*
 * Builds the XML fragments the scheduler storage uses for resource ids and recurrence occurrences,
 * and composes appointment display text from the data row behind an appointment. Names in that
 * text are looked up through GlobalLists for whichever database scope is current. The display path
 * runs from the SetReservationDisplayText event extension into GetReservationDisplayText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraScheduler;

using FO.Module_Lists;
    
namespace FO.Module_Calendar {
    public static class CalendarHelper {
        /// <summary>
        /// Writes one ResourceId element per id, each on its own line, between the wrapping tags;
        /// an empty sequence yields only the two wrapping lines.
        /// </summary>
        public static string GetResourcesXml(IEnumerable<int> resIds) {
            StringBuilder sb = new StringBuilder();
    
            sb.AppendLine("<ResourceIds>");
                foreach(int resId in resIds) {
                    sb.AppendFormat("<ResourceId Type=\"System.Int32\" Value=\"{0}\" />", resId);
                    sb.AppendLine();
                }
            sb.AppendLine("</ResourceIds>");
    
                return sb.ToString();
            }
    
            public static string GetChangedOccurrenceXml(string patternId, int index) {
            return String.Format("<RecurrenceInfo Id=\"{0}\" Index=\"{1}\" />", patternId, index);
        }
        /// <summary>
        /// Produces exactly the same element as GetChangedOccurrenceXml for the same arguments.
        /// </summary>
        public static string GetDeletedOccurrenceXml(string patternId, int index) {
            return GetChangedOccurrenceXml(patternId, index);
        }

        public static void SetReservationDisplayText(this AppointmentDisplayTextEventArgs e) {
            e.Text = GetReservationDisplayText(e.Appointment, e.Text);
        }

        /// <summary>
        /// With an airplane set, e.g. registration REG, activity Tow and text Club, the result is
        /// "&lt;b&gt;REG&lt;/b&gt; &lt;u&gt;Tow&lt;/u&gt; [Club]"; with no row or no airplane,
        /// origText is used as is.
        /// </summary>
        public static string GetReservationDisplayText(this Appointment apt, string origText) {
            var row = CalendarDataStorage.Instance.GetAppointmentRow(apt);
            StringBuilder sb = new StringBuilder();
            if(row != null && row.AirplaneID != 0) {
                sb.AppendFormat("<b>{0}</b>", GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(row.AirplaneID));
                if(row.ActivityID != 0) {
                    sb.AppendFormat(" <u>{0}</u>", GlobalLists.CalendarActivityList.TableList.GetName(row.ActivityID));
                }
                if(!String.IsNullOrWhiteSpace(origText)) {
                    sb.AppendFormat(" [{0}]", origText);
                }
            }
            if(sb.Length == 0 && !String.IsNullOrEmpty(origText)) {
                sb.Append(origText);
            }
            if(row != null && row.IsInternal) {
                sb.Insert(0, "<b><color=#666666>INT: </color></b>");
            }
            return sb.ToString();
        }
    }
}
