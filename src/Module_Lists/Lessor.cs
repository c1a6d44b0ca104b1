/*
 * Typed table "tblLessor", holding an auto-increment LessorID and a LessorName, together with a
 * row class that exposes both columns as properties; leasing kinds refer to these rows through
 * LessorID.
 */
using System.Data;

using System.Collections.Generic;

using FO.Data;

namespace FO.Module_Lists
{
	public class LessorTable : TypedEntityDataTable<LessorRow>
	{
		const string TABLE_NAME = "tblLessor";

		public readonly EntityDataColumnAutoIncrement colLessorID = new EntityDataColumnAutoIncrement("LessorID");
		public readonly EntityDataColumn colLessorName = new EntityDataColumn("LessorName", typeof(string));
							 

		public LessorTable()
		{
			EntityDataColumn[] cols = new EntityDataColumn[] 
		  {
		    colLessorID, colLessorName
		  };

			Columns.AddRange(cols);
			TableName = TABLE_NAME;
		}
	}

	public class LessorRow : TypedDataRow<LessorTable>
	{
		public LessorRow(DataRowBuilder bld) : base(bld)
		{
		}

		public int LessorID
		{
			get { return GetValue<int>(TypedTable.colLessorID); }
			set { this[TypedTable.colLessorID] = value; }
		}

		public string LessorName
		{
			get { return GetValue<string>(TypedTable.colLessorName); }
			set { this[TypedTable.colLessorName] = value; }
		}
	}
}
