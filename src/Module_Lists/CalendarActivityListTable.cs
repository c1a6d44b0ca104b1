/*
 * A lookup table of calendar activities with a name and an IsDesc flag. Both lookup methods search
 * the rows that UndeletedRows yields by activity ID.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Lists
{
    public class CalendarActivityListTable : DataTable
    {
        public readonly EntityDataColumnAutoIncrement colCalendarActivityID = new EntityDataColumnAutoIncrement("CalendarActivityID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colIsDesc = new EntityDataColumn("IsDesc", typeof(bool));


        public CalendarActivityListTable()
        {
            TableName = "tblCalendarActivity";
            Columns.AddRange(new[]{
                colCalendarActivityID,
                colName,
                colIsDesc,
            });

        }

        /// <summary>
        /// When no row matches, FirstOrDefault returns false.
        /// </summary>
        public bool IsDesc(int activityId)
        {
            return
                this.UndeletedRows()
                .Where(r => r.Field<int>(colCalendarActivityID) == activityId)
                .Select(r => r.Field<bool>(colIsDesc))
                .FirstOrDefault();
        }

        /// <summary>
        /// When no row matches, FirstOrDefault returns null.
        /// </summary>
        public string GetName(int activityId)
        {
            return
                this.UndeletedRows()
                    .Where(r => r.Field<int>(colCalendarActivityID) == activityId)
                    .Select(r => r.Field<string>(colName))
                    .FirstOrDefault();
        }
    }
}
