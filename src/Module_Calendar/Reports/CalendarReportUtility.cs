/*
 * Extension for DevExpress report value events that turns an activity ID stored in a row field
 * into the activity's name from the global calendar activity list.
 */
using FO.Data;
using FO.Print;
using FO.Module_Calendar;

namespace FO.Module_Calendar.Reports
{
	public static class CalendarReportUtility
	{
		public static void GetActivityName(this DevExpress.XtraReports.UI.GetValueEventArgs e, string fieldName)
		{
			int activityId = e.GetRowValue<int>(fieldName);
			// An ID of zero leaves e.Value unchanged and skips the list lookup.
			if (activityId == 0) 
				return;
			e.Value = Module_Lists.GlobalLists.CalendarActivityList.TableList.GetName(activityId);
		}

	}
}
