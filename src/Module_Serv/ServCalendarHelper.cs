/*
 * Extension methods that build display text for DevExpress scheduler appointments. There is one
 * format each for service orders, generic events and aggregate entries. The Set methods write the
 * result into the scheduler's display-text event arguments. The service-order and generic-event
 * formats can add a state or approval name and worker names, which come from
 * ServCalendarDataStorage.Instance. The service-order and aggregate formats use the scheduler's
 * simple markup tags for bold and size.
 */
using System;
using System.Linq;
using System.Text;

using DevExpress.XtraScheduler;

namespace FO.Module_Serv
{
    public static class ServCalendarHelper
    {
        public static void SetServOrderDisplayText(this AppointmentDisplayTextEventArgs e)
        {
            // The calendar text leaves out the state but includes workers.
            e.Text = e.Appointment.GetServOrderDisplayText(false, true);
        }

        /// <summary>
        /// For registration "REG", subject "Check" and workers B and A, the result with workers is
        /// "&lt;b&gt;REG&lt;/b&gt; - &lt;size=+2&gt;Check&lt;/size&gt; &lt;size=-1&gt;[A,
        /// B]&lt;/size&gt;". When a part is missing, the text is built from what remains.
        /// </summary>
        public static string GetServOrderDisplayText(this Appointment apt, bool includingState = false, bool includingWorkers = false)
        {
            string subject = apt.Subject;
            string registration = apt.GetRegistration();
            ServOrderState state = apt.GetServOrderState();

            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(registration))
            {
                sb.AppendFormat("<b>{0}</b>", registration);
            }

            if (!string.IsNullOrEmpty(subject))
            {
                // The dash is written only when a registration came first, so a subject on its own
                // has no leading separator.
                if (sb.Length > 0)
                {
                    sb.Append(" - ");
                }
                sb.AppendFormat("<size=+2>{0}</size>", subject);
            }

            if (includingState)
            {
                // Appended even when nothing came before it, in which case the text starts with a
                // space.
                sb.AppendFormat(" ({0})", ServOrderStateInfo.GetStateName(state));
            }

            if (includingWorkers)
            {
                // The responsible workers come as one ready-made string. They are added before the
                // list of other worker names.
                string respWorkers = ServCalendarDataStorage.Instance.GetRespWorkers(apt);
                if (!string.IsNullOrEmpty(respWorkers))
                {
                    sb.AppendFormat(" - {0}", respWorkers);
                }

                var workers = ServCalendarDataStorage.Instance.GetWorkerNames(apt, false);
                // The sequence is enumerated by Count() and again by OrderBy.
                if (workers != null && workers.Count() > 0)
                {
                    // Names are sorted so the text is the same whatever order the storage returns
                    // them in.
                    sb.AppendFormat(" <size=-1>[{0}]</size>", string.Join(", ", workers.OrderBy(r => r)));
                }
            }
            return sb.ToString();
        }


        public static void SetGenericEventDisplayText(this AppointmentDisplayTextEventArgs e)
        {
            // Uses the same choices as service orders: no approval level, but workers included.
            e.Text = e.Appointment.GetGenericEventDisplayText(false, true); ;
        }

        public static void SetAggregateDisplayText(this AppointmentDisplayTextEventArgs e)
        {
            e.Text = e.Appointment.GetAggregateDisplayText();
        }

        /// <summary>
        /// Plain text with no markup. The approval level takes the place of the service-order
        /// state, and worker names appear in brackets without a size tag.
        /// </summary>
        public static string GetGenericEventDisplayText(this Appointment apt, bool includingState=false, bool includingWorkers = false)
        {
            string subject = apt.Subject;
            ServCalendarApprovalLevel appLevel = apt.GetApprovalLevel();

            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrEmpty(subject))
            {
                sb.Append(subject);
            }

            if (includingState)
            {
                sb.AppendFormat(" ({0})", ServCalendarApprovalLevelInfo.GetName(appLevel));
            }

            if (includingWorkers)
            {
                var workers = ServCalendarDataStorage.Instance.GetWorkerNames(apt, false);
                if (workers != null && workers.Count() > 0)
                {
                    sb.AppendFormat(" [{0}]", string.Join(", ", workers.OrderBy(r => r)));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Registration in bold and the subject as plain text. Unlike the other two formats, it has
        /// no state, approval or worker part.
        /// </summary>
        public static string GetAggregateDisplayText(this Appointment apt)
        {
            string subject = apt.Subject ;
            string registration = apt.GetRegistration();

            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(registration))
            {
                sb.AppendFormat("<b>{0}</b>", registration);
            }

            if (!string.IsNullOrEmpty(subject))
            {
                if (sb.Length > 0)
                {
                    sb.Append(" - ");
                }
                sb.Append(subject);
            }
            return sb.ToString();
        }
    }
}
