/*
 * In-memory table for tblTrainingOrg with id, name, registration number and note columns. Both
 * lookups take the first undeleted row whose TrainingOrgID equals the id and return one of its
 * columns. When no row matches, they return null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Lists {
	public class TrainingOrgListTable: DataTable {
		public readonly EntityDataColumn colTrainingOrgID = new EntityDataColumn("TrainingOrgID", typeof(int));
		public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
		public readonly EntityDataColumn colRegNumber = new EntityDataColumn("RegNumber", typeof(string)) { Copy = false };
		public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

		public TrainingOrgListTable()
			: base() {
			Columns.AddRange(new DataColumn[] { colTrainingOrgID, colName, colRegNumber, colNote });
			TableName = "tblTrainingOrg";
		}

		public string GetRegNumber(int id) {
			return this.UndeletedRows().Where(r => r.Field<int>(colTrainingOrgID) == id)
				.Select(r => r.ConvertField<string>(colRegNumber))
				.FirstOrDefault();
		}

		public string GetOrgName(int id) {
			return this.UndeletedRows().Where(r => r.Field<int>(colTrainingOrgID) == id)
				.Select(r => r.ConvertField<string>(colName))
				.FirstOrDefault();
		}


	}
}
