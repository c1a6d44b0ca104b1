/*
 * A table of instructor certificates with an ID, name, description and warning level, plus lookups
 * by certificate ID.
 */
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_Lists
{
	/// <summary>
	/// Lookups skip deleted rows and return the type default when the ID is absent: 0 for warning
	/// level, null for name and description.
	/// </summary>
	public class TableInstrCertList : DataTable
	{
		public readonly DataColumn colInstructorCertificateID = new DataColumn("InstructorCertificateID", typeof(int));
		public readonly DataColumn colName = new DataColumn("Name", typeof(string));
		public readonly DataColumn colDescription = new DataColumn("Description", typeof(string));
		public readonly DataColumn colWarningLevel = new DataColumn("WarningLevel", typeof(int));

		public TableInstrCertList()
		{
			TableName = "tblInstructorCertificate";
			Columns.AddRange(new[] { colInstructorCertificateID, colName, colDescription, colWarningLevel });
		}

		public int GetWarningLevel(int instrCertId)
		{
			// Uses Field<int> for the warning level, so a matching row whose WarningLevel is
			// DBNull throws instead of returning 0.
			return this.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && r.Field<int>(colInstructorCertificateID) == instrCertId).Select(r => r.Field<int>(colWarningLevel)).FirstOrDefault();
		}

		public string GetCertName(int instrCertId)
		{
			// Name and description go through ConvertField, unlike the warning level, which uses
			// Field<int>.
			return this.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && r.Field<int>(colInstructorCertificateID) == instrCertId).Select(r => r.ConvertField<string>(colName)).FirstOrDefault();
		}

		public string GetDescription(int instrCertId)
		{
			return this.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && r.Field<int>(colInstructorCertificateID) == instrCertId).Select(r => r.ConvertField<string>(colDescription)).FirstOrDefault();
		}
	}
}
