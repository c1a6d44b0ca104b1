/*
 * Defines the typed table and row for tariff items, each holding a Height and an Amount and linked
 * to its parent tariff row through AirplaneToParaPriceListID. Items can be fetched by tariff code,
 * by parent ID with a chosen row state, or as a live view. ContainsHeight reports whether a height
 * is already used by another item of the same parent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
	public class AirplaneParaPriceListItemsTable : TypedEntityDataTable<AirplaneParaPriceListItemRow>
	{
		private const string TABLE_NAME = "tblAirplaneToParaPriceListItem";

		public readonly EntityDataColumnAutoIncrement colAirplaneToParaPriceListItemID =
			new EntityDataColumnAutoIncrement("AirplaneToParaPriceListItemID");
		public readonly EntityDataColumn colAirplaneToParaPriceListID =
			new EntityDataColumn("AirplaneToParaPriceListID", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colTariffCode =
			new EntityDataColumn("TariffCode", typeof(string));
		public readonly EntityDataColumn colAirplaneID =
			new EntityDataColumn("AirplaneID", typeof(int));
		public readonly EntityDataColumn colHeight =
			new EntityDataColumn("Height", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colAmount =
			new EntityDataColumn("Amount", typeof(decimal)) { DefaultValue = 0 };

		public AirplaneParaPriceListItemsTable()
			: base()
		{
			EntityDataColumn[] columns = new EntityDataColumn[]
			{ 
				colAirplaneToParaPriceListItemID, colAirplaneToParaPriceListID,
				colTariffCode, colAirplaneID, colHeight, colAmount
			};
			Columns.AddRange(columns);			
			this.TableName = TABLE_NAME;
		}

		public AirplaneParaPriceListItemRow[] GetItems(string tariffCode)
		{
			// filter pouze TariffCode
			string filterString = String.Format("{0}='{1}'", colTariffCode.ColumnName, tariffCode);
			// Uses Select's default row state, so deleted items are left out; items of every
			// parent that share the code are returned together.
			AirplaneParaPriceListItemRow[] rows =
				(AirplaneParaPriceListItemRow[])this.Select(filterString);
			return rows;
		}

		/// <summary>
		/// The caller picks the row state, for example Deleted to reach items already removed from
		/// the parent, which the other lookups leave out.
		/// </summary>
		public AirplaneParaPriceListItemRow[] GetItems(int airplaneToParaPriceListId, DataViewRowState rowState)
		{
			string filterString = String.Format("{0}={1}", colAirplaneToParaPriceListID.ColumnName, airplaneToParaPriceListId);
			AirplaneParaPriceListItemRow[] rows =
				(AirplaneParaPriceListItemRow[])this.Select(filterString, string.Empty, rowState);
			return rows;
		}

		public DataView GetItemsView(int airplaneToParaPriceListId)
		{
			string filterString = String.Format("{0}={1}", colAirplaneToParaPriceListID.ColumnName, airplaneToParaPriceListId);
			// A DataView follows later edits to the table, so rows added to or removed from this
			// parent show up in it without rebuilding the view.
			DataView view = new DataView(this, filterString, string.Empty, DataViewRowState.CurrentRows);
			return view;
		}

		public bool ContainsHeight(AirplaneParaPriceListItemRow row)
		{
			// Column objects are formatted directly and give their names. The filter looks for
			// another current item (a different ID) in the same parent with the same height; for
			// example, two items of list 5 at height 1000 make this true for either of them.
			string filterString = String.Format("{0}<>{1} AND {2}={3} AND {4}={5}",
				this.colAirplaneToParaPriceListItemID, row.AirplaneToParaPriceListItemID,
				this.colHeight, row.Height,
				this.colAirplaneToParaPriceListID, row.AirplaneToParaPriceListID);
			DataRow[] rows = this.Select(filterString, string.Empty, DataViewRowState.CurrentRows);
			return rows.Length > 0;
		}
	}

	/// <summary>
	/// Typed accessors that read and write the owning table's columns.
	/// </summary>
	public class AirplaneParaPriceListItemRow : TypedDataRow<AirplaneParaPriceListItemsTable>
	{
		public AirplaneParaPriceListItemRow(DataRowBuilder bld)
			: base(bld)
		{
		}
		public int AirplaneToParaPriceListItemID
		{
			get { return this.GetValue<int>(TypedTable.colAirplaneToParaPriceListItemID); }
			set { this[TypedTable.colAirplaneToParaPriceListItemID] = value; }
		}
		public int AirplaneToParaPriceListID
		{
			get { return this.GetValue<int>(TypedTable.colAirplaneToParaPriceListID); }
			set { this[TypedTable.colAirplaneToParaPriceListID] = value; }
		}
		public string TariffCode
		{
			get { return this.GetValue<string>(TypedTable.colTariffCode); }
			set { this[TypedTable.colTariffCode] = value; }
		}
		public int AirplaneID
		{
			get { return this.GetValue<int>(TypedTable.colAirplaneID); }
			set { this[TypedTable.colAirplaneID] = value; }
		}
		public int Height
		{
			get { return this.GetValue<int>(TypedTable.colHeight); }
			set { this[TypedTable.colHeight] = value; }
		}
		public decimal Amount
		{
			get { return this.GetValue<decimal>(TypedTable.colAmount); }
			set { this[TypedTable.colAmount] = value; }
		}
	}
}
