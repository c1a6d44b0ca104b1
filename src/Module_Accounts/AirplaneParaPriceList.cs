/*
 * Defines the typed table and row for per-airplane tariffs, each keyed by a tariff code and
 * holding a PerParaDrop amount and a PilotPercent value. Lookups and validation build
 * DataTable.Select filter strings from the column names. ValidateRow reports a problem by
 * returning an error key string rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
	public class AirplaneParaPriceListTable : TypedEntityDataTable<AirplaneParaPriceListRow>
	{
		private const string TABLE_NAME = "tblAirplaneToParaPriceList";
		private const string ERR_DUPLICATE_TARIFFCODE = "err_duplicateTariffCode";
		private const string ERR_NO_TARIFFCODE = "err_noTariffCode";

		public readonly EntityDataColumnAutoIncrement colAirplaneToParaPriceListID =
			new EntityDataColumnAutoIncrement("AirplaneToParaPriceListID");
		public readonly EntityDataColumn colAirplaneID =
			new EntityDataColumn("AirplaneID", typeof(int));
		public readonly EntityDataColumn colTariffCode =
			new EntityDataColumn("TariffCode", typeof(string));
		public readonly EntityDataColumn colPerParaDrop =
			new EntityDataColumn("PerParaDrop", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPilotPercent =
			new EntityDataColumn("PilotPercent", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colNote =
			new EntityDataColumn("Note", typeof(string));
		/// <summary>
		/// Set up as computed from the expression "TariffCode", so this column repeats that
		/// column's value.
		/// </summary>
		public readonly EntityDataColumn colTariffName =
			new EntityDataColumn("TariffName", typeof(string)) { IsComputed = true, Expression = "TariffCode" };

		public AirplaneParaPriceListTable()
			: base()
		{
			// The order of this array sets the column order of the table.
			EntityDataColumn[] columns = new EntityDataColumn[]
			{ 
				colAirplaneToParaPriceListID, colAirplaneID,
				colTariffCode, colPerParaDrop, colPilotPercent,
				colTariffName, colNote
			};
			Columns.AddRange(columns);			
			this.TableName = TABLE_NAME;
		}

		public bool ContainsTariff(string tariffCode)
		{
			// Select with only a filter returns current rows, so rows marked as deleted are not
			// counted.
			string filterString = String.Format("{0}='{1}'", colTariffCode.ColumnName, tariffCode);
			DataRow[] rows = Select(filterString);
			return rows.Length > 0;
		}

		public AirplaneParaPriceListRow GetTariff(string tariffCode)
		{
			string filterString = String.Format("{0}='{1}'", colTariffCode.ColumnName, tariffCode);
			DataRow[] rows = Select(filterString);
			if (rows.Length > 0)
			{
				// When several rows share the code, the first row that Select returns is used.
				return (AirplaneParaPriceListRow)rows[0];
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Validace řádku tarifu
		/// </summary>
		public string ValidateRow(AirplaneParaPriceListRow rowTariff)
		{
			// A null or empty code, or the placeholder code of a copied price list, counts as "no
			// code" and skips the duplicate check.
			if (string.IsNullOrEmpty(rowTariff.TariffCode) || rowTariff.TariffCode == EntityAirplane.copiedParaPriceListTariffCode)
			{
				return ERR_NO_TARIFFCODE;
			}

			// Excluding the row's own ID lets an existing row keep its own code; for example, if
			// rows 1 and 2 are both coded "A", validating row 1 finds row 2 and returns the
			// duplicate key.
			int rowId = rowTariff.AirplaneToParaPriceListID;
			string ret = string.Empty;
			string filter = String.Format("({0}='{1}') AND ({2} <> {3})",
				colTariffCode.ColumnName, rowTariff.TariffCode,
				colAirplaneToParaPriceListID.ColumnName, rowId);
			DataRow[] rows = this.Select(filter);
			if (rows.Length > 0)
			{
				ret = ERR_DUPLICATE_TARIFFCODE;
			}

			// An empty string means the row is valid; any other result is one of the two error
			// keys above.
			return ret;
		}
	}

	/// <summary>
	/// Typed accessors; each property reads or writes the matching column of the owning table.
	/// </summary>
	public class AirplaneParaPriceListRow : TypedDataRow<AirplaneParaPriceListTable>
	{
		public AirplaneParaPriceListRow(DataRowBuilder bld)
			: base(bld)
		{
		}
		public int AirplaneToParaPriceListID
		{
			get { return this.GetValue<int>(TypedTable.colAirplaneToParaPriceListID); }
			set { this[TypedTable.colAirplaneToParaPriceListID] = value; }
		}
		public int AirplaneID
		{
			get { return this.GetValue<int>(TypedTable.colAirplaneID); }
			set { this[TypedTable.colAirplaneID] = value; }
		}
		public string TariffCode
		{
			get { return (string)this.GetValue<string>(TypedTable.colTariffCode); }
			set { this[TypedTable.colTariffCode] = value; }
		}
		public decimal PerParaDrop
		{
			get { return (decimal)this.GetValue<decimal>(TypedTable.colPerParaDrop); }
			set { this[TypedTable.colPerParaDrop] = value; }
		}
		public int PilotPercent
		{
			get { return (int)this.GetValue<int>(TypedTable.colPilotPercent); }
			set { this[TypedTable.colPilotPercent] = value; }
		}
	}
}
