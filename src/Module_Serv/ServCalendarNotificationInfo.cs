/*
 * Holds one calendar entry's ID, start and end dates, subject and approval level as plain settable
 * properties.
 */
using System;

namespace FO.Module_Serv
{
	public class ServCalendarNotificationInfo
	{
		public int ServCalendarID { get; set; }

		public DateTime StartDate { get; set; }

		public DateTime EndDate { get; set; }

		public string Subject { get; set; }

		public ServCalendarApprovalLevel ApprovalLevel { get; set; }
	}
}
