/*
 * Builds an airplane log book in memory for display. AirplaneLogBook loads the airplane with its
 * initial states, fills its table with flight rows through the data manager, and adds crew text
 * and, for glider books, takeoff-method counts to each row. If requested, it then folds the rows
 * through a cumulator. Next it writes running totals of takeoffs, flight minutes, acro minutes and
 * overhaul values, each starting from its initial state, and last it joins the flight date onto
 * the time columns. AirplaneTechnicalLogBook uses the virtual CreateTable and LoadRawData hooks to
 * swap in a technical table and loader, and it can attach defect data to rows afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using FO.Data;
using FO.Gen;
using FO.Module_Lists;

namespace FO.Module_Accounts {
	/// <summary>
	/// Data / structure of AirplaneLogBook object.
	/// </summary>
	public class AirplaneLogBook : DataSet {
		/// <summary>
		/// Final table that the totals and the date join work on; in cumulate mode it receives the
		/// cumulator's output rows, not the raw rows.
		/// </summary>
		private AirplaneLogBookTable _tblLogBook;

		public AirplaneLogBook() {
			// CreateTable is virtual, so a derived override runs here, before the derived
			// constructor body.
			this._tblLogBook = this.CreateTable();
			this.Tables.Add(this._tblLogBook);
		}

		/// <summary>
		/// Setting this replaces only the field; the new table is not added to Tables and the old
		/// one stays in the set.
		/// </summary>
		public AirplaneLogBookTable TableLogBook {
			get { return this._tblLogBook; }
			set { this._tblLogBook = value; }
		}

		/// <summary>
		/// Filled only by a successful LoadLogBook; Clear does not reset it, so a failed load keeps
		/// the previous value.
		/// </summary>
		public string Registration { get; set; }


		protected virtual AirplaneLogBookTable CreateTable() {
			return new AirplaneLogBookTable();
		}

		/// <summary>
		/// Loads the book for one airplane account; with cumulate set, rows are merged by a
		/// cumulator before totals are computed.
		/// </summary>
		public void LoadLogBook(int airplaneAccountId, bool cumulate) {
			// Empties every table in the set so that repeated loads do not append to earlier rows.
			this.Clear();

			EntityAirplane airplaneDS = new EntityAirplane();
			// Initial states are requested because the running totals below start from them and
			// are date-gated by them.
			airplaneDS.LoadEntity(airplaneAccountId, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.InitialStates);

			// An airplane that is not found leaves the cleared, empty table in place.
			if (!airplaneDS.IsLoaded) {
				return;
			}

			AirplaneKindMainBook airplaneKind = airplaneDS.MainBook;

			this.Registration = airplaneDS.TableAirplane.colRegistration.GetValue<string>();

			int airplaneId = airplaneDS.TableAirplane.colAirplaneID.GetValue<int>();
			DataManagerAirplane dm = new DataManagerAirplane();

			if (!cumulate) {

				// Without cumulation, raw rows go straight into the final table, and crew and
				// takeoff counts are derived on it.
				this.LoadRawData(dm, this._tblLogBook, airplaneId, airplaneKind.MainBookParam.DbTable);
				this.PrepareBookTypicalData(this._tblLogBook, airplaneKind);

			} else {

				// The temporary table comes from CreateTable, so in a derived book it has the same
				// concrete type that LoadRawData expects.
				AirplaneLogBookTable tmpLogBookTbl = this.CreateTable();

				this.LoadRawData(dm, tmpLogBookTbl, airplaneId, airplaneKind.MainBookParam.DbTable);
				// Derived columns are filled before cumulation, so the cumulator sees crew and
				// takeoff-method counts on every raw row.
				this.PrepareBookTypicalData(tmpLogBookTbl, airplaneKind);
				this.Cumulate(tmpLogBookTbl, airplaneKind);

			}

			int initialStateTO = 0;
			int initialStateHours = 0;
			int initialStateHoursAcro = 0;
			int initialStateTOOverhaul = 0;
			int initialStateHoursOverhaul = 0;
			this.GetInitialValues(out initialStateTO, out initialStateHours, out initialStateHoursAcro, out initialStateTOOverhaul, out initialStateHoursOverhaul, airplaneDS);

			// Totals are computed only after the final rows exist, so in cumulate mode they run
			// over the cumulated rows.
			this.ComputeTotalTimes(initialStateTO, initialStateHours, initialStateHoursAcro, initialStateTOOverhaul, initialStateHoursOverhaul, airplaneDS);

			this._tblLogBook.DeconsolidateTimes();
		}

		/// <summary>
		/// Hook for loading raw rows; the base version reads the standard log book data from the
		/// book table named by book.
		/// </summary>
		protected virtual void LoadRawData(DataManagerAirplane dm, AirplaneLogBookTable table, int airplaneId, string book) {
			dm.LoadLogBookData(airplaneId, table, book);
		}

		/// <summary>
		/// Takeoff-method counts apply to glider books only; crew text is built for every book
		/// kind.
		/// </summary>
		private void PrepareBookTypicalData(AirplaneLogBookTable tbl, AirplaneKindMainBook bookKind) {
			if (bookKind == AirplaneKindMainBook.GliderBook) {
				tbl.SetTakeoffMethodsCount();
			}
			tbl.SetCrew();
		}

		/// <summary>
		/// Walks rows in table order and keeps five independent running sums, each with its own
		/// initial state. A row that fails a state's date gate neither advances that sum nor gets
		/// its total column written. Minute sums are split into hours and minutes: starting at 90
		/// with a row ATE of 45 gives 135, so TotalHours is 2 and TotalMinutes is 15.
		/// </summary>
		private void ComputeTotalTimes(int initialStateTO, int initialStateHours, int initialStateAcro, int initialStateTOoverhaul, int initialStateHoursOverhaul, EntityAirplane airplaneDS) {
			int takeoffCount = initialStateTO;
			int hoursCount = initialStateHours;
			int hoursAcro = initialStateAcro;
			int takeoffCountOverhaul = initialStateTOoverhaul;
			int hoursCountOverhaul = initialStateHoursOverhaul;

			// The same five lookups are repeated here so each sum can be gated by its own state's
			// start date.
			AirplaneInitialStateRow stateTO = airplaneDS.TableInitialStates.GetInitialStateForLogBook_TO();
			AirplaneInitialStateRow stateHours = airplaneDS.TableInitialStates.GetInitialStateForLogBook_Hours();
			AirplaneInitialStateRow stateHoursAcro = airplaneDS.TableInitialStates.GetInitialStateForAcro_Hours();
			AirplaneInitialStateRow stateTOOverhaul = airplaneDS.TableInitialStates.GetInitialStateForAirframe_OverhaulTO();
			AirplaneInitialStateRow stateHoursOverhaul = airplaneDS.TableInitialStates.GetInitialStateForAirframe_OverhaulHours();

			for (int i = 0; i < this._tblLogBook.Rows.Count; i++) {

				DataRow r = this._tblLogBook.Rows[i];

				if (this.CheckInitStateDateRestriction(stateTO, r)) {
					int to = DataUtility.ConvertField<int>(r, this._tblLogBook.colTakeoffCount);
					takeoffCount += to;
					r[this._tblLogBook.colTotalTOs] = takeoffCount;
				}

				if (this.CheckInitStateDateRestriction(stateTOOverhaul, r)) {
					int to = DataUtility.ConvertField<int>(r, this._tblLogBook.colTakeoffCount);
					takeoffCountOverhaul += to;
					r[this._tblLogBook.colTotalOverhaulTOs] = takeoffCountOverhaul;
				}

				if (this.CheckInitStateDateRestriction(stateHours, r)) {
					int ate = DataUtility.ConvertField<int>(r, this._tblLogBook.colATE);
					hoursCount += ate;
					// Integer division and remainder split the cumulative minutes, so the stored
					// hours and minutes never include a fraction.
					r[this._tblLogBook.colTotalHours] = hoursCount / 60;
					r[this._tblLogBook.colTotalMinutes] = hoursCount % 60;
				}

				if (this.CheckInitStateDateRestriction(stateHoursAcro, r)) {
					int acro = DataUtility.ConvertField<int>(r, this._tblLogBook.colAcroTime);
					hoursAcro += acro;
					r[this._tblLogBook.colTotalAcroHours] = hoursAcro / 60;
					r[this._tblLogBook.colTotalAcroMinutes] = hoursAcro % 60;
				}

				if (this.CheckInitStateDateRestriction(stateHoursOverhaul, r)) {
					int ate = DataUtility.ConvertField<int>(r, this._tblLogBook.colATE);
					hoursCountOverhaul += ate;
					r[this._tblLogBook.colTotalOverhaulHours] = hoursCountOverhaul / 60;
					r[this._tblLogBook.colTotalOverhaulMinutes] = hoursCountOverhaul % 60;
				}

			}

		}


		/// <summary>
		/// Each starting value is the state's count plus its correction; a missing state leaves 0.
		/// For example, TakeoffCount 1200 with correction -5 starts the sum at 1195.
		/// </summary>
		private void GetInitialValues(out int takeoffCount, out int hoursCount, out int hoursAcro, out int takeoffCountOverhaul, out int hoursCountOverhaul, EntityAirplane airplaneDS) {
			takeoffCount = 0;
			hoursCount = 0;
			hoursAcro = 0;
			takeoffCountOverhaul = 0;
			hoursCountOverhaul = 0;

			AirplaneInitialStateRow stateTO = airplaneDS.TableInitialStates.GetInitialStateForLogBook_TO();
			AirplaneInitialStateRow stateHours = airplaneDS.TableInitialStates.GetInitialStateForLogBook_Hours();
			AirplaneInitialStateRow stateHoursAcro = airplaneDS.TableInitialStates.GetInitialStateForAcro_Hours();
			AirplaneInitialStateRow stateTOOverhaul = airplaneDS.TableInitialStates.GetInitialStateForAirframe_OverhaulTO();
			AirplaneInitialStateRow stateHoursOverhaul = airplaneDS.TableInitialStates.GetInitialStateForAirframe_OverhaulHours();

			if (stateTO != null) {
				takeoffCount = stateTO.TakeoffCount + stateTO.TakeoffCountCorrection;
			}

			if (stateHours != null) {
				hoursCount = stateHours.HoursCount + stateHours.HoursCountCorrection;
			}

			if (stateHoursAcro != null) {
				hoursAcro = stateHoursAcro.HoursCount + stateHoursAcro.HoursCountCorrection;
			}

			if (stateTOOverhaul != null) {
				takeoffCountOverhaul = stateTOOverhaul.TakeoffCount + stateTOOverhaul.TakeoffCountCorrection;
			}

			if (stateHoursOverhaul != null) {
				hoursCountOverhaul = stateHoursOverhaul.HoursCount + stateHoursOverhaul.HoursCountCorrection;
			}

		}

		/// <summary>
		/// A row counts toward a total when no state exists, when the state's StartDate is
		/// DateTime.MinValue, or when the row date is not earlier than StartDate.
		/// </summary>
		private bool CheckInitStateDateRestriction(AirplaneInitialStateRow initState, DataRow row) {
			if (initState == null) {
				return true;
			}

			DateTime date = DataUtility.ConvertField<DateTime>(row, this._tblLogBook.colDate);

			// A row dated before the start date is excluded, because the state's initial values
			// already include its flights.
			if (initState.StartDate > DateTime.MinValue && date < initState.StartDate) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// One cumulator is created for the whole pass, so any state it keeps spans all rows.
		/// InsertCumulRowToTable is called once, after the loop, with the final table.
		/// </summary>
		private void Cumulate(AirplaneLogBookTable tmpTable, AirplaneKindMainBook bookKind) {
			AirplaneLogBookCumulator cumulator = this.GetCumulator(bookKind);

			foreach (DataRow row in tmpTable.Rows) {
				cumulator.Cumulate(row, this._tblLogBook);
			}

			cumulator.InsertCumulRowToTable(this._tblLogBook);
		}

		/// <summary>
		/// Glider books get GliderLogBookCumulator; every other book kind gets the base cumulator.
		/// </summary>
		private AirplaneLogBookCumulator GetCumulator(AirplaneKindMainBook bookKind) {
			if (bookKind == AirplaneKindMainBook.GliderBook) {
				return new GliderLogBookCumulator();
			}

			return new AirplaneLogBookCumulator();
		}

	}

	/// <summary>
	/// Data / structure of AirplaneTechnicalLogBook object.
	/// </summary>
	public class AirplaneTechnicalLogBook : AirplaneLogBook {

		/// <summary>
		/// Because LoadLogBook also builds its temporary table through this override, both the
		/// direct and the cumulate paths use the technical table type.
		/// </summary>
		protected override AirplaneLogBookTable CreateTable() {
			return new AirplaneTechnicalLogBookTable();
		}

		protected override void LoadRawData(DataManagerAirplane dm, AirplaneLogBookTable table, int airplaneId, string book) {
			// Any other table type is left unloaded, and the log book then stays empty without an
			// error.
			AirplaneTechnicalLogBookTable tbl = table as AirplaneTechnicalLogBookTable;

			if (tbl == null) { return; }

			dm.LoadTechnichalLogBookData(airplaneId, tbl, book);
		}
		 
		/// <summary>
		/// Intended to run after LoadLogBook. It collects the distinct nonzero technical log book
		/// IDs from rows that are not deleted and loads their defects in one call. It then copies
		/// each defect onto its matching row; a defect with no matching row is skipped.
		/// </summary>
		public void LoadDefectData() {
			AirplaneTechnicalLogBookTable tbl = this.TableLogBook as AirplaneTechnicalLogBookTable;

			var tlbIds = tbl.UndeletedRows().Where(r => !(DataUtility.ConvertField<int>(r, tbl.colTechnicalLogBookID) == 0)).Select(r => DataUtility.ConvertField<int>(r, tbl.colTechnicalLogBookID)).Distinct();

			DataManagerAirplane dm = new DataManagerAirplane();
			DataTable defectsTbl = dm.LoadTechnicalLogBookDefects(tlbIds);

			foreach (DataRow defRow in defectsTbl.AsEnumerable()) {
				int tlbId = DataUtility.ConvertField<int>(defRow, "TechnicalLogBookID");
				int legNum = DataUtility.ConvertField<int>(defRow, "LegNumber");

				DataRow row = null;

				var rows = tbl.UndeletedRows().Where(r => DataUtility.ConvertField<int>(r, tbl.colTechnicalLogBookID) == tlbId);

				// When several rows share a technical log book ID, LegNumber must equal
				// OrderNumber. For example, with rows ordered 1 and 2, a LegNumber 2 defect goes
				// to the second row. With a single row, the leg number is ignored.
				if (rows.Count() > 1) {
					row = rows.Where(r => DataUtility.ConvertField<int>(r, tbl.colOrderNumber) == legNum).FirstOrDefault();
				} else {
					row = rows.FirstOrDefault();
				}

				if (row != null) {
					tbl.SetDefectFields(row, defRow);
				}
			}

		}

	}

	/// <summary>
	/// Data / structure of AirplaneLogBook table.
	/// </summary>
	public class AirplaneLogBookTable : EntityDataTable {
		/// <summary>
		/// Applied as TableName at the end of the constructor.
		/// </summary>
		private const string TABLE_NAME = "LogBook";

		public readonly EntityDataColumn colDate = new EntityDataColumn("Date", typeof(DateTime));
		public readonly EntityDataColumn colPilot1Name = new EntityDataColumn("Pilot1Name", typeof(string));
		public readonly EntityDataColumn colPilot2Name = new EntityDataColumn("Pilot2Name", typeof(string));
		public readonly EntityDataColumn colATD = new EntityDataColumn("ATD", typeof(DateTime));
		public readonly EntityDataColumn colATA = new EntityDataColumn("ATA", typeof(DateTime));
		public readonly EntityDataColumn colATDBlock = new EntityDataColumn("ATDBlock", typeof(DateTime));
		public readonly EntityDataColumn colATABlock = new EntityDataColumn("ATABlock", typeof(DateTime));
		public readonly EntityDataColumn colTakeoffPlace = new EntityDataColumn("TakeoffPlace", typeof(string));
		public readonly EntityDataColumn colLandingPlace = new EntityDataColumn("LandingPlace", typeof(string));
		public readonly EntityDataColumn colATE = new EntityDataColumn("ATE", typeof(int));
		public readonly EntityDataColumn colATEBlock = new EntityDataColumn("ATEBlock", typeof(int));
		public readonly EntityDataColumn colTakeoffCount = new EntityDataColumn("TakeoffCount", typeof(int));
		/// <summary>
		/// New rows start as not acro unless a value is loaded.
		/// </summary>
		public readonly EntityDataColumn colIsAcro = new EntityDataColumn("IsAcro", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colAcroTime = new EntityDataColumn("AcroTime", typeof(int));
		public readonly EntityDataColumn colTaskName = new EntityDataColumn("TaskName", typeof(string));
		public readonly EntityDataColumn colFlightKind = new EntityDataColumn("FlightKind", typeof(string));
		public readonly EntityDataColumn colTotalHours = new EntityDataColumn("TotalHours", typeof(int));
		public readonly EntityDataColumn colTotalMinutes = new EntityDataColumn("TotalMinutes", typeof(int));
		public readonly EntityDataColumn colTotalTOs = new EntityDataColumn("TotalTOs", typeof(int));
		public readonly EntityDataColumn colTotalAcroHours = new EntityDataColumn("TotalAcroHours", typeof(int));
		public readonly EntityDataColumn colTotalAcroMinutes = new EntityDataColumn("TotalAcroMinutes", typeof(int));
		public readonly EntityDataColumn colTotalOverhaulHours = new EntityDataColumn("TotalOverhaulHours", typeof(int));
		public readonly EntityDataColumn colTotalOverhaulMinutes = new EntityDataColumn("TotalOverhaulMinutes", typeof(int));
		public readonly EntityDataColumn colTotalOverhaulTOs = new EntityDataColumn("TotalOverhaulTOs", typeof(int));
		public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));


		public readonly EntityDataColumn colTakeoffMethod = new EntityDataColumn("TakeoffMethod", typeof(string));
		/// <summary>
		/// The six Tos columns default to 0 and are filled by SetTakeoffMethodsCount, which writes
		/// to at most one of them per row.
		/// </summary>
		public readonly EntityDataColumn colTosTow = new EntityDataColumn("TosTow", typeof(int)) { DefaultValue = 0, IsComputed = true };
		public readonly EntityDataColumn colTosWinch = new EntityDataColumn("TosWinch", typeof(int)) { DefaultValue = 0, IsComputed = true };
		public readonly EntityDataColumn colTosTmg = new EntityDataColumn("TosTmg", typeof(int)) { DefaultValue = 0, IsComputed = true };
		public readonly EntityDataColumn colTosCar = new EntityDataColumn("TosCar", typeof(int)) { DefaultValue = 0, IsComputed = true };
		public readonly EntityDataColumn colTosBungee = new EntityDataColumn("TosBungee", typeof(int)) { DefaultValue = 0, IsComputed = true };
		public readonly EntityDataColumn colTosSelf = new EntityDataColumn("TosSelf", typeof(int)) { DefaultValue = 0, IsComputed = true };

		/// <summary>
		/// Filled by SetCrew from the two pilot name columns.
		/// </summary>
		public readonly EntityDataColumn colCrew = new EntityDataColumn("Crew", typeof(string)) { IsComputed = true };

		public readonly EntityDataColumn colRoute = new EntityDataColumn("Route", typeof(string));



		public AirplaneLogBookTable()
			: base() {


			// Columns are added in this array's order, which places the overhaul totals before the
			// acro totals, unlike the field declarations.
			var cols = new DataColumn[]{this.colDate,
										this.colPilot1Name,
										this.colPilot2Name,
										this.colATD,
										this.colATA,
										this.colATDBlock,
										this.colATABlock,
										this.colTakeoffPlace,
										this.colLandingPlace,
										this.colATE,
										this.colATEBlock,
										this.colTakeoffCount,
										this.colIsAcro,
										this.colAcroTime,
										this.colTaskName,
										this.colFlightKind,
										this.colTotalHours,
										this.colTotalMinutes,
										this.colTotalTOs,
										this.colTotalOverhaulHours,
										this.colTotalOverhaulMinutes,
										this.colTotalOverhaulTOs,
										this.colTotalAcroHours,
										this.colTotalAcroMinutes,
										this.colNote,
										this.colTakeoffMethod,
										this.colTosTow,
										this.colTosWinch,
										this.colTosTmg,
										this.colTosCar,
										this.colTosBungee,
										this.colTosSelf,
										this.colCrew,
										this.colRoute};

			this.Columns.AddRange(cols);

			base.TableName = TABLE_NAME;
		}

		/// <summary>
		/// Maps each one-letter method code to a Tos column and copies the row's TakeoffCount into
		/// it. For example, method N with TakeoffCount 3 sets TosWinch to 3. An unknown or null
		/// code leaves all six columns at 0.
		/// </summary>
		public void SetTakeoffMethodsCount() {
			foreach (DataRow row in this.Rows) {
				String method = DataUtility.ConvertField<String>(row, colTakeoffMethod);
				EntityDataColumn col = null;

				switch (method) {
					case "A": col = this.colTosTow; break;
					case "N": col = this.colTosWinch; break;
					case "M": col = this.colTosTmg; break;
					case "C": col = this.colTosCar; break;
					case "B": col = this.colTosBungee; break;
					case "S": col = this.colTosSelf; break;
				}

				if (col != null) {
					// The raw cell value is copied, so a null TakeoffCount stays null in the
					// chosen column.
					row[col] = row[this.colTakeoffCount];
				}
			}
		}

		/// <summary>
		/// Builds the crew text as pilot 1, followed by ", " and pilot 2 only when pilot 2 is
		/// non-empty. Names A and B give "A, B"; the 100 is only the builder's starting capacity.
		/// </summary>
		public void SetCrew() {
			foreach (DataRow row in this.Rows) {
				StringBuilder b = new StringBuilder(DataUtility.ConvertField<String>(row, this.colPilot1Name), 100);
				string pilot2 = DataUtility.ConvertField<String>(row, this.colPilot2Name);

				if (!String.IsNullOrEmpty(pilot2)) {
					b.AppendFormat(", {0}", pilot2);
				}

				row[this.colCrew] = b.ToString();
			}

		}

		/// <summary>
		/// Runs only on rows that are not deleted, since the values of deleted rows cannot be
		/// written.
		/// </summary>
		public void DeconsolidateTimes() {
			foreach (DataRow row in UndeletedRows()) {
				this.JoinFlightDateToTimes(row);
			}
		}

		/// <summary>
		/// Each of the four departure and arrival time columns is replaced by
		/// FlightTimeConsolidator.JoinDateAndTime of the row's Date and the stored time.
		/// </summary>
		private void JoinFlightDateToTimes(DataRow row) {
			DateTime flightDate = DataUtility.ConvertField<DateTime>(row, colDate);

			row[this.colATD] = FlightTimeConsolidator.JoinDateAndTime(flightDate, DataUtility.ConvertField<DateTime>(row, colATD));
			row[this.colATA] = FlightTimeConsolidator.JoinDateAndTime(flightDate, DataUtility.ConvertField<DateTime>(row, colATA));
			row[this.colATDBlock] = FlightTimeConsolidator.JoinDateAndTime(flightDate, DataUtility.ConvertField<DateTime>(row, colATDBlock));
			row[this.colATABlock] = FlightTimeConsolidator.JoinDateAndTime(flightDate, DataUtility.ConvertField<DateTime>(row, colATABlock));
		}

	}


}
