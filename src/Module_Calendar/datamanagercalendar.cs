/*
 * Builds calendar content for an aviation scheduling data layer and keeps it consistent. It reads
 * stored calendar events, and it turns flight orders and planned aggregate or defect limits into
 * calendar rows that are shown but not saved. It saves and deletes events with their linked
 * accounts inside transactions. After an aircraft reservation changes, it re-runs the aircraft
 * limit check over later reservations. It also keeps the queues used for external synchronization:
 * events flagged unsynchronized, and ids of deleted synchronized events. Database access goes
 * through the base class's RunInDataContext helpers, and static overloads take a caller's
 * DataContext so they can join an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;
using FO.Data.Filtering;
using FO.Gen;
using FO.Module_Accounts;
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Calendar
{
    public class DataManagerCalendar : DataManager
	{
		#region Load
        #region LoadAllCalendar
        /// <summary>
        /// Fills tbl with stored calendar events that match the filter's label flags, visibility of
        /// internal events and an optional SQL security filter. The result is appended to tbl
        /// through FillTable.
        /// </summary>
        public void LoadAllCalendar(TableCalendar tbl, string securityFilter, DateInterval timeRange, CalendarFilter calFlt)
        {
            // When neither event kind is requested the query is skipped and tbl is left as it was.
            if (!calFlt.GenericEvents && !calFlt.Reservation) { return; }
            string fields = DataUtility.CreateFieldString(tbl, string.Empty, ", ", true, true, true, true, true);
            string sql = string.Format("SELECT {0} FROM {1} ", fields, tbl.TableName);
            string filter = string.Empty;
            if(calFlt.GenericEvents) { filter += string.Format("Label={0}", 0); }
            if(calFlt.Reservation) { if(!string.IsNullOrEmpty(filter)) { filter += " OR "; } filter += string.Format("Label={0}", 2); }
            if(!string.IsNullOrEmpty(filter) || !string.IsNullOrEmpty(securityFilter) || !calFlt.Internals) { sql += " WHERE "; }
            if(!string.IsNullOrEmpty(filter)) { sql += string.Format("({0})", filter); }
            if(!calFlt.Internals) { sql += " AND IsInternal=0 "; }
            // securityFilter is raw SQL inserted as given, inside its own parentheses.
            if(!string.IsNullOrEmpty(securityFilter)) { if(!string.IsNullOrEmpty(filter)) { sql += " AND "; } sql += string.Format(" ({0})", securityFilter); }
            RunInDataContext(ctx => { ctx.FillTable(sql, tbl); });
        }
        #endregion

        #region LoadOrders
        /// <summary>
        /// Builds calendar rows from flight orders instead of tblCalendar. Each row gets CalendarID
        /// 0 and points back to its order through RelatedRecordId. ids narrows the query to the
        /// given orders; null or empty loads every order in the selected states.
        /// </summary>
        public void LoadOrders(TableCalendar tblCal, CalendarFilter calFlt, params int[] ids)
        {
            if(!calFlt.Orders && !calFlt.Offers) { return; }
            int[] states = new int[] { 3, 5, 10, 30 }; List<int> orderStates = new List<int>();
            if(calFlt.Orders) { orderStates.AddRange(states); }
            if(calFlt.Offers) { orderStates.Add(11); }
            string idsSql = string.Empty;
            // Example: ids {7, 9} appends " AND FlightOrderID IN (7, 9)".
            if(ids != null && ids.Length > 0) { idsSql = string.Format(" AND FlightOrderID IN ({0})", string.Join(", ", ids)); }
            string sql = string.Format("SELECT FlightOrderID, RequiredDate, RequiredATD, DocNumber, ExternalNumber, ETE, AirplaneTypeID, " +
                "OrderState, PilotAccountID, AirplaneID, IsPaid FROM tblFlightOrder WHERE OrderState IN ({0}) AND (NOT RequiredDate IS NULL){1}", string.Join(", ", orderStates), idsSql);
            DataTable tblTmp = new DataTable();
            RunInDataContext(ctx => { ctx.FillTable(sql, tblTmp, CommandParam.Int("@STAT", 10)); });
            // ConvertField is used for nullable columns, while FlightOrderID, the key, is read
            // with Field<int>.
            var rows = from r in tblTmp.AsEnumerable()
                       select new
                       {
                           FlightOrderID = r.Field<int>("FlightOrderID"), RequiredDate = r.ConvertField<DateTime>("RequiredDate"), RequiredATD = r.ConvertField<DateTime>("RequiredATD"),
                           ETE = r.ConvertField<int>("ETE"), DocNumber = r.ConvertField<string>("DocNumber"), ExternalNumber = r.ConvertField<string>("ExternalNumber"),
                           AirplaneTypeID = r.ConvertField<int>("AirplaneTypeID"), OrderState = r.ConvertField<int>("OrderState"), OrderIsPaid = r.ConvertField<bool>("IsPaid"),
                           PilotAccountID = r.ConvertField<int>("PilotAccountID"), AirplaneID = r.ConvertField<int>("AirplaneID")
                       };
            foreach(var row in rows)
            {
                CalendarRow newRow = tblCal.NewRow() as CalendarRow;
                newRow.CalendarID = 0; newRow.RelatedRecordId = row.FlightOrderID; newRow.OrderState = row.OrderState; newRow.OrderIsPaid = row.OrderIsPaid;
                // Offers (state 11) get label 5 and every other loaded order gets label 3, so the
                // two kinds can be told apart in the calendar.
                newRow.Type = 0; newRow.Status = 2; newRow.Label = row.OrderState == 11 ? 5 : 3;
                // The start combines the day from RequiredDate with the hour, minute and second
                // from RequiredATD.
                newRow.StartDate = new DateTime(row.RequiredDate.Year, row.RequiredDate.Month, row.RequiredDate.Day, row.RequiredATD.Hour, row.RequiredATD.Minute, row.RequiredATD.Second);
                newRow.PilotAccountID = row.PilotAccountID; newRow.AirplaneID = row.AirplaneID; newRow.IsConfirmed = true;
                // An order with no positive ETE is drawn as 60 minutes long. For example, ETE 0
                // gives an end 60 minutes after the start, and ETE 90 gives an end 90 minutes
                // after it.
                int ete = row.ETE > 0 ? row.ETE : 60;
                // Any ATD in the midnight hour marks the row all-day, including times such as
                // 00:30.
                newRow.EndDate = newRow.StartDate.AddMinutes(ete); if(row.RequiredATD.Hour == 0) { newRow.AllDay = true; }
                // ExternalNumber takes priority in the subject, and DocNumber is used only when
                // ExternalNumber is null or empty.
                string docNum = string.IsNullOrEmpty(row.ExternalNumber) ? row.DocNumber : row.ExternalNumber;
                string aType = row.AirplaneTypeID != 0 ? GlobalLists.AirplaneTypeList.TableList.GetTypeName(row.AirplaneTypeID) : string.Empty;
                var sfx = string.Empty;
                // Canceled orders get the canceled suffix. Unpaid orders get the unpaid suffix
                // unless they are offers, which never get it.
                if(newRow.OrderState == 40) { sfx = string.Format(" - {0}", Resources.orderCanceled_titleSufix); }
                else if(newRow.OrderState != 11 && !newRow.OrderIsPaid) { sfx = string.Format(" - {0}", Resources.orderUnpaid_titleSufix); }
                // Example: document "A12", a known type name "C172" and an unpaid order give "A12
                // (C172) - " followed by the unpaid suffix. AirplaneTypeID 0 gives empty
                // parentheses.
                newRow.Subject = string.Format("{0} ({1}){2}", docNum, aType, sfx);
                // Resource XML is filled before the row is added, so the table never holds a row
                // without it.
                newRow.FillResourcesXml(); tblCal.Rows.Add(newRow);
            }
        }
        #endregion

        #region LoadAggregates
        /// <summary>
        /// Each enabled flag adds one source table, and its rows carry their own label: 11 for
        /// aggregates and 12 for defects.
        /// </summary>
        public void LoadAggregates(TableCalendar tblCal, DateInterval timeRange, CalendarFilter calFlt)
        {
            if(calFlt.Aggregates) { LoadAggregatesTable(tblCal, timeRange, "tblAirplaneToAggregate", "AirplaneToAggregateID", 11); }
            if(calFlt.Defects) { LoadAggregatesTable(tblCal, timeRange, "tblTechnicalLogBookDefect", "TechnicalLogBookDefectID", 12); }
        }
        /// <summary>
        /// Loads open planned limits from one table as single-day, all-day calendar rows. tblName
        /// and idColumnName are formatted straight into the SQL, so they must be real table and
        /// column names. The query keeps rows that are not done, are shown in the calendar and have
        /// a DatePlan, for airplanes whose limits are watched.
        /// </summary>
        public void LoadAggregatesTable(TableCalendar tblCal, DateInterval timeRange, string tblName, string idColumnName, int labelId)
        {
            DataTable tblAgg = new DataTable();
            string sqlPt1 = "SELECT {0}, L.AirplaneID, RestrictionName, RestrictionDate, DatePlan, IsDone FROM {1} L LEFT JOIN tblAirplane A " + 
				"ON A.AirplaneID=L.AirplaneID WHERE A.NoWatchLimits=@FALSE AND IsDone=@FALSE AND (ShowInCalendar=@TRUE AND DatePlan IS NOT NULL)";
            string sql = string.Format(sqlPt1, idColumnName, tblName);
            RunInDataContext(ctx => { ctx.FillTable(sql, tblAgg, CommandParam.Bool("@FALSE", false), CommandParam.Bool("@TRUE", true)); });
            var rows = from r in tblAgg.AsEnumerable()
                       select new { ID = r.Field<int>(idColumnName), AirplaneID = r.Field<int>("AirplaneID"), Date = r.ConvertField<DateTime>("DatePlan"), Name = r.ConvertField<string>("RestrictionName") };
            foreach(var row in rows)
            {
                // Rows without an airplane are dropped, because each calendar row here is tied to
                // an aircraft.
                if(row.AirplaneID != 0)
                {
                    CalendarRow newRow = tblCal.NewRow() as CalendarRow;
                    newRow.CalendarID = 0; newRow.RelatedRecordId = row.ID; newRow.Type = 0;
                    // Start and end are both DatePlan, so the limit shows as a one-day marker.
                    newRow.Status = 2; newRow.Label = labelId; newRow.StartDate = newRow.EndDate = row.Date; newRow.AllDay = true;
                    newRow.AirplaneID = row.AirplaneID; newRow.IsConfirmed = true; newRow.Subject = row.Name; newRow.PublicityLevel = PublicityLevel.None.Level;
                    tblCal.Rows.Add(newRow);
                }
            }
        }
        #endregion
		#endregion

		#region Save
		#region DisconnectOrder
        /// <summary>
        /// Clears the flight order link on one calendar event using the caller's context, so it can
        /// run inside an open transaction.
        /// </summary>
        public static void DisconnectOrder(int calendarId, DataContext ctx)
        {
            const string sqlPt1 = "UPDATE tblCalendar SET FlightOrderNumber=NULL WHERE CalendarID=@ID";
            ctx.RunSql(sqlPt1, CommandParam.Int("@ID", calendarId));
        }
        /// <summary>
        /// Runs the same update in a context of its own.
        /// </summary>
        public void DisconnectOrder(int calendarId)
        {
            RunInDataContext(ctx => { DisconnectOrder(calendarId, ctx); });
        }
		#endregion

		#region GetCalendarRow
        /// <summary>
        /// Returns null when no event has that CalendarID.
        /// </summary>
        public CalendarRow GetCalendarRow(int calendarId)
        {
            TableCalendar tbl = new TableCalendar();
            CalendarRow row = null;
            RunLoadEntityTablesSimple(tbl, tbl.colCalendarID, calendarId);
            if(tbl.Rows.Count > 0 && tbl.EntityTypedRow != null) { row = tbl.EntityTypedRow; }
            return row;
        }
        #endregion

        #region GetOrderRow
        /// <summary>
        /// Returns the order as a calendar row, or null. A row appears only when
        /// CalendarFilter.Default enables orders or offers and the order passes the state and
        /// RequiredDate conditions.
        /// </summary>
        public CalendarRow GetOrderRow(int orderId)
        {
            TableCalendar tbl = new TableCalendar();
            CalendarRow row = null;
            LoadOrders(tbl, CalendarFilter.Default, new int[] { orderId });
            if(tbl.Rows.Count > 0 && tbl.EntityTypedRow != null) { row = tbl.EntityTypedRow; }
            return row;
        }
        #endregion

        #region GetAirplaneRows
        /// <summary>
        /// Returns every stored calendar event for one airplane, with no date or label limit.
        /// </summary>
        public CalendarRow[] GetAirplaneRows(int airplaneId)
        {
            TableCalendar tbl = new TableCalendar();
            string fields = DataUtility.CreateFieldString(tbl, string.Empty, ", ", true, true, false, true, true);
            string sqlPt1 = "SELECT {0} FROM {1} WHERE {2}=@AID";
            string sql = string.Format(sqlPt1, fields, tbl.TableName, tbl.colAirplaneID.ColumnName);
            RunInDataContext(ctx => { ctx.FillTable(sql, tbl, CommandParam.Int("@AID", airplaneId)); });
            // The typed table yields its rows as CalendarRow instances, so the query casts each
            // one.
            var rws = (from CalendarRow r in tbl.AsEnumerable()
                       select r).ToArray();
            return rws;
        }
        #endregion

        #region LoadEvent
        /// <summary>
        /// Loads the event and its account links in the same context.
        /// </summary>
        public void LoadEvent(int eventID, EntityCalendarEvent ds)
        {
            RunLoadEntityTablesSimple(ds.TableCalendar, ds.TableCalendar.colCalendarID, eventID, ctx =>
                {
                    LoadRelatedTable(ctx, ds.TableAccounts, ds.TableAccounts.colCalendarID, eventID);
                });
        }
        #endregion

        #region LoadEventByFooID
        /// <summary>
        /// Looks the event up by its external FooID. Accounts are keyed by CalendarID, so they are
        /// loaded only when the event is found, using the CalendarID read from the loaded row.
        /// </summary>
        public void LoadEventByFooID(int fooID, EntityCalendarEvent ds)
        {
            RunLoadEntityTablesSimple(ds.TableCalendar, ds.TableCalendar.colFooID, fooID, ctx =>
                {
                    if(ds.TableCalendar.IsLoaded)
                    {
                        int evId = ds.TableCalendar.EntityTypedRow.CalendarID;
                        LoadRelatedTable(ctx, ds.TableAccounts, ds.TableAccounts.colCalendarID, evId);
                    }
                });
        }
        #endregion

        #region LoadEvents
        /// <summary>
        /// Loads several events and the account links of those same ids in one context.
        /// </summary>
        public void LoadEvents(EntityCalendarEvent ds, params int[] ids)
        {
            RunLoadEntityTablesSimple(ds.TableCalendar, ds.TableCalendar.colCalendarID, ids, ctx =>
                {
                    RunLoadEntityTablesSimple(ctx, ds.TableAccounts, ds.TableAccounts.colCalendarID, ids);
                });
        }
        #endregion
 		
		#region SaveEvent
        /// <summary>
        /// Saves an event and then rechecks later reservations of its airplane. The recheck inputs
        /// are read before saving. For an existing event whose stored StartDate is earlier than the
        /// new one, the stored label, airplane and end date are used instead, so the recheck starts
        /// from where the event was before.
        /// </summary>
        public void SaveEvent(EntityCalendarEvent ds)
        {
            int label = ds.TableCalendar.EntityTypedRow.Label;
            int airplaneId = ds.TableCalendar.EntityTypedRow.AirplaneID;
            int calendarId = ds.TableCalendar.EntityTypedRow.CalendarID;
            DateTime endDate = ds.TableCalendar.EntityTypedRow.EndDate;
            if (calendarId > 0)
            {
                EntityCalendarEvent dsOld = new EntityCalendarEvent();
                dsOld.LoadEntity(calendarId);
                if (dsOld.IsLoaded && dsOld.TableCalendar.EntityTypedRow.StartDate < ds.TableCalendar.EntityTypedRow.StartDate) {
                    label = dsOld.TableCalendar.EntityTypedRow.Label;
                    airplaneId = dsOld.TableCalendar.EntityTypedRow.AirplaneID;
                    calendarId = dsOld.TableCalendar.EntityTypedRow.CalendarID;
                    endDate = dsOld.TableCalendar.EntityTypedRow.EndDate;
                }
            }
            // Clearing IsSynchronized puts the event back into the list returned by
            // GetEventsToSynchronization.
            ds.TableCalendar.EntityTypedRow.IsSynchronized = false;
            // The save and the recheck share one transaction, so the exceed flags commit or roll
            // back together with the event. calendarId is excluded from the recheck data.
            RunInDataContextTransaction(ctx => { UpdateEvent(ds, ctx); RunCheckNextReservations(ctx, label, airplaneId, endDate, calendarId); });
        }
        #endregion

        #region DeleteEvent
        /// <summary>
        /// Deletes an event and its account links, then rechecks the airplane's later reservations,
        /// all in one transaction.
        /// </summary>
        public void DeleteEvent(EntityCalendarEvent ds)
        {
            // Values are captured before Delete(), because the current values of a deleted DataRow
            // can no longer be read.
            int label = ds.TableCalendar.EntityTypedRow.Label;
            int airplaneId = ds.TableCalendar.EntityTypedRow.AirplaneID;
            DateTime endDate = ds.TableCalendar.EntityTypedRow.EndDate;
            RunInDataContextTransaction(ctx =>
            {
                // An event known to the external calendar (FooID not 0) is queued in
                // tblCalendarDeleted so that synchronization can remove it there.
                if (ds.TableCalendar.EntityTypedRow.FooID != 0)
                {
                    SaveDeletedEvent(ds.TableCalendar.EntityTypedRow.FooID, ctx);
                }
                // References from flight orders are erased before the row is removed.
                DataManagerFlightOrder.EraseCalendarReference(ctx, ds.TableCalendar.colCalendarID.GetValue<int>());
                ds.TableCalendar.EntityRow.Delete();
                // Delete() only marks the row; UpdateEntityTable here writes the deletion to the
                // database.
                UpdateEvent(ds, ctx);
                RunCheckNextReservations(ctx, label, airplaneId, endDate);
            });
        }
        #endregion

        #region UpdateEvent
        /// <summary>
        /// Writes pending changes of the event table first and then of its account links, within
        /// the caller's context.
        /// </summary>
        public void UpdateEvent(EntityCalendarEvent ds, DataContext ctx)
        {
            UpdateEntityTable(ds.TableCalendar, ds.TableCalendar.colCalendarID, ctx);
            UpdateEntityTable(ds.TableAccounts, ds.TableAccounts.colCalendarToAccountID, ctx);
        }
		#endregion

        #region RunCheckNextReservations
        private void RunCheckNextReservations(DataContext ctx, int label, int airplaneId, DateTime endDate, params int[] excludeIds)
        {
            // Only reservations take part in aircraft limit checks, so other labels skip the recheck.
            if (label == EntityCalendarEvent.LabelIdAirplaneReservation)
            {
                RecheckAirplaneReservations(airplaneId, endDate, ctx, excludeIds);
            }
        }
        #endregion

		#region SaveDeletedEvent
        /// <summary>
        /// Queues an external id for deletion, at most once. A scalar of 0 is taken to mean the id
        /// is not queued yet.
        /// </summary>
        private static void SaveDeletedEvent(int fooId, DataContext ctx)
        {
            string sql = string.Format("SELECT CalendarDeletedID FROM tblCalendarDeleted WHERE CalendarID=@CID");
            int id = ctx.RunSqlGetScalar<int>(sql, CommandParam.Int("@CID", fooId));
            if (id == 0)
            {
                DataCommandHelper.RunInsert(ctx, "tblCalendarDeleted", FieldParam.Int("CalendarID", fooId));
            }
        }
		#endregion
		
		#region DeletedEvents
        /// <summary>
        /// Returns the queued external ids, read from the CalendarID column of tblCalendarDeleted.
        /// </summary>
        public List<int> GetIdsToDelete()
        {
            DataTable tbl = new DataTable();
            RunInDataContext(ctx =>
            {
                ctx.FillTable("SELECT CalendarID FROM tblCalendarDeleted", tbl);
            });

            List<int> ids = new List<int>();
            ids.AddRange(from r in tbl.AsEnumerable() select r.Field<int>("CalendarID"));

            return ids;
        }
        
        /// <summary>
        /// Removes processed ids from the deletion queue. A null or empty list sends no SQL.
        /// </summary>
        public void RemoveIdsToDelete(IEnumerable<int> fooIds)
        {
            if (fooIds == null || fooIds.Count() == 0) { return; }
            RunInDataContext(ctx =>
            {
                string sql = string.Format("DELETE FROM tblCalendarDeleted WHERE CalendarID IN ({0})", string.Join(", ", fooIds));
                ctx.RunSql(sql);
            });
        }
		#endregion
		
		#region AccountsToCalendarForProject
        /// <summary>
        /// GROUP BY yields each account linked to any event once. The enumeration runs over the
        /// table that is already filled.
        /// </summary>
        public IEnumerable<int> GetAllDistinctAccountsToCalendar()
        {
            DataTable tbl = new DataTable();
            RunInDataContext(ctx =>
            {
                string sql = string.Format("SELECT AccountID FROM {0} GROUP BY AccountID", "tblCalendarToAccount");
                ctx.FillTable(sql, tbl);
            });

            return from r in tbl.AsEnumerable() select r.ConvertField<int>("AccountID");
        }
		#endregion
		
		#region GetAirplaneAllReservationLimits
        /// <summary>
        /// Получает налетаное время в минутах и кол-во взлетов для всех резерваций самолета
        /// </summary>
        /// <param name="airplaneId">Идентификатор самолета</param>
        /// <param name="minutes">Минут</param>
        /// <param name="takeoffCount">Взлетов</param>
        /// <param name="tillTime">До какого времени минут и взлетов учитывать (если 0, то все).</param>
        /// <param name="exceptCalendarId">Исключая события календаря ID</param>
        public static void GetAirplaneAllReservationLimits(DataContext ctx, int airplaneId, out int minutes, out int takeoffCount, bool onlyConfirmed, DateTime tillTime, params int[] exceptCalendarId)
        {
            // Sums ETE minutes and takeoffs of the airplane's events that end after its last
            // flight date, optionally up to tillTime and only for confirmed events. Example:
            // events ending after the last flight with ETE 60 and 45 and takeoffs 1 and 2 give
            // minutes 105 and takeoffCount 3.
            minutes = 0; takeoffCount = 0;
            List<CommandParam> prms = new List<CommandParam>();
            CommandParam prmAID = CommandParam.Int("@AID", airplaneId);
            CommandParam prmLDT = CommandParam.DateTime("@LDT", DateTime.MinValue);
            prms.Add(prmAID); prms.Add(prmLDT);

            const string sqlPt1 = "SELECT SUM(ETE) AS ETEsum, SUM(TakeoffCount) AS TOsum FROM tblCalendar WHERE AirplaneID=@AID AND EndDate > @LDT";
            string sql = sqlPt1;
            if (exceptCalendarId != null && exceptCalendarId.Length > 0) { sql += string.Format(" AND CalendarID NOT IN ({0})", string.Join(", ", exceptCalendarId)); }
            // DateTime.MinValue for tillTime means no upper bound on EndDate.
            if (tillTime > DateTime.MinValue) { sql += " AND EndDate <= @EDT"; prms.Add(CommandParam.DateTime("@EDT", tillTime.NormalizeForOleDb())); }
            if (onlyConfirmed) { sql += " AND IsConfirmed=@TRUE"; prms.Add(CommandParam.Bool("@TRUE", true)); }
            DataTable tblSums = new DataTable();
            DateTime ldt = DataManagerAirplane.GetLastFlightDate(ctx, airplaneId);
            prmLDT.Value = ldt.NormalizeForOleDb();
            ctx.FillTable(sql, tblSums, prms.ToArray());
            // Both outputs stay 0 when the query returns no row.
            if (tblSums.Rows.Count > 0) { minutes = tblSums.Rows[0].ConvertField<int>("ETEsum"); takeoffCount = tblSums.Rows[0].ConvertField<int>("TOsum"); }
        }
        /// <summary>
        /// Copies through locals because C# does not allow out parameters inside a lambda.
        /// </summary>
        public void GetAirplaneAllReservationLimits(int airplaneId, out int minutes, out int takeoffCount, bool onlyConfirmed, DateTime tillTime, params int[] exceptCalendarId)
        {
            int min = 0, to = 0;
            RunInDataContext(ctx => { GetAirplaneAllReservationLimits(ctx, airplaneId, out min, out to, onlyConfirmed, tillTime, exceptCalendarId); });
            minutes = min; takeoffCount = to;
        }
		#endregion

        #region RecheckAirplanReservations
        /// <summary>
        /// Walks the airplane's events that end after from, oldest first, and stores for each
        /// whether the aircraft would exceed an aggregate limit by then. excludeIds leaves the
        /// given events out.
        /// </summary>
        public static void RecheckAirplaneReservations(int airplaneId, DateTime from, DataContext ctx, params int[] excludeIds)
        {
            // With no start given, the recheck starts at the airplane's last flight.
            if (from == DateTime.MinValue) { from = DataManagerAirplane.GetLastFlightDate(ctx, airplaneId); }
            DataTable tbl = GetCheckReservationData(ctx, airplaneId, from, excludeIds);
            var rows = from r in tbl.AsEnumerable()
                       select new { CalendarId = r.ConvertField<int>("CalendarID"), ETE = r.ConvertField<int>("ETE"), TakeoffCount = r.ConvertField<int>("TakeoffCount"), StartDate = r.ConvertField<DateTime>("StartDate") };
            int accountId = GlobalLists.AirplaneLookupList.TableAirplanes.GetAccountIdByAirplaneId(airplaneId);
            // The checker's own "before" usages are switched off, so the usage comes only from
            // param, which this method accumulates.
            AggregateChecker checker = new AggregateChecker(accountId) { UseAggregateDaysBefore = false, UseAggregateHoursBefore = false, UseAggregateTakeoffsBefore = false, UseAggregateCyclesBefore = false, UseAggregatePeriodsBefore = false};
            int minBefore = 0, toBefore = 0;
            // The starting totals are every event, confirmed or not, that ends between the last
            // flight and from.
            GetAirplaneAllReservationLimits(ctx, airplaneId, out minBefore, out toBefore, false, from, new int[0]);
            AggregateCheckerParam param = new AggregateCheckerParam { MinutesBefore = minBefore, TakeoffsBefore = toBefore };
            bool isFirst = true;
            foreach (var row in rows)
            {
                // While no limit has been exceeded, each reservation adds its minutes and takeoffs
                // and the check runs at its start date. For example, starting totals of 120
                // minutes plus a 60-minute event are checked as 180.
                if (isFirst) { param.MinutesBefore += row.ETE; param.TakeoffsBefore += row.TakeoffCount; checker.ReferenceDate = row.StartDate; checker.RunCheck(param, false, true); }
                bool exccedLimits = checker.AirplaneDS.TableAggregates.IsAnyAggregateExpired;
                // After a row exceeds a limit, later rows skip adding and checking and reuse the
                // checker's last result.
                isFirst = !exccedLimits;
                SetReservationExccedLimitsAirplane(ctx, row.CalendarId, exccedLimits);
            }
        }

        private static DataTable GetCheckReservationData(DataContext ctx, int airplaneId, DateTime from, params int[] excludeIds)
        {
            DataTable tbl = new DataTable();
            const string sqlPt1 = "SELECT CalendarID, StartDate, EndDate, ETE, TakeoffCount, IsAcro FROM tblCalendar WHERE AirplaneID=@AID AND EndDate > @EDT";
            string sql = sqlPt1;
            if (excludeIds != null && excludeIds.Count() > 0) { sql += string.Format(" AND CalendarID NOT IN ({0})", string.Join(", ", excludeIds)); }
            sql += " ORDER BY StartDate ASC";
            ctx.FillTable(sql, tbl, CommandParam.Int("@AID", airplaneId), CommandParam.DateTime("@EDT", from.NormalizeForOleDb()));
            return tbl;
        }

        /// <summary>
        /// Clearing IsSynchronized together with the flag makes the changed exceed state go out in
        /// the next synchronization.
        /// </summary>
        private static void SetReservationExccedLimitsAirplane(DataContext ctx, int calendarId, bool exceed)
        {
            const string sqlPt1 = "UPDATE tblCalendar SET ExceedLimitsAirplane=@EXD, IsSynchronized=@FALSE WHERE CalendarID=@CID";
            ctx.RunSql(sqlPt1, CommandParam.Bool("@EXD", exceed), CommandParam.Bool("@FALSE", false), CommandParam.Int("@CID", calendarId));
        }
        #endregion

        #region AreThereOverhaledReservartionsForAirplane
        /// <summary>
        /// Tells whether any event of the airplane starting after from is marked as exceeding
        /// limits, optionally counting only confirmed ones.
        /// </summary>
        public bool AreThereOverhauledReservationsForAirplane(int airplaneId, DateTime from, bool onlyConfirmed)
        {
            string sql = "SELECT COUNT(*) FROM tblCalendar WHERE AirplaneID=@AID AND StartDate >@DT AND ExceedLimitsAirplane=@TRUE";
            if (onlyConfirmed) { sql += " AND IsConfirmed=@TRUE"; }
            int count = 0;
            RunInDataContext(ctx => { count = ctx.RunSqlGetScalar<int>(sql, CommandParam.Int("@AID", airplaneId), CommandParam.DateTime("@DT", from), CommandParam.Bool("@TRUE", true)); });
            return count > 0;
        }
        #endregion

        #region GetEventsToSynchronization
        /// <summary>
        /// Lists the events that still need to be pushed to the external calendar.
        /// </summary>
        public IList<int> GetEventsToSynchronization()
        {
            DataTable tbl = new DataTable();
            RunInDataContext(ctx => { ctx.FillTable("SELECT CalendarID FROM tblCalendar WHERE IsSynchronized=@FALSE", tbl, CommandParam.Bool("@FALSE", false)); });
            return (from r in tbl.AsEnumerable() select r.Field<int>("CalendarID")).ToList();
        }
        #endregion

        #region SetEventsSynchronized
        /// <summary>
        /// Marks each mapped event as synchronized and stores its external FooID.
        /// </summary>
        public void SetEventsSynchronized(IList<Online.SyncMap> syncMap)
        {
            CommandParam prmTrue = CommandParam.Bool("@TRUE", true);
            // Every row in the batch gets the same sync timestamp, taken once before the loop.
            CommandParam prmSyncDateToFoo = CommandParam.DateTime("@DTOFOO", DateTime.Now.NormalizeForOleDb());
            // The parameter objects are reused, and only their values change on each loop pass.
            CommandParam prmFooID = CommandParam.Int("@FOOID", 0);
            CommandParam prmID = CommandParam.Int("@CID", 0);
            RunInDataContext(ctx =>
            {
                foreach (var map in syncMap)
                {
                    prmFooID.Value = map.FooId;
                    prmID.Value = map.InternalId;
                    ctx.RunSql("UPDATE tblCalendar SET IsSynchronized=@TRUE, SyncDateToFoo=@DTOFOO, FooID=@FOOID WHERE CalendarID=@CID", prmTrue, prmSyncDateToFoo, prmFooID, prmID);
                }
            });
        }
        #endregion

        #region UpdateLimitPlanDate
        /// <summary>
        /// Moves the plan date of an aggregate or defect limit. The table and id column names are
        /// formatted into the SQL, matching the ones LoadAggregates passes to LoadAggregatesTable.
        /// </summary>
        public void UpdateLimitPlanDate(int id, DateTime date, string tblName, string idFieldName)
        {
            string sql = string.Format("UPDATE {0} SET DatePlan=@DT WHERE {1}=@ID", tblName, idFieldName);
            RunInDataContext(ctx => { ctx.RunSql(sql, CommandParam.DateTime("@DT", date), CommandParam.Int("@ID", id)); });
        }
        #endregion
		#endregion
    }
}
