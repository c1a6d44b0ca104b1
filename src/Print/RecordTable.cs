/*
 * Provides a one-column table of integer record IDs, filled from an array, whose rows are
 * RecordRow instances with a typed RecordId.
 */
using System;
using System.Data;

namespace FO.Print
{
	public class RecordTable : DataTable
	{
		public const string TABLE_NAME = "RecordTable";
		public const string RECORD_ID = "RecordId";

		public readonly DataColumn colRecordId =
			new DataColumn(RECORD_ID, typeof(int)) { DefaultValue = 0 };

		public RecordTable()
		{
			Columns.Add(colRecordId);
			TableName = TABLE_NAME;
		}

		protected override Type GetRowType()
		{
			return typeof(RecordRow);
		}

		/// <summary>
		/// Together with GetRowType, this makes NewRow create RecordRow objects, which Fill relies
		/// on when it casts.
		/// </summary>
		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			RecordRow row = new RecordRow(builder);
			return row;
		}

		public void Fill(int[] ids)
		{
			// Existing rows are cleared first; the IDs are then added in array order, duplicates
			// included.
			Clear();
			foreach (int id in ids)
			{
				RecordRow row = NewRow() as RecordRow;
				row.RecordId = id;
				Rows.Add(row);
			}
		}
	}

	public class RecordRow : DataRow
	{
		public RecordRow(DataRowBuilder bld)
			: base(bld)
		{
		}

		public RecordTable RecordTable
		{
			get
			{
				RecordTable table = Table as RecordTable;
				// Thrown when the row belongs to a table of another type.
				if (table == null)
					throw new InvalidCastException("FO - RecordTable: DataTable není očekávaného typu.");
				return table;
			}
		}

		public int RecordId
		{
			get { return this.Field<int>(RecordTable.RECORD_ID); }
			set { this.SetField<int>(RecordTable.RECORD_ID, value); }
		}
	}
}
