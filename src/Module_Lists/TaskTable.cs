/*
 * Plain DataTable "tblTask" with TaskID, TaskName and FlightTagKey columns; TaskID is an ordinary
 * integer column, not auto-increment, so values must be set by whoever fills the table.
 */
using System.Data;



namespace FO.Module_Lists
{
	public class TaskTable : DataTable
	{
		public const string TABLE_NAME = "tblTask";

		public readonly DataColumn colTaskID = new DataColumn("TaskID", typeof(int));
		public readonly DataColumn colTaskName = new DataColumn("TaskName", typeof(string));
		public readonly DataColumn colFlightTagKey = new DataColumn("FlightTagKey", typeof(string));

		public TaskTable()
		{
			Columns.Add(colTaskID);
			Columns.Add(colTaskName);
			Columns.Add(colFlightTagKey);
			
			TableName = TABLE_NAME;
		}

	}
}
