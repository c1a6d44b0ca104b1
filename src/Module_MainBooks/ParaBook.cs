/*
 * Holds one parachute-flight book record: a header table with the flight's document number, date,
 * airplane, times, takeoffs and engine hours, and a child table of jumps, each with its own
 * tariffs, prices and settlements. When a jump is added, deleted or rolled back, or its drop
 * height changes, the jump table splits the flight's ATE and engine hours among the live jumps in
 * proportion to drop height. It then reprices each jump through JumpPrice and merges that jump's
 * settlements into the owning EntityParaBookRecord's settlement table. Both tables reach the
 * owning record through DataSet. Pricing and merging do nothing when there is no such record,
 * while creating a settlement proxy throws.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FO;
using FO.Data;
using FO.Gen;
using FO.Module_Accounts;
using System.Windows.Forms;


namespace FO.Module_MainBooks
{
	/// <summary>Table ParaBook</summary>
	public class ParaBookEntityTable: FO.Data.TypedEntityDataTable<ParaBookTableRow>
	{
		/// <summary>
		/// Header table of the flight record. NewRecord leaves it holding exactly one row, and the
		/// jump table reads that row's ATE, EngineHours and TakeoffCount when it computes shares
		/// and prices.
		/// </summary>
		const string TABLE_NAME = "tblParaBook";
		#region Columns
		public readonly FO.Data.EntityDataColumnAutoIncrement colRecordID
			= new FO.Data.EntityDataColumnAutoIncrement("RecordID");
		public readonly FO.Data.EntityDataColumn colDocNumber
			= new FO.Data.EntityDataColumn("DocNumber", typeof(System.String)){Copy = false};
		public readonly FO.Data.EntityDataColumn colFlightDate
			= new FO.Data.EntityDataColumn("FlightDate", typeof(System.DateTime)){Copy = false};
		public readonly FO.Data.EntityDataColumn colAirplaneID
			= new FO.Data.EntityDataColumn("AirplaneID", typeof(System.Int32));
		public readonly FO.Data.EntityDataColumn colAirplanePayAccountID
			= new FO.Data.EntityDataColumn("AirplanePayAccountID", typeof(System.Int32));
		public readonly FO.Data.EntityDataColumn colATD
			= new FO.Data.EntityDataColumn("ATD", typeof(System.DateTime));
		public readonly FO.Data.EntityDataColumn colATA
			= new FO.Data.EntityDataColumn("ATA", typeof(System.DateTime));
		/// <summary>
		/// ATE is the whole-number total that RecalacTimeShares divides among the jumps. Validate
		/// treats 0 as missing.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colATE
			= new FO.Data.EntityDataColumn("ATE", typeof(System.Int32));
		/// <summary>
		/// RecalcPrice passes TakeoffCount to JumpPrice as StartCount. A new row starts at one
		/// takeoff.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colTakeoffCount
			= new FO.Data.EntityDataColumn("TakeoffCount", typeof(System.Int32)){DefaultValue = 1};
		/// <summary>
		/// RecalacTimeShares multiplies EngineHours by each jump's Coef, so the default of 0 gives
		/// every jump a zero engine-hour share.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colEngineHours
			= new FO.Data.EntityDataColumn("EngineHours", typeof(decimal)){DefaultValue = 0};
		public readonly FO.Data.EntityDataColumn colNote
			= new FO.Data.EntityDataColumn("Note", typeof(System.String));
		public readonly FO.Data.EntityDataColumn colFlightDocument
			= new FO.Data.EntityDataColumn("FlightDocument", typeof(System.String)){Copy = false};
		#endregion

		public ParaBookEntityTable()
		{
			var columns = new EntityDataColumn[]{ colRecordID, colDocNumber, colFlightDate, colAirplaneID, colAirplanePayAccountID, colATD, colATA, colATE, colTakeoffCount, colEngineHours, colNote, colFlightDocument
			};
			TableName = TABLE_NAME;
			Columns.AddRange(columns);
			EntityDataTableStdColumns.AddAuditColumns(this);
			// Period validation is given FlightDate, so the period checks go by the flight date.
			SetPeriodValidation(colFlightDate);
			SetLocking();
		}

		/// <summary>
		/// Clear drops any loaded row before the new one is added, so the column Value setters that
		/// follow act on a table that holds only the new row. The number comes from the ParaBook
		/// number line for the current economical period's year, not from the flight date's year.
		/// </summary>
		public void NewRecord()
		{
			this.Clear();
			var rec = NewRow();
			this.Rows.Add(rec);
			colFlightDate.Value = FO.Gen.ImplicitFlightDate.Date;
			colDocNumber.Value = FO.Gen.DocNumberLineManagers.ParaBookNumLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
		}

		/// <summary>
		/// Each check only sets an error key and nothing here clears an earlier one. A value of 0
		/// counts as "not selected" for the airplane and the pay account, and as "not set" for ATE.
		/// </summary>
		public override void Validate()
		{
			if(string.IsNullOrEmpty(colDocNumber.GetValue<string>())) {
				colDocNumber.Error = "err_setDocNumber";
			}
			if(colAirplaneID.GetValue<int>() == 0){
				colAirplaneID.Error = "err_selectAirplane";
			}
			if(colAirplanePayAccountID.GetValue<int>() == 0){
				colAirplanePayAccountID.Error = "err_selectAirplanePayAccount";
			}		
			if(colATE.GetValue<int>() == 0){
				colATE.Error = "err_setATE";
			}
		}

		public void ConsolidateFlightDateTimes()
		{
			// Hands ATD and ATA to FlightTimeConsolidator together as one pair.
			FlightTimeConsolidator.ConsolidateTimes(colATD, colATA);
		}

		protected override void OnColumnChanged(DataColumnChangeEventArgs e)
		{
			// RecalcPrice reads the price-list items from the owning record's AirplaneDS. Dropping
			// it here, when the airplane changes, stops jumps being priced from the previous
			// airplane's list.
			if(e.Column == colAirplaneID) {
				var entity = DataSet as EntityParaBookRecord;
				if(entity != null) {
					entity.AirplaneDS = null;
				} 
			}
			base.OnColumnChanged(e);
		}
	}

	/// <summary>Row ParaBook</summary>
	public class ParaBookTableRow: FO.Data.TypedDataRow<ParaBookEntityTable>
	{
		public ParaBookTableRow(System.Data.DataRowBuilder bld): base(bld) { }

		public int RecordID {
			get { return GetValue<Int32>(TypedTable.colRecordID); }
			set { this[TypedTable.colRecordID] = value; }
		}

		public String DocNumber {
			get { return GetValue<String>(TypedTable.colDocNumber); }
			set { this[TypedTable.colDocNumber] = value; }
		}

		public DateTime FlightDate {
			get { return GetValue<DateTime>(TypedTable.colFlightDate); }
			set { this[TypedTable.colFlightDate] = value; }
		}

		public int AirplaneID {
			get { return GetValue<Int32>(TypedTable.colAirplaneID); }
			set { this[TypedTable.colAirplaneID] = value; }
		}

		public DateTime ATD {
			get { return GetValue<DateTime>(TypedTable.colATD); }
			set { this[TypedTable.colATD] = value; }
		}

		public DateTime ATA {
			get { return GetValue<DateTime>(TypedTable.colATA); }
			set { this[TypedTable.colATA] = value; }
		}

		public int ATE {
			get { return GetValue<Int32>(TypedTable.colATE); }
			set { this[TypedTable.colATE] = value; }
		}

		public int TakeoffCount {
			get { return GetValue<Int32>(TypedTable.colTakeoffCount); }
			set { this[TypedTable.colTakeoffCount] = value; }
		}

		public int EngineHours {
			get { return GetValue<Int32>(TypedTable.colEngineHours); }
			set { this[TypedTable.colEngineHours] = value; }
		}

		public String Note {
			get { return GetValue<String>(TypedTable.colNote); }
			set { this[TypedTable.colNote] = value; }
		}

		public String FlightDocument {
			get { return GetValue<String>(TypedTable.colFlightDocument); }
			set { this[TypedTable.colFlightDocument] = value; }
		}
	}

	/// <summary>Table ParaBookJump</summary>
	public class ParaBookJumpTable: FO.Data.TypedEntityDataTable<ParaBookJumpTableRow>
	{
		const string TABLE_NAME = "tblParaBookJump";
		/// <summary>
		/// Coefficients and engine-hour shares keep 8 decimals and time shares keep 4. All three
		/// are rounded away from zero.
		/// </summary>
		const int COEF_DECIMALS = 8;
		const int TIMESHARE_DECIMALS = 4;
		const int TIMESHARE_ENG_DECIMALS = 8;

		/// <summary>
		/// Cache for Sum. Every row change, row deletion and drop-height change sets it back to
		/// null, so the next read of Sum counts again.
		/// </summary>
		ParaBookJumpTableSum _sum;
		#region Columns
		public readonly FO.Data.EntityDataColumnAutoIncrement colParaBookJumpID
			= new FO.Data.EntityDataColumnAutoIncrement("ParaBookJumpID");
		public readonly FO.Data.EntityDataColumn colParaBookRecordID
			= new FO.Data.EntityDataColumn("ParaBookRecordID", typeof(System.Int32)){Copy = false};
		public readonly FO.Data.EntityDataColumn colParachutistAccountID
			= new FO.Data.EntityDataColumn("ParachutistAccountID", typeof(System.Int32)){Copy = true};
		public readonly FO.Data.EntityDataColumn colTaskName
			= new FO.Data.EntityDataColumn("TaskName", typeof(System.String));
		public readonly FO.Data.EntityDataColumn colDropHeight
			= new FO.Data.EntityDataColumn("DropHeight", typeof(System.Int32));
		/// <summary>
		/// Coef, TimeShare and TimeShareEngineHours are written by RecalacTimeShares from the drop
		/// heights and the header row, not typed in.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colCoef
			= new FO.Data.EntityDataColumn("Coef", typeof(decimal));
		public readonly FO.Data.EntityDataColumn colTimeShare
			= new FO.Data.EntityDataColumn("TimeShare", typeof(decimal)){DefaultValue = 0, Copy = false};
		public readonly FO.Data.EntityDataColumn colTimeShareEngineHours
			= new FO.Data.EntityDataColumn("TimeShareEngineHours", typeof(decimal)){DefaultValue = 0, Copy = false};
	
		public readonly FO.Data.EntityDataColumn colPerDropAccountID
			= new FO.Data.EntityDataColumn("PerDropAccountID", typeof(System.Int32));
		public readonly FO.Data.EntityDataColumn colParaPriceListTariffCode
			= new FO.Data.EntityDataColumn("ParaPriceListTariffCode", typeof(System.String));
		/// <summary>
		/// When UseParaPriceList is set, RecalcPrice hands JumpPrice the airplane's price-list
		/// items that are picked by ParaPriceListTariffCode.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colUseParaPriceList
			= new FO.Data.EntityDataColumn("UseParaPriceList", typeof(bool)){DefaultValue = false};

		public readonly FO.Data.EntityDataColumn colTariffCode
			= new FO.Data.EntityDataColumn("TariffCode", typeof(System.String));
		public readonly FO.Data.EntityDataColumn colTariffPerHour
			= new FO.Data.EntityDataColumn("TariffPerHour", typeof(decimal));
		public readonly FO.Data.EntityDataColumn colTariffPerStart
			= new FO.Data.EntityDataColumn("TariffPerStart", typeof(decimal));
		public readonly FO.Data.EntityDataColumn colTariffPerEngineHour
			= new FO.Data.EntityDataColumn("TariffPerEngineHour", typeof(decimal));
		/// <summary>
		/// A non-zero TariffPerParaDrop makes a PerDropAccountID required (see the row's Validate).
		/// GetAccountingEntries books it twice: to SettParaAccountID and to PerDropAccountID.
		/// </summary>
		public readonly FO.Data.EntityDataColumn colTariffPerParaDrop
			= new FO.Data.EntityDataColumn("TariffPerParaDrop", typeof(decimal));
		public readonly FO.Data.EntityDataColumn colVATRate
			= new FO.Data.EntityDataColumn("VATRate", typeof(double));
		public readonly FO.Data.EntityDataColumn colFlightPrice
			= new FO.Data.EntityDataColumn("FlightPrice", typeof(decimal));
		public readonly FO.Data.EntityDataColumn colPrice
			= new FO.Data.EntityDataColumn("Price", typeof(decimal));
		public readonly FO.Data.EntityDataColumn colIsInvoice
			= new FO.Data.EntityDataColumn("IsInvoice", typeof(bool)){DefaultValue = true};
		public readonly FO.Data.EntityDataColumn colInternalTaxDocument
			= new FO.Data.EntityDataColumn("InternalTaxDocument", typeof(bool)){DefaultValue = true};
		public readonly FO.Data.EntityDataColumn colInvoiceNumber
			= new FO.Data.EntityDataColumn("InvoiceNumber", typeof(System.String)){Copy = false};
		public readonly FO.Data.EntityDataColumn colIsInvoiceSubject
			= new FO.Data.EntityDataColumn("IsInvoiceSubject", typeof(bool)){DefaultValue = false, Copy = false};
		public readonly FO.Data.EntityDataColumn colNote
			= new FO.Data.EntityDataColumn("Note", typeof(System.String));

		public readonly FO.Data.EntityDataColumn colSettParaAccountID
			= new FO.Data.EntityDataColumn("SettParaAccountID", typeof(System.Int32)){Copy = true};
		public readonly FO.Data.EntityDataColumn colSettPilotAccountID
			= new FO.Data.EntityDataColumn("SettPilotAccountID", typeof(System.Int32));
	
		public readonly FO.Data.EntityDataColumn colFreeFallSeconds
			= new FO.Data.EntityDataColumn("FreeFallSeconds", typeof(int)){DefaultValue = 0};
		public readonly FO.Data.EntityDataColumn colParaTaskID
			= new FO.Data.EntityDataColumn("ParaTaskID", typeof(int));
		public readonly FO.Data.EntityDataColumn colParachuteTypeID
			= new FO.Data.EntityDataColumn("ParachuteTypeID", typeof(int));
		public readonly FO.Data.EntityDataColumn colLandingPlace
			= new FO.Data.EntityDataColumn("LandingPlace", typeof(System.String));
		#endregion

		public ParaBookJumpTable()
		{
			var columns = new EntityDataColumn[]{ colParaBookJumpID, colParaBookRecordID, colParachutistAccountID, colTaskName, colDropHeight, colCoef, colTimeShare, colTimeShareEngineHours
				, colPerDropAccountID, colParaPriceListTariffCode, colUseParaPriceList 
				, colTariffCode, colTariffPerHour, colTariffPerStart, colTariffPerEngineHour, colTariffPerParaDrop, colVATRate
				, colFlightPrice, colPrice, colIsInvoice, colInternalTaxDocument, colInvoiceNumber, colIsInvoiceSubject, colNote
				, colSettParaAccountID, colSettPilotAccountID, colFreeFallSeconds
				, colParaTaskID, colParachuteTypeID, colLandingPlace
			};
			// Unlike the header table, this table gets no audit columns, no period validation and
			// no locking.
			Columns.AddRange(columns);
			TableName = TABLE_NAME;
		}

		/// <summary>
		/// Besides the period, each live jump's own check (the per-drop account of a per-drop
		/// tariff) marks its row.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			// The row's Validate returns an empty string when the row passes. Passing that to
			// SetColumnError clears an earlier per-drop account error once the user fixes it.
			foreach(ParaBookJumpTableRow row in UndeletedRows())
				row.SetColumnError(colPerDropAccountID, row.Validate());
		}

		/// <summary>
		/// Built lazily from the live rows. It stays valid only until the next change resets _sum.
		/// </summary>
		public ParaBookJumpTableSum Sum {
			get {
				if(_sum == null){
					_sum = ComputeSum();
				}
				return _sum;
			}
		}

		/// <summary>
		/// Example: for a row with ParaBookJumpID 15 the filter is "ParaBookJumpID=15", giving a
		/// view of that single current row.
		/// </summary>
		public DataView GetRowView(ParaBookJumpTableRow row)
		{
			var filter = String.Format("{0}={1}", colParaBookJumpID.ColumnName, row.ParaBookJumpID);
			var ret = new DataView(this, filter, String.Empty, DataViewRowState.CurrentRows);
			return ret;
		}

		/// <summary>
		/// Example: drop heights of 1000 and 3000 give a total of 4000, so the coefficients are
		/// 0.25 and 0.75. With ATE 20 the time shares are 5 and 15. With 0.5 engine hours the
		/// engine-hour shares are 0.125 and 0.375.
		/// </summary>
		public void RecalacTimeShares()
		{
			// The inherited SuspendedRecalc flag skips the whole pass, for example while many rows
			// are being changed at once.
			if(SuspendedRecalc) {
				return;
			}
			// Without a parent relation to a ParaBookEntityTable there is no ATE or engine-hour
			// total to split, so nothing is recomputed.
			if(ParentRelations.Count == 0) {
				return;
			}
			var ptable = ParentRelations[0].ParentTable as ParaBookEntityTable;
			if(ptable == null) {
				return;
			}

			// Writing Coef, TimeShare and the prices raises row-change events with the Change
			// action. Those only reset _sum and don't trigger another pass, so Sum is recounted on
			// each iteration, but the height total stays the same.
			foreach(ParaBookJumpTableRow row in Rows) {
				if(row.RowState != DataRowState.Deleted) {
					row.Coef = ComputeCoef(Sum.DropHeight, row.DropHeight);
					row.TimeShare = ComputeTimeShare(ptable.colATE.GetValue<int>(), row.Coef);
					row.TimeShareEngineHour = ComputeThimeShareEngineHours(ptable.colEngineHours.GetValue<decimal>(), row.Coef);
					// Pricing must run after TimeShare and TimeShareEngineHour are set, because
					// JumpPrice reads both, and before the merge, which copies the updated
					// settlements.
					row.RecalcPrice();
					MergeJumpSettlements(row);
				}
			}
		}

		/// <summary>
		/// Deleted rows are left alone. Every other row gets the same per-drop account.
		/// </summary>
		public void SetParaDropAccountId(int accountId)
		{
			UndeletedRows().Select(r => r as ParaBookJumpTableRow).ToList()
				.ForEach(r => {
					r.PerDropAccountID = accountId;
				});
		}

		/// <summary>
		/// Copies the row's settlement proxy into the owning record's settlement table. Outside an
		/// EntityParaBookRecord this does nothing.
		/// </summary>
		void MergeJumpSettlements(ParaBookJumpTableRow row)
		{
			var entity = DataSet as EntityParaBookRecord;
			if(entity == null) {
				return;
			}
			row.SettlementProxy.MergeTo(entity.TableSettlement);
		}

		public static decimal ComputeCoef(int sumHeight, int height)
		{
			// A zero height yields 0 without dividing, which also covers the case where every
			// height, and so the total, is 0. Example: height 1 of total 3 gives 0.33333333. Three
			// such rows add up to 0.99999999, not 1.
			if(height == 0) {
				return 0m;
			}
			decimal ret = (decimal)height / (decimal)sumHeight;
			return Decimal.Round(ret, COEF_DECIMALS, MidpointRounding.AwayFromZero);
		}

		public static decimal ComputeTimeShare(int totalTime, decimal coef)
		{
			// Example: 20 × 0.33333333 = 6.6666666, which rounds to 6.6667.
			decimal ret = (decimal)totalTime * coef;
			return Decimal.Round(ret, TIMESHARE_DECIMALS, MidpointRounding.AwayFromZero);
		}

		public static decimal ComputeThimeShareEngineHours(decimal engineHours, decimal coef)
		{
			// Example: 1.5 × 0.33333333 = 0.499999995, which rounds to 0.50000000.
			decimal ret = engineHours * coef;
			return Decimal.Round(ret, TIMESHARE_ENG_DECIMALS, MidpointRounding.AwayFromZero);

		}

		/// <summary>
		/// Only non-deleted rows count, so a deleted jump drops out of the drop-height total and
		/// the price totals.
		/// </summary>
		ParaBookJumpTableSum ComputeSum()
		{
			var ret = new ParaBookJumpTableSum();
			foreach(ParaBookJumpTableRow row in Rows) {
				if(row.RowState != DataRowState.Deleted) {
					ret.DropHeight += row.DropHeight;
					ret.Price += row.Price;
					ret.FlightPrice += row.FlightPrice;
				}
			}
			return ret;
		}

		protected override void OnRowChanged(DataRowChangeEventArgs e)
		{
			_sum = null;
			// An added row changes the drop-height total, and a rollback may restore an older
			// height, so the shares of every row are recomputed. Plain edits only reset the cache.
			if(e.Action == DataRowAction.Rollback || e.Action == DataRowAction.Add) {
				RecalacTimeShares();
			}
			base.OnRowChanged(e);
		}

		protected override void OnRowDeleted(DataRowChangeEventArgs e)
		{
			_sum = null;
			// A deleted row no longer counts toward the total, so the remaining jumps receive
			// larger shares.
			RecalacTimeShares();
			base.OnRowDeleted(e);
		}

		protected override void OnColumnChanged(DataColumnChangeEventArgs e)
		{
			// Only DropHeight changes trigger a pass. The columns written during a pass don't,
			// which prevents recursion.
			if(e.Column == colDropHeight) {
				_sum = null;
				RecalacTimeShares();
			}
			base.OnColumnChanged(e);
		}

		/// <summary>
		/// Runs the action on the jump row unless that row's RecalcSettlements is already running.
		/// Rows of any other type are ignored.
		/// </summary>
		void RecomputeRowSettlement(DataRow r, Action<ParaBookJumpTableRow> action)
		{
			var row = r as ParaBookJumpTableRow;
			if(row == null) {
				return;
			}
			if(row.IsSettlementComputing) {
				return; // recalc already running
			}
			action(row);
		}
	}

	/// <summary>
	/// Helper class.
	/// </summary>
	public class ParaBookJumpTableSum
	{
		/// <summary>
		/// Totals over the non-deleted jumps, filled by ComputeSum. The table discards this object
		/// instead of updating it.
		/// </summary>
		public int DropHeight { get; set; }
		public decimal Price { get; set; }
		public decimal FlightPrice { get; set; }
	}

	/// <summary>Row ParaBookJump</summary>
	public class ParaBookJumpTableRow: FO.Data.TypedDataRow<ParaBookJumpTable>
	{
		/// <summary>
		/// Created lazily on first use and then kept for the life of the row. It is bound to the
		/// owning record's settlement table at that moment.
		/// </summary>
		ParaBookJumpSettlementProxy _settlementProxy;
		/// <summary>
		/// True only while RecalcSettlements runs. IsSettlementComputing exposes it so that
		/// re-entrant recalculation is skipped.
		/// </summary>
		bool _settlementsComputing;

		public ParaBookJumpTableRow(System.Data.DataRowBuilder bld): base(bld) { }

		public int ParaBookJumpID {
			get { return GetValue<Int32>(TypedTable.colParaBookJumpID); }
			set { this[TypedTable.colParaBookJumpID] = value; }
		}

		public int ParaBookRecordID {
			get { return GetValue<Int32>(TypedTable.colParaBookRecordID); }
			set { this[TypedTable.colParaBookRecordID] = value; }
		}

		public int ParachutistAccountID {
			get { return GetValue<Int32>(TypedTable.colParachutistAccountID); }
			set { this[TypedTable.colParachutistAccountID] = value; }
		}

		public String TaskName {
			get { return GetValue<String>(TypedTable.colTaskName); }
			set { this[TypedTable.colTaskName] = value; }
		}

		public int DropHeight {
			get { return GetValue<Int32>(TypedTable.colDropHeight); }
			set { this[TypedTable.colDropHeight] = value; }
		}

		public decimal Coef {
			get { return GetValue<decimal>(TypedTable.colCoef); }
			set { this[TypedTable.colCoef] = value; }
		}

		public decimal TimeShare {
			get { return GetValue<decimal>(TypedTable.colTimeShare); }
			set { this[TypedTable.colTimeShare] = value; }
		}

		public decimal TimeShareEngineHour {
			get { return GetValue<decimal>(TypedTable.colTimeShareEngineHours); }
			set { this[TypedTable.colTimeShareEngineHours] = value; }
		}

		public int PerDropAccountID {
			get { return GetValue<Int32>(TypedTable.colPerDropAccountID); }
			set { this[TypedTable.colPerDropAccountID] = value; }
		}

		public String ParaPriceListTariffCode {
			get { return GetValue<String>(TypedTable.colParaPriceListTariffCode); }
			set { this[TypedTable.colParaPriceListTariffCode] = value; }
		}

		public bool UseParaPriceList {
			get { return GetValue<bool>(TypedTable.colUseParaPriceList); }
			set { this[TypedTable.colUseParaPriceList] = value; }
		}

		public String TariffCode {
			get { return GetValue<String>(TypedTable.colTariffCode); }
			set { this[TypedTable.colTariffCode] = value; }
		}

		public decimal TariffPerHour {
			get { return GetValue<Decimal>(TypedTable.colTariffPerHour); }
			set { this[TypedTable.colTariffPerHour] = value; }
		}

		public decimal TariffPerStart {
			get { return GetValue<Decimal>(TypedTable.colTariffPerStart); }
			set { this[TypedTable.colTariffPerStart] = value; }
		}

		public decimal TariffPerEngineHour {
			get { return GetValue<decimal>(TypedTable.colTariffPerEngineHour); }
			set { this[TypedTable.colTariffPerEngineHour] = value; }
		}

		public decimal TariffPerParaDrop {
			get { return GetValue<decimal>(TypedTable.colTariffPerParaDrop); }
			set { this[TypedTable.colTariffPerParaDrop] = value; }
		}

		public double VATRate {
			get { return GetValue<Double>(TypedTable.colVATRate); }
			set { this[TypedTable.colVATRate] = value; }
		}

		public decimal FlightPrice {
			get { return GetValue<Decimal>(TypedTable.colFlightPrice); }
			set { this[TypedTable.colFlightPrice] = value; }
		}

		public decimal Price {
			get { return GetValue<Decimal>(TypedTable.colPrice); }
			set { this[TypedTable.colPrice] = value; }
		}

		public bool IsInvoice {
			get { return GetValue<Boolean>(TypedTable.colIsInvoice); }
			set { this[TypedTable.colIsInvoice] = value; }
		}

		public bool InternalTaxDocument {
			get { return GetValue<Boolean>(TypedTable.colInternalTaxDocument); }
			set { this[TypedTable.colInternalTaxDocument] = value; }
		}

		public String InvoiceNumber {
			get { return GetValue<String>(TypedTable.colInvoiceNumber); }
			set { this[TypedTable.colInvoiceNumber] = value; }
		}

		public String Note {
			get { return GetValue<String>(TypedTable.colNote); }
			set { this[TypedTable.colNote] = value; }
		}

		public int SettParaAccountID {
			get { return GetValue<Int32>(TypedTable.colSettParaAccountID); }
			set { this[TypedTable.colSettParaAccountID] = value; }
		}

		public int SettPilotAccountID {
			get { return GetValue<Int32>(TypedTable.colSettPilotAccountID); }
			set { this[TypedTable.colSettPilotAccountID] = value; }
		}

		public int FreeFallSeconds {
			get { return GetValue<int>(TypedTable.colFreeFallSeconds); }
			set { this[TypedTable.colFreeFallSeconds] = value; }
		}

		public int ParaTaskID {
			get { return GetValue<int>(TypedTable.colParaTaskID); }
			set { this[TypedTable.colParaTaskID] = value; }
		}

		public int ParachuteTypeID {
			get { return GetValue<int>(TypedTable.colParachuteTypeID); }
			set { this[TypedTable.colParachuteTypeID] = value; }
		}

		public string LandingPlace {
			get { return GetValue<string>(TypedTable.colLandingPlace); }
			set { this[TypedTable.colLandingPlace] = value; }
		}

		public ParaBookJumpSettlementProxy SettlementProxy {
			get {
				if(_settlementProxy == null){
					_settlementProxy = CreateSettlementProxy();
				}
				return _settlementProxy;
			}
		}

		ParaBookJumpSettlementProxy CreateSettlementProxy()
		{
			// Unlike RecalcPrice, which simply returns when it has no owning record, this throws:
			// the proxy needs the row's table and the EntityParaBookRecord that holds it.
			if(TypedTable == null) {
				throw new ApplicationException("FO:ParaBookJumpTableRow.CreateSettlementProxy - 1");
			}
			var entity = TypedTable.DataSet as EntityParaBookRecord;
			if(entity == null) {
				throw new ApplicationException("FO:ParaBookJumpTableRow.CreateSettlementProxy - 2");
			}
			var ret = new ParaBookJumpSettlementProxy(this, entity.TableSettlement);
			return ret;
		}

		/// <summary>
		/// Returns without change for a detached row or outside an EntityParaBookRecord. Otherwise
		/// it feeds JumpPrice the row's tariffs, the header's TakeoffCount, the shares already
		/// computed, the drop height and the price-list items.
		/// </summary>
		public void RecalcPrice()
		{
			if(Table == null) {
				return;
			}
			var entity = Table.DataSet as EntityParaBookRecord;
			if(entity == null) {
				return;
			}
			var jump = new JumpPrice();
			jump.UseParaPriceList = UseParaPriceList;
			jump.PerStart = TariffPerStart;
			jump.PerHour = TariffPerHour;
			jump.PerEngineHour = TariffPerEngineHour;
			jump.PerParaDrop = TariffPerParaDrop;
			jump.StartCount = entity.TableParaBook.colTakeoffCount.GetValue<int>();
			jump.TimeShare = TimeShare;
			jump.TimeShareEngineHours = TimeShareEngineHour;
			// AirplaneDS must be available here, because its price-list table is read without a
			// null check.
			jump.PriceListItems = entity.AirplaneDS.TableParaPriceListsItems.GetItems(ParaPriceListTariffCode);
			jump.DropHeight = this.DropHeight;
			jump.Compute();
			// Writing the prices raises a row change that resets the table's cached Sum, so the
			// totals pick up the new amounts. The settlements are then recomputed from the new
			// prices.
			FlightPrice = jump.FlightPrice;
			Price = jump.TotalPrice;
			RecalcSettlements();
		}

		public bool IsSettlementComputing { get { return _settlementsComputing; } }

		public void RecalcSettlements()
		{
			// The finally block clears the flag even when UpdateSettlements throws, so a failure
			// does not leave the row permanently marked as computing.
			try {
				_settlementsComputing = true;
				SettlementProxy.UpdateSettlements();
			} finally {
				_settlementsComputing = false;
			}
		}

		public void RecalcPilotPercentByAmount()
		{
			try {
				_settlementsComputing = true;
			} finally {
				_settlementsComputing = false;
			}
		}

		/// <summary>
		/// Settlement rows are matched by BookRecordID against this jump's ParaBookJumpID, and
		/// deleted ones are skipped. The per-drop tariff is added twice: with true on
		/// SettParaAccountID, and with false on PerDropAccountID.
		/// </summary>
		public IEnumerable<AccountingEntry> GetAccountingEntries(SettlementTable settlementTable)
		{ 
			var ret = new AccountingEntriesList();
			// para per para drop			
			ret.AddAggregate(this.SettParaAccountID, this.TariffPerParaDrop, true, "Para - per para drop");
			var settRows = settlementTable.AsEnumerable()
				.Cast<SettlementRow>()
				.Where(s => s.RowState != DataRowState.Deleted && s.BookRecordID == this.ParaBookJumpID);
			foreach(SettlementRow setRow in settRows) {
				ret.AddAggregate(setRow.AccountID, setRow.Amount, true, "Para - settlements");
			}
			// Dropping account
			ret.AddAggregate(this.PerDropAccountID, this.TariffPerParaDrop, false, "Para - per paraDrop");
			return ret;
		}

		public string Validate()
		{
			// A non-zero per-drop tariff needs an account to book it to. When the row passes, the
			// empty string it returns clears the cell error in the table's Validate.
			if(TariffPerParaDrop != 0 && PerDropAccountID == 0) {
				return Resources.err_paraSetPerDropAccount;
			}
			return string.Empty;
		}
	}
}
