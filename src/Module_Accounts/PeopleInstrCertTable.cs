/*
 * Holds links between a person row and instructor certificates as child rows of that person, and
 * checks for a certificate being entered twice.
 */
using System.Data;
using System.Linq;

using FO.Data;

using FO.Module_Lists;

namespace FO.Module_Accounts {
	public class PeopleInstrCertTable : EntityDataTable {
		public const string TABLE_NAME = "tblPeopleToInstrCert";

		public readonly EntityDataColumnAutoIncrement colPeopleToInstrCertID =
			new EntityDataColumnAutoIncrement("PeopleToInstrCertID");
		public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colInstrCertID = new EntityDataColumn("InstrCertID", typeof(int));

		public PeopleInstrCertTable() {
			TableName = TABLE_NAME;
			Columns.AddRange(new[] { colPeopleToInstrCertID, colPeopleID, colInstrCertID });
		}

		/// <summary>
		/// True when any other undeleted row already carries this certificate; the row whose id
		/// equals rowId is ignored, so a row being edited does not count as its own duplicate.
		/// </summary>
		public bool CertExists(int instrCertId, int rowId) {
			var r = UndeletedRows()
				.Where(row =>
					row.Field<int>(colInstrCertID) == instrCertId && 
					row.Field<int>(colPeopleToInstrCertID) != rowId)
				.FirstOrDefault();
			return r != null;
		}

		public DataRow AddInstrCert(int instrCertId, DataRow parentRow) {
			// The row is created as a child of parentRow, then given the certificate and added to
			// Rows.
			DataRow newRow = NewChildRow(parentRow, null);
			newRow[colInstrCertID] = instrCertId;
			Rows.Add(newRow);
			return newRow;
		}
	}
}
