/*
 * Lists flight kinds, where the `IsPrimary` flag marks the kind used as primary.
 * `GetPrimaryFlightKind` returns the name of the first undeleted row with the flag set.
 * `SetIsNotPrimaryToAllRowsExeptOne` clears the flag on every other undeleted row; the caller sets
 * it on the chosen row itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Lists
{
	public class TableFlightKind : DataTable
	{
		public const string TABLE_NAME = "tblFlightKind";

		public readonly EntityDataColumnAutoIncrement colFlightKindID = new EntityDataColumnAutoIncrement("FlightKindID");
		public readonly DataColumn colName = new DataColumn("Name", typeof(String));
		public readonly DataColumn colIsPrimary = new DataColumn("IsPrimary", typeof(bool)) { DefaultValue = false };

		//******************************************************************************

		public TableFlightKind()
		{
			TableName = TABLE_NAME;
            Columns.AddRange(new DataColumn[] { colFlightKindID, colName, colIsPrimary });
		}

        //******************************************************************************

		public string GetPrimaryFlightKind()
		{
			// Returns null when no undeleted row is flagged.
			return this.UndeletedRows()
                .Where(r => r.Field<bool>(colIsPrimary))
                .Select(r => r.ConvertField<string>(colName))
                .FirstOrDefault();
		}
		//******************************************************************************

		public void SetIsNotPrimaryToAllRowsExeptOne(DataRow row)
		{
			// Rows are compared by reference, so the kept row must be this table's own instance. A
			// null argument clears the flag on every undeleted row.
			foreach (DataRow r in this.UndeletedRows())
			{
				if (r != row)
				{
					r[colIsPrimary] = false;
				}
			}
		}
	}
}
