/*
 * Defines two typed ADO.NET tables with their rows. The first holds per-airplane acro coefficients
 * keyed by aggregate type and validity dates. The second holds per-airplane initial states:
 * counter values with matching correction columns, flags and an Order. Each table declares its
 * columns as readonly fields, adds them in the constructor in a fixed order and sets its table
 * name. Reads filter with DataViews or Select over current rows, or with LINQ scans of Rows that
 * skip deleted rows by hand. The initial-state lookups return the row with the lowest Order, or
 * null.
 */
using System.Data;
using System.Linq;

namespace FO.Module_Accounts
{
	#region Acro

	public class AirplaneAcroTable : FO.Data.TypedEntityDataTable<AirplaneAcroRow>
	{
		public readonly FO.Data.EntityDataColumn colAirplaneToAcroID = new FO.Data.EntityDataColumn(@"AirplaneToAcroID", typeof(System.Int32));
		/// <summary>
		/// Copy is set to false on this column, while the other acro columns leave it at its
		/// default. The initial-state table sets the same flag on its AirplaneID and Registration
		/// columns.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colAirplaneID = new FO.Data.EntityDataColumn(@"AirplaneID", typeof(int)) {
			Copy = false
		};
		public readonly FO.Data.EntityDataColumn colAggregateTypeID = new FO.Data.EntityDataColumn(@"AggregateTypeID", typeof(System.Int32));
		public readonly FO.Data.EntityDataColumn colStartDate = new FO.Data.EntityDataColumn(@"StartDate", typeof(System.DateTime));
		public readonly FO.Data.EntityDataColumn colEndDate = new FO.Data.EntityDataColumn(@"EndDate", typeof(System.DateTime));
		public readonly FO.Data.EntityDataColumn colCoefficient = new FO.Data.EntityDataColumn(@"Coefficient", typeof(System.Int32));
		public readonly FO.Data.EntityDataColumn colComputeFromAcroTime = new FO.Data.EntityDataColumn(@"ComputeFromAcroTime", typeof(bool));

		public AirplaneAcroTable()
		{
			// The array order becomes the column ordinal order, so any positional access such as
			// ItemArray depends on it.
			System.Data.DataColumn[] dcs = new System.Data.DataColumn[] {
				colAirplaneToAcroID,
				colAirplaneID,
				colAggregateTypeID,
				colStartDate,
				colEndDate,
				colCoefficient,
				colComputeFromAcroTime
			};
			Columns.AddRange(dcs);
			TableName = TABLE_NAME;
		}
		private const string TABLE_NAME = @"tblAirplaneToAcro";

