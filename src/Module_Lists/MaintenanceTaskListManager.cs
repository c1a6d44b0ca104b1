/*
 * Manages the maintenance task list table. It resolves field values either from a record or from
 * its maintenance task row, checks whether assignments are referenced, and adds average operating
 * hours to the list. Load fills the table, derives names and assignments, then accepts the
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;
using FO.Module_Serv;

namespace FO.Module_Lists {
	public class MaintenanceTaskListManager : ListManager<MaintenanceTaskListTable> {
		public const string columnNameIsMaintenanceTask = "IsMaintenanceTask";
		public const string columnNameMaintenanceTaskId = "MaintenanceTaskID";

		/// <summary>
		/// Records that are not maintenance tasks answer from their own aggTableFieldName column,
		/// which defaults to fieldName. Otherwise fieldName is read from the first undeleted list
		/// row with the same MaintenanceTaskID, or default(T) is returned if none matches.
		/// </summary>
		public T GetValueFromRecordOrList<T>(DataRow rowRecord, string fieldName, string aggTableFieldName = null) {
			if (String.IsNullOrEmpty(aggTableFieldName))
				aggTableFieldName = fieldName;

			bool isMaintenanceTask = rowRecord.ConvertField<bool>(columnNameIsMaintenanceTask);
			if (!isMaintenanceTask)
				return rowRecord.ConvertField<T>(aggTableFieldName);
			// it is assignment to use the TableListRecord
			int mtID = rowRecord.ConvertField<int>(columnNameMaintenanceTaskId);
			return TableList.UndeletedRows().Where(r => r.Field<int>(TableList.colMaintenanceTaskID) == mtID)
				.Select(r => r.ConvertField<T>(fieldName))
				.FirstOrDefault();
		}

		/// <summary>
		/// Returns true when any undeleted row's AssignmentID is in ids; an empty ids array gives
		/// false.
		/// </summary>
		public bool IsAssignmentUsed(int[] ids) {
			// check, if some assignment  is in the table
			int cnt = TableList.UndeletedRows().Where(r => ids.Contains( r.ConvertField<int>(TableList.colAssignmentID))).Count();


			return cnt > 0;
		}
        
        /// <summary>
        /// Nacte prumernou provozni dobu a prida do seznamu tak, aby byla zobrazena v seznamu
        /// </summary>
        public void LoadAvgHours() {
            var ds = new DataManagerServOrder();
            IEnumerable<MaintenanceTaskAvgHours> arrayAvgHours = ds.GetMaintenanceTaskAvgHours();
            foreach (var avg in arrayAvgHours) {
                // decimal.Round uses to-even rounding here, so 12.345 becomes 12.34 and 12.355
                // becomes 12.36.
                TableList.SetAvgHours(avg.MaintenanceTaskId, decimal.Round(avg.AvgHours,2));
            } ;
        }


        protected override void Load() {
            base.Load();
            TableList.SetAllNameAndAssignment( );
            // Accepting here makes the derived names and assignments part of the loaded state
            // rather than pending edits.
            TableList.AcceptChanges();
        }

	}
}
