/*
 * Reads and writes airplane records and their related tables (tariffs, acro, initial states,
 * aggregates, defects, consumption, flight time, aerodromes, attachments) and runs summary queries
 * over a flight book table whose name the caller passes in. Most operations come in pairs: an
 * instance overload opens its own context through RunInDataContext or RunInDataContextTransaction
 * and delegates to an overload that takes a DataContext, so code already inside a context or
 * transaction calls the latter directly. Detail loading is keyed by account id; loading by
 * airplane id first resolves the account id and then follows the same path. Saving writes the
 * account, the airplane and every child table inside one transaction call. The Foo snapshot first
 * copies each airplane's current totals into the previous columns and then recomputes the current
 * ones from the flight book.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using FO.Data;
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
	/// <summary>
	/// Data access for airplanes, built on the DataManager base, which supplies the context
	/// runners, UpdateEntityTable and DB used below.
	/// </summary>
	public class DataManagerAirplane : DataManager
	{
		#region Load

		/// <summary>
		/// Opens its own context and delegates to the overload that takes a context; complex
		/// defaults to All, so every section is loaded.
		/// </summary>
		public void LoadAirplaneDetailByAccountId(int accountId, EntityAirplane ds, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
		{
			RunInDataContext(ctx => LoadAirplaneDetailByAccountId(ctx, ds, accountId, complex));
		}

		/// <summary>
		/// RunLoadEntityTables loads the account row for accountId and then runs the callback,
		/// handing it an adapter that every LoadRelatedTable call reuses. The airplane row is found
		/// by account id, and every later table is keyed by the airplane id read from it. When
		/// loading stops early, ds holds only the account and airplane rows.
		/// </summary>
		public void LoadAirplaneDetailByAccountId(DataContext ctx, EntityAirplane ds, int accountId, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
		{
			RunLoadEntityTables(ds.TableAccount, ds.TableAccount.colAccountID, accountId, ctx, (x, adp) =>
			{
				LoadRelatedTable(ctx, adp, accountId, ds, ds.TableAirplane, ds.TableAirplane.colAccountID);
				// Account or lower stops after the airplane row, so callers asking for None or
				// Account get no attachments, year totals or child tables.
				if (complex <= AirplaneLoadingComplexity.Account)
					return;
				// No airplane belongs to this account, so there is no id to key the remaining
				// tables by.
				if (ds.TableAirplane.Rows.Count == 0)
					return;
				// An id of 0 is treated like a missing airplane and ends loading as well.
				int airplaneId = ds.TableAirplane.colAirplaneID.GetValue<int>();
				if (airplaneId == 0)
					return;

				// Attachments are loaded whenever the level is above Account, whatever the other
				// flags are.
				ds.TableAttachments.LoadFromDatabase(ctx, airplaneId);

				// Year totals for the current economic period. Only the first row is used; when
				// there is none, the ThisYear columns keep whatever values they already had.
				AirplaneToYearTable table = GetYearTable(airplaneId, EconomicalPeriodManager.Current.Year, ctx);
				if (table.Rows.Count > 0)
				{
					DataRow row = table.Rows[0];
					ds.TableAirplane.colThisYearTime.Value = DataUtility.ConvertField<int>(row, table.colThisYearTime);
					ds.TableAirplane.colThisYearTOs.Value = DataUtility.ConvertField<int>(row, table.colThisYearTOs);
					ds.TableAirplane.colThisYearAcroTime.Value = DataUtility.ConvertField<int>(row, table.colThisYearAcroTime);
				}

				// Each section is tested as a bit mask and loads only when all of its flag's bits
				// are set in complex, so one value can select several sections and skip the rest.
				if ((complex & AirplaneLoadingComplexity.Tariffs) == AirplaneLoadingComplexity.Tariffs)
				{
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableTariffs, ds.TableTariffs.colAirplaneID);
					// Valid periods are filled in after the load, and AcceptChanges then marks
					// those computed values as unchanged, so a later save does not treat them as
					// user edits.
					GlobalLists.TariffList.TableList.SetValidPeriodToTariffTable(ds.TableTariffs, ds.TableTariffs.colTariffCode.ColumnName);
					ds.TableTariffs.AcceptChanges();
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableParaPriceLists, ds.TableParaPriceLists.colAirplaneID);
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableParaPriceListsItems, ds.TableParaPriceListsItems.colAirplaneID);
				}

				if ((complex & AirplaneLoadingComplexity.Acro) == AirplaneLoadingComplexity.Acro)
				{
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableAcro, ds.TableAcro.colAirplaneID);
				}
				if ((complex & AirplaneLoadingComplexity.InitialStates) == AirplaneLoadingComplexity.InitialStates)
				{
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableInitialStates, ds.TableInitialStates.colAirplaneID);
				}
				if ((complex & AirplaneLoadingComplexity.Aggregates) == AirplaneLoadingComplexity.Aggregates)
				{
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableAggregates, ds.TableAggregates.colAirplaneID);
					ds.TableAggregates.SetDataFromMaintenanceTaskList();
					// Derived values come from the maintenance task list. They are accepted while
					// recalculation is suspended through RunWithSupenedRecalc, so the freshly
					// loaded rows start unchanged.
					ds.RunWithSupenedRecalc(() => ds.TableAggregates.AcceptChanges());
					// Defects load under the Aggregates flag too, which matches SaveAggregates,
					// since that method writes both tables together.
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableDefects, ds.TableDefects.colAirplaneID);
				}
				if ((complex & AirplaneLoadingComplexity.Consumption) == AirplaneLoadingComplexity.Consumption)
				{
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableConsumption, ds.TableConsumption.colAirplaneID);
				}
				if ((complex & AirplaneLoadingComplexity.FlightTime) == AirplaneLoadingComplexity.FlightTime)
				{
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableFlightTime, ds.TableFlightTime.colAirplaneID);
				}
				if ((complex & AirplaneLoadingComplexity.Aerodromes) == AirplaneLoadingComplexity.Aerodromes)
				{
					LoadRelatedTable(ctx, adp, airplaneId, ds, ds.TableAerodromes, ds.TableAerodromes.colAirplaneID);
				}
			});
		}

		/// <summary>
		/// Loads a single aggregate table for one airplane into tbl on the caller's context.
		/// </summary>
		public static void LoadAggregateTable(DataContext ctx, AirplaneAggregateTable tbl, int airplaneId)
		{
			ctx.LoadEntityTable(tbl, tbl.colAirplaneID, airplaneId);
		}
		#endregion

		#region Save

		/// <summary>
		/// Writes the rows changed in tbl, using colAirplaneToAggregateID as the key, on the
		/// caller's context.
		/// </summary>
		public static void SaveAggregateTable(DataContext ctx, AirplaneAggregateTable tbl)
		{
			DataManager.UpdateEntityTable(tbl, tbl.colAirplaneToAggregateID, ctx);
		}
		#endregion

		#region Airplane Id
		/// <summary>
		/// When the account id comes back as 0, nothing is loaded and ds is left as it was.
		/// </summary>
		public void LoadAirplaneById(int airplaneId, EntityAirplane ds, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
		{
			var accid = GetAirplaneAccountId(airplaneId);
			if (accid != 0)
				LoadAirplaneDetailByAccountId(accid, ds, complex);
		}

		public void LoadAirplaneById(DataContext ctx, int airplaneId, EntityAirplane ds, AirplaneLoadingComplexity complex = AirplaneLoadingComplexity.All)
		{
			// Reads the account id on the caller's context, so the lookup and the load share one
			// connection.
			var accid = GetAirplaneAccountId(ctx, airplaneId);
			if (accid != 0)
				LoadAirplaneDetailByAccountId(ctx, ds, accid, complex);
		}

		public int GetAirplaneAccountId(DataContext ctx, int airplaneId)
		{
			return ctx.RunSqlGetScalar<int>("SELECT AccountID FROM tblAirplane WHERE AirplaneID=@AID", CommandParam.Int("@AID", airplaneId));
		}

		/// <summary>
		/// Queries through DB outside any DataContext. A missing row or a NULL AccountID both yield
		/// 0, which the callers read as "not found".
		/// </summary>
		public int GetAirplaneAccountId(int airplaneId)
		{
			var cmdText = string.Format("SELECT AccountID FROM tblAirplane WHERE AirplaneID={0}", airplaneId);
			DbCommand cmd = DB.GetSqlStringCommand(cmdText);
			object v = DB.ExecuteScalar(cmd);
			int accid = 0;
			if (v != null && v != DBNull.Value)
				accid = (int)v;
			return accid;
		}
		#endregion

		#region Airplane registration
		public int GetAirplaneAccountIdByRegistration(string registration)
		{
			int accountId = 0;
			// The lambda assigns the captured local, so the value read inside the context is what
			// this method returns.
			RunInDataContext(ctx => accountId = GetAirplaneAccountIdByRegistration(registration, ctx));
			return accountId;
		}

		public static int GetAirplaneAccountIdByRegistration(string registration, DataContext ctx)
		{
			return ctx.RunSqlGetScalar<int>("SELECT AccountID FROM tblAirplane WHERE Registration=@REG", CommandParam.String("@REG", registration));
		}
		#endregion

		#region Save Detail

		/// <summary>
		/// The account, the airplane and every child table are written within one
		/// RunInDataContextTransaction call on the same connection and transaction. Account and
		/// airplane go first, ahead of the child tables keyed by airplane id.
		/// </summary>
		public void SaveAirplaneDetail(EntityAirplane ds)
		{
			var accM = new DataManagerAccount();
			RunInDataContextTransaction(ctx =>
				{
					// DiscardInitialAmount runs before any table write and SetInitialAmount after
					// all of them, both on the same context, so the account's initial amount is
					// handled around the whole save.
					accM.DiscardInitialAmount(ds.TableAccount, ctx);
					UpdateEntityTable(ds.TableAccount, ds.TableAccount.colAccountID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableAirplane, ds.TableAirplane.colAirplaneID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableTariffs, ds.TableTariffs.colAirplaneToTariffID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableAcro, ds.TableAcro.colAirplaneToAcroID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableInitialStates, ds.TableInitialStates.colAirplaneInitialStateID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableAggregates, ds.TableAggregates.colAirplaneToAggregateID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableFlightTime, ds.TableFlightTime.colAirplaneToYearID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableDefects, ds.TableDefects.colTechnicalLogBookDefectID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableParaPriceLists, ds.TableParaPriceLists.colAirplaneToParaPriceListID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableParaPriceListsItems, ds.TableParaPriceListsItems.colAirplaneToParaPriceListItemID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableAerodromes, ds.TableAerodromes.colAirplaneToAerodromeID, ctx.Conn, ctx.Trans);
					// Attachments use their own save routine rather than UpdateEntityTable, but
					// still run on the same context.
					ds.TableAttachments.SaveToDatabase(ctx);
					accM.SetInitialAmount(ds.TableAccount, ctx);
				});
		}

		/// <summary>
		/// Saves only aggregates and defects, in its own transaction. The overload below does the
		/// same on a context the caller supplies.
		/// </summary>
		public void SaveAggregates(EntityAirplane ds)
		{
			RunInDataContextTransaction(ctx =>
				{
					UpdateEntityTable(ds.TableAggregates, ds.TableAggregates.colAirplaneToAggregateID, ctx.Conn, ctx.Trans);
					UpdateEntityTable(ds.TableDefects, ds.TableDefects.colTechnicalLogBookDefectID, ctx.Conn, ctx.Trans);
				});
		}

		public void SaveAggregates(DataContext ctx, EntityAirplane ds)
		{
			UpdateEntityTable(ds.TableAggregates, ds.TableAggregates.colAirplaneToAggregateID, ctx.Conn, ctx.Trans);
			UpdateEntityTable(ds.TableDefects, ds.TableDefects.colTechnicalLogBookDefectID, ctx.Conn, ctx.Trans);
		}
		#endregion

		#region Log book and aggregate book record lists
		public void LoadLogBookData(int airplaneId, AirplaneLogBookTable table, string mainBookTable)
		{
			var sql = string.Format(
@"SELECT FlightDate AS [Date], Pilot1Name, Pilot2Name, ATA, ATD, ATE, ATABlock, ATDBlock, ATEBlock, TakeoffPlace, LandingPlace, TakeoffCount, IsAcro, AcroTime, TaskName, FlightKind, Note, TakeoffMethod, Route FROM {0} WHERE AirplaneID=@AID AND DocumentationHolder=@DHLD ORDER BY FlightDate ASC, [ATD] DESC, RecordID ASC", mainBookTable);
			FillTableWithAid(sql, table, airplaneId);
		}

		/// <summary>
		/// The LEFT JOIN keeps flights that have no matching technical log book leg; for those rows
		/// the leg columns come back NULL.
		/// </summary>
		public void LoadTechnichalLogBookData(int airplaneId, AirplaneTechnicalLogBookTable table, string mainBookTable)
		{
			var sql = string.Format(
@"SELECT FlightDate AS [Date], Pilot1Name, Pilot2Name, ATA, ATD, ATE, ATABlock, ATDBlock, ATEBlock, TakeoffPlace, LandingPlace, TakeoffCount, IsAcro, AcroTime, TaskName, B.Note, TakeoffMethod, Route, TechnicalLogBookLegID, TechnicalLogBookID, TLB.OrderNumber AS LegNumber, PreflightAccountID, PreflightLicence, PreflightTime, FuelPlan, FuelFilled, FuelDeparture, FuelArrival, UnitFuel, OilFilledEngine1, OilFilledEngine2, OilTotalEngine1, OilTotalEngine2, UnitOil, DeicingTime, DeicingFluid, DeicingRatio, CRSMS, PreflightNA, B.FlightKind, B.NightTime, B.IFRTime FROM {0} B LEFT JOIN tblTechnicalLogBookLeg TLB ON TLB.BookNumber=B.DocNumber WHERE AirplaneID=@AID AND DocumentationHolder=@DHLD ORDER BY FlightDate ASC, [ATD] DESC, RecordID ASC", mainBookTable);
			FillTableWithAid(sql, table, airplaneId);
		}

		/// <summary>
		/// A null or empty id list returns an empty DataTable without querying. Otherwise the ids
		/// are joined into the IN list, so ids 3 and 7 become "IN (3, 7)".
		/// </summary>
		public DataTable LoadTechnicalLogBookDefects(System.Collections.Generic.IEnumerable<int> tlbIds)
		{
			var tbl = new DataTable();
			if (tlbIds != null && tlbIds.Count() > 0)
			{
				var sql = string.Format("SELECT TechnicalLogBookID, TechnicalLogBookDefectID, LegNumber, DefectDate, ReportedAccountID, RestrictionName AS Description, CorrectiveAction, CorrectedAccountID, CorrectedLicense FROM tblTechnicalLogBookDefect WHERE TechnicalLogBookID IN ({0})", string.Join(", ", tlbIds));
				RunInDataContext(ctx => ctx.FillTable(sql, tbl));
			}
			return tbl;
		}

		/// <summary>
		/// Uses DateTime.MaxValue as the upper date, which puts no limit on the flights included.
		/// </summary>
		public void LoadAggreagateBookData(int airplaneId, AggregateBookTableBase table, string mainBookTable)
		{
			RunInDataContext(ctx => LoadAggreagateBookData(airplaneId, table, mainBookTable, ctx, DateTime.MaxValue));
		}

		public void LoadAggreagateBookData(int airplaneId, AggregateBookTableBase table, string mainBookTable, DateTime toDate)
		{
			RunInDataContext(ctx => LoadAggreagateBookData(airplaneId, table, mainBookTable, ctx, toDate));
		}

		public void LoadAggreagateBookData(int airplaneId, AggregateBookTableBase table, string mainBookTable, DataContext ctx, DateTime toDate)
		{
			var sql = string.Format(
"SELECT FlightDate AS [Date], SUM(ATE) AS FlightTime, SUM(TakeoffCount) AS TOs, SUM(Cycles) AS Cycles, SUM(EngineHours) AS TACH, SUM(Hobbs) AS HOBBS, " +
"SUM(RIN) AS RIN, SUM(PTC) AS PTC, SUM(AcroTime) AS AcroTime, IsAcro FROM {0} WHERE AirplaneId = @AID AND DocumentationHolder=@DHLD AND FlightDate<= @DT " +
"GROUP BY FlightDate, IsAcro ORDER BY FlightDate, IsAcro", mainBookTable);
			ctx.FillTable(sql, table, CommandParam.Int("@AID", airplaneId), CommandParam.Bool("@DHLD", true), CommandParam.DateTime("@DT", toDate.NormalizeForOleDb()));
		}

		public AirplaneSimpleTotals GetSimpleTotals(int airplaneId, string mainBookTable)
		{
			return RunInDataContextReturnValue(ctx => GetSimpleTotals(ctx, airplaneId, mainBookTable));
		}

		/// <summary>
		/// Totals one airplane's whole flight book, filtered to DocumentationHolder true. Counts
		/// are read as int, the meter sums as decimal and the first and last dates as nullable.
		/// Without a result row, v keeps its defaults.
		/// </summary>
		public static AirplaneSimpleTotals GetSimpleTotals(DataContext ctx, int airplaneId, string mainBookTable)
		{
			var v = new AirplaneSimpleTotals();
			var sql = string.Format(
"SELECT MIN(FlightDate) AS DateFirst, MAX(FlightDate) AS DateLast, SUM(ATE) AS Hours, SUM(TakeoffCount) AS Takeoffs, SUM(Cycles) AS Cycles, " +
"SUM(EngineHours) AS Tachs, SUM(Hobbs) AS Hobbs, SUM(RIN) AS Rin, SUM(PTC) AS Ptc FROM {0} WHERE AirplaneId=@AID AND DocumentationHolder=@DHLD", mainBookTable);
			DataTable tbl = new DataTable();
			ctx.FillTable(sql, tbl, CommandParam.Int("@AID", airplaneId), CommandParam.Bool("@DHLD", true));
			if (tbl.Rows.Count > 0)
			{
				v.Hours = DataUtility.ConvertField<int>(tbl.Rows[0], "Hours");
				v.Takeoffs = DataUtility.ConvertField<int>(tbl.Rows[0], "Takeoffs");
				v.Cycles = DataUtility.ConvertField<int>(tbl.Rows[0], "Cycles");
				v.Tachs = DataUtility.ConvertField<decimal>(tbl.Rows[0], "Tachs");
				v.Hobbs = DataUtility.ConvertField<decimal>(tbl.Rows[0], "Hobbs");
				v.Rin = DataUtility.ConvertField<decimal>(tbl.Rows[0], "Rin");
				v.Ptc = DataUtility.ConvertField<decimal>(tbl.Rows[0], "Ptc");
				v.DateFirst = DataUtility.ConvertField<DateTime?>(tbl.Rows[0], "DateFirst");
				v.DateLast = DataUtility.ConvertField<DateTime?>(tbl.Rows[0], "DateLast");
			}
			return v;
		}

		/// <summary>
		/// The ids are compared with tblAirplane.AccountID, so callers pass account ids, not
		/// airplane ids.
		/// </summary>
		public void LoadAllAggregateData(int[] ids, AirplaneAggregateTable table, bool onlyExpired = false)
		{
			RunInDataContext(ctx => LoadAllAggregateData(ids, table, ctx, onlyExpired));
		}

		/// <summary>
		/// Fills table in two passes: rows from tblAirplaneToAggregate tagged 'L', then rows from
		/// tblTechnicalLogBookDefect tagged 'D'. Airplanes with NoWatchLimits set are left out.
		/// With onlyExpired, only rows that are expired and not done are kept. A null or empty id
		/// list returns with table untouched.
		/// </summary>
		public static void LoadAllAggregateData(int[] ids, AirplaneAggregateTable table, DataContext ctx, bool onlyExpired = false)
		{
			if (ids == null || ids.Length == 0)
				return;

			// The aggregate table's field list, and below the defect's common fields in the same
			// form, so both queries fill the same column set.
			var func = new System.Func<DataTable, string>(tb => DataUtility.CreateFieldString(tb, "AGG", ", ", true, true, true, true, true));
			var fields = func(table);
			var idsStr = DataUtility.CreateString<int>(ids, ", ");
			var cond = onlyExpired ? "AND IsExpired=@TRUE AND IsDone=@FALSE" : "";
			// Turns the seven init-state ids into their names. The same text goes into both
			// queries, so the defect table has to expose columns with these names under the AGG
			// alias too.
			var initStates =
				"(SELECT InitialStateName FROM tblAirplaneInitialState WHERE AirplaneInitialStateID=AGG.HoursInitStateID) AS HourInitStateName, " +
				"(SELECT InitialStateName FROM tblAirplaneInitialState WHERE AirplaneInitialStateID=AGG.TakeoffsInitStateID) AS TOsInitStateName, " +
				"(SELECT InitialStateName FROM tblAirplaneInitialState WHERE AirplaneInitialStateID=AGG.CyclesInitialStateID) AS CyclesInitStateName," +
				"(SELECT InitialStateName FROM tblAirplaneInitialState WHERE AirplaneInitialStateID=AGG.TachInitialStateID) AS TachInitStateName, " +
				"(SELECT InitialStateName FROM tblAirplaneInitialState WHERE AirplaneInitialStateID=AGG.HobbsInitialStateID) AS HobbsInitStateName, " +
				"(SELECT InitialStateName FROM tblAirplaneInitialState WHERE AirplaneInitialStateID=AGG.RinInitialStateID) AS RinInitStateName, " +
				"(SELECT InitialStateName FROM tblAirplaneInitialState WHERE AirplaneInitialStateID=AGG.PtcInitialStateID) AS PtcInitStateName";

			var sql = string.Format(
				"SELECT 'L' AS RowType, {0}, {1} FROM tblAirplaneToAggregate AGG LEFT JOIN tblAirplane A ON A.AirplaneID=AGG.AirplaneID WHERE A.NoWatchLimits=@FALSE AND A.AccountID IN ({2}) {3} ORDER BY AGG.Registration, AGG.RestrictionName",
				fields,
				initStates,
				idsStr,
				cond);
			// Both boolean parameters are always bound, even when cond is empty and @TRUE is
			// unused.
			ctx.FillTable(sql, table, CommandParam.Bool("@FALSE", false), CommandParam.Bool("@TRUE", true));

			var tblDefect = new TableTechnicalLogBookDefect();
			// The defect query selects only the fields in AggregatesCommonFields. It aliases the
			// defect id as AirplaneToAggregateID, so defect rows fill the same key column as
			// aggregate rows.
			fields = DataUtility.CreateString(tblDefect.AggregatesCommonFields.Select(c => "AGG.[" + c.ColumnName + "]"), ", ");
			sql = string.Format(
				"SELECT 'D' AS RowType, TechnicalLogBookDefectID AS AirplaneToAggregateID, A.Registration, {0}, {1} FROM tblTechnicalLogBookDefect AGG LEFT JOIN tblAirplane A ON A.AirplaneID=AGG.AirplaneID WHERE A.NoWatchLimits=@FALSE AND A.AccountID IN ({2}) {3} ORDER BY A.Registration, AGG.RestrictionName",
				fields,
				initStates,
				idsStr,
				cond);

			ctx.FillTable(sql, table, CommandParam.Bool("@FALSE", false), CommandParam.Bool("@TRUE", true));

			// Runs after both fills, so the maintenance task data is applied to 'L' and 'D' rows
			// alike.
			table.SetDataFromMaintenanceTaskList();
		}
		#endregion

		#region common utilities

		private void FillTableWithAid(string sql, DataTable table, int aid)
		{
			RunInDataContext(ctx => FillTableWithAid(sql, table, aid, ctx));
		}

		private static void FillTableWithAid(string sql, DataTable table, int aid, DataContext ctx)
		{
			ctx.FillTable(sql, table, CommandParam.Int("@AID", aid), CommandParam.Bool("@DHLD", true));
		}

		/// <summary>
		/// Loads one airplane's consumption rows for a single year from the table named by
		/// tbl.TableName.
		/// </summary>
		public static void LoadAirplaneConsumption(int airplaneId, int year, AirplaneConsumptionTable tbl, DataContext ctx)
		{
			var fields = DataUtility.CreateFieldString(tbl, "", ", ", true, true, true, true, true);
			var sql = string.Format("SELECT {0} FROM {1} WHERE AirplaneID=@AID AND [Year]=@Y", fields, tbl.TableName);
			ctx.FillTable(sql, tbl, CommandParam.Int("@AID", airplaneId), CommandParam.Int("@Y", year));
		}

		/// <summary>
		/// Returns the account id of every row in tblAirplane, unfiltered and in whatever order the
		/// database gives.
		/// </summary>
		public static int[] GetAllAirplanesAccountIds(DataContext ctx)
		{
			DataTable tbl = new DataTable();
			ctx.FillTable("SELECT AccountID FROM tblAirplane", tbl);
			return tbl.AsEnumerable().Select(r => r.Field<int>("AccountID")).ToArray();
		}

		/// <summary>
		/// Returns a new table holding the rows for one airplane and one year. Column names come
		/// from the table's own column objects, so the SQL follows them if they are renamed.
		/// </summary>
		public static AirplaneToYearTable GetYearTable(int airplaneId, int year, DataContext ctx)
		{
			AirplaneToYearTable tbl = new AirplaneToYearTable();
			var fields = DataUtility.CreateFieldString(tbl, "", ", ", false, false, true, true, true);
			var sql = string.Format("SELECT {0} FROM {1} WHERE {2}=@AID AND {3}=@YEAR",
				fields, tbl.TableName, tbl.colAirplaneID.ColumnName, tbl.colYear.ColumnName);

			ctx.FillTable(sql, tbl, CommandParam.Int("@AID", airplaneId), CommandParam.Int("@YEAR", year));
			return tbl;
		}

		public DateTime GetLastFlightDate(int airplaneId)
		{
			DateTime dt = DateTime.MinValue;
			RunInDataContext(ctx => dt = GetLastFlightDate(ctx, airplaneId));
			return dt;
		}

		/// <summary>
		/// Finds the airplane's book code in the global lookup list, maps it to its flight book
		/// table, and takes the latest FlightDate there. Unlike the log book queries, this one does
		/// not filter by DocumentationHolder.
		/// </summary>
		public static DateTime GetLastFlightDate(DataContext ctx, int airplaneId)
		{
			var airplaneKindBook = GlobalLists.AirplaneLookupList.TableAirplanes.GetBookByAirplaneId(airplaneId);
			var dbTable = AirplaneKindMainBook.FindByCode(airplaneKindBook).MainBookParam.DbTable;
			var sql = string.Format("SELECT MAX(FlightDate) FROM {0} WHERE AirplaneID=@AID", dbTable);
			DateTime res = ctx.RunSqlGetScalar<DateTime>(sql, CommandParam.Int("@AID", airplaneId));
			return res;
		}

		/// <summary>
		/// Reads the stored TatRemindSentTime for one airplane.
		/// </summary>
		public static DateTime GetTatRemindSentTime(DataContext ctx, int airplaneId)
		{
			var snt = ctx.RunSqlGetScalar<DateTime>("SELECT TatRemindSentTime FROM tblAirplane WHERE AirplaneID=@AID", CommandParam.Int("@AID", airplaneId));
			return snt;
		}

		public void SetTatRemindSentTime(int airplaneId, DateTime? sentTime)
		{
			RunInDataContext(ctx => SetTatRemindSentTime(ctx, airplaneId, sentTime));
		}

		/// <summary>
		/// Stores sentTime, which may be null, as TatRemindSentTime for one airplane.
		/// </summary>
		public static void SetTatRemindSentTime(DataContext ctx, int airplaneId, DateTime? sentTime)
		{
			ctx.RunSql("UPDATE tblAirplane SET TatRemindSentTime=@SNT WHERE AirplaneID=@AID", CommandParam.DateTime("@SNT", sentTime), CommandParam.Int("@AID", airplaneId));
		}

		/// <summary>
		/// GROUP BY gives each CamoOrgID once, and rows whose value converts to 0 are dropped. For
		/// example, airplanes with CamoOrgID 5, 5 and 0 give [5].
		/// </summary>
		public int[] GetAirplanesCAMOs(int[] airplaneIds)
		{
			if (airplaneIds == null || airplaneIds.Length == 0)
				return new int[0];
			string sql = string.Format("SELECT CamoOrgID FROM tblAirplane WHERE AirplaneID IN ({0}) GROUP BY CamoOrgID", string.Join(", ", airplaneIds));
			DataTable tbl = new DataTable();
			RunInDataContext(ctx => ctx.FillTable(sql, tbl));
			var camoIds = 
				(from DataRow r in tbl.AsEnumerable()
				 where DataUtility.ConvertField<int>(r, "CamoOrgID") != 0
				 select DataUtility.ConvertField<int>(r, "CamoOrgID")).ToArray();
			return camoIds;
		}

		/// <summary>
		/// Lists the ids of all airplanes whose CamoOrgID equals camoAccountID.
		/// </summary>
		public int[] GetCAMOAirplanes(int camoAccountID)
		{
			var tbl = new DataTable();
			RunInDataContext(ctx => ctx.FillTable("SELECT AirplaneID FROM tblAirplane WHERE CamoOrgID=@CID", tbl, CommandParam.Int("@CID", camoAccountID)));
			return tbl.AsEnumerable().Select( r => r.Field<int>("AirplaneID")).ToArray();
		}

		/// <summary>
		/// Returns each airplane that has an aggregate using any of the given maintenance task ids
		/// once. A null or empty input returns an empty array without a query.
		/// </summary>
		public int[] GetMaintenanceTaskUsage(System.Collections.Generic.IEnumerable<int> taskIds)
		{
			if (taskIds == null || taskIds.Count() == 0)
				return new int[0]{};
			var tbl = new DataTable();
			var sql = string.Format("SELECT AirplaneID FROM tblAirplaneToAggregate WHERE MaintenanceTaskID IN ({0}) GROUP BY AirplaneID", string.Join(", ", taskIds));
			RunInDataContext(ctx => ctx.FillTable(sql, tbl));
			return tbl.AsEnumerable().Select(r => DataUtility.ConvertField<int>(r, "AirplaneID")).ToArray();
		}

		/// <summary>
		/// Writes the import date by registration, while GetLastCamoImportDate reads it back by
		/// airplane id.
		/// </summary>
		public static void SetLastCamoImportDate(DataContext ctx, string registration, DateTime date)
		{
			ctx.RunSql("UPDATE tblAirplane SET LastCamoImport=@DT WHERE Registration=@REG", CommandParam.DateTime("@DT", date), CommandParam.String("@REG", registration));
		}

		public static DateTime GetLastCamoImportDate(DataContext ctx, int airplaneId)
		{
			return ctx.RunSqlGetScalar<DateTime>("SELECT LastCamoImport FROM tblAirplane WHERE AirplaneID=@AID", CommandParam.Int("@AID", airplaneId));
		}

		public void SetFooAirplanesChange()
		{
			// The snapshot runs inside one transaction call, so the copy and the recalculation
			// share the same connection and transaction.
			RunInDataContextTransaction(SetFooAirplanesChange);
		}

		private static void SetFooAirplanesChange(DataContext ctx)
		{
			// The copy into the Prev columns has to come before the recalculation below; in the
			// other order, Prev would end up equal to the new Current. It covers every airplane
			// row, unfiltered.
			ctx.RunSql("UPDATE tblAirplane SET FooPrevFlightTime=FooCurrentFlightTime, FooPrevEngineHours=FooCurrentEngineHours, FooPrevTakeoffCount=FooCurrentTakeoffCount, FooPrevCycles=FooCurrentCycles, FooPrevHobbs=FooCurrentHobbs, FooPrevRin=FooCurrentRin, FooPrevPtc=FooCurrentPtc");
			// Airplanes come from the global lookup list, not from tblAirplane. An airplane
			// missing from that list, or whose book code FindByCode cannot match, keeps its old
			// Current values, which now equal Prev.
			var map = from r in GlobalLists.AirplaneLookupList.TableAirplanes.AsEnumerable()
					  select new
					  {
						  AirplaneId = r.Field<int>(GlobalLists.AirplaneLookupList.TableAirplanes.colAirplaneID),
						  Book = r.ConvertField<string>(GlobalLists.AirplaneLookupList.TableAirplanes.colAirplaneKindBook)
					  };
			foreach (var item in map)
			{
				var km = AirplaneKindMainBook.FindByCode(item.Book);
				if (km != null)
				{
					var tbl = new DataTable();
					// Sums the whole flight book for the airplane, with no DocumentationHolder
					// filter.
					string sql = string.Format("SELECT SUM(ATE) AS FlightTimeSum, SUM(TakeoffCount) AS TakeoffSum, SUM(EngineHours) AS EngineHoursSum, " +
					"SUM(Cycles) AS CyclesSum, SUM(Hobbs) AS HobbsSum, SUM(Rin) AS RinSum, SUM(Ptc) AS PtcSum FROM {0} WHERE AirplaneID=@AID", km.MainBookParam.DbTable);
					ctx.FillTable(sql, tbl, CommandParam.Int("@AID", item.AirplaneId));
					if (tbl.Rows.Count != 0)
					{
						// Time, takeoffs and cycles are bound as Int32, and engine hours, Hobbs,
						// RIN and PTC as Currency. The DataRow values are passed as read, so a
						// NULL sum is passed on as a DBNull value.
						ctx.RunSql("UPDATE tblAirplane SET FooCurrentFlightTime=@FT, FooCurrentEngineHours=@EH, FooCurrentTakeoffCount=@TO, FooCurrentCycles=@CYC, FooCurrentHobbs=@HB, FooCurrentRin=@RIN, FooCurrentPtc=@PTC WHERE AirplaneID=@AID",
							new CommandParam("@FT", DbType.Int32, tbl.Rows[0]["FlightTimeSum"]),
							new CommandParam("@EH", DbType.Currency, tbl.Rows[0]["EngineHoursSum"]),
							new CommandParam("@TO", DbType.Int32, tbl.Rows[0]["TakeoffSum"]),
							new CommandParam("@CYC", DbType.Int32, tbl.Rows[0]["CyclesSum"]),
							new CommandParam("@HB", DbType.Currency, tbl.Rows[0]["HobbsSum"]),
							new CommandParam("@RIN", DbType.Currency, tbl.Rows[0]["RinSum"]),
							new CommandParam("@PTC", DbType.Currency, tbl.Rows[0]["PtcSum"]),
							CommandParam.Int("@AID", item.AirplaneId));
					}
				}
			}
		}

		/// <summary>
		/// The inner join keeps only airplanes whose CamoOrgID matches an organization with
		/// ProvideCamoData true. The returned sequence is lazy, so each AirplaneFooChange is built
		/// only when it is enumerated, over the already filled table.
		/// </summary>
		public System.Collections.Generic.IEnumerable<AirplaneFooChange> GetAllAirplanesFooChangeForCamoEmails()
		{
			var tbl = new DataTable();
			var sql = "SELECT AirplaneID, Registration, CamoOrgID, ProvideCamoData, EmailCamo, OrganizationName, " +
			"FooCurrentFlightTime, FooCurrentTakeoffCount, FooCurrentCycles, FooCurrentEngineHours, FooCurrentHobbs, FooCurrentRin, FooCurrentPtc, " +
			"FooPrevFlightTime, FooPrevTakeoffCount, FooPrevCycles, FooPrevEngineHours, FooPrevHobbs, FooPrevRin, FooPrevPtc " +
			"FROM tblAirplane A INNER JOIN tblOrganization O ON O.AccountID = A.CamoOrgID " +
			"WHERE O.ProvideCamoData=@T";
			RunInDataContext(ctx => ctx.FillTable(sql, tbl, CommandParam.Bool("@T", true)));
			return tbl.AsEnumerable().Select(r => new AirplaneFooChange(r));
		}

		#endregion

		#region Simple working utilities

		/// <summary>
		/// Sets the PlanInServCal flag on the listed aggregates; a null or empty list issues no
		/// SQL.
		/// </summary>
		public static void SetAggregatePlanInServCal(DataContext ctx, bool isPlan, params int[] aggregateIds)
		{
			if (aggregateIds == null || aggregateIds.Length == 0)
				return;
			
			var sql = string.Format("UPDATE tblAirplaneToAggregate SET PlanInServCal=@V WHERE AirplaneToAggregateID IN ({0})", string.Join(", ", aggregateIds));
			ctx.RunSql(sql, CommandParam.Bool("@V", isPlan));
		}

		public void SetAggregateShowInServCal(bool show, params int[] aggregateIds)
		{
			RunInDataContext(ctx => SetAggregateShowInServCal(ctx, show, aggregateIds));
		}

		/// <summary>
		/// Same pattern for ShowInServCal; the instance overload above opens its own context first.
		/// </summary>
		public static void SetAggregateShowInServCal(DataContext ctx, bool show, params int[] aggregateIds)
		{
			if (aggregateIds == null || aggregateIds.Length == 0)
				return;
			var sql = string.Format("UPDATE tblAirplaneToAggregate SET ShowInServCal=@V WHERE AirplaneToAggregateID IN ({0})", string.Join(", ", aggregateIds));
			ctx.RunSql(sql, CommandParam.Bool("@V", show));
		}
		#endregion

		#region airplane tariffs

		/// <summary>
		/// With a null or empty id list, the WHERE clause is left off and every row of
		/// tblAirplaneToTariff is loaded.
		/// </summary>
		public static void LoadAirplaneTariffs(DataContext ctx, AirplaneTariffTable tbl, int[] airplaneIds)
		{
			var fields = DataUtility.CreateFieldString(tbl, "", ", ", true, true, true, true, true);
			string sql = string.Format("SELECT {0} FROM tblAirplaneToTariff", fields);
			if (airplaneIds != null && airplaneIds.Length > 0)
				sql += string.Format(" WHERE AirplaneID IN ({0})", string.Join(", ", airplaneIds));
			ctx.FillTable(sql, tbl as DataTable);
		}

		public void LoadAirplaneTariffs(AirplaneTariffTable tbl, int[] airplaneIds)
		{
			RunInDataContext(ctx => LoadAirplaneTariffs(ctx, tbl, airplaneIds));
		}

		/// <summary>
		/// Runs two queries in one context: first the distinct tariff codes used by the airplanes,
		/// then the tariff rows for those codes that are still valid today. If there are no codes,
		/// the empty TariffTable is returned.
		/// </summary>
		public TariffTable GetTariffsForRepricing(int[] airplaneIds)
		{
			TariffTable tbl = new TariffTable();
			var tblAT = new DataTable();
			string sql = "SELECT TariffCode FROM tblAirplaneToTariff";
			if (airplaneIds != null && airplaneIds.Length > 0)
				sql += string.Format(" WHERE AirplaneID IN ({0})", string.Join(", ", airplaneIds));
			sql += " GROUP BY TariffCode";
			RunInDataContext(ctx =>
			{
				ctx.FillTable(sql, tblAT);
				var tariffCodes = tblAT.AsEnumerable().Select(r => r.ConvertField<string>("TariffCode")).ToArray();
				if (tariffCodes != null && tariffCodes.Length > 0)
				{
					var func = new System.Func<DataTable, string>(tb => DataUtility.CreateFieldString(tb, string.Empty, ", ", true, true, true, true, true));
					var fields = func(tbl);
					// Each code gets its own parameter, so codes "A" and "B" become "IN (@TC0,
					// @TC1)". @TD is added last as today's date, and a ValidTo of NULL counts as
					// open-ended.
					var codeParamNames = tariffCodes.Select((c, i) => "@TC" + i).ToArray();
					var cmdParams = tariffCodes.Select((c, i) => CommandParam.String(codeParamNames[i], c)).ToList();
					cmdParams.Add(CommandParam.DateTime("@TD", DateTime.Today));
					sql = string.Format(
						"SELECT {0} FROM tblTariff WHERE Code IN ({1}) AND (ValidTo IS NULL OR ValidTo >= @TD) ORDER BY Code",
						fields, string.Join(", ", codeParamNames));
					ctx.FillTable(sql, tbl, cmdParams.ToArray());
				}
			});
			return tbl;
		}

		#endregion airplane tariffs
	}
}