		/// <summary>
		/// Builds a live view of one aggregate type; for an enum value of 3 the filter reads
		/// "AggregateTypeID=3". An empty sort keeps table order, and CurrentRows hides deleted rows
		/// while showing added and modified rows.
		/// </summary>
		public System.Data.DataView CreateView(AggregateTypes aggregate)
		{
			string filter = string.Format("{0}={1}", colAggregateTypeID.ColumnName, (int)aggregate);
			return new System.Data.DataView(this, filter, string.Empty, System.Data.DataViewRowState.CurrentRows);
		}
		/// <summary>
		/// Returns the first row of the given aggregate type whose validity window contains time,
		/// scanning in ascending StartDate order. Returns null when no row matches.
		/// </summary>
		public AirplaneAcroRow GetCoeficient(System.DateTime time, AggregateTypes aggregateTypeID)
		{
			AirplaneAcroRow result = null;
			string filter = string.Format("{0}={1}", colAggregateTypeID.ColumnName, (int)aggregateTypeID);
			// The array cast succeeds only if Select produces an AirplaneAcroRow[] array, not
			// merely a DataRow[] that holds such rows; otherwise it throws InvalidCastException.
			AirplaneAcroRow[] rows = (AirplaneAcroRow[])Select(filter, colStartDate.ColumnName, System.Data.DataViewRowState.CurrentRows);
			foreach (AirplaneAcroRow r in rows)
			{
				// DateTime.MinValue means an open bound on either side. The start bound is
				// inclusive and the end bound is exclusive. With row A ending at T and row B
				// starting at T, a time of exactly T fails A because T > T is false, and so it
				// picks B.
				bool isStartDateInside = r.StartDate == System.DateTime.MinValue || r.StartDate <= time;
				bool isEndDateInside = r.EndDate == System.DateTime.MinValue || r.EndDate > time;

				if (isStartDateInside && isEndDateInside)
				{
					result = r;
					// Because the rows are sorted by StartDate, an open-start row sorts first. It
					// wins over any later row whose window also contains time.
					break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Same pattern as the tariff row, with one-line properties that read through GetValue&lt;T&gt;
	/// and write through the indexer.
	/// </summary>
	public class AirplaneAcroRow : FO.Data.TypedDataRow<AirplaneAcroTable>
	{
		public AirplaneAcroRow(System.Data.DataRowBuilder bld) : base(bld) { }

		public int AirplaneToAcroID { get { return GetValue<int>(TypedTable.colAirplaneToAcroID); } set { this[TypedTable.colAirplaneToAcroID] = value; } }
		public int AirplaneID { get { return GetValue<int>(TypedTable.colAirplaneID); } set { this[TypedTable.colAirplaneID] = value; } }
		public int AggregateTypeID { get { return GetValue<int>(TypedTable.colAggregateTypeID); } set { this[TypedTable.colAggregateTypeID] = value; } }
		public System.DateTime StartDate { get { return GetValue<System.DateTime>(TypedTable.colStartDate); } set { this[TypedTable.colStartDate] = value; } }
		public System.DateTime EndDate { get { return GetValue<System.DateTime>(TypedTable.colEndDate); } set { this[TypedTable.colEndDate] = value; } }
		public int Coefficient { get { return GetValue<int>(TypedTable.colCoefficient); } set { this[TypedTable.colCoefficient] = value; } }
		public bool ComputeFromAcroTime { get { return GetValue<bool>(TypedTable.colComputeFromAcroTime); } set { this[TypedTable.colComputeFromAcroTime] = value; } }
	}

	#endregion


	#region Initial State
	
	/// <summary>
	/// Initial-state table; it reports its changed columns through a helper object instead of
	/// tracking them itself.
	/// </summary>
	public class AirplaneInitialStateTable : FO.Data.TypedEntityDataTable<AirplaneInitialStateRow>, FO.Data.IChangedColumns
	{
		private const string TABLE_NAME = @"tblAirplaneInitialState";

		/// <summary>
		/// Auto-increment key column. Copy is true here, while AirplaneID and Registration set it
		/// to false.
		/// </summary>
		public readonly FO.Data.EntityDataColumnAutoIncrement colAirplaneInitialStateID = new FO.Data.EntityDataColumnAutoIncrement(@"AirplaneInitialStateID") {
			Copy = true
		};
		public readonly FO.Data.EntityDataColumn colAirplaneID = new FO.Data.EntityDataColumn(@"AirplaneID", typeof(int)) {
			Copy = false
		};
		public readonly FO.Data.EntityDataColumn colRegistration = new FO.Data.EntityDataColumn(@"Registration", typeof(string)) {
			Copy = false
		};
		public readonly FO.Data.EntityDataColumn colOrder = new FO.Data.EntityDataColumn(@"Order", typeof(int)) {
			DefaultValue = 0
		};
		public readonly FO.Data.EntityDataColumn colInitialStateName = new FO.Data.EntityDataColumn(@"InitialStateName", typeof(string));
		public readonly FO.Data.EntityDataColumn colIsRelated = new FO.Data.EntityDataColumn(@"IsRelated", typeof(bool)) {
			DefaultValue = false
		};
		public readonly FO.Data.EntityDataColumn colRelatedTo = new FO.Data.EntityDataColumn(@"RelatedTo", typeof(int));
		public readonly FO.Data.EntityDataColumn colAirplaneInitialStateTypeID = new FO.Data.EntityDataColumn(@"AirplaneInitialStateTypeID", typeof(int));
		/// <summary>
		/// New rows start with the Hours kind unless a kind is set, so the kind filters below see
		/// them as Hours rows.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colAirplaneInitialStateKindID = new FO.Data.EntityDataColumn(@"AirplaneInitialStateKindID", typeof(int)) {
			DefaultValue = AirplaneInitialStateKind.Hours
		};
		public readonly FO.Data.EntityDataColumn colIsComputedFromAcro = new FO.Data.EntityDataColumn(@"IsComputedFromAcro", typeof(bool)) {
			DefaultValue = false
		};
		public readonly FO.Data.EntityDataColumn colIsInLogbook = new FO.Data.EntityDataColumn(@"IsInLogbook", typeof(bool)) {
			DefaultValue = false
		};
		public readonly FO.Data.EntityDataColumn colStartDate = new FO.Data.EntityDataColumn(@"StartDate", typeof(System.DateTime));
		/// <summary>
		/// Each counter comes with a matching Correction column, and every one of them defaults to
		/// 0. Takeoffs, hours and cycles are int.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colTakeoffCount = new FO.Data.EntityDataColumn(@"TakeoffCount", typeof(int)) {
			DefaultValue = 0
		};
		public readonly FO.Data.EntityDataColumn colTakeoffCountCorrection = new FO.Data.EntityDataColumn(@"TakeoffCountCorrection", typeof(int)) {
			DefaultValue = 0
		};
		public readonly FO.Data.EntityDataColumn colHoursCount = new FO.Data.EntityDataColumn(@"HoursCount", typeof(int)) {
			DefaultValue = 0
		};
		public readonly FO.Data.EntityDataColumn colHoursCountCorrection = new FO.Data.EntityDataColumn(@"HoursCountCorrection", typeof(int)) {
			DefaultValue = 0
		};
		public readonly FO.Data.EntityDataColumn colCyclesCount = new FO.Data.EntityDataColumn(@"CyclesCount", typeof(int)) {
			DefaultValue = 0
		};
		public readonly FO.Data.EntityDataColumn colCyclesCountCorrection = new FO.Data.EntityDataColumn(@"CyclesCountCorrection", typeof(int)) {
			DefaultValue = 0
		};
		/// <summary>
		/// Tach, Hobbs, Rin and Ptc counters and their corrections are decimal, with a default of
		/// 0.0m.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colTachCount = new FO.Data.EntityDataColumn(@"TachCount", typeof(decimal)) {
			DefaultValue = 0.0m
		};
		public readonly FO.Data.EntityDataColumn colTachCountCorrection = new FO.Data.EntityDataColumn(@"TachCountCorrection", typeof(decimal)) {
			DefaultValue = 0.0m
		};
		public readonly FO.Data.EntityDataColumn colHobbsCount = new FO.Data.EntityDataColumn(@"HobbsCount", typeof(decimal)) {
			DefaultValue = 0.0m
		};
		public readonly FO.Data.EntityDataColumn colHobbsCountCorrection = new FO.Data.EntityDataColumn(@"HobbsCountCorrection", typeof(decimal)) {
			DefaultValue = 0.0m
		};

		public readonly FO.Data.EntityDataColumn colRinCount = new FO.Data.EntityDataColumn(@"RinCount", typeof(decimal)) {
			DefaultValue = 0.0m
		};
		public readonly FO.Data.EntityDataColumn colRinCountCorrection = new FO.Data.EntityDataColumn(@"RinCountCorrection", typeof(decimal)) {
			DefaultValue = 0.0m
		};
		public readonly FO.Data.EntityDataColumn colPtcCount = new FO.Data.EntityDataColumn(@"PtcCount", typeof(decimal)) {
			DefaultValue = 0.0m
		};
		public readonly FO.Data.EntityDataColumn colPtcCountCorrection = new FO.Data.EntityDataColumn(@"PtcCountCorrection", typeof(decimal)) {
			DefaultValue = 0.0m
		};
		public readonly FO.Data.EntityDataColumn colIsInEnginebook = new FO.Data.EntityDataColumn(@"IsInEnginebook", typeof(bool)) {
			DefaultValue = false
		};
		public readonly FO.Data.EntityDataColumn colIsInPropellerbook = new FO.Data.EntityDataColumn(@"IsInPropellerbook", typeof(bool)) {
			DefaultValue = false
		};


		public AirplaneInitialStateTable()
		{
			System.Data.DataColumn[] dcs = new System.Data.DataColumn[] {
				colAirplaneInitialStateID,
				colAirplaneID,
				colRegistration,
				colOrder,
				colInitialStateName,
				colIsRelated,
				colRelatedTo,
				colAirplaneInitialStateTypeID,
				colAirplaneInitialStateKindID,
				colIsComputedFromAcro,
				colIsInLogbook,
				colStartDate,
				colTakeoffCount,
				colTakeoffCountCorrection,
				colHoursCount,
				colHoursCountCorrection,
				colCyclesCount,
				colCyclesCountCorrection,
				colTachCount,
				colTachCountCorrection,
				colHobbsCount,
				colHobbsCountCorrection,
				colRinCount,
				colRinCountCorrection,
				colPtcCount,
				colPtcCountCorrection,
				colIsInEnginebook,
				colIsInPropellerbook
			};
			Columns.AddRange(dcs);
			TableName = TABLE_NAME;

			// The helper is built last, after all columns are added and the name is set, and it
			// receives this table.
			_changedColsHelper = new FO.Data.ChangedColumnsHelper(this);
		}

		#region IChangedColumns
		private FO.Data.ChangedColumnsHelper _changedColsHelper;

		public System.Collections.Generic.IEnumerable<System.Data.DataColumn> ChangedColumns { get { return _changedColsHelper.ChangedColumns; } }
		#endregion

		/// <summary>
		/// Sorts by Order descending and takes the first row. For Orders 0, 2 and 5 it returns 5.
		/// An empty table gives 0, which is the same result as a table whose highest Order is 0.
		/// Select without a row-state argument skips deleted rows.
		/// </summary>
		public int GetMaxOrder()
		{
			int result = 0;
			string sort = string.Format("{0} DESC", colOrder.ColumnName);
			System.Data.DataRow[] rows = Select(string.Empty, sort);
			if (rows.Length > 0)
				result = (int)rows[0][colOrder];
			return result;
		}

		/// <summary>
		/// Same filter shape as the acro view, keyed on the initial-state kind's integer value.
		/// </summary>
		public System.Data.DataView CreateView(AirplaneInitialStateKind initStateKind)
		{
			string filter = string.Format("{0}={1}", colAirplaneInitialStateKindID.ColumnName, (int)initStateKind);
			return new System.Data.DataView(this, filter, string.Empty, System.Data.DataViewRowState.CurrentRows);
		}

		/// <summary>
		/// Writes the same registration into every row. Deleted rows are skipped because writing to
		/// a deleted DataRow throws DeletedRowInaccessibleException.
		/// </summary>
		public void NormalizeRegistration(string registration)
		{
			foreach (System.Data.DataRow r in Rows)
			{
				if (r.RowState != System.Data.DataRowState.Deleted)
					r[colRegistration] = registration;
			}
		}

		/// <summary>
		/// Hands each row to its own ConsolidateNullValues. Deleted rows are skipped, since a
		/// deleted row's values cannot be read or written.
		/// </summary>
		public void ConsolidateNullValues()
		{
			foreach (AirplaneInitialStateRow r in Rows)
			{
				if (r.RowState != System.Data.DataRowState.Deleted)
					r.ConsolidateNullValues();
			}
		}

		/// <summary>
		/// Same pass as above, but it calls each row's NullValuesToDefault.
		/// </summary>
		public void NullValuesToDefault()
		{
			foreach (AirplaneInitialStateRow r in Rows)
			{
				if (r.RowState != System.Data.DataRowState.Deleted)
					r.NullValuesToDefault();
			}
		}

		/// <summary>
		/// Returns null when no row has this ID. Unlike Select, this scans Rows directly, so a
		/// deleted row is skipped here explicitly.
		/// </summary>
		public AirplaneInitialStateRow GetInitialState(int initStateID)
		{
			var rows = from r in System.Data.DataTableExtensions.AsEnumerable(this).Cast<AirplaneInitialStateRow>()
					   where r.RowState != System.Data.DataRowState.Deleted && r.AirplaneInitialStateID == initStateID
					   select r;
			return rows.FirstOrDefault();
		}

		/// <summary>
		/// First takeoff-kind row that is marked IsInLogbook, taken by lowest Order. LINQ orderby
		/// is stable, so rows with equal Order keep their table order. Returns null when none
		/// qualifies.
		/// </summary>
		public AirplaneInitialStateRow GetInitialStateForLogBook_TO()
		{
			var rows = from r in System.Data.DataTableExtensions.AsEnumerable(this).Cast<AirplaneInitialStateRow>()
					   where r.RowState != System.Data.DataRowState.Deleted && r.IsInLogbook && r.AirplaneInitialStateKindID == (int)AirplaneInitialStateKind.Takeoffs
					   orderby r.Order
					   select r;
			return rows.FirstOrDefault();
		}

		public AirplaneInitialStateRow GetInitialStateForLogBook_Hours()
		{
			var rows = from r in System.Data.DataTableExtensions.AsEnumerable(this).Cast<AirplaneInitialStateRow>()
					   where r.RowState != System.Data.DataRowState.Deleted && r.IsInLogbook && r.AirplaneInitialStateKindID == (int)AirplaneInitialStateKind.Hours
					   orderby r.Order
					   select r;
			return rows.FirstOrDefault();
		}

		/// <summary>
		/// Same as the logbook Hours lookup, with the extra condition that the type is Multi.
		/// </summary>
		public AirplaneInitialStateRow GetInitialStateForAcro_Hours()
		{
			var rows = from r in System.Data.DataTableExtensions.AsEnumerable(this).Cast<AirplaneInitialStateRow>()
					   where r.RowState != System.Data.DataRowState.Deleted && r.IsInLogbook && r.AirplaneInitialStateKindID == (int)AirplaneInitialStateKind.Hours && r.AirplaneInitialStateTypeID == (int)AirplaneInitialStateType.Multi
					   orderby r.Order
					   select r;
			return rows.FirstOrDefault();
		}

		/// <summary>
		/// The four airframe getters wrap FindInitialState with a fixed kind and type. Unlike the
		/// logbook lookups, they ignore IsInLogbook.
		/// </summary>
		public AirplaneInitialStateRow GetInitialStateForAirframe_TotalHours()
		{
			return FindInitialState(AirplaneInitialStateKind.Hours, (int)AirplaneInitialStateType.Total);
		}
		public AirplaneInitialStateRow GetInitialStateForAirframe_OverhaulHours()
		{
			return FindInitialState(AirplaneInitialStateKind.Hours, (int)AirplaneInitialStateType.Overhaul);
		}
		public AirplaneInitialStateRow GetInitialStateForAirframe_TotalTO()
		{
			return FindInitialState(AirplaneInitialStateKind.Takeoffs, (int)AirplaneInitialStateType.Total);
		}
		public AirplaneInitialStateRow GetInitialStateForAirframe_OverhaulTO()
		{
			return FindInitialState(AirplaneInitialStateKind.Takeoffs, (int)AirplaneInitialStateType.Overhaul);
		}

		/// <summary>
		/// Kind is passed as the enum and type as a raw int, so any type ID can be searched.
		/// Cast&lt;AirplaneInitialStateRow&gt;() throws if the table holds a row of any other type.
		/// </summary>
		public AirplaneInitialStateRow FindInitialState(AirplaneInitialStateKind initStateKindID, int initStateTypeID)
		{
			var rows = from r in System.Data.DataTableExtensions.AsEnumerable(this).Cast<AirplaneInitialStateRow>()
					   where r.RowState != System.Data.DataRowState.Deleted && r.AirplaneInitialStateKindID == (int)initStateKindID && r.AirplaneInitialStateTypeID == initStateTypeID
					   orderby r.Order
					   select r;
			return rows.FirstOrDefault();
		}
	}
	#endregion
}
