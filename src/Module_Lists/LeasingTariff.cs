/*
 * Typed table and row for leasing tariffs, each belonging to a leasing kind through LeasingKindID
 * and carrying a per-hour rate, a per-start rate and an IsPrimary flag. AddTariff creates a tariff
 * under a parent row and adds it to the table. FindTariffs and GetTariffsView both filter on the
 * kind ID, one returning a row array and the other a DataView. GetDefaultTariff picks the tariff
 * marked primary for a kind.
 */
using System.Data;
using FO.Data;

using System.Collections.Generic;
using System.Linq;


namespace FO.Module_Lists
{
	public class LeasingTariffTable : TypedEntityDataTable<LeasingTariffRow>
	{
		const string TABLE_NAME = "tblLeasingTariff";

		public readonly EntityDataColumnAutoIncrement colLeasingTariffID = new EntityDataColumnAutoIncrement("LeasingTariffID");
		public readonly EntityDataColumn colLeasingKindID = new EntityDataColumn("LeasingKindID", typeof(int));
		public readonly EntityDataColumn colLeasingTariffName = new EntityDataColumn("LeasingTariffName", typeof(string));
		public readonly EntityDataColumn colPerHour = new EntityDataColumn("PerHour", typeof(decimal));
		public readonly EntityDataColumn colPerStart = new EntityDataColumn("PerStart", typeof(decimal));
		/// <summary>
		/// New rows get IsPrimary = false unless it is set, so a kind has no default tariff until
		/// one row is flagged.
		/// </summary>
		public readonly EntityDataColumn colIsPrimary = new EntityDataColumn("IsPrimary", typeof(bool)) {DefaultValue = false};
							 

		public LeasingTariffTable()
		{
		  EntityDataColumn[] cols = new EntityDataColumn[] 
		  {
		    colLeasingTariffID, colLeasingKindID, colLeasingTariffName, colPerHour, colPerStart, colIsPrimary
		  };

		  Columns.AddRange(cols);
			TableName = TABLE_NAME;
		}

		/// <summary>
		/// Unlike LeasingKindTable.NewKind, this sets the kind ID, links the parent row and adds
		/// the row to Rows, so it is returned already attached.
		/// </summary>
		public DataRow AddTariff(int leasingKindId, DataRow parentRow)
		{
			DataRow row = NewRow();
			row[colLeasingKindID] = leasingKindId;
			row.SetParentRow(parentRow);
			Rows.Add(row);

			return row;
		}

		public LeasingTariffRow[] FindTariffs(int kindId)
		{
			// The filter is built as "ColumnName=value", for example kind 5 gives
			// "LeasingKindID=5"; Select with only a filter returns current rows, so deleted ones
			// are left out.
			string expr = string.Format("{0}={1}", colLeasingKindID.ColumnName, kindId);
			LeasingTariffRow[] arr = (LeasingTariffRow[])Select(expr);
		  return arr;
		}

		public DataView GetTariffsView(int kindId)
		{
			string expr = string.Format("{0}={1}", colLeasingKindID.ColumnName, kindId);
			// The view has no sort and shows current rows, and it keeps reflecting rows that are
			// later added or changed in this table.
			return new DataView(this, expr, string.Empty, DataViewRowState.CurrentRows);
		}

		public LeasingTariffRow GetDefaultTariff(int kindId)
		{
			// Returns the first row that matches, in table order, or null when the kind has no
			// primary tariff.
			return (from r in AsEnumerable().Cast<LeasingTariffRow>()
						 where r.LeasingKindID == kindId && r.IsPrimary 
						 select r).FirstOrDefault();
		}
	}

	public class LeasingTariffRow : TypedDataRow<LeasingTariffTable>
	{
		public LeasingTariffRow(DataRowBuilder bld) : base(bld)
		{
		}

		public int LeasingTariffID
		{
			get { return GetValue<int>(TypedTable.colLeasingTariffID); }
			set { this[TypedTable.colLeasingTariffID] = value; }
		}

		public int LeasingKindID
		{
			get { return GetValue<int>(TypedTable.colLeasingKindID); }
			set { this[TypedTable.colLeasingKindID] = value; }
		}

		public string LeasingTariffName
		{
			get { return GetValue<string>(TypedTable.colLeasingTariffName); }
			set { this[TypedTable.colLeasingTariffName] = value; }
		}

		public decimal PerHour
		{
			get { return GetValue<decimal>(TypedTable.colPerHour); }
			set { this[TypedTable.colPerHour] = value; }
		}

		public decimal PerStart
		{
			get { return GetValue<decimal>(TypedTable.colPerStart); }
			set { this[TypedTable.colPerStart] = value; }
		}

		public bool IsPrimary
		{
			get { return GetValue<bool>(TypedTable.colIsPrimary); }
			set { this[TypedTable.colIsPrimary] = value; }
		}
	}
}
