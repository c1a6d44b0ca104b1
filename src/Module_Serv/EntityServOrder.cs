/*
 * Holds one service order and all its child tables in a single DataSet, and keeps the values
 * derived from work done on the order consistent. Loading clears every table, fills them through
 * DataManagerServOrder, then merges issued parts from local stock movements and, when asked, issue
 * slips and documents from the external system. Edits to work records go through methods that
 * recompute the affected work item's hours, price, executor and inspector, taken from job card
 * items when the item has a job card, and then move the order state forward. SaveEntity redoes all
 * of these recomputations, writes through the data manager and reloads the order by id. Issue
 * slips and contracts are built as request objects and sent through MServer; a reply counts as
 * success only when its state is "ok" and it holds at least one item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using FO.Data;
using FO.Module_Camo;
using FO.POHODA.XML;
using FO.POHODA;
using FO.Module_Lists;
using FO.Gen;
using FO.Settings;
using FO.Module_Stores;
using FO.Module_Accounts;

namespace FO.Module_Serv
{
    public class EntityServOrder : EntityDataSet
    {
        /// <summary>
        /// Least number of flagged work records that a critical job card item needs. IsJobCardDone
        /// applies it always, and GetJobCardDoneRecord only when called with considerCritical. With
        /// the value 2, a critical item checked in a single record still counts as not inspected.
        /// </summary>
        public const int CRITICAL_ITEMS_MIN_INSP_COUNT = 2;

        public TableServOrder TableServOrder { get; private set; }
        /// <summary>
        /// The takeover and handover tables use the same class, built with different table and key
        /// column names, so both live in one DataSet without a name clash.
        /// </summary>
        public TableServOrderAccessoriesItems TableAccItemsTakeover { get; private set; }
        public TableServOrderAccessoriesItems TableAccItemsHandover { get; private set; }
        public TableServOrdervWorkItem TableWorkItems { get; private set; }
        public TableServOrderWorkItemImg TableWorkItemImages { get; private set; }
        public TableServOrderWorkRecord TableWorkRecords { get; private set; }
        public TableServOrderWorkRecordJobCard TableWorkRecordJobCard { get; private set; }
        public TableServOrderParts TableParts { get; private set; }
        public TableServExternalDocuments TableExternalDocs { get; private set; }
        public TableServOrderPlanItems TablePlanItems { get; private set; }
        public TableServOrderWorkers TableWorkers { get; private set; }
        public TableServOrderRespWorkers TableRespWorkers { get; private set; }
        public TableServOrderNotes TableNotes { get; private set; }
        public FileStore.TableFileAttachment TableAttachment { get; private set; }

        /// <summary>
        /// Each instance has its own data manager, and every load and save overload except the one
        /// taking a DataContext goes through it.
        /// </summary>
        DataManagerServOrder _dm = new DataManagerServOrder();
        Dictionary<int, EntityServJobCard> _jobCardCache = new Dictionary<int, EntityServJobCard>();
        /// <summary>
        /// Kept so the plan-item-to-workers relation can be reached without looking it up by name.
        /// </summary>
        DataRelation _relPlanItemToWorkers;

        public EntityServOrder()
        {
            // All tables must be created before the relations below, because each relation refers
            // to columns of two tables that are already in the DataSet.
            TableServOrder = new TableServOrder();
            TableAccItemsTakeover = new TableServOrderAccessoriesItems("tblServOrderAccItemsTakeover", "ServOrderAccItemsTakeoverID");
            TableAccItemsHandover = new TableServOrderAccessoriesItems("tblServOrderAccItemsHandover", "ServOrderAccItemsHandoverID");
            TableWorkItems = new TableServOrdervWorkItem();
            TableWorkItemImages = new TableServOrderWorkItemImg();
            TableWorkRecords = new TableServOrderWorkRecord();
            TableWorkRecordJobCard = new TableServOrderWorkRecordJobCard();
            TableParts = new TableServOrderParts();
            TableExternalDocs = new TableServExternalDocuments();
            TablePlanItems = new TableServOrderPlanItems();
            TableWorkers = new TableServOrderWorkers();
            TableRespWorkers = new TableServOrderRespWorkers();
            TableNotes = new TableServOrderNotes();
            TableAttachment = new FileStore.TableFileAttachment("servOrders");

            // The order of this list is only the order in the Tables collection; the parent and
            // child links come from the relations that follow.
            Tables.AddRange(new DataTable[] { 
                TableServOrder,
                TableAccItemsTakeover,
                TableAccItemsHandover,
                TableWorkItems,
                TableWorkItemImages,
                TableWorkRecords,
                TableWorkRecordJobCard,
                TableAttachment,
                TableParts,
                TableExternalDocs,
                TablePlanItems,
                TableWorkers,
                TableRespWorkers,
                TableNotes
            });

            // The Add overload that takes a name and two columns also creates constraints. Every
            // child row must therefore point at an order id that exists in TableServOrder, and the
            // parent key column is made unique.
            Relations.Add("AccItemsTakeoverToOrder", TableServOrder.colServOrderID, TableAccItemsTakeover.colServOrderID);
            Relations.Add("AccItemsHandoverToOrder", TableServOrder.colServOrderID, TableAccItemsHandover.colServOrderID);
            Relations.Add("WorkItemsToOrder", TableServOrder.colServOrderID, TableWorkItems.colServOrderID);
            // Work records hang off work items rather than off the order, so a work record is tied
            // to its order only through its work item.
            Relations.Add("WorkItemsToWorkRecords", TableWorkItems.colServOrderWorkItemID, TableWorkRecords.colServOrderWorkItemID);
            Relations.Add("WorkRecordsToJobCard", TableWorkRecords.colServOrderWorkRecordID, TableWorkRecordJobCard.colServOrderWorkRecordID);
            Relations.Add("WorkItemsToImages", TableWorkItems.colServOrderWorkItemID, TableWorkItemImages.colServOrderItemID);
            Relations.Add("WorkItemsToParts", TableWorkItems.colServOrderWorkItemID, TableParts.colServOrderWorkItemID);
            Relations.Add("ExternsToOrder", TableServOrder.colServOrderID, TableExternalDocs.colServOrderID);
            Relations.Add("PlanItemsToOrder", TableServOrder.colServOrderID, TablePlanItems.colServOrderID);
            Relations.Add("AttachmentsToOrder", TableServOrder.colServOrderID, TableAttachment.colMasterRecordID);
            Relations.Add("OrderToRespWorkers", TableServOrder.colServOrderID, TableRespWorkers.colServOrderID);
            Relations.Add("OrderToNotes", TableServOrder.colServOrderID, TableNotes.colServOrderID);

            // Plan items and their workers are linked through colServOrderToPlanItemID, not
            // through the order id, which gives each plan item its own list of workers.
            _relPlanItemToWorkers = Relations.Add("PlanItemToWorkers", TablePlanItems.colServOrderToPlanItemID, TableWorkers.colServOrderToPlanItemID);
        }

        /// <summary>
        /// Builds every calendar year from the order's start year to its finish year, and adds the
        /// current working year when it falls outside that span. Example: start in year Y, finish
        /// in Y+2 and current year Y+4 give Y, Y+1, Y+2, Y+4 in ascending order.
        /// </summary>
        public int[] GetYears()
        {
            DateTime min = TableServOrder.colDateStart.GetValue<DateTime>();
            DateTime max = TableServOrder.colDateFinish.GetValue<DateTime>();

            // A MinValue date is treated as missing and replaced by today, so an order with no
            // dates at all still yields at least the current calendar year.
            if (min == DateTime.MinValue) min = DateTime.Today;
            if (max == DateTime.MinValue) max = DateTime.Today;

            int minYear = min.Year;
            int maxYear = max.Year;

            // If the finish year comes before the start year, the capacity is zero or below. Zero
            // makes the loop add nothing, and the list then holds only the current working year.
            List<int> years = new List<int>(maxYear - minYear + 1);
            for (int y = minYear; y <= maxYear; y++)
            {
                years.Add(y);
            }

            if (!years.Contains(PhSettings.Instance.YearCurrent))
            {
                years.Add(PhSettings.Instance.YearCurrent);
            }

            // Sorting is needed because the current year may have been appended after a later
            // span, as in the example above.
            return years.OrderBy(y => y).ToArray();
        }

        /// <summary>
        /// Starts an empty order: clears all tables, creates the header row and adds the default
        /// plan item, whose dates copy whatever NewRecord set as the planned start and finish.
        /// </summary>
        public override void NewEntity()
        {
            Clear();
            TableServOrder.NewRecord();
            AddDefaultPlanItem();
        }

        /// <summary>
        /// The copy gets a fresh header plus a default plan item through NewEntity. Only header
        /// fields, responsible workers and attachments are carried over; work items, records,
        /// parts, notes and extra plan items are not.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityServOrder dsCopy = new EntityServOrder();
            dsCopy.NewEntity();
            dsCopy.TableServOrder.CopyFromEntityTable(TableServOrder);

            // Responsible worker rows are given the copy's header row as parent, so they point at
            // the new order and not at the source.
            dsCopy.TableRespWorkers.CopyAllRows(TableRespWorkers, dsCopy.TableServOrder.EntityRow);

            dsCopy.TableAttachment.CopyInTo(TableAttachment);

            return dsCopy;
        }

        /// <summary>
        /// Whether external slips and documents are merged in is taken from the
        /// ServUseExternalSystem setting at each call.
        /// </summary>
        public override void LoadEntity(int id)
        {
            bool loadExternal = CommonSettings.Instance.ServUseExternalSystem;
            LoadEntity(id, loadExternal);
        }

        public void LoadEntity(int id, bool loadExternal)
        {
            // Clear runs first so that rows from an order loaded earlier never mix with the new
            // one.
            Clear();

            _dm.LoadTechOrder(this, id);

            // Local stock issue moves are merged on every load, before the external merge. The
            // external merge then treats the doc numbers from these moves as already known.
            LoadFoIssueSlips();

            if(loadExternal)
            {
                LoadExternalIssueSlips();
                LoadExternalDocuments();
                // colTotalPrice is recomputed only on this external path. Without it, the header
                // keeps the total stored with the order.
                RefreshTotalPrice();
            }
        }

        /// <summary>
        /// Loads the order through the data manager's work-specific load and skips every issue-slip
        /// and document merge.
        /// </summary>
        public void LoadEntityForWork(int id)
        {
            Clear();

            _dm.LoadTechOrderForWork(this, id);
        }

        public void LoadEntityForPart(int id)
        {
            Clear();

            _dm.LoadTechOrderForPart(this, id);
        }

        /// <summary>
        /// Same steps as LoadEntity(id, loadExternal), but the order is read inside the given
        /// DataContext through the static load method rather than the instance data manager.
        /// </summary>
        public void LoadEntity(DataContext ctx, int id, bool loadExternal)
        {
            Clear();

            DataManagerServOrder.LoadTechOrder(ctx, this, id);

            LoadFoIssueSlips();

            if (loadExternal)
            {
                LoadExternalIssueSlips();
                LoadExternalDocuments();
                RefreshTotalPrice();
            }
        }

        /// <summary>
        /// Merges issue slips from the external system that belong to this order's contract number
        /// into TableParts, and refreshes the parts that already carry a slip number.
        /// </summary>
        public void LoadExternalIssueSlips()
        {
            string contract = TableServOrder.colExternalDocNumber.GetValue<string>();
            // An order without an external contract number has no slips to merge, so TableParts is
            // left untouched.
            if (String.IsNullOrEmpty(contract)) return;

            int[] yearsToLoad = null; 
            // A null year list is passed when MultiYears is off, which leaves the choice of years
            // to Store.GetIssueSlipsForContract.
            if (PhSettings.Instance.MultiYears)
            {
                yearsToLoad = GetYears();
            }

            TableServOrderParts tblTmp = new TableServOrderParts();

            Store.GetIssueSlipsForContract(tblTmp, contract, yearsToLoad);

            // Collects the slip numbers already on undeleted part rows; empty numbers are left
            // out. Example: parts numbered "A", "B" and one with none give { "A", "B" }.
            var externIds = TableParts.UndeletedRows()
                .Where(r => !String.IsNullOrEmpty(DataUtility.ConvertField<string>(r, TableParts.colExtIssueDocNum)))
                .Select(r => DataUtility.ConvertField<string>(r, TableParts.colExtIssueDocNum)).ToArray();

            // Fetched slips whose number is not yet on a part are copied in as new rows. A fetched
            // row with an empty number is never among externIds, so it is always copied.
            var rowsToCopy = tblTmp.AsEnumerable()
                .Where(r => !externIds.Contains(DataUtility.ConvertField<string>(r, tblTmp.colExtIssueDocNum)));

            foreach (var rowTmp in rowsToCopy)
            {
                tblTmp.SetAndCheckFormFile(rowTmp);
                TableParts.InsertRowCopy(rowTmp, null);
            }

            // Part rows whose slip number was fetched are refreshed from it. If two parts or two
            // fetched rows share a number, only the first of each is used, so the other part keeps
            // its values.
            foreach (var extId in externIds)
            {
                var rowExt = TableParts.UndeletedRows().Where(r => DataUtility.ConvertField<string>(r, TableParts.colExtIssueDocNum) == extId).FirstOrDefault();
                if (rowExt != null)
                {
                    var rowTmp = tblTmp.UndeletedRows().Where(r => DataUtility.ConvertField<string>(r, tblTmp.colExtIssueDocNum) == extId).FirstOrDefault();
                    if (rowTmp != null)
                    {
                        rowExt[TableParts.colIsExternal] = true;
                        // The merge from local stock moves sets 3 here instead of 1, so the two
                        // merges leave different values in colExternalImg.
                        rowExt[TableParts.colExternalImg] = 1;
                        rowExt[TableParts.colAmount] = DataUtility.ConvertField<decimal>(rowTmp, tblTmp.colAmount);
                        rowExt[TableParts.colUnitPrice] = DataUtility.ConvertField<decimal>(rowTmp, tblTmp.colUnitPrice);
                        rowExt[TableParts.colUnit] = DataUtility.ConvertField<string>(rowTmp, tblTmp.colUnit);
                        rowExt[TableParts.colTotalPrice] = DataUtility.ConvertField<decimal>(rowTmp, tblTmp.colTotalPrice);
                    }
                }
            }
        }

        /// <summary>
        /// Merges the local stock issue moves recorded for this order into TableParts, matching
        /// part rows by slip number against the move's doc number.
        /// </summary>
        void LoadFoIssueSlips()
        {
            StockMovementTable tblStock = new StockMovementTable(StockMovementKind.StockIssue);
            DataManagerStockMovement dm = new DataManagerStockMovement();

            dm.LoadMovesForServOrder(tblStock, TableServOrder.colServOrderID.GetValue<int>());

            foreach (var rowStock in tblStock.AsEnumerable())
            {
                DataRow rowDest = TableParts.UndeletedRows().Where(r => DataUtility.ConvertField<string>(r, TableParts.colExtIssueDocNum) ==
                    DataUtility.ConvertField<string>(rowStock, tblStock.colDocNumber)).FirstOrDefault();

                // A move with no matching part gets a new row added straight to Rows. It has no
                // parent work item assigned here.
                if (rowDest == null)
                {
                    rowDest = TableParts.NewRow();
                    TableParts.Rows.Add(rowDest);
                }

                rowDest[TableParts.colIsExternal] = true;
                rowDest[TableParts.colExternalImg] = 3;

                // The amounts, prices and other part fields are filled from the move last, after
                // the external flags are set.
                TableParts.SetDataRowFromStockMove(rowDest, rowStock, tblStock);
            }
        }

        public void LoadExternalDocuments()
        {
            // The table is cleared before the doc number check, so an order without a contract
            // number ends with no external documents rather than stale ones.
            TableExternalDocs.Clear();

            string docNumber = TableServOrder.colExternalDocNumber.GetValue<string>();
            if (String.IsNullOrEmpty(docNumber)) return;

            int orderId = TableServOrder.colServOrderID.GetValue<int>();
            int[] yearsToLoad = null;

            if (PhSettings.Instance.MultiYears)
            {
                yearsToLoad = GetYears();
            }

            ZAK.LoadExternalDocuments(this.TableExternalDocs, docNumber, orderId, yearsToLoad);
        }

        /// <summary>
        /// Clears the whole DataSet and loads the order through the notes-only load, meant for use
        /// with SaveOnlyNotes.
        /// </summary>
        public void LoadNotes(int id)
        {
            Clear();

            _dm.LoadTechOrderNotes(this, id);
        }

        public override void SaveEntity()
        {
            // Audit columns of the header and notes are stamped with the current user or worker
            // name before anything else, so they go out in the same save.
            TableServOrder.SetAuditColumns(ServLogin.GetUserOrWorkerName());
            TableServOrder.SaveDefaultParamsName();

            TableNotes.SetAllRowsAuditColumns(ServLogin.GetUserOrWorkerName());

            // Edited work records give their work items hours, prices, executor and inspector, and
            // the order its state, as the single-record paths do.
            if (TableWorkRecords.GetChanges() != null)
                ConsolidateWorkItemState();
            // Prices are recomputed after the work items are consolidated, because the
            // consolidation may change hours. The order total is summed only after both price
            // passes have run.
            TableWorkItems.RecomputeAllItemsPrices();
            TableParts.RecomputeAllPartPrices();
            RefreshTotalPrice();

            // The default plan item follows the header's planned start and finish, so editing
            // those dates on the order also moves that plan item.
            TablePlanItems.UpdateDefaultItem(
                TableServOrder.colDatePlannedStart.GetValue<DateTime>(),
                TableServOrder.colDatePlannedFinish.GetValue<DateTime>());

            DataUtility.NormalizeDataColumns(TableWorkItems);
            DataUtility.NormalizeDataColumns(TableWorkRecords);
            DataUtility.NormalizeDataColumns(TableParts);
            DataUtility.NormalizeDataColumns(TableWorkItems);
            DataUtility.NormalizeDataColumns(TableWorkItemImages);
            DataUtility.NormalizeDataColumns(TablePlanItems);
            DataUtility.NormalizeDataColumns(TableNotes);

            // Parts, images and worker rows are pruned only after normalization and just before
            // the data manager writes the DataSet.
            TableParts.RemoveExternalRecords();
            TableWorkItemImages.RemoveDeletedImages();
            TableWorkItemImages.SaveNewImages();
            TableWorkers.RemoveEmptyRows();
            TableRespWorkers.RemoveEmptyRows();

            _dm.SaveTechOrder(this);
            // Saving ends with a full reload by the id now in colServOrderID. Every table is
            // rebuilt and the issue-slip merges run again, so DataRow references held by callers
            // are no longer part of this entity.
            LoadEntity(TableServOrder.colServOrderID.GetValue<int>());
            GlobalLists.ServOrderList.Refresh();
        }

        /// <summary>
        /// Saves only the work item images, with none of the audit, price, state or reload steps
        /// that SaveEntity performs.
        /// </summary>
        public void SaveOnlyWorkItemImages()
        {
            DataUtility.NormalizeDataColumns(TableWorkItemImages);
            TableWorkItemImages.RemoveDeletedImages();
            TableWorkItemImages.SaveNewImages();
            _dm.SaveTechOrderImages(this);
        }

        /// <summary>
        /// Saves only the notes after stamping their audit columns; the rest of the order and the
        /// in-memory state stay as they are.
        /// </summary>
        public void SaveOnlyNotes()
        {
            TableNotes.SetAllRowsAuditColumns(ServLogin.GetUserOrWorkerName());

            DataUtility.NormalizeDataColumns(TableNotes);
            _dm.SaveTechOrderNotes(this);
        }

        public override void DeleteEntity()
        {
            _dm.DeleteTechOrder(this);
            // The shared order list is refreshed after the delete so lists bound to it stop
            // showing the removed order.
            GlobalLists.ServOrderList.Refresh();
        }

        public DataRow AddDefaultPlanItem()
        {
            // The plan item copies the raw planned start and finish values, DBNull included.
            // SaveEntity keeps it in line with the header through UpdateDefaultItem.
            DataRow rowPlanItem = TablePlanItems.NewRecord(TableServOrder.EntityRow, true);
            rowPlanItem[TablePlanItems.colStartDate] = TableServOrder.EntityRow[TableServOrder.colDatePlannedStart];
            rowPlanItem[TablePlanItems.colEndDate] = TableServOrder.EntityRow[TableServOrder.colDatePlannedFinish];

            return rowPlanItem;
        }

        /// <summary>
        /// Adds a one-day plan item on the day after the latest existing plan date, or today when
        /// there is none. It starts at the configured work start hour and ends at the configured
        /// end hour of that same day.
        /// </summary>
        public DataRow AddPlanItem()
        {
            //date time
            DateTime newItemStart = TablePlanItems.GetMaxDate();
            if (newItemStart == DateTime.MinValue)
            {
                newItemStart = DateTime.Today.AddHours(CommonSettings.Instance.ServWorkTimeStartHour);
            }
            else
            {
                // Only the date part of the latest plan date is kept. Example: a latest date at
                // 14:30 on some day, with a start hour of 7 and an end hour of 15, gives the next
                // day from 07:00 to 15:00.
                newItemStart = newItemStart.Date.AddDays(1).AddHours(CommonSettings.Instance.ServWorkTimeStartHour);
            }

            DataRow rowPlan = TablePlanItems.NewRecord(TableServOrder.EntityRow);
            rowPlan[TablePlanItems.colStartDate] = newItemStart;
            rowPlan[TablePlanItems.colEndDate] = newItemStart.Date.AddHours(CommonSettings.Instance.ServWorkTimeEndHour);

            return rowPlan;
        }

        /// <summary>
        /// Appends a work item and numbers it one past the highest order number among undeleted
        /// items.
        /// </summary>
        public DataRow AddNewWorkItem()
        {
            DataRow rowWorkItem = TableWorkItems.NewChildRow(TableServOrder.EntityRow);
            TableWorkItems.Rows.Add(rowWorkItem);

            // The new row is already in the table but its order number is still null, so Max skips
            // it. Existing numbers 1, 2 and 5 give 6; with no numbered items Max yields null and
            // the new item gets 1.
            var maxOrderNumber = (int?)TableWorkItems.UndeletedRows()
                .Max(r => r.Field<int?>(TableWorkItems.colOrderNumber));

            rowWorkItem[TableWorkItems.colOrderNumber] = (maxOrderNumber ?? 0) + 1;

            return rowWorkItem;
        }

        /// <summary>
        /// Work items created this way always use the hourly price type and record which worker
        /// account created them and when.
        /// </summary>
        public void AddWorkItemFromWorker(string wiName, int accountId, bool isCritical)
        {
            DataRow rowWorkItem = AddNewWorkItem();
            rowWorkItem[TableWorkItems.colName] = wiName;
            rowWorkItem[TableWorkItems.colPriceTypeID] = ServWorkItemPriceTypeInfo.HourlyPrice.PriceTypeID;
            rowWorkItem[TableWorkItems.colCreateWorkerAccountID] = accountId;
            rowWorkItem[TableWorkItems.colCreateWorkerTime] = DateTime.Now;
            rowWorkItem[TableWorkItems.colIsCritical] = isCritical;
        }

        public DataRow AddNewApprovingWorker()
        {
            DataRow rowAppWorker = TableRespWorkers.NewRecord(TableServOrder.EntityRow);
            return rowAppWorker;
        }

        /// <summary>
        /// Returns null when the work item id is not among undeleted work items, and no image row
        /// is created then. The image row is created as a child of the work item row.
        /// </summary>
        public DataRow AddWorkItemImage(int workItemID, string createBy, string note, Image img, int? workerID = null)
        {
            DataRow rowWorkItem = TableWorkItems.UndeletedRows().Where(r => r.Field<int>(TableWorkItems.colServOrderWorkItemID) == workItemID).FirstOrDefault();
            if (rowWorkItem == null) return null;

            DataRow rowImage = TableWorkItemImages.NewRecord(rowWorkItem);
            rowImage[TableWorkItemImages.colCreateBy] = createBy;
            rowImage[TableWorkItemImages.colDateCreate] = DateTime.Now;
            rowImage[TableWorkItemImages.colNote] = note;
            rowImage[TableWorkItemImages.colImgObject] = img;

            // The worker column is written only when an id is given, so images added without one
            // keep the column's default.
            if (workerID != null)
            {
                rowImage[TableWorkItemImages.colWorkerID] = workerID;
            }

            return rowImage;
        }

        /// <summary>
        /// Does nothing when the maintenance requirement cannot be loaded.
        /// </summary>
        public void GetMaintenanceRequirement(int mrID)
        {
            EntityMaintenanceRequirement dsMR = new EntityMaintenanceRequirement();
            dsMR.LoadEntity(mrID);
            if (dsMR.IsLoaded)
            {
                GetMaintenanceRequirement(dsMR);
            }
        }

        public void GetMaintenanceRequirement(EntityMaintenanceRequirement dsMR)
        {
            // Header fields are taken from the requirement before its work items are added.
            TableServOrder.GetMaintenanceRequirement(this, dsMR);
            TableWorkItems.GetMaintenanceRequirement(this, dsMR);
        }

        /// <summary>
        /// Order total is the sum of work item, part and external document totals. Example: 1200 +
        /// 350 + 450 gives 2000.
        /// </summary>
        public void RefreshTotalPrice()
        {
            decimal wiTotalPrice = TableWorkItems.GetTotalPrice();
            decimal partTotalPrice = TableParts.GetTotalPrice();
            decimal extDocTotalPrice = TableExternalDocs.GetTotalPrice();
            TableServOrder.colTotalPrice.Value = wiTotalPrice + partTotalPrice + extDocTotalPrice;
        }

        #region WLM

        /// <summary>
        /// Recomputes every undeleted work item from its records, then moves the order state
        /// forward once after all items are up to date, since the state check reads the items'
        /// executor and inspector.
        /// </summary>
        public void ConsolidateWorkItemState()
        {
            var dataRows = TableWorkItems.UndeletedRows()
            .Select(r => r.Field<int>(TableWorkItems.colServOrderWorkItemID));

            foreach (int wiId in dataRows)
            {
                UpdateWorkItemAfterWorkChanged(wiId);
            }

            UpdateOrderStateAfterWorkChanged();
        }

        /// <summary>
        /// A work item with a job card on either side refuses the move (false) and leaves the
        /// record where it was; otherwise the record moves and both work items are recomputed.
        /// </summary>
        public bool ChangeWorkRecordWorkItem(DataRow rowWorkRecord, int newWorkItemId)
        {
            int curWorkItemId = rowWorkRecord.ConvertField<int>(TableWorkRecords.colServOrderWorkItemID);

            // Both work items are checked before anything is changed, so a refusal leaves the
            // record and both items as they were.
            if (TableWorkItems.HasWorkItemJobCard(curWorkItemId))
            {
                return false;
            }

            if (TableWorkItems.HasWorkItemJobCard(newWorkItemId))
            {
                return false;
            }

            rowWorkRecord[TableWorkRecords.colServOrderWorkItemID] = newWorkItemId;
            // The old item loses the record's hours and the new one gains them; both get their
            // executor and inspector worked out again.
            UpdateWorkItemAfterWorkChanged(curWorkItemId);
            UpdateWorkItemAfterWorkChanged(newWorkItemId);

            return true;
        }

        public bool ChangeWorkRecordWorkItem(DataRow rowWorkRecord, int newWorkItemId, int newOrderId)
        {
            // A move inside the same order takes the simpler path without loading or saving
            // anything.
            if (newOrderId == this.TableServOrder.colServOrderID.GetValue<int>())
            {
                return ChangeWorkRecordWorkItem(rowWorkRecord, newWorkItemId);
            }

            int curWorkItemId = rowWorkRecord.ConvertField<int>(TableWorkRecords.colServOrderWorkItemID);

            if (TableWorkItems.HasWorkItemJobCard(curWorkItemId))
            {
                return false;
            }

            // The target order is loaded as a separate entity. Its LoadEntity merges external data
            // according to the current setting.
            EntityServOrder dsNewOrder = new EntityServOrder();
            dsNewOrder.LoadEntity(newOrderId);

            if (dsNewOrder.TableWorkItems.HasWorkItemJobCard(newWorkItemId))
            {
                return false;
            }

            // A work item id that is not in the target order throws only after the job card
            // checks, and before anything has changed in either order.
            DataRow newRowWorkItem = dsNewOrder.TableWorkItems.GetWorkItemRows(newWorkItemId).FirstOrDefault();
            if (newRowWorkItem == null)
            {
                throw new ApplicationException("FO: WorkItem not found!");
            }

            // The record is created under the target work item, filled with all fields of the
            // source record and only then deleted here. The data is read from the source row
            // before it becomes a deleted row.
            DataRow newRowWorkRecord = dsNewOrder.TableWorkRecords.NewRecord(newRowWorkItem);
            dsNewOrder.TableWorkRecords.CopyEntityRow(rowWorkRecord, newRowWorkRecord); //copy all fields
            rowWorkRecord.Delete();

            UpdateWorkItemAfterWorkChanged(curWorkItemId);
            UpdateOrderStateAfterWorkChanged();
            // This order is recomputed and saved before the target is. Each SaveEntity reloads its
            // own entity, so rowWorkRecord no longer belongs to this entity afterwards.
            this.SaveEntity();

            dsNewOrder.UpdateWorkItemAfterWorkChanged(newWorkItemId);
            dsNewOrder.UpdateOrderStateAfterWorkChanged();
            dsNewOrder.SaveEntity();

            return true;
        }

        /// <summary>
        /// Does nothing when no undeleted work record has the id.
        /// </summary>
        public void DeleteWorkRecord(int workRecordId)
        {
            DataRow rowWR = TableWorkRecords.UndeletedRows().Where(r => r.Field<int>(TableWorkRecords.colServOrderWorkRecordID) == workRecordId)
                .FirstOrDefault();

            if (rowWR == null) return;

            DeleteWorkRecord(rowWR);
        }

        public void DeleteWorkRecord(DataRow rowWR)
        {
            // The work item id must be read before Delete, because reading fields of a row in the
            // Deleted state throws.
            int workItemId = rowWR.Field<int>(TableWorkRecords.colServOrderWorkItemID);
            rowWR.Delete();

            UpdateWorkItemAfterWorkChanged(workItemId);
            UpdateOrderStateAfterWorkChanged();
        }
        

        /// <summary>
        /// Writes the given record into a new or existing row and replaces its job card item links.
        /// The work item and the order state are then recomputed from the result.
        /// </summary>
        public void SaveWorkRecord(ServOrderWorkRecord wr)
        {
            DataRow rowWR = GetWorkRecordRow(wr);
            TableWorkRecords.SetDataRow(rowWR, wr);

            // An existing record's job card items are removed before the new set is added, so the
            // links match wr.JobCardItems exactly and not a mix of old and new.
            if (wr.ID != 0)
            {
                TableWorkRecordJobCard.DeleteWorkRecordJobCardItems(wr.ID);
            }

            TableWorkRecordJobCard.AddWorkRecordJobCardItems(rowWR, wr.JobCardID, wr.JobCardItems);

            UpdateWorkItemAfterWorkChanged(wr.WorkItemID);
            UpdateOrderStateAfterWorkChanged();
        }

        #endregion

        #region Workflow

        /// <summary>
        /// Recomputes one work item from its undeleted work records: total hours, price, the
        /// not-applicable flag, and who completed and inspected it and when. Unknown or deleted ids
        /// do nothing.
        /// </summary>
        private void UpdateWorkItemAfterWorkChanged(int workItemId)
        {
            DataRow rowWI = TableWorkItems.UndeletedRows().Where(r => r.Field<int>(TableWorkItems.colServOrderWorkItemID) == workItemId)
                .FirstOrDefault();

            if (rowWI == null) return;

            // Hours of all undeleted records for the item are summed. Example: records of 1.5, 2
            // and 0.5 hours give 4, and the price computed next uses this total.
            decimal totalHours = TableWorkRecords.UndeletedRows()
                .Where(r => r.Field<int>(TableWorkRecords.colServOrderWorkItemID) == workItemId)
                .Select(r => r.ConvertField<decimal>(TableWorkRecords.colHours))
                .Sum();

            rowWI[TableWorkItems.colTotalHours] = totalHours;
            TableWorkItems.ComputeWorkItemPrice(rowWI);

            int jobCardId = rowWI.ConvertField<int>(TableWorkItems.colJobCardID);
            // The not-applicable flag is derived from the records only for items without a job
            // card; items with one keep their stored flag.
            if (jobCardId == 0) //no JobCard connection
            {
                rowWI[TableWorkItems.colIsNA] = TableWorkRecords.IsNAForWorkItem(workItemId);
            }

            WorkCompleteRecord jcrComplete = null;
            WorkCompleteRecord jcrInspected = null;

            if (jobCardId != 0)
            {
                // With a job card, completion and inspection come from its reportable items.
                // Inspection is the stricter of the two, because critical items must reach the
                // least inspection count.
                EntityServJobCard dsJobCard = GetJobCardFromCache(jobCardId);
                jcrComplete = GetJobCardDoneRecord(workItemId, dsJobCard, TableWorkRecords.colIsComplete);
                jcrInspected = GetJobCardDoneRecord(workItemId, dsJobCard, TableWorkRecords.colIsChecked, true);
            }
            else
            {
                jcrComplete = TableWorkRecords.GetCompleteRecord(workItemId);
                jcrInspected = TableWorkRecords.GetCheckedRecord(workItemId);
            }

            // A null record from either branch is passed on as well, which means the item is not
            // yet completed or not yet inspected.
            TableWorkItems.UpdateCheckedByWorkRecord(rowWI, jcrComplete);
            TableWorkItems.UpdateInspectedByWorkRecord(rowWI, jcrInspected);
        }

        /// <summary>
        /// Reports whether a work item has the given flag set. Without a job card, any single
        /// undeleted record with the flag is enough; with one, the decision passes to
        /// IsJobCardDone.
        /// </summary>
        private bool IsWorkItemDone(DataRow rowWI, DataColumn colFlag)
        {
            int workItemId = rowWI.Field<int>(TableWorkItems.colServOrderWorkItemID);
            int jobCardId = rowWI.ConvertField<int>(TableWorkItems.colJobCardID);

            if (jobCardId == 0)
            {
                return TableWorkRecords.UndeletedRows().Where(r => r.Field<int>(TableWorkRecords.colServOrderWorkItemID) == workItemId &&
                    r.Field<bool>(colFlag)).Count() > 0;
            }

            EntityServJobCard dsJobCard = GetJobCardFromCache(jobCardId);
            return IsJobCardDone(workItemId, dsJobCard, colFlag);
        }

        private bool IsJobCardDone(int workItemId, EntityServJobCard dsJobCard, DataColumn colFlag)
        {
            //criteria: every item for every JC code in WIR is flag=true

            foreach (DataRow rowJCI in dsJobCard.TableItems.ReportableItems())
            {
                int itemId = rowJCI.Field<int>(dsJobCard.TableItems.colServJobCardItemID);

                var wrItems = TableWorkRecordJobCard.UndeletedRows()
                    .Join(TableWorkRecords.UndeletedRows(), rJC => rJC.Field<int>(TableWorkRecordJobCard.colServOrderWorkRecordID),
                        rWR => rWR.Field<int>(TableWorkRecords.colServOrderWorkRecordID), (rJC, rWR) => new { rJC, rWR })
                    .Where(a => a.rJC.Field<int>(TableWorkRecordJobCard.colJobCardItemID) == itemId &&
                                a.rWR.Field<int>(TableWorkRecords.colServOrderWorkItemID) == workItemId &&
                                a.rWR.Field<bool>(colFlag))
                    .Select(a => a.rJC);

                if (wrItems == null) return false;

                // A critical item is treated as not done when fewer than
                // CRITICAL_ITEMS_MIN_INSP_COUNT flagged records of this work item refer to it.
                // Example: one checked record gives false.
                if (rowJCI.Field<bool>(dsJobCard.TableItems.colIsCritical))
                {
                    int itemCount = wrItems.Count();
                    if (itemCount < CRITICAL_ITEMS_MIN_INSP_COUNT) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the latest finishing record over all reportable job card items, or null as soon
        /// as any item is not covered. Example: item A done at 10:00 by worker 3 and item B at
        /// 12:00 by worker 5 give B's record, worker 5 at 12:00.
        /// </summary>
        private WorkCompleteRecord GetJobCardDoneRecord(int workItemId, EntityServJobCard dsJobCardd, DataColumn colFlag, bool considerCritical = false)
        {
            // One entry per reportable item. When the card has no reportable items the list stays
            // empty, and the final FirstOrDefault returns null.
            var jcItemsComplete = dsJobCardd.TableItems.ReportableItems().Select(r => new JobCardCompleteRecord
            {
                JobCardItemID = r.Field<int>(dsJobCardd.TableItems.colServJobCardItemID),
                IsCritical = r.Field<bool>(dsJobCardd.TableItems.colIsCritical)
            }).ToList();

            foreach (var jcItem in jcItemsComplete)
            {
                var wrItemsSorted = TableWorkRecordJobCard.UndeletedRows()
                    .Join(TableWorkRecords.UndeletedRows(), rJC => rJC.Field<int>(TableWorkRecordJobCard.colServOrderWorkRecordID),
                        rWR => rWR.Field<int>(TableWorkRecords.colServOrderWorkRecordID), (rJC, rWR) => new { rJC, rWR })
                    .Where(a => a.rJC.Field<int>(TableWorkRecordJobCard.colJobCardItemID) == jcItem.JobCardItemID &&
                                a.rWR.Field<int>(TableWorkRecords.colServOrderWorkItemID) == workItemId &&
                                (
                                        a.rWR.Field<bool>(colFlag) || a.rWR.Field<bool>(TableWorkRecords.colIsNA)
                                ))
                    .OrderByDescending(a => a.rWR.ConvertField<DateTime>(TableWorkRecords.colTimeTo))
                    .Select(a => a.rWR);

                var rLast = wrItemsSorted.FirstOrDefault();
                if (rLast == null)
                {
                    return null;
                }

                if (considerCritical && jcItem.IsCritical)
                {
                    // The critical count includes records that are only marked not applicable,
                    // since both kinds pass the filter above.
                    int itemCount = wrItemsSorted.Count();
                    if (itemCount < CRITICAL_ITEMS_MIN_INSP_COUNT)
                    {
                        return null;
                    }
                }

                jcItem.WorkerID = rLast.ConvertField<int>(TableWorkRecords.colWorkerID);
                jcItem.Time = rLast.ConvertField<DateTime>(TableWorkRecords.colTimeTo);
            }

            // Entries are ordered by the time filled in for each item, so the returned record is
            // the one that finished last.
            JobCardCompleteRecord jcLast = jcItemsComplete.OrderByDescending(i => i.Time).FirstOrDefault();
            return jcLast;
        }

        /// <summary>
        /// Moves the order state forward only: Planned becomes Started once any undeleted work
        /// record exists, and Started becomes Finished once every undeleted work item has both an
        /// executor and an inspector. No other state changes here, and a state is never moved
        /// backward, so deleting records never reopens an order.
        /// </summary>
        private void UpdateOrderStateAfterWorkChanged()
        {
            // Each call moves the order at most one step. A Planned order whose items are already
            // all executed and inspected becomes Started here, and Finished only on a later call.
            ServOrderState currentState = TableServOrder.colServOrderState.GetValue<ServOrderState>();
            ServOrderState newState = currentState;

            if (currentState == ServOrderState.Planned)
            {
                if (TableWorkRecords.UndeletedRows().Count() > 0)
                {
                    newState = ServOrderState.Started;
                }
            }
            else if (currentState == ServOrderState.Started)
            {
                // An item counts as not executed or not inspected when its worker id column
                // converts to 0. A Started order with no undeleted work items therefore has both
                // counts at 0 and becomes Finished.
                int notExecutedItemCount = TableWorkItems.UndeletedRows().Where(r => r.ConvertField<int>(TableWorkItems.colExecutedByID) == 0).Count();
                int notInspectedItemCount = TableWorkItems.UndeletedRows().Where(r => r.ConvertField<int>(TableWorkItems.colInspectedByID) == 0).Count();

                if (notExecutedItemCount == 0 && notInspectedItemCount == 0)
                {
                    newState = ServOrderState.Finished;
                }
            }

            if (newState != currentState)
            {
                TableServOrder.colServOrderState.SetValue((int)newState);
            }
        }

        #endregion

        #region Entity Methods

        /// <summary>
        /// Finds the row for an existing record by id, or creates a new child row under the
        /// record's work item when the id is 0. Returns null when either lookup finds no undeleted
        /// row.
        /// </summary>
        private DataRow GetWorkRecordRow(ServOrderWorkRecord wr)
        {
            DataRow rowWR;
            if (wr.ID != 0)
            {
                rowWR = TableWorkRecords.UndeletedRows().Where(r => r.Field<int>(TableWorkRecords.colServOrderWorkRecordID) == wr.ID)
                    .FirstOrDefault();

                if (rowWR == null) return null;
            }
            else
            {
                DataRow rowWI = TableWorkItems.UndeletedRows().Where(r => r.Field<int>(TableWorkItems.colServOrderWorkItemID) == wr.WorkItemID)
                    .FirstOrDefault();
                if (rowWI == null) return null;

                rowWR = TableWorkRecords.NewRecord(rowWI);
            }

            return rowWR;
        }

        /// <summary>
        /// Loads the work item's job card and marks each of its items with progress for display:
        /// checked state and note, not-applicable flag, last executor, last inspector with the
        /// inspection count, and the number of work records. Returns null when the item has no job
        /// card or the card does not load.
        /// </summary>
        public EntityServJobCard GetWorkItemJobCardWithProgress(int workItemId, IEnumerable<JobCardWorkRecordItem> checkedItems, bool isOverview = false)
        {
            int jobCardId = TableWorkItems.UndeletedRows().Where(r => r.ConvertField<int>(TableWorkItems.colServOrderWorkItemID) == workItemId)
                .Select(r => r.ConvertField<int>(TableWorkItems.colJobCardID)).FirstOrDefault();

            if (jobCardId == 0) return null;

            EntityServJobCard dsJobCard = GetJobCardFromCache(jobCardId);
            if (dsJobCard == null || !dsJobCard.IsLoaded) return null;

            var checkedIds = checkedItems.Select(i => i.JobCardItemID);

            // All job card items are visited here, not only the reportable ones used for
            // completion, so every item shows its progress.
            foreach (var rowJC in dsJobCard.TableItems.AsEnumerable())
            {
                int itemId = rowJC.Field<int>(dsJobCard.TableItems.colServJobCardItemID);
                JobCardWorkRecordItem itemChecked = checkedItems.Where(i => i.JobCardItemID == itemId).FirstOrDefault();
                if (itemChecked != null)
                {
                    // Items in checkedItems come from the caller's current selection. They take
                    // the caller's note, and below they keep their stored executor and inspector
                    // columns.
                    rowJC[dsJobCard.TableItems.colIsChecked] = true;
                    rowJC[dsJobCard.TableItems.colWRNote] = itemChecked.Note;
                }
                else
                {
                    rowJC[dsJobCard.TableItems.colIsChecked] = false;
                    if (isOverview)
                    {
                        // In overview mode an unchecked item shows all non-empty notes written for
                        // it across this work item's records.
                        rowJC[dsJobCard.TableItems.colWRNote] = GetNotesForJobCardItem(workItemId, itemId);
                    }
                    else
                    {
                        rowJC[dsJobCard.TableItems.colWRNote] = String.Empty;
                    }
                }

                int executedById;
                DateTime executedTime;
                int jobCardItemId = rowJC.Field<int>(dsJobCard.TableItems.colServJobCardItemID);
                int checkedCount = 0;
                // GetIsNA reuses the out variables that the executor and inspector lookups
                // overwrite next, so only the returned flag is kept from this call.
                bool isNA = GetIsNA(workItemId, jobCardId, jobCardItemId, out executedById, out executedTime, out checkedCount);
                rowJC[dsJobCard.TableItems.colIsNA] = isNA;

                if (!isNA)
                {
                    int count = 0;
                    if (GetLastExecutedForJobCardItem(workItemId, jobCardId, jobCardItemId, out executedById, out executedTime, out count))
                    {
                        if (!checkedIds.Contains(itemId))
                        {
                            rowJC[dsJobCard.TableItems.colExecutedWorkerID] = executedById;
                            rowJC[dsJobCard.TableItems.colExecutedTime] = executedTime;
                        }
                    }
                    if (GetLastInspectedForJobCardItem(workItemId, jobCardId, jobCardItemId, out executedById, out executedTime, out checkedCount))
                    {
                        if (!checkedIds.Contains(itemId))
                        {
                            rowJC[dsJobCard.TableItems.colInspectedWorkerID] = executedById;
                            rowJC[dsJobCard.TableItems.colInspectedTime] = executedTime;
                            rowJC[dsJobCard.TableItems.colInspectedCount] = checkedCount;
                        }
                    }
                }

                // The count is written only when at least one record exists, so items without
                // records keep the column's stored value.
                int wrCount = TableWorkRecordJobCard.GetWorkRecordCountWorkJobCardItem(jobCardItemId, workItemId);
                if (wrCount > 0)
                {
                    rowJC[dsJobCard.TableItems.colWorkRecordCount] = wrCount;
                } 
                
            }

            return dsJobCard;
        }

        /// <summary>
        /// Each call creates and loads a new EntityServJobCard, so changes made to one returned
        /// instance are not seen by another call.
        /// </summary>
        public EntityServJobCard GetJobCardFromCache(int jobCardId)
        {
                EntityServJobCard dsJobCard = new EntityServJobCard();
                dsJobCard.LoadEntity(jobCardId);
                return dsJobCard;
        }

        bool GetLastExecutedForJobCardItem(int workItemId, int jobCardId, int jobCardItemId, out int workerId, out DateTime time, out int count)
        {
            return GetLastExecutedOrInspectedForJobCardItem(workItemId, jobCardId, jobCardItemId,
                TableWorkRecords.colIsComplete, out workerId, out time, out count);
        }

        bool GetLastInspectedForJobCardItem(int workItemId, int jobCardId, int jobCardItemId, out int workerId, out DateTime time, out int count)
        {
            return GetLastExecutedOrInspectedForJobCardItem(workItemId, jobCardId, jobCardItemId,
                TableWorkRecords.colIsChecked, out workerId, out time, out count);
        }

        bool GetIsNA(int workItemId, int jobCardId, int jobCardItemId, out int workerId, out DateTime time, out int count)
        {
            return GetLastExecutedOrInspectedForJobCardItem(workItemId, jobCardId, jobCardItemId,
                TableWorkRecords.colIsNA, out workerId, out time, out count);
        }

        /// <summary>
        /// Joins undeleted work records with their job card links and keeps those for this work
        /// item, job card and card item that have colFlag set. They are ordered by TimeTo, so the
        /// last one is the latest. Example: matches at 09:00, 11:00 and 14:00 give count 3 and the
        /// 14:00 record's worker and time.
        /// </summary>
        bool GetLastExecutedOrInspectedForJobCardItem(int workItemId, int jobCardId, int jobCardItemId,
            DataColumn colFlag, out int workerId, out DateTime time, out int count)
        {
            // On no match the outs stay at 0 and MinValue and false is returned; count is still
            // written and is then 0.
            workerId = 0;
            time = DateTime.MinValue;

            var wrItemsSorted = TableWorkRecords.UndeletedRows()
                .Join(TableWorkRecordJobCard.UndeletedRows(), rw => rw.Field<int>(TableWorkRecords.colServOrderWorkRecordID),
                rwjc => rwjc.Field<int>(TableWorkRecordJobCard.colServOrderWorkRecordID), (rw, rwjc) => new { rw, rwjc })
                .Where(a => a.rw.Field<bool>(colFlag) &&
                            a.rw.Field<int>(TableWorkRecords.colServOrderWorkItemID) == workItemId &&
                            a.rwjc.Field<int>(TableWorkRecordJobCard.colJobCardID) == jobCardId &&
                            a.rwjc.Field<int>(TableWorkRecordJobCard.colJobCardItemID) == jobCardItemId)
                .OrderBy(a => a.rw.ConvertField<DateTime>(TableWorkRecords.colTimeTo))
                .Select(a => a.rw);

            count = wrItemsSorted.Count();
            var rLast = wrItemsSorted.LastOrDefault();
            if (rLast != null)
            {
                workerId = rLast.ConvertField<int>(TableWorkRecords.colWorkerID);
                time = rLast.ConvertField<DateTime>(TableWorkRecords.colTimeTo);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects the non-empty notes from this work item's job card links for one card item and
        /// joins them with ", ". Example: "oil low" and "seal worn" give "oil low, seal worn"; no
        /// notes give an empty string.
        /// </summary>
        string GetNotesForJobCardItem(int workItemId, int jobCardItemId)
        {
            var notes = TableWorkRecords.UndeletedRows()
                .Join(TableWorkRecordJobCard.UndeletedRows(), rw => rw.Field<int>(TableWorkRecords.colServOrderWorkRecordID),
                rwjc => rwjc.Field<int>(TableWorkRecordJobCard.colServOrderWorkRecordID), (rw, rwjc) => new { rw, rwjc })
                .Where(a => a.rw.Field<int>(TableWorkRecords.colServOrderWorkItemID) == workItemId &&
                            a.rwjc.Field<int>(TableWorkRecordJobCard.colJobCardItemID) == jobCardItemId &&
                            !String.IsNullOrEmpty(a.rwjc.ConvertField<string>(TableWorkRecordJobCard.colNote))).Select(a => a.rwjc.ConvertField<string>(TableWorkRecordJobCard.colNote));

            return String.Join(", ", notes);
        }

        #endregion

        #region Parts

        /// <summary>
        /// Saves one part to the order. A part linked to stock (ExtID set) first has an issue
        /// created, in the external system or as a local stock movement, which fills
        /// part.ExtIssueDocNum and part.TotalPrice before the values are written to the row.
        /// </summary>
        public void SavePartItem(PartItem part)
        {
            if (part.ExtID != null)
            {
                if (CommonSettings.Instance.ServUseExternalSystem)
                {
                    string docNumber = CreateExternalIssueSlip(part);
                    if (String.IsNullOrEmpty(docNumber))
                    {
                        // A failed external issue throws before any part row is created or
                        // changed.
                        throw new ApplicationException("FO: Nepodařilo se vytvořit výdejku v externím systému!");
                    }
                }
                else
                {
                    CreateFOStockMovement(part);
                }
            }

            DataRow rowPart;
            // A non-zero PartID updates that part; otherwise a new part is added under the part's
            // work item. When the lookup finds no undeleted row, the method returns without
            // writing.
            if (part.PartID != 0)
            {
                rowPart = TableParts.UndeletedRows().Where(r => r.Field<int>(TableParts.colServOrderPartID) == part.PartID)
                    .FirstOrDefault();

                if (rowPart == null) return;
            }
            else
            {
                DataRow rowWI = TableWorkItems.UndeletedRows().Where(r => r.Field<int>(TableWorkItems.colServOrderWorkItemID) == part.WorkItemID)
                    .FirstOrDefault();
                if (rowWI == null) return;

                rowPart = TableParts.NewRecord(rowWI);
            }

            TableParts.SetDataRow(rowPart, part);
        }

        /// <summary>
        /// Creates and saves a local stock issue movement for one part that refers to this order by
        /// id, doc number and contract number. The movement's doc number is written back to the
        /// part.
        /// </summary>
        public void CreateFOStockMovement(PartItem part)
        {
            EntityStockMovement dsMove = EntityStockMovement.CreateStockMovement(StockMovementKind.StockIssue);
            dsMove.NewEntity();
            dsMove.TableMovement.colServOrderID.Value = this.TableServOrder.colServOrderID.GetValue<int>();
            dsMove.TableMovement.colServOrderNumber.Value = this.TableServOrder.colDocNumber.GetValue<string>();
            dsMove.TableMovement.colServOrderExtNumber.Value = this.TableServOrder.colExternalDocNumber.GetValue<string>();
            dsMove.TableMovement.colStockPlaceID.Value = part.ExtStoreID;
            dsMove.TableMovement.colStockSupplyID.Value = part.ExtID;
            dsMove.TableMovement.colDocDate.Value = part.UseTime.Date;
            dsMove.TableMovement.colAmount.Value = part.Amount;
            dsMove.TableMovement.colUnitPrice.Value = part.UnitPrice;

            // The tariff code comes from the service tariff in the global list. The total is
            // computed before the tariff lookup because VATamount is fed with that total.
            dsMove.TableMovement.colTariffCode.Value = GlobalLists.StockTariffList.TableList.GetTarrifCodeForServ();
            dsMove.ComputeTotalPrice();
            StockTariffRow tariff = GlobalLists.StockTariffList.TableList.GetTariff(dsMove.TableMovement.colTariffCode.GetValue<string>());
            // When the tariff code is not found, no VAT rate is stored on the movement and
            // part.TotalPrice keeps its earlier value.
            if (tariff != null)
            {
                VATamount vatAmount = new VATamount();
                vatAmount.VATRate = (decimal)tariff.VAT;
                vatAmount.PriceTotal = dsMove.TableMovement.colTotalPrice.GetValue<decimal>();
                part.TotalPrice = vatAmount.PriceBase;

                dsMove.TableMovement.colVATRate.Value = vatAmount.VATRate;
            }

            dsMove.TableMovement.colStockSupplySerialNumberID.Value = part.ExtSerialNumId;
            dsMove.TableMovement.colSerialNumber.Value = part.ExtSerialNum;

            // For a part with a serial number, details from the supply's matching serial row
            // replace the copied serial text and fill the remaining identification fields. If the
            // supply or the row cannot be found, only the id and the text set above remain.
            if (part.ExtSerialNumId != 0)
            {
                //aditional data
                EntityStockSupply dsSupply = new EntityStockSupply();
                dsSupply.LoadEntity(part.ExtID ?? 0);
                if (dsSupply.IsLoaded)
                {
                    StockSupplySerialNumberRow rowSN = dsSupply.TableSerialNumber.FindSerialNumber(part.ExtSerialNumId);
                    if (rowSN != null)
                    {
                        dsMove.TableMovement.colRegistrationNumber.Value = rowSN.RegistrationNumber;
                        dsMove.TableMovement.colPartNumber.Value = rowSN.PartNumber;
                        dsMove.TableMovement.colSerialNumber.Value = rowSN.SerialNumber;
                        dsMove.TableMovement.colNorm.Value = rowSN.Norm;
                        dsMove.TableMovement.colManufacturer.Value = rowSN.Manufacturer;
                        dsMove.TableMovement.colManufacturerNumber.Value = rowSN.ManufacturerNumber;
                        dsMove.TableMovement.colExpirationDate.Value = rowSN.ExpirationDate;
                        dsMove.TableMovement.colType.Value = rowSN.Type;
                        dsMove.TableMovement.colPurchasePrice.Value = rowSN.PurchasePrice;
                        dsMove.TableMovement.colSellingPrice.Value = rowSN.SellingPrice;

                        dsMove.TableMovement.colAirplaneID.Value = rowSN.AirplaneID;
                        dsMove.TableMovement.colAggregateKindID.Value = rowSN.AggregateKindID;
                        dsMove.TableMovement.colAirplaneTypeID.Value = rowSN.AirplaneTypeID;
                        dsMove.TableMovement.colEngineTypeID.Value = rowSN.EngineTypeID;
                        dsMove.TableMovement.colPropellerTypeID.Value = rowSN.PropellerTypeID;

                    }
                }
            }

            dsMove.SaveEntity();

            part.ExtIssueDocNum = dsMove.TableMovement.colDocNumber.GetValue<string>();
        }

        /// <summary>
        /// Sends a single-item issue slip for one part to the external system under this order's
        /// contract number. On success the slip's total price and doc number are stored on the
        /// part; on failure an empty string is returned and the part is left unchanged.
        /// </summary>
        public string CreateExternalIssueSlip(PartItem part)
        {
            DataPack dataPack = DataPack.CreateDefault();

            IssueSlipRequest dtoIssueSlip = new IssueSlipRequest();
            string ico = this.TableServOrder.colAddressICO.GetValue<string>();
            // With an ICO the slip is linked to the address found by it and needs only the company
            // name; without one, the full postal address from the order is sent.
            if (!String.IsNullOrEmpty(ico))
            {
                dtoIssueSlip.Address.Ico = ico;
                dtoIssueSlip.Address.LinkToAddress = true;
                dtoIssueSlip.Address.Company = this.TableServOrder.colAddressName.GetValue<string>();
            }
            else
            {
                dtoIssueSlip.Address.Company = this.TableServOrder.colAddressName.GetValue<string>();
                dtoIssueSlip.Address.City = this.TableServOrder.colAddressCity.GetValue<string>();
                dtoIssueSlip.Address.Street = this.TableServOrder.colAddressStreet.GetValue<string>();
                dtoIssueSlip.Address.Zip = this.TableServOrder.colAddressZIP.GetValue<string>();
            }

            dtoIssueSlip.Contract = this.TableServOrder.colExternalDocNumber.GetValue<string>();
            dtoIssueSlip.Date = part.UseTime.Date;

            // The slip text joins the part name with the account name of the worker who used the
            // part.
            dtoIssueSlip.Text = String.Format("{0} ({1})", part.Name, GlobalLists.ServWorkerList.TableList.GetAccountName(part.WorkerID));
            dtoIssueSlip.Note = part.Note;

            dtoIssueSlip.Items.Add(new IssueSlipRequestItem
            {
                StockID = part.ExtID ?? 0,
                StoreID = part.ExtStoreID ?? 0,
                Amount = part.Amount,
                Unit = part.Unit,
                StockSN = part.ExtSerialNum
            });

            dataPack.AddDataObject(dtoIssueSlip);
            ResponsePack respPack = MServer.SendDataPack(dataPack);
            if (respPack.State != "ok" || respPack.Items.Count == 0)
            {
                return String.Empty;
            }

            string docNumber = respPack.Items[0].DocNumber;
            int docId = DataUtility.ConvertValue<int>(respPack.Items[0].DocId);

            //loaded total price
            part.TotalPrice = Store.GetIssueSlipTotalPrice(docId);
            part.ExtIssueDocNum = docNumber;

            return docNumber;
        }

        #endregion

        #region Import & external sys

        /// <summary>
        /// Fills a new order from one row of an external contract table. Header values are copied
        /// as they are, and the customer account is resolved by ICO when possible.
        /// </summary>
        public void ImportPohodaOrder(TablePohodaZak tbl, DataRow row)
        {
            NewEntity();
            TableServOrder.colExternalID.Value = row[tbl.colID];
            TableServOrder.colExternalDocNumber.Value = row[tbl.colCislo];

            TableServOrder.colServOrderState.Value = (int)tbl.GetOrderState(row);

            TableServOrder.colSubject.Value = row[tbl.colSText];

            TableServOrder.colDatePlannedStart.Value = row[tbl.colPlZahaj];
            TableServOrder.colDatePlannedHandover.Value = row[tbl.colPlPredani];
            // Planned finish and planned handover both take the same source column, so the two
            // planned dates start out equal.
            TableServOrder.colDatePlannedFinish.Value = row[tbl.colPlPredani];
            TableServOrder.colDateStart.Value = row[tbl.colZahajeni];
            TableServOrder.colDateHandover.Value = row[tbl.colPredani];
            TableServOrder.colDateWarranty.Value = row[tbl.colZaruka];

            string ico = row.ConvertField<string>(tbl.colICO);
            TableServOrder.colAddressICO.Value = ico;
            TableServOrder.colAddressName.Value = row[tbl.colFirma];

            if (!String.IsNullOrEmpty(ico))
            {
                DataManagerOrganization dm = new DataManagerOrganization();
                int accountId = dm.GetOrgAccountIDByICO(ico);
                // A match by ICO replaces the name copied from the row with the name of the local
                // account; with no match the imported name stays.
                if (accountId != 0)
                {
                    TableServOrder.colCustomerAccountID.Value = accountId;
                    TableServOrder.colAddressName.Value = GlobalLists.AccountLookupList.TableList.GetAccountName(accountId);
                }
            }
        }

        /// <summary>
        /// Sends this order to the external system as a contract with the given number line prefix.
        /// On success the returned id and number are stored and the order is saved, which also
        /// reloads it.
        /// </summary>
        public bool SendToPohoda(string numberLinePrefix)
        {
            DataPack dataPack = DataPack.CreateDefault();

            Contract contract = new Contract();
            contract.NumberLinePrefix = numberLinePrefix;

            int accountId = TableServOrder.colCustomerAccountID.GetValue<int>();
            // The postal address is filled only when a customer account is set; the company and
            // ICO always come from the order header.
            if (accountId != 0)
            {
                Gen.Address address = AccountsHelper.GetAddressFromAccount(accountId);
                contract.Address.City = address.City;
                contract.Address.Street = address.Street;
                contract.Address.Zip = address.Zip;
            }

            contract.Address.Company = TableServOrder.colAddressName.GetValue<string>();
            contract.Address.Ico = TableServOrder.colAddressICO.GetValue<string>();
            contract.Address.LinkToAddress = !String.IsNullOrEmpty(contract.Address.Ico);
            contract.ContractState = Contract.GetStateString(TableServOrder.colServOrderState.GetValue<ServOrderState>());

            contract.DatePlanStart = TableServOrder.colDatePlannedStart.GetValue<DateTime?>();
            contract.DatePlanDelivery = TableServOrder.colDatePlannedHandover.GetValue<DateTime?>();
            contract.DateStart = TableServOrder.colDateStart.GetValue<DateTime?>();
            contract.DateDelivery = TableServOrder.colDateHandover.GetValue<DateTime?>();
            contract.DateWarranty = TableServOrder.colDateWarranty.GetValue<DateTime?>();

            contract.Text = TableServOrder.GetSubjectWithRegistration();

            dataPack.AddDataObject(contract);
            ResponsePack respPack = MServer.SendDataPack(dataPack);

            if (respPack.State != "ok" || respPack.Items.Count == 0)
            {
                return false;
            }
            
            int id = 0;
            // An id that does not parse stays 0 and is refused along with an empty number, so
            // nothing is stored or saved unless both are usable.
            int.TryParse(respPack.Items[0].DocId, out id);
            string number = respPack.Items[0].DocNumber;
            if (id == 0 || String.IsNullOrEmpty(number))
            {
                return false;
            }

            TableServOrder.colExternalID.Value = id;
            TableServOrder.colExternalDocNumber.Value = number;
            SaveEntity();

            return true;
        }

        /// <summary>
        /// Fills the address, contract number and date shared by the batch issue slips. The date is
        /// always today, unlike the per-part slip that uses the part's use date.
        /// </summary>
        void InitIssueSlip(IssueSlipRequest vyd)
        {
            string ico = this.TableServOrder.colAddressICO.GetValue<string>();
            if (!String.IsNullOrEmpty(ico))
            {
                vyd.Address.Ico = ico;
                vyd.Address.Company = this.TableServOrder.colAddressName.GetValue<string>();
                vyd.Address.LinkToAddress = true;
            }
            else
            {
                vyd.Address.Company = this.TableServOrder.colAddressName.GetValue<string>();
                vyd.Address.City = this.TableServOrder.colAddressCity.GetValue<string>();
                vyd.Address.Street = this.TableServOrder.colAddressStreet.GetValue<string>();
                vyd.Address.Zip = this.TableServOrder.colAddressZIP.GetValue<string>();
            }

            vyd.Contract = this.TableServOrder.colExternalDocNumber.GetValue<string>();
            vyd.Date = DateTime.Today;
        }


        /// <summary>
        /// Sends one slip with a line per given work item, carrying its text and total price, and
        /// returns the slip number or an empty string on failure. The rows themselves are not
        /// marked with the number.
        /// </summary>
        public string CreateExternalWorkItemIssueSlip(IEnumerable<DataRow> wiRows)
        {
            DataPack dataPack = DataPack.CreateDefault();
            IssueSlipRequest dtoIssueSlip = new IssueSlipRequest();

            InitIssueSlip(dtoIssueSlip);

            dtoIssueSlip.Text = String.Format("FO - pracovní položky zakázky č. {0} ({1})",
                this.TableServOrder.colExternalDocNumber.GetValue<string>(),
                this.TableServOrder.colSubject.GetValue<string>());

            foreach (DataRow row in wiRows)
            {
                IssueSlipRequestContractWorkItem issItem = new IssueSlipRequestContractWorkItem();
                issItem.Text = TableWorkItems.GetPOHODAIssueSlipItemText(row);
                issItem.Price = row.ConvertField<decimal>(TableWorkItems.colTotalPrice);

                dtoIssueSlip.Items.Add(issItem);
            }

            dataPack.AddDataObject(dtoIssueSlip);
            ResponsePack respPack = MServer.SendDataPack(dataPack);
            if (respPack.State != "ok" || respPack.Items.Count == 0)
            {
                return String.Empty;
            }

            string docNumber = respPack.Items[0].DocNumber;
            int docId = DataUtility.ConvertValue<int>(respPack.Items[0].DocId);

            return docNumber;
        }

        /// <summary>
        /// Same as the work item slip, but with a line per external document, priced from its
        /// colPrice.
        /// </summary>
        public string CreateExternalDocumentsIssueSlip(IEnumerable<DataRow> docRows)
        {
            DataPack dataPack = DataPack.CreateDefault();
            IssueSlipRequest dtoIssueSlip = new IssueSlipRequest();

            InitIssueSlip(dtoIssueSlip);

            dtoIssueSlip.Text = String.Format("FO - externí doklady zakázky č. {0} ({1})",
                this.TableServOrder.colExternalDocNumber.GetValue<string>(),
                this.TableServOrder.colSubject.GetValue<string>());

            foreach (DataRow row in docRows)
            {
                IssueSlipRequestContractWorkItem issItem = new IssueSlipRequestContractWorkItem();
                issItem.Text = TableExternalDocs.GetPOHODAIssueSlipItemText(row);
                issItem.Price = row.ConvertField<decimal>(TableExternalDocs.colPrice);

                dtoIssueSlip.Items.Add(issItem);
            }

            dataPack.AddDataObject(dtoIssueSlip);
            ResponsePack respPack = MServer.SendDataPack(dataPack);
            if (respPack.State != "ok" || respPack.Items.Count == 0)
            {
                return String.Empty;
            }

            string docNumber = respPack.Items[0].DocNumber;
            int docId = DataUtility.ConvertValue<int>(respPack.Items[0].DocId);

            return docNumber;
        }

        /// <summary>
        /// Sends one slip for the given parts that have no slip number yet and stamps the returned
        /// number on exactly those rows, so a second call skips them. Example: three rows, one
        /// already numbered, send two lines.
        /// </summary>
        public string CreatePartItemsIssueSlip(IEnumerable<DataRow> partRows)
        {
            DataPack dataPack = DataPack.CreateDefault();
            IssueSlipRequest dtoIssueSlip = new IssueSlipRequest();
            List<DataRow> processedRows = new List<DataRow>();

            InitIssueSlip(dtoIssueSlip);

            dtoIssueSlip.Text = String.Format("FO - materiál/dodávky zakázky č. {0} ({1})",
                this.TableServOrder.colExternalDocNumber.GetValue<string>(),
                this.TableServOrder.colSubject.GetValue<string>());

            foreach (DataRow row in partRows)
            {
                string issueCode = row.ConvertField<string>(TableParts.colExtIssueDocNum);
                if (String.IsNullOrEmpty(issueCode))
                {
                    IssueSlipRequestContractPartItem issItem = new IssueSlipRequestContractPartItem();

                    issItem.Text = row.ConvertField<string>(TableParts.colName);
                    issItem.Price = row.ConvertField<decimal>(TableParts.colTotalPrice);
                    issItem.UnitPrice = row.ConvertField<decimal>(TableParts.colUnitPrice);
                    issItem.Amount = row.ConvertField<decimal>(TableParts.colAmount);

                    dtoIssueSlip.Items.Add(issItem);
                    processedRows.Add(row);
                }
            }

            // When every given part already has a slip number, nothing is sent and an empty string
            // is returned, the same result as a failed send.
            if (dtoIssueSlip.Items.Count == 0)
            {
                return String.Empty;
            }

            dataPack.AddDataObject(dtoIssueSlip);
            ResponsePack respPack = MServer.SendDataPack(dataPack);
            if (respPack.State != "ok" || respPack.Items.Count == 0)
            {
                return String.Empty;
            }

            string docNumber = respPack.Items[0].DocNumber;
            int docId = DataUtility.ConvertValue<int>(respPack.Items[0].DocId);

            foreach (DataRow row in processedRows)
            {
                row[TableParts.colExtIssueDocNum] = docNumber;
            }

            return docNumber;
        }

        #endregion

        #region Notes

        /// <summary>
        /// The note is created as a child of the current order header row.
        /// </summary>
        public DataRow AddNewNote()
        {
            return TableNotes.AddNewNote(TableServOrder.EntityRow);
        }

        #endregion
    }
}
