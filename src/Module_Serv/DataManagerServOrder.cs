/*
 * Loads, saves and deletes the tables of an EntityServOrder dataset, and runs direct SQL for the
 * engineering check, for moving work records and for average task hours. Instance methods without
 * a DataContext parameter open one with RunInDataContext, or with RunInDataContextTransaction for
 * the order save, the image and note saves and the deletion. The overloads that take a ctx let a
 * caller that already holds a connection or transaction reuse it. Loading fetches the order's own
 * tables by order id, then loads child tables from parent rows already in the dataset. Saving and
 * deleting both end in UpdateTechOrder, which writes every table in one fixed order and finishes
 * with attachments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using FO.Data;

namespace FO.Module_Serv
{
    /// <summary>
    /// Datovy manazer formulare opravy.
    /// </summary>
    public class DataManagerServOrder : DataManager
	{
        #region Data Access Methods

        /// <summary>
        /// Loads data for manipulation in Service Order form.
        /// </summary>
        public void LoadTechOrder(EntityServOrder ds, int id)
        {
            RunInDataContext(ctx => LoadTechOrder(ctx, ds, id));
        }

        /// <summary>
        /// Static, so a caller already holding a DataContext can load within it. Order matters:
        /// every LoadChildTable call is given a parent table loaded earlier in this method, so work
        /// items come before images, records and parts, work records come before their job cards,
        /// and plan items come before workers.
        /// </summary>
        public static void LoadTechOrder(DataContext ctx, EntityServOrder ds, int id)
        {
            ctx.LoadEntityTable(ds.TableServOrder, ds.TableServOrder.colServOrderID, id);
            ctx.LoadEntityTable(ds.TableAccItemsTakeover, ds.TableAccItemsTakeover.colServOrderID, id);
            ctx.LoadEntityTable(ds.TableAccItemsHandover, ds.TableAccItemsHandover.colServOrderID, id);
            ctx.LoadEntityTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderID, id);
            ctx.LoadChildTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderWorkItemID, ds.TableWorkItemImages, ds.TableWorkItemImages.colServOrderItemID);
            ctx.LoadChildTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderWorkItemID, ds.TableWorkRecords, ds.TableWorkRecords.colServOrderWorkItemID);
            ctx.LoadChildTable(ds.TableWorkRecords, ds.TableWorkRecords.colServOrderWorkRecordID, ds.TableWorkRecordJobCard, ds.TableWorkRecordJobCard.colServOrderWorkRecordID);
            ctx.LoadChildTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderWorkItemID, ds.TableParts, ds.TableParts.colServOrderWorkItemID);
            ctx.LoadEntityTable(ds.TablePlanItems, ds.TablePlanItems.colServOrderID, id);
            ctx.LoadChildTable(ds.TablePlanItems, ds.TablePlanItems.colServOrderToPlanItemID, ds.TableWorkers, ds.TableWorkers.colServOrderToPlanItemID);
            ctx.LoadEntityTable(ds.TableRespWorkers, ds.TableRespWorkers.colServOrderID, id);
            ctx.LoadEntityTable(ds.TableNotes, ds.TableNotes.colServOrderID, id);
            // Attachments use the table's own loader instead of LoadEntityTable.
            ds.TableAttachment.LoadFromDatabase(ctx, id);
        }

        /// <summary>
        /// Loads data for service order form for work tab only.
        /// </summary>
        public void LoadTechOrderForWork(EntityServOrder ds, int id)
        {
            RunInDataContext(ctx => LoadTechOrderForWork(ctx, ds, id));
        }

        /// <summary>
        /// Loads the order row and the work-item branch (images, records and job cards). Accessory,
        /// part, plan, worker, note and attachment tables are not loaded here.
        /// </summary>
        public static void LoadTechOrderForWork(DataContext ctx, EntityServOrder ds, int id)
        {
            ctx.LoadEntityTable(ds.TableServOrder, ds.TableServOrder.colServOrderID, id);
            ctx.LoadEntityTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderID, id);
            ctx.LoadChildTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderWorkItemID, ds.TableWorkItemImages, ds.TableWorkItemImages.colServOrderItemID);
            ctx.LoadChildTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderWorkItemID, ds.TableWorkRecords, ds.TableWorkRecords.colServOrderWorkItemID);
            ctx.LoadChildTable(ds.TableWorkRecords, ds.TableWorkRecords.colServOrderWorkRecordID, ds.TableWorkRecordJobCard, ds.TableWorkRecordJobCard.colServOrderWorkRecordID);
        }

        /// <summary>
        /// Loads data for service order form for parts tab only.
        /// </summary>
        public void LoadTechOrderForPart(EntityServOrder ds, int id)
        {
            RunInDataContext(ctx => LoadTechOrderForPart(ctx, ds, id));
        }

        /// <summary>
        /// Loads the order row, its work items and their parts. Parts are child rows of work items,
        /// so the work items load first.
        /// </summary>
        public static void LoadTechOrderForPart(DataContext ctx, EntityServOrder ds, int id)
        {
            ctx.LoadEntityTable(ds.TableServOrder, ds.TableServOrder.colServOrderID, id);
            ctx.LoadEntityTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderID, id);
            ctx.LoadChildTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderWorkItemID, ds.TableParts, ds.TableParts.colServOrderWorkItemID);
        }

        /// <summary>
        /// Loads data for service order form for notes tab only.
        /// </summary>
        public void LoadTechOrderNotes(EntityServOrder ds, int id)
        {
            RunInDataContext(ctx => LoadTechOrderNotes(ctx, ds, id));
        }

        /// <summary>
        /// Loads only the order row and its notes.
        /// </summary>
        public static void LoadTechOrderNotes(DataContext ctx, EntityServOrder ds, int id)
        {
            ctx.LoadEntityTable(ds.TableServOrder, ds.TableServOrder.colServOrderID, id);
            ctx.LoadEntityTable(ds.TableNotes, ds.TableNotes.colServOrderID, id);
        }

        /// <summary>
        /// Saves data for form.
        /// </summary>
        public void SaveTechOrder(EntityServOrder ds)
        {
            // Wraps the ctx overload in a transaction, so the calendar aggregate update and all
            // table writes commit or fail together.
            RunInDataContextTransaction(ctx => SaveTechOrder(ctx, ds));
        }

        /// <summary>
        /// Saves entity to database. May be called within parent transaction.
        /// </summary>
        public void SaveTechOrder(DataContext ctx, EntityServOrder ds)
        {
            // Runs first, on the same ctx and therefore in the same transaction when there is one,
            // before UpdateTechOrder writes the rows.
            ds.TableWorkItems.UpdateAggregatesPlanInServCal(ctx);

            UpdateTechOrder(ds, ctx);
        }

        /// <summary>
        /// Saves images to database
        /// </summary>
        /// <param name="ds"></param>
        public void SaveTechOrderImages(EntityServOrder ds)
        {
            // Writes only the image table, keyed by its image id, in its own transaction. Pending
            // changes in the other tables of ds stay unsaved.
            RunInDataContextTransaction(ctx => 
                // save images only
                UpdateEntityTable(ds.TableWorkItemImages, ds.TableWorkItemImages.colServOrderWorkItemImgID, ctx.Conn, ctx.Trans));
        }

        /// <summary>
        /// Saves data for service order form for notes tab only.
        /// </summary>
        public void SaveTechOrderNotes(EntityServOrder ds)
        {
            // Writes only the notes table in its own transaction. Other pending changes in ds stay
            // unsaved.
            RunInDataContextTransaction(ctx =>
                UpdateEntityTable(ds.TableNotes, ds.TableNotes.colServOrderNoteID, ctx.Conn, ctx.Trans));
        }

        /// <summary>
        /// Delete order from database
        /// </summary>
        /// <param name="ds"></param>
        public void DeleteTechOrder(EntityServOrder ds)
        {
            // All three steps and the final write share one transaction. The order row is marked
            // deleted before the aggregates are updated and before UpdateTechOrder sends it, so
            // its deletion reaches the database together with the calendar changes.
            RunInDataContextTransaction(ctx =>
            {
                // remove service order record
                ds.TableServOrder.EntityRow.Delete();
                // update plan in service calendar for work items
                ds.TableWorkItems.UpdateAggregatesPlanInServCal(ctx);
                // remove deleted images
                ds.TableWorkItemImages.RemoveDeletedImages();

                // Uses the same ordered table writes as saving, so the deletion is applied through
                // UpdateEntityTable as well.
                UpdateTechOrder(ds, ctx);
            });
        }

        /// <summary>
        /// Saves changes in tech order data to database.
        /// </summary>
        public void UpdateTechOrder(EntityServOrder ds, DataContext ctx)
        {
            // Tables are written in this fixed order: order, accessory takeover and handover
            // items, work items, images, work records, job cards, parts, plan items, workers,
            // responsible workers, notes and finally attachments. Every call gets ctx's connection
            // and transaction, and each table is keyed by its own id column.
            UpdateEntityTable(ds.TableServOrder, ds.TableServOrder.colServOrderID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableAccItemsTakeover, ds.TableAccItemsTakeover.colID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableAccItemsHandover, ds.TableAccItemsHandover.colID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableWorkItems, ds.TableWorkItems.colServOrderWorkItemID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableWorkItemImages, ds.TableWorkItemImages.colServOrderWorkItemImgID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableWorkRecords, ds.TableWorkRecords.colServOrderWorkRecordID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableWorkRecordJobCard, ds.TableWorkRecordJobCard.colServOrderWorkRecordJobCardID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableParts, ds.TableParts.colServOrderPartID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TablePlanItems, ds.TablePlanItems.colServOrderToPlanItemID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableWorkers, ds.TableWorkers.colServOrderToWorkerID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableRespWorkers, ds.TableRespWorkers.colServOrderToRespWorkerID, ctx.Conn, ctx.Trans);
            UpdateEntityTable(ds.TableNotes, ds.TableNotes.colServOrderNoteID, ctx.Conn, ctx.Trans);
            ds.TableAttachment.SaveToDatabase(ctx);
        }

        /// <summary>
        /// Returns the external document number of every order where it is not NULL and not empty
        /// after trimming. There is no DISTINCT, so repeated numbers appear repeatedly.
        /// </summary>
        public string[] GetExternalNumbers()
        {
            DataTable tbl = new DataTable();
            RunInDataContext(ctx =>
                ctx.FillTable("SELECT ExternalDocNumber FROM tblServOrder WHERE NOT ISNULL(ExternalDocNumber) AND TRIM(ExternalDocNumber) <> ''", tbl));

            return tbl.AsEnumerable().Select(r => r.ConvertField<string>("ExternalDocNumber")).ToArray();
        }

        /// <summary>
        /// Builds one new EntityServOrder per checked row of tblZak, fills it from that row and
        /// saves it with its own SaveEntity call. No transaction here spans the loop.
        /// </summary>
        public static void ImportOrdersFromPohoda(FO.POHODA.TablePohodaZak tblZak)
        {
            foreach (DataRow r in tblZak.GetCheckedRows())
            {
                EntityServOrder order = new EntityServOrder();
                order.ImportPohodaOrder(tblZak, r);
                order.SaveEntity();
            }
        }

        #region Engineering check

        public EngCheck GetEngCheck(int orderId)
        {
            DataTable tbl = new DataTable();
            // The column list is FIELD_NAMES joined with commas, e.g. names A and B give "SELECT
            // A, B FROM tblServOrder WHERE ServOrderID=@ID". Only the id is passed as a parameter.
            string sql = String.Format("SELECT {0} FROM tblServOrder WHERE ServOrderID=@ID", String.Join(", ", EngCheck.FIELD_NAMES));

            RunInDataContext(ctx => ctx.FillTable(sql, tbl, CommandParam.Int("@ID", orderId)));

            // No order with that id yields null rather than an empty check.
            if (tbl.Rows.Count == 0)
                return null; 

            EngCheck chk = new EngCheck();
            // Copies each listed field from the single result row into the check as a string, by
            // column name.
            foreach (string colName in EngCheck.FIELD_NAMES)
                chk.SetFieldValue(colName, tbl.Rows[0].ConvertField<string>(colName));

            return chk;
        }


        public void UpdateEngCheck(int orderId, EngCheck engCheck)
        {
            // Builds "UPDATE tblServOrder SET A=@A, B=@B WHERE ServOrderID=@ID" from FIELD_NAMES,
            // adding one string parameter per field named after its column.
            StringBuilder sb = new StringBuilder("UPDATE tblServOrder SET ");
            List<CommandParam> parameters = new List<CommandParam>();

            foreach (string colName in EngCheck.FIELD_NAMES)
            {
                sb.AppendFormat("{0}=@{0}", colName);
                // Leaves out the separator after the last field name.
                if (colName != EngCheck.FIELD_NAMES.Last())
                    sb.Append(", ");

                parameters.Add(CommandParam.String(String.Format("@{0}", colName), engCheck.GetFieldValue(colName)));
            }

            sb.Append(" WHERE ServOrderID=@ID");
            parameters.Add(CommandParam.Int("@ID", orderId));
            
            // Every check field is written in one statement. This uses RunInDataContext, not a
            // transaction.
            RunInDataContext(ctx => ctx.RunSql(sb.ToString(), parameters.ToArray()));
        }

        #endregion Engineering check
        #region Move record requests

        /// <summary>
        /// Lists targets for moving a work record away from order exServOrderId: other orders that
        /// have at least one work item, plus work items of other orders whose JobCardID is NULL.
        /// The two tables are linked by the OrderToItems relation.
        /// </summary>
        public DataSet GetOrdersAndWorkItemsForWorkRecordMove(int exServOrderId)
        {
            DataSet dataSet = new DataSet();
            DataTable tblOrd = new DataTable("TableServOrders");
            DataTable tblItm = new DataTable("TableWorkItems");

            dataSet.Tables.Add(tblOrd);
            dataSet.Tables.Add(tblItm);
            
            string sqlOrders = "SELECT ServOrderID, Subject, DocNumber, ExternalDocNumber, ServOrderState, Registration " +
                "FROM tblServOrder WHERE ServOrderID<>@SID AND (SELECT COUNT(*) FROM tblServOrderWorkItem " +
                                                               "WHERE ServOrderID=tblServOrder.ServOrderID) > 0";

            string sqlItems = "SELECT ServOrderWorkItemID, ServOrderID, Name, OrderNumber " +
                                            "FROM tblServOrderWorkItem WHERE ServOrderID<>@SID AND JobCardID IS NULL";

            RunInDataContext(ctx =>
            {
                CommandParam prm = CommandParam.Int("@SID", exServOrderId);
                ctx.FillTable(sqlOrders, tblOrd, prm);
                ctx.FillTable(sqlItems, tblItm, prm);
            });

            // By default the relation also adds constraints, so every item's ServOrderID must
            // exist in tblOrd. That holds here: an item's order differs from @SID and has at least
            // one item, so the order query returns it too.
            dataSet.Relations.Add("OrderToItems", tblOrd.Columns["ServOrderID"], tblItm.Columns["ServOrderID"]);

            return dataSet;
        }


        /// <summary>
        /// One UPDATE reassigns the record to another work item. Only its ServOrderWorkItemID
        /// changes.
        /// </summary>
        public void MoveWorkRecord(int workRecordId, int workItemId)
        {
            RunInDataContext(ctx =>
            {
                const string sql = "UPDATE tblServOrderWorkRecord SET ServOrderWorkItemID=@WID WHERE ServOrderWorkRecordID=@RID";
                ctx.RunSql(sql, CommandParam.Int("@WID", workItemId), CommandParam.Int("@RID", workRecordId));
            });
        }

        #endregion Move record requests

        #region Task hours

        /// <summary>
        /// Averages work-item TotalHours per maintenance task, reached through the item's aircraft
        /// aggregate. The inner joins drop items that have no matching aggregate or task.
        /// </summary>
        public IEnumerable<MaintenanceTaskAvgHours> GetMaintenanceTaskAvgHours()
        {
            // Prepare SQL statement
            string sql =
                "SELECT tblMaintenanceTaskList.MaintenanceTaskID, Avg(tblServOrderWorkItem.TotalHours) AS AvgOfTotalHours " +
                "FROM (tblServOrderWorkItem INNER JOIN tblAirplaneToAggregate ON tblServOrderWorkItem.AirplaneToAggregateID = tblAirplaneToAggregate.AirplaneToAggregateID) " +
                    "INNER JOIN tblMaintenanceTaskList ON tblAirplaneToAggregate.MaintenanceTaskID = tblMaintenanceTaskList.MaintenanceTaskID " +
                "GROUP BY tblMaintenanceTaskList.MaintenanceTaskID";
            DataTable tbl = new DataTable();

            RunInDataContext(ctx => ctx.FillTable(sql, tbl));
            
            // The projection is lazy over the already filled tbl, so each enumeration creates new
            // MaintenanceTaskAvgHours objects.
            return tbl.AsEnumerable()
                .Select(r => new MaintenanceTaskAvgHours(){ MaintenanceTaskId = r.ConvertField<int>("MaintenanceTaskID"), AvgHours = r.ConvertField<decimal>("AvgOfTotalHours") });
        }

        #endregion Task hours

        #endregion Data Access Methods
    }
}
