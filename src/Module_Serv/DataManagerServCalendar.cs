/*
 * Loads and edits the service calendar. It reads three kinds of entries into calendar tables: free
 * calendar events, planned service-order items and aggregate due dates. Each load widens the
 * requested range by a padding margin, then fills the worker link tables using the IDs of the rows
 * just loaded. The instance methods write drag and resize changes back with parameterized UPDATE
 * statements and stamp the edited record when a user is logged in. Calendar events are also
 * loaded, saved and deleted as a whole entity. Saving and deleting go through a transaction, so
 * the event table and its worker table are written together.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using FO;
using FO.Data;
using FO.Gen;

#endregion

namespace FO.Module_Serv
{
    public class DataManagerServCalendar : DataManager
    {
        /// <summary>
        /// Extra days added on both sides of a requested range. A view from day 10 to day 16
        /// queries day 3 to day 23, so entries that only touch the edges still load.
        /// </summary>
        public const int PADDING_DAYS = 7; // Přidáváme dny navíc

        /// <summary>
        /// Fills tbl with calendar events, optionally limited to a time range, and then fills
        /// tblWorkers with the worker links of the loaded events.
        /// </summary>
        public static void LoadEvents(DataContext ctx, TableServCalendar tbl, TableServCalendarWorkers tblWorkers, DateInterval timeRange = null)
        {
            // Every row gets the constant Label 0. A null ServPlaceID becomes ResourceID 0, so
            // rows without a place still carry an integer resource.
            string sql = String.Format("SELECT {0} AS Label, Subject, StartDate, EndDate, IIF(IsNull(ServPlaceID), 0, ServPlaceID) AS ResourceID, RecordTypeID, ApprovalLevelID, ServCalendarID AS ServEventID FROM tblServCalendar", 0);
            string whereclause = string.Empty;
            List<CommandParam> parList = new List<CommandParam>();

            if (timeRange != null)
            {
                if (!String.IsNullOrEmpty(whereclause)) whereclause += " AND ";
                // This is an overlap test, not a containment test. An event that starts before the
                // window and ends after it is still selected.
                whereclause += "(StartDate <= @END AND EndDate >= @START)";
                // The parameters are added in the same order as their placeholders appear in the
                // SQL text (@END before @START). Keep them in step if the clause changes.
                parList.Add(CommandParam.DateTime("@END", timeRange.DateTo.AddDays(PADDING_DAYS)));
                parList.Add(CommandParam.DateTime("@START", timeRange.DateFrom.AddDays(-PADDING_DAYS)));
            }

            if (!String.IsNullOrEmpty(whereclause)) sql += String.Format(" WHERE {0}", whereclause);

            // The worker query below reads IDs from tbl, so tbl must be filled first.
            ctx.FillTable(sql, tbl, parList.ToArray());

            // načteme workery ?
            int[] eventIns = tbl.AsEnumerable().Where(r => DataUtility.ConvertField<int>(r, tbl.colServEventID) != 0).Select(r => DataUtility.ConvertField<int>(r, tbl.colServEventID)).ToArray();
            if ((eventIns != null) && (eventIns.Length > 0))
            {
                // The IDs are integers taken from the table itself, so they can be joined straight
                // into the IN list. The links arrive with the event ID renamed to MasterID.
                string sql2 = String.Format("SELECT ServCalendarID AS MasterID, WorkerID FROM tblServCalendarToWorker WHERE ServCalendarID IN ({0})", String.Join(", ", eventIns));
                ctx.FillTable(sql2, tblWorkers);        
            }
        }

        /// <summary>
        /// Fills tbl with service-order plan items shown in the calendar. It fills tblWorkers with
        /// the workers per plan item and tblRespWorkers with the responsible workers per order.
        /// </summary>
        public static void LoadServOrders(DataContext ctx, TableServCalendar tbl, TableServCalendarWorkers tblWorkers, TableServCalendarWorkers tblRespWorkers, DateInterval timeRange = null)
        {
            // Every row gets Label 2. One row is produced per plan item, so an order with several
            // plan items appears several times.
            string sql = String.Format("SELECT {0} AS Label, PI.ServOrderToPlanItemID AS PlanItemID, Subject, PI.StartDate, PI.EndDate, Registration, ServOrderState, O.ServOrderID, IIF(IsNull(PI.ServPlaceID), 0, PI.ServPlaceID) AS ResourceID, CheckOutWorkerID, ResponsibleWorkerID FROM tblServOrder O INNER JOIN tblServOrderToPlanItem PI ON PI.ServOrderID=O.ServOrderID", 2);
            // Only plan items flagged ShowInCalendar are loaded, so the clause is never empty and
            // @T is always the first parameter.
            string whereclause = " WHERE PI.ShowInCalendar=@T";
            List<CommandParam> parList = new List<CommandParam>();
            parList.Add(CommandParam.Bool("@T", true));


            if (timeRange != null)
            {
                if (!String.IsNullOrEmpty(whereclause)) whereclause += " AND ";
                whereclause += "(PI.StartDate <= @END AND PI.EndDate >= @START)";
                parList.Add(CommandParam.DateTime("@END", timeRange.DateTo.AddDays(PADDING_DAYS)));
                parList.Add(CommandParam.DateTime("@START", timeRange.DateFrom.AddDays(-PADDING_DAYS)));
            }

            sql += whereclause;

            ctx.FillTable(sql, tbl, parList.ToArray());

            // načteme workery ?
            int[] planItems = tbl.AsEnumerable().Where(r => DataUtility.ConvertField<int>(r, tbl.colServOrderID) != 0).Select(r => DataUtility.ConvertField<int>(r, tbl.colPlanItemID)).ToArray();
            if ((planItems != null) && (planItems.Length > 0))
            {
                string sql2 = String.Format("SELECT ServOrderToPlanItemID AS MasterID, WorkerID FROM tblServOrderToWorker WHERE ServOrderToPlanItemID IN ({0})", String.Join(", ", planItems));
                ctx.FillTable(sql2, tblWorkers);
            }


            // A ještě načteme responsible workery (pro výtisk)
            int[] servOrderIDs = tbl.AsEnumerable().Where(r => DataUtility.ConvertField<int>(r, tbl.colServOrderID) != 0).Select(r => DataUtility.ConvertField<int>(r, tbl.colServOrderID)).Distinct().ToArray();
            if ((servOrderIDs != null) && (servOrderIDs.Length > 0))
            {
                string sql2 = String.Format("SELECT ServOrderID AS MasterID, WorkerID FROM tblServOrderToRespWorker WHERE ServOrderID IN ({0})", String.Join(", ", servOrderIDs));
                ctx.FillTable(sql2, tblRespWorkers);
            }


        }



        /// <summary>
        /// Fills tbl with aggregate due dates as week-long calendar entries. Worker tables are not
        /// touched.
        /// </summary>
        public static void LoadAggregates(DataContext ctx, TableServCalendar tbl, DateInterval timeRange = null)
        {
            // Every row gets Label 4. The start is NextDateFirst plus the work-start hour, and the
            // end is NextDateFirst plus the work-end hour, plus one week. With hours 7 and 15 and
            // a midnight date, the entry runs from 07:00 to 15:00 seven days later.
            string sql = String.Format("SELECT {0} AS Label, 0 AS PlanItemID, 0 AS ResourceID, AG.RestrictionName AS Subject, DateAdd(\"h\", {1}, AG.NextDateFirst) AS StartDate, DateAdd(\"ww\", 1, DateAdd(\"h\", {2}, AG.NextDateFirst)) AS EndDate, AG.Registration,  0 AS AllDay, AirplaneToAggregateID AS AggregateID, AG.AirplaneID FROM tblAirplane A LEFT JOIN tblAirplaneToAggregate AG ON AG.AirplaneID = A.AirplaneID", 4, FO.Settings.CommonSettings.Instance.ServWorkTimeStartHour, FO.Settings.CommonSettings.Instance.ServWorkTimeEndHour);
            // These conditions on AG columns drop airplanes that have no aggregate row. Only
            // aggregates shown in the calendar, not planned there, and having a next date are
            // kept.
            string whereclause = " WHERE A.NoWatchLimits=0 AND AG.ShowInServCal=@T AND AG.PlanInServCal=0 AND NOT AG.NextDateFirst IS NULL";
            List<CommandParam> parList = new List<CommandParam>();
            parList.Add(CommandParam.Bool("@T", true));


            if (timeRange != null)
            {
                if (!String.IsNullOrEmpty(whereclause)) whereclause += " AND ";
                // Unlike the other loads, this tests only NextDateFirst against the padded window,
                // not the computed week-long span.
                whereclause += "(AG.NextDateFirst <= @END AND AG.NextDateFirst >= @START)";
                parList.Add(CommandParam.DateTime("@END", timeRange.DateTo.AddDays(PADDING_DAYS)));
                parList.Add(CommandParam.DateTime("@START", timeRange.DateFrom.AddDays(-PADDING_DAYS)));
            }

            sql += whereclause;

            ctx.FillTable(sql, tbl, parList.ToArray());
        }

        /// <summary>
        /// Column names cannot be passed as parameters, so they are formatted into the SQL text.
        /// This allows only identifier-shaped names. Null, empty or any other character throws
        /// ArgumentException.
        /// </summary>
        private static void CheckFieldName(string fieldName)
        {
            if ((fieldName == null) || !Regex.IsMatch(fieldName, "^[A-Za-z_][A-Za-z0-9_]*$"))
                throw new ArgumentException("Invalid field name.", "fieldName");
        }

        /// <summary>
        /// Sets new start and end values on a service order. The caller chooses which two columns
        /// hold them.
        /// </summary>
        public void ResizeServOrder(int servOrderID, DateTime dateFrom, DateTime dateTo, string fieldStart, string fieldEnd)
        {
            CheckFieldName(fieldStart);
            CheckFieldName(fieldEnd);

            RunInDataContext(
                delegate(DataContext ctx)
                {
                    // Only the names checked above are formatted into the SQL. The values go in as
                    // parameters.
                    string sql = String.Format("UPDATE tblServOrder SET {0}=@START, {1}=@END WHERE ServOrderID=@ID", fieldStart, fieldEnd);
                    ctx.RunSql
                    (
                        sql,
                        CommandParam.DateTime("@START", DataUtility.NormalizeForOleDb(dateFrom)),
                        CommandParam.DateTime("@END", DataUtility.NormalizeForOleDb(dateTo)),
                        CommandParam.Int("@ID", servOrderID)
                    );

                    // Without a current user the dates still change, but no edited stamp is
                    // written.
                    if (Users.User.Current != null)
                    {
                        EntityDataTableStdColumns.UpdateRecordEdited(ctx, "tblServOrder", Users.User.Current.UserName, "ServOrderID", servOrderID);
                    }


                });

        }

        /// <summary>
        /// Changes the dates of one plan item. servOrderID is used only to stamp the parent order
        /// as edited.
        /// </summary>
        public void ResizeServPlanItem(int servOrderID, int planItemID, DateTime dateFrom, DateTime dateTo)
        {
            RunInDataContext(
                delegate(DataContext ctx)
                {
                    ctx.RunSql
                    (
                        "UPDATE tblServOrderToPlanItem SET StartDate=@START, EndDate=@END WHERE ServOrderToPlanItemID=@ID",
                        CommandParam.DateTime("@START", DataUtility.NormalizeForOleDb(dateFrom)),
                        CommandParam.DateTime("@END", DataUtility.NormalizeForOleDb(dateTo)),
                        CommandParam.Int("@ID", planItemID)
                    );

                    if (Users.User.Current != null)
                    {
                        // The edited stamp goes on tblServOrder, not on the plan item table.
                        EntityDataTableStdColumns.UpdateRecordEdited(ctx, "tblServOrder", Users.User.Current.UserName, "ServOrderID", servOrderID);
                    }
                });

        }
        

        /// <summary>
        /// Like ResizeServOrder, but it also moves the order to another place (ServPlaceID).
        /// </summary>
        public void DragServOrder(int servOrderID, DateTime dateFrom, DateTime dateTo, int resourceID, string fieldStart, string fieldEnd)
        {
            CheckFieldName(fieldStart);
            CheckFieldName(fieldEnd);

            RunInDataContext(
                delegate(DataContext ctx)
                {
                    string sql = String.Format("UPDATE tblServOrder SET {0}=@START, {1}=@END, ServPlaceID=@PID WHERE ServOrderID=@ID", fieldStart, fieldEnd);
                    ctx.RunSql
                    (
                        sql,
                        CommandParam.DateTime("@START", DataUtility.NormalizeForOleDb(dateFrom)),
                        CommandParam.DateTime("@END", DataUtility.NormalizeForOleDb(dateTo)),
                        CommandParam.Int("@PID", resourceID),
                        CommandParam.Int("@ID", servOrderID)
                    );

                    if (Users.User.Current != null)
                    {
                        EntityDataTableStdColumns.UpdateRecordEdited(ctx, "tblServOrder", Users.User.Current.UserName, "ServOrderID", servOrderID);
                    }


                });

        }

        /// <summary>
        /// Moves a plan item in time and to another place, then stamps the parent order as edited.
        /// </summary>
        public void DragServPlanItem(int servOrderID, int planItemID, DateTime dateFrom, DateTime dateTo, int resourceID)
        {
            RunInDataContext(
                delegate(DataContext ctx)
                {
                    ctx.RunSql
                    (
                        "UPDATE tblServOrderToPlanItem SET StartDate=@START, EndDate=@END, ServPlaceID=@PID WHERE ServOrderToPlanItemID=@ID",
                        CommandParam.DateTime("@START", DataUtility.NormalizeForOleDb(dateFrom)),
                        CommandParam.DateTime("@END", DataUtility.NormalizeForOleDb(dateTo)),
                        CommandParam.Int("@PID", resourceID),
                        CommandParam.Int("@ID", planItemID)
                    );

                    if (Users.User.Current != null)
                    {
                        EntityDataTableStdColumns.UpdateRecordEdited(ctx, "tblServOrder", Users.User.Current.UserName, "ServOrderID", servOrderID);
                    }


                });

        }

        /// <summary>
        /// Counts only tblServOrder rows that use the place. Plan items and calendar events are not
        /// checked.
        /// </summary>
        public bool IsPlaceUsed(int placeID)
        {
            bool isUsed = false;

            RunInDataContext(
                delegate(DataContext ctx)
                {
                    int c = ctx.RunSqlGetScalar<int>
                    (
                        "SELECT COUNT(*) FROM tblServOrder WHERE ServPlaceID=@PID",
                        CommandParam.Int("@PID", placeID)
                    );

                    isUsed = c > 0;

                });

            return isUsed;
        }
        

        /// <summary>
        /// Opens its own data context and delegates to the static overload.
        /// </summary>
        public void LoadEvent(EntityServCalendarEvent ds, int id)
        {
            RunInDataContext(
                delegate(DataContext ctx)
                {
                    LoadEvent(ctx, ds, id);
                });

        }

        /// <summary>
        /// Loads the event row and its worker rows, both selected by the same ServCalendarID.
        /// </summary>
        public static void LoadEvent(DataContext ctx, EntityServCalendarEvent ds, int id)
        {
            ctx.LoadEntityTable(ds.TableCalendarEvent, ds.TableCalendarEvent.colServCalendarID, id);
            ctx.LoadEntityTable(ds.TableWorkers, ds.TableWorkers.colServCalendarID, id);
        }


        /// <summary>
        /// Writes pending changes of the event and its workers in one transaction.
        /// </summary>
        public void SaveEvent(EntityServCalendarEvent ds)
        {
            RunInDataContextTransaction
            (
                delegate(DataContext ctx)
                {
                    UpdateEvent(ctx, ds);
                });

        }

        public void DeleteEvent(EntityServCalendarEvent ds)
        {
            RunInDataContextTransaction
            (
                delegate(DataContext ctx)
                {
                    // Only the event row is marked deleted here. The worker rows are written as
                    // they stand in ds.
                    ds.TableCalendarEvent.EntityRow.Delete();
                    UpdateEvent(ctx, ds);
                });

        }


        /// <summary>
        /// Both tables are written through the caller's connection and transaction, so this must
        /// run inside a data context such as the one from SaveEvent.
        /// </summary>
        public void UpdateEvent(DataContext ctx, EntityServCalendarEvent ds)
        {
            UpdateEntityTable(ds.TableCalendarEvent, ds.TableCalendarEvent.colServCalendarID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableWorkers, ds.TableWorkers.colServCalendarToWorkerID, ctx.Conn, ctx.Trans, false);
        }

        /// <summary>
        /// Updates the dates of a free calendar event and stamps tblServCalendar as edited, not
        /// tblServOrder.
        /// </summary>
        public void ResizeServEvent(int servEventID, DateTime dateFrom, DateTime dateTo)
        {
            RunInDataContext(
                delegate(DataContext ctx)
                {
                    string sql = "UPDATE tblServCalendar SET StartDate=@START, EndDate=@END WHERE ServCalendarID=@ID";
                    ctx.RunSql
                    (
                        sql,
                        CommandParam.DateTime("@START", DataUtility.NormalizeForOleDb(dateFrom)),
                        CommandParam.DateTime("@END", DataUtility.NormalizeForOleDb(dateTo)),
                        CommandParam.Int("@ID", servEventID)
                    );

                    if (Users.User.Current != null)
                    {
                        EntityDataTableStdColumns.UpdateRecordEdited(ctx, "tblServCalendar", Users.User.Current.UserName, "ServCalendarID", servEventID);
                    }


                });

        }

        /// <summary>
        /// Moves a calendar event in time and to a place (ServPlaceID), with the same edited stamp
        /// as ResizeServEvent.
        /// </summary>
        public void DragServEvent(int servEventID, DateTime dateFrom, DateTime dateTo, int resourceID)
        {
            RunInDataContext(
                delegate(DataContext ctx)
                {
                    string sql = "UPDATE tblServCalendar SET StartDate=@START, EndDate=@END, ServPlaceID=@PID WHERE ServCalendarID=@ID";
                    ctx.RunSql
                    (
                        sql,
                        CommandParam.DateTime("@START", DataUtility.NormalizeForOleDb(dateFrom)),
                        CommandParam.DateTime("@END", DataUtility.NormalizeForOleDb(dateTo)),
                        CommandParam.Int("@PID", resourceID),
                        CommandParam.Int("@ID", servEventID)
                    );

                    if (Users.User.Current != null)
                    {
                        EntityDataTableStdColumns.UpdateRecordEdited(ctx, "tblServCalendar", Users.User.Current.UserName, "ServCalendarID", servEventID);
                    }


                });

        }

    }
}
