/*
 * Typed accessors for custom fields stored on a DevExpress scheduler Appointment, each reading one
 * named field through AppointmentExtensions.GetCustomValue. The field names here must match the
 * ones under which the values were stored on the appointment. A few accessors read a field whose
 * name differs from the method name.
 */
using DevExpress.XtraScheduler;
using FO.Data;
using FO.Module_Calendar;


namespace FO.Module_Serv
{
	public static class ServAppointmentExtensions
	{
		public static int GetServOrderID(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<int>(apt, "ServOrderID");
		}

		public static string GetRegistration(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<string>(apt, "Registration");
		}

        public static ServOrderState GetServOrderState(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<ServOrderState>(apt, "ServOrderState");
		}
		
		public static int GetCheckOutWorkerID(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<int>(apt, "CheckOutWorkerID");
		}

		public static int GetResponsibleWorkerID(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<int>(apt, "ResponsibleWorkerID");
		}

		public static string GetFieldStart(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<string>(apt, "FieldStart");
		}
		public static string GetFieldEnd(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<string>(apt, "FieldEnd");
		}

		public static int GetServEventID(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<int>(apt, "ServEventID");
		}
        
        /// <summary>
        /// Reads the field "ApprovalLevelID" as a ServCalendarApprovalLevel.
        /// </summary>
        public static ServCalendarApprovalLevel GetApprovalLevel(this Appointment apt)
        {
            return AppointmentExtensions.GetCustomValue<ServCalendarApprovalLevel>(apt, "ApprovalLevelID");
        }

        /// <summary>
        /// Reads the field "RecordTypeID" as a ServCalendarEventType.
        /// </summary>
        public static ServCalendarEventType GetEventType(this Appointment apt)
        {
            return AppointmentExtensions.GetCustomValue<ServCalendarEventType>(apt, "RecordTypeID");
        }

        public static int GetPlanItemID(this Appointment apt)
        {
            return AppointmentExtensions.GetCustomValue<int>(apt, "PlanItemID");
        }
		
		public static int GetAggregateID(this Appointment apt)
		{
			return AppointmentExtensions.GetCustomValue<int>(apt, "AggregateID");
		}		
	}



}
