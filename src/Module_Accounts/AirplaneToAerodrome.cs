/*
 * Defines the typed table and row for an airplane's charges at each aerodrome: a rate per minute
 * in CTR and fixed charges per full stop, low pass and touch-and-go, each defaulting to 0. The
 * table checks that an aerodrome code is not repeated and finds a row by its code. Both operations
 * ignore letter case and use LINQ over the table's rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;
using System.Linq;

namespace FO.Module_Accounts
{
	public class AirplaneToAerodromeTable : TypedEntityDataTable<AirplaneToAerodromeRow>
	{
		public const string TABLE_NAME = "tblAirplaneToAerodrome";

		public readonly EntityDataColumnAutoIncrement colAirplaneToAerodromeID =
			new EntityDataColumnAutoIncrement("AirplaneToAerodromeID");
		public readonly EntityDataColumn colAirplaneID =
			new EntityDataColumn("AirplaneID", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colAerodromeCode =
			new EntityDataColumn("AerodromeCode", typeof(string)) { DefaultValue = string.Empty };
		public readonly EntityDataColumn colPerMinuteInCTR =
			new EntityDataColumn("PerMinuteInCTR", typeof(decimal)) { DefaultValue = 0.0M };
		public readonly EntityDataColumn colPerFullStop =
			new EntityDataColumn("PerFullStop", typeof(decimal)) { DefaultValue = 0.0M };
		public readonly EntityDataColumn colPerLowPass =
			new EntityDataColumn("PerLowPass", typeof(decimal)) { DefaultValue = 0.0M };
		public readonly EntityDataColumn colPerTouchAndGo =
			new EntityDataColumn("PerTouchAndGo", typeof(decimal)) { DefaultValue = 0.0M };
		public readonly EntityDataColumn colNote =
			new EntityDataColumn("Note", typeof(string));

		public AirplaneToAerodromeTable() : base()
		{
			EntityDataColumn[] columns = new EntityDataColumn[]
			{ 
				colAirplaneToAerodromeID, colAirplaneID,
				colAerodromeCode, colPerMinuteInCTR, colPerFullStop, colPerLowPass,
				colPerTouchAndGo, colNote
			};
			Columns.AddRange(columns);
			this.TableName = TABLE_NAME;
		}

		public bool ValidateAerodromeCodeUnique(string code, int currRowId)
		{
			// Counts other rows that have the same code, ignoring case. The row being edited is
			// excluded by its ID, deleted rows are skipped before their code is read, and null
			// codes never match.
			var cnt = this.AsEnumerable().Cast<AirplaneToAerodromeRow>()
				.Where(r => r.AirplaneToAerodromeID != currRowId
					&& r.RowState != DataRowState.Deleted
					&& r.AerodromeCode != null
					&& r.AerodromeCode.ToUpper() == code.ToUpper())
				.Count();
			// The check runs against every row in the table, whatever its AirplaneID; true means
			// the code is free, so "abcd" against an existing "ABCD" on another row gives false.
			return cnt == 0;
		}

		public AirplaneToAerodromeRow FindAerodrome(string aerodrome)
		{
			// string.Compare with ignoreCase set to true matches codes case-insensitively; the
			// first match is returned, or null when there is none.
			return this.AsEnumerable().Cast<AirplaneToAerodromeRow>()
				.Where(r => string.Compare(r.AerodromeCode, aerodrome, true) == 0)
				.FirstOrDefault();
		}
	}

	/// <summary>
	/// Typed accessors; AerodromeCode defaults to an empty string and the rate columns default to
	/// 0.0.
	/// </summary>
	public class AirplaneToAerodromeRow : TypedDataRow<AirplaneToAerodromeTable>
	{
		public AirplaneToAerodromeRow(DataRowBuilder bld)
			: base(bld)
		{
		}

		public int AirplaneToAerodromeID
		{
			get { return this.GetValue<int>(TypedTable.colAirplaneToAerodromeID); }
			set { this[TypedTable.colAirplaneToAerodromeID] = value; }
		}
		public int AirplaneID
		{
			get { return this.GetValue<int>(TypedTable.colAirplaneID); }
			set { this[TypedTable.colAirplaneID] = value; }
		}
		public string AerodromeCode
		{
			get { return this.GetValue<string>(TypedTable.colAerodromeCode); }
			set { this[TypedTable.colAerodromeCode] = value; }
		}
		public decimal PerMinuteInCTR
		{
			get { return this.GetValue<decimal>(TypedTable.colPerMinuteInCTR); }
			set { this[TypedTable.colPerMinuteInCTR] = value; }
		}
		public decimal PerFullStop
		{
			get { return this.GetValue<decimal>(TypedTable.colPerFullStop); }
			set { this[TypedTable.colPerFullStop] = value; }
		}
		public decimal PerLowPass
		{
			get { return this.GetValue<decimal>(TypedTable.colPerLowPass); }
			set { this[TypedTable.colPerLowPass] = value; }
		}
		public decimal PerTouchAndGo
		{
			get { return this.GetValue<decimal>(TypedTable.colPerTouchAndGo); }
			set { this[TypedTable.colPerTouchAndGo] = value; }
		}
		public string Note
		{
			get { return this.GetValue<string>(TypedTable.colNote); }
			set { this[TypedTable.colNote] = value; }
		}
	}
}
