/*
 * Typed table and row for leasing kinds, each tied to a lessor through LessorID. NewKind builds a
 * row already linked to its lessor row through a given relation, and FindLeasingKind looks a kind
 * up by ID among rows that are not deleted. LeasingKindRow's properties read and write the table's
 * columns by column object rather than by name.
 */
using System;
using System.Data;
using FO.Data;
using System.Linq;
using System.Collections.Generic;


namespace FO.Module_Lists
{

	public class LeasingKindTable : TypedEntityDataTable<LeasingKindRow>
	{
		const string TABLE_NAME = "tblLeasingKind";

		public readonly EntityDataColumnAutoIncrement colLeasingKindID = new EntityDataColumnAutoIncrement("LeasingKindID");
		public readonly EntityDataColumn colLessorID = new EntityDataColumn("LessorID", typeof(int));
		public readonly EntityDataColumn colLeasingKindName = new EntityDataColumn("LeasingKindName", typeof(string));


		public LeasingKindTable()
		{
		  EntityDataColumn[] cols = new EntityDataColumn[] 
		  {
		    colLeasingKindID, colLessorID, colLeasingKindName
		  };

		  Columns.AddRange(cols);
			TableName = TABLE_NAME;

			// After the columns are added, the auto-increment ID column is marked non-unique, so
			// duplicate LeasingKindID values are allowed in this table.
			colLeasingKindID.Unique = false;
		}

		/// <summary>
		/// Returns a detached row: NewRow does not add it to Rows, so the caller must add it after
		/// filling its fields.
		/// </summary>
		public DataRow NewKind(DataRow rowLessor, DataRelation relation)
		{
			DataRow row = NewRow();
			row.SetParentRow(rowLessor, relation);
			return row;
		}

		public LeasingKindRow FindLeasingKind(int kindId)
		{
		  // Deleted rows are filtered out first, because ADO.NET throws when the current value of
		  // a deleted row is read.
		  var q = from r in Rows.Cast<LeasingKindRow>() where r.RowState != DataRowState.Deleted && (int)r[colLeasingKindID] == kindId select r;
		  // Returns null when nothing matches.
		  return q.Count() > 0 ? q.First() : null;
		}

	}

	public class LeasingKindRow : TypedDataRow<LeasingKindTable>
	{
		public LeasingKindRow(DataRowBuilder bld) : base(bld)
		{
		}

		public int LeasingKindID
		{
			get { return GetValue<int>(TypedTable.colLeasingKindID); }
			set { this[TypedTable.colLeasingKindID] = value; }
		}

		public int LessorID
		{
			get { return GetValue<int>(TypedTable.colLessorID); }
			set { this[TypedTable.colLessorID] = value; }
		}

		public string LeasingKindName
		{
			get { return GetValue<string>(TypedTable.colLeasingKindName); }
			set { this[TypedTable.colLeasingKindName] = value; }
		}

	}
}
