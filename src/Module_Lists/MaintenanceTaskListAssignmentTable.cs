/*
 * Holds task list assignment records in a DataTable named tblMaintenanceTaskListAssignment and
 * maps an assignment ID to its name.
 */
using System.Data;
using FO.Data;
using System.Linq;

namespace FO.Module_Lists
{
    /// <summary>
    /// Назначения задания.
    /// </summary>
    public class MaintenanceTaskListAssignmentTable : DataTable
    {
        #region Публичные свойства

        /// <summary>
        /// This is a plain int DataColumn, so no IDs are generated for new rows.
        /// </summary>
        public readonly DataColumn colMaintenanceTaskListAssignmentID = new DataColumn("MaintenanceTaskListAssignmentID", typeof(int));
        public readonly DataColumn colName = new DataColumn("Name", typeof(string));

        #endregion

        public MaintenanceTaskListAssignmentTable()			
        {
            this.TableName = "tblMaintenanceTaskListAssignment";
            Columns.AddRange(new DataColumn[]{colMaintenanceTaskListAssignmentID, colName});
        }

        public string GetAssignmentName(int id)
        {
            // Takes the first matching row from UndeletedRows and converts its Name. An unknown ID
            // gives null.
            return this.UndeletedRows().Where(r =>
                r.Field<int>(colMaintenanceTaskListAssignmentID) == id).Select(r => DataUtility.ConvertField<string>(r, colName))
                .FirstOrDefault();
        }
    }		
}
