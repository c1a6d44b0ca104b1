/*
 * Defines the data table of work items on a service order and keeps each row's derived values
 * current from the table's change events. Writing a price type, fixed price, hourly price or hours
 * recomputes the row total through a calculator picked by price type, then asks the owning service
 * order dataset to refresh its total; deleting a row does the same. Writing a worker or inspector
 * stamps a time. Writing a job card copies prices from the dataset's job card cache, and for a row
 * not yet in the table this waits until the row is added. Import from a maintenance requirement
 * adds rows and prices them from the airplane's components, and the query helpers look rows up by
 * work item ID among rows not deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Camo;
using FO.Module_Lists;

namespace FO.Module_Serv {
    #region Tables
    /// <summary>
    /// Each public column field is also added to Columns in the constructor, so callers address
    /// cells through these column objects rather than by name.
    /// </summary>
    public class TableServOrdervWorkItem: EntityDataTable {
        public readonly EntityDataColumnAutoIncrement colServOrderWorkItemID = new EntityDataColumnAutoIncrement("ServOrderWorkItemID");
        public readonly EntityDataColumn colServOrderID  = new EntityDataColumn("ServOrderID", typeof(int));
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int));
        public readonly EntityDataColumn colMntRequirementID = new EntityDataColumn("MntRequirementID", typeof(int));
        public readonly EntityDataColumn colMntRequirementItemID = new EntityDataColumn("MntRequirementItemID", typeof (int));
        public readonly EntityDataColumn colMntRequirementFutureItemID = new EntityDataColumn("MntRequirementFutureItemID", typeof(int));
        public readonly EntityDataColumn colMntRequirementDocNumber = new EntityDataColumn("MntRequirementDocNumber", typeof(string));
        public readonly EntityDataColumn colAirplaneToAggregateID = new EntityDataColumn("AirplaneToAggregateID", typeof(int));
        public readonly EntityDataColumn colAggregateActivityID = new EntityDataColumn("AggregateActivityID", typeof(int));
        public readonly EntityDataColumn colAggregateKindID = new EntityDataColumn("AggregateKindID", typeof(int));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colExecutedByID = new EntityDataColumn("ExecutedByID", typeof(int));
        public readonly EntityDataColumn colExecutedTime = new EntityDataColumn("ExecutedTime", typeof(DateTime));
        public readonly EntityDataColumn colInspectedByID = new EntityDataColumn("InspectedByID", typeof(int));
        public readonly EntityDataColumn colInspectedTime = new EntityDataColumn("InspectedTime", typeof(DateTime));
        /// <summary>
        /// The inspection count starts at 0 and goes back to 0 when UpdateInspectedByWorkRecord
        /// clears the inspection.
        /// </summary>
        public readonly EntityDataColumn colInspectedCount = new EntityDataColumn("InspectedCount", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colBasedOnDocument = new EntityDataColumn("BasedOnDocument", typeof(string));
        public readonly EntityDataColumn colOrderedByDocument = new EntityDataColumn("OrderedByDocument", typeof(string));
        public readonly EntityDataColumn colPriceTypeID = new EntityDataColumn("PriceTypeID", typeof(int)) { DefaultValue = 1 };
        public readonly EntityDataColumn colFixedPrice = new EntityDataColumn("FixedPrice", typeof(decimal)) { DefaultValue = 0.0M };
        public readonly EntityDataColumn colHourlyPrice = new EntityDataColumn("HourlyPrice", typeof(decimal)) { DefaultValue = 0.0M };
        public readonly EntityDataColumn colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal)) { DefaultValue = 0.0M };
        public readonly EntityDataColumn colTotalHours = new EntityDataColumn("TotalHours", typeof(decimal)) { DefaultValue = 0.0M };
        public readonly EntityDataColumn colJobCardID = new EntityDataColumn("JobCardID", typeof(int));
        public readonly EntityDataColumn colCreateWorkerAccountID = new EntityDataColumn("CreateWorkerAccountID", typeof(int));
        public readonly EntityDataColumn colCreateWorkerTime = new EntityDataColumn("CreateWorkerTime", typeof(DateTime));
        public readonly EntityDataColumn colIsNA = new EntityDataColumn("IsNA", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsCritical = new EntityDataColumn("IsCritical", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsDeferred = new EntityDataColumn("IsDeferred", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// Holds rows whose job card was set while they were still detached. A detached row is not
        /// yet among the table's rows, so the lookup by ID in SetJobCardForWorkItem could not find
        /// it. OnRowChanged applies each entry and removes it once its row is added.
        /// </summary>
        private readonly List<DataRow> _rowsWithNewJobCard = new List<DataRow>();

        public TableServOrdervWorkItem() {
            TableName = "tblServOrderWorkItem";
            Columns.AddRange(new DataColumn[] {
                colServOrderWorkItemID,
                colServOrderID,
                colOrderNumber,
                colMntRequirementID,
                colMntRequirementItemID,
                colMntRequirementFutureItemID,
                colMntRequirementDocNumber,
                colAirplaneToAggregateID,
                colAggregateActivityID,
                colAggregateKindID,
                colName,
                colExecutedByID,
                colExecutedTime,
                colInspectedByID,
                colInspectedTime,
                colInspectedCount,
                colBasedOnDocument,
                colOrderedByDocument,
                colPriceTypeID,
                colFixedPrice,
                colHourlyPrice,
                colTotalPrice,
                colTotalHours,
                colJobCardID,
                colCreateWorkerAccountID,
                colCreateWorkerTime,
                colIsNA,
                colIsCritical,
                colIsDeferred
            });
        }

        // Properties
        public EntityServOrder ServOrderDS {
            // Null when the table is not part of an EntityServOrder dataset. The event handlers
            // check for this, but HasWorkItemWorkRecords, HasWorkItemParts and
            // SetJobCardForWorkItem dereference it directly, so they need the table placed in such
            // a dataset.
            get { return DataSet as EntityServOrder; }
        }

        // Methods

        public void ComputeWorkItemPrice(DataRow row) {
            // The stored price type ID is converted to the enum. Its info object supplies the
            // calculator that combines the row's price columns, and the calculator is given the
            // whole table as well as the row.
            ServWorkItemPriceType priceType = row.ConvertField<ServWorkItemPriceType>(colPriceTypeID);
            ServWorkItemPriceTypeInfo priceTypeInfo = ServWorkItemPriceTypeInfo.GetInfo(priceType);
            decimal newPrice = priceTypeInfo.Calculator.CalculatePrice(this, row);
            row[colTotalPrice] = newPrice;
        }

        /// <summary>
        /// Only the row totals are rewritten here. The total column does not trigger
        /// RefreshTotalPrice, so the order total is not refreshed by this call.
        /// </summary>
        public void RecomputeAllItemsPrices() {
            var activeRows = this.UndeletedRows();
            foreach (DataRow row in activeRows) {
                ComputeWorkItemPrice(row);
            }
        }

        /// <summary>
        /// Any change to one of the four pricing inputs recomputes that row's total and then the
        /// order total. Setting the total price column itself does not recurse, because it is not
        /// in the list. Setting a worker or inspector stamps or clears its time column. Setting or
        /// changing the job card takes the card's price type and prices (SetJobCardForWorkItem).
        /// </summary>
        protected override void OnColumnChanged(DataColumnChangeEventArgs e) {
            base.OnColumnChanged(e);
            var columns = new[] {
                colPriceTypeID,
                colFixedPrice,
                colHourlyPrice,
                colTotalHours
            };
            if (columns.Contains(e.Column)) {
                ComputeWorkItemPrice(e.Row);
                if (ServOrderDS != null) {
                    ServOrderDS.RefreshTotalPrice();
                }
            } else if (e.Column == colExecutedByID) {
                SetCurrentTimeIfWorkerFilled(colExecutedByID, colExecutedTime, e.Row);
            } else if (e.Column == colInspectedByID) {
                SetCurrentTimeIfWorkerFilled(colInspectedByID, colInspectedTime, e.Row);
            } else if (e.Column == colJobCardID && ServOrderDS != null && e.Row.ConvertField<int>(colJobCardID) != 0
                && !(e.Row.HasVersion(DataRowVersion.Original) && Equals(e.Row[colJobCardID, DataRowVersion.Original], e.Row[colJobCardID]))) {
                // A job card set or changed gives the work item its price type and prices; a new row
                // takes them once it is added to the table.
                if (e.Row.RowState == DataRowState.Detached) {
                    _rowsWithNewJobCard.Add(e.Row);
                } else {
                    // Example: a row loaded with card 5 that is written 5 again matches its
                    // original value and is skipped. Written 7, it takes card 7's price type and
                    // prices here. Writing 0 skips this branch and leaves the prices as they were.
                    SetJobCardForWorkItem(e.Row.Field<int>(colServOrderWorkItemID), e.Row.Field<int>(colJobCardID));
                }
            }
        }

        protected override void OnRowChanged(DataRowChangeEventArgs e) {
            base.OnRowChanged(e);
            // Remove returns false for rows that were never queued, so only a row whose job card
            // was set while detached is priced here, and only once.
            if (e.Action == DataRowAction.Add && _rowsWithNewJobCard.Remove(e.Row)) {
                SetJobCardForWorkItem(e.Row.Field<int>(colServOrderWorkItemID), e.Row.Field<int>(colJobCardID));
            }
        }

        public string GetWorkItemName(int wid) {
            var res = from DataRow r in this.UndeletedRows()
                    where r.Field<int>(colServOrderWorkItemID) == wid
                select r.ConvertField<string>(colName);
            // Returns the name of the first live row with this ID, or null when none matches.
            return res.FirstOrDefault();
        }

        public int GetWorkItemOrderNum(int wid) {
            var res = from DataRow r in this.UndeletedRows()
                    where r.Field<int>(colServOrderWorkItemID) == wid
                select r.ConvertField<int>(colOrderNumber);
            // Gives 0 when no live row has this ID.
            return res.FirstOrDefault();
        }

        /// <summary>
        /// Any nonzero ID stamps the current local time, so writing the same worker again stamps it
        /// again; a zero ID clears the time.
        /// </summary>
        private void SetCurrentTimeIfWorkerFilled(DataColumn colWorker, DataColumn colTime, DataRow row) {
            int workerId = row.ConvertField<int>(colWorker);
            if (workerId != 0) {
                row[colTime] = DateTime.Now;
            } else {
                row[colTime] = DBNull.Value;
            }
        }

        /// <summary>
        /// The order total is refreshed after the row is marked deleted, and GetTotalPrice leaves
        /// deleted rows out of its sum.
        /// </summary>
        protected override void OnRowDeleted(DataRowChangeEventArgs e) {
            base.OnRowDeleted(e);
            if (ServOrderDS != null) {
                ServOrderDS.RefreshTotalPrice();
            }
        }

        public decimal GetTotalPrice() {
            // Sums the row totals over rows not deleted, and an empty table gives 0. Example:
            // totals 100.00 and 250.50 give 350.50.
            var res = this.UndeletedRows()
                .Sum(r => r.ConvertField<decimal>(colTotalPrice));
            return res;
        }

        /// <summary>
        /// Marks every component referenced by a live work item as planned in the service calendar,
        /// then clears the flag for components of rows deleted since the last accept. A component
        /// referenced by both a live and a deleted row is not unset, so its final state is
        /// set. Must run before AcceptChanges, or the deleted rows are gone.
        /// </summary>
        public void UpdateAggregatesPlanInServCal(DataContext ctx) {
            // Example: live rows with components 3, 0 and 5 give [3, 5], because 0 means no
            // component and is dropped. Duplicates are kept, so two rows with 3 pass 3 twice.
            int[] setPlaneIDs = this.UndeletedRows()
                .Where(r => r.ConvertField<int>(colAirplaneToAggregateID) != 0)
                .Select(r => r.ConvertField<int>(colAirplaneToAggregateID))
                .ToArray();
            DataManagerAirplane.SetAggregatePlanInServCal(ctx, true, setPlaneIDs);
            // Deleted rows can only be read through their Original version. Example: deleted rows
            // with 5 and 8, against a live set of [3, 5], give [8].
            int[] unsetPlaneIDs = this.AsEnumerable()
                    .Where(r => r.RowState == DataRowState.Deleted &&
                                r.ConvertField<int>(colAirplaneToAggregateID, DataRowVersion.Original) != 0)
                    .Select(r => r.ConvertField<int>(colAirplaneToAggregateID, DataRowVersion.Original))
                    .Where(id => !setPlaneIDs.Contains(id))
                    .ToArray();
            DataManagerAirplane.SetAggregatePlanInServCal(ctx, false, unsetPlaneIDs);
        }

        #region ImportWorkItems
        /// <summary>
        /// For one maintenance requirement, adds a work item to the order for every live
        /// requirement item and then for every live future item. Each group is taken in its own
        /// order-number order, and every new row is stamped with the requirement ID and document
        /// number.
        /// </summary>
        public void GetMaintenanceRequirement(EntityServOrder ds, EntityMaintenanceRequirement dsMR) {
            var dsA = new EntityAirplane();
            // The airplane is loaded once with all its components, so every new row can be priced
            // from it by component ID.
            dsA.LoadByAirplaneId(dsMR.TableRequirement.colAirplaneID.GetValue<int>(), AirplaneLoadingComplexity.All);
            int mrid = dsMR.TableRequirement.colMaintenanceRequirementID.GetValue<int>();
            string doc = dsMR.TableRequirement.colDocNumber.GetValue<string>();
            foreach (DataRow requirementRow in dsMR.TableRequirementItems.UndeletedRows().OrderBy(r => r.ConvertField<int>(dsMR.TableRequirementItems.colOrderNumber))) {
                DataRow workItemRow = ds.AddNewWorkItem();
                workItemRow[colMntRequirementID] = mrid;
                workItemRow[colMntRequirementDocNumber] = doc;
                workItemRow[colMntRequirementItemID] = requirementRow.ConvertField<int>(dsMR.TableRequirementItems.colMaintenanceRequirementItemID);
                workItemRow[colAirplaneToAggregateID] = requirementRow.ConvertField<int>(dsMR.TableRequirementItems.colAirplaneToAggregateID);
                workItemRow[colAggregateActivityID] = requirementRow.ConvertField<int>(dsMR.TableRequirementItems.colAggregateActivityID);
                workItemRow[colAggregateKindID] = requirementRow.ConvertField<int>(dsMR.TableRequirementItems.colAggregateKindID);
                workItemRow[colName] = requirementRow.ConvertField<string>(dsMR.TableRequirementItems.colName);
                // These are copied as raw cell values, nulls included, unlike the converted fields
                // above.
                workItemRow[colBasedOnDocument] = requirementRow[dsMR.TableRequirementItems.colBasedOnDocument];
                workItemRow[colOrderedByDocument] = requirementRow[dsMR.TableRequirementItems.colOrderedByDocument];
                // Only current requirement items carry a job card. Writing it can give the row the
                // card's prices through OnColumnChanged before the airplane prices below are
                // applied.
                workItemRow[colJobCardID] = requirementRow[dsMR.TableRequirementItems.colJobCardID];
                workItemRow[colIsCritical] = requirementRow[dsMR.TableRequirementItems.colIsCritical];
                SetPriceFromAirplane(workItemRow, requirementRow.ConvertField<int>(dsMR.TableRequirementItems.colAirplaneToAggregateID), dsA);
            }

            // Future items are linked through MntRequirementFutureItemID instead of
            // MntRequirementItemID and get no job card. Their prices therefore come only from the
            // airplane component or the column defaults.
            foreach (DataRow requirementRow in dsMR.TableRequirementFutureItems.UndeletedRows().OrderBy(r => r.ConvertField<int>(dsMR.TableRequirementFutureItems.colOrderNumber))) {
                DataRow workItemRow = ds.AddNewWorkItem();
                workItemRow[colMntRequirementID] = mrid;
                workItemRow[colMntRequirementDocNumber] = doc;
                workItemRow[colMntRequirementFutureItemID] = requirementRow[dsMR.TableRequirementFutureItems.colMaintenanceRequirementFutureItemID];
                workItemRow[colAirplaneToAggregateID] = requirementRow[dsMR.TableRequirementFutureItems.colAirplaneToAggregateID];
                workItemRow[colAggregateActivityID] = requirementRow[dsMR.TableRequirementFutureItems.colAggregateActivityID];
                workItemRow[colAggregateKindID] = requirementRow.ConvertField<int>(dsMR.TableRequirementFutureItems.colAggregateKindID);
                workItemRow[colName] = requirementRow[dsMR.TableRequirementFutureItems.colName];
                workItemRow[colBasedOnDocument] = requirementRow[dsMR.TableRequirementFutureItems.colBasedOnDocument];
                workItemRow[colOrderedByDocument] = requirementRow[dsMR.TableRequirementFutureItems.colOrderedByDocument];
                workItemRow[colIsCritical] = requirementRow[dsMR.TableRequirementFutureItems.colIsCritical];
                SetPriceFromAirplane(workItemRow, requirementRow.ConvertField<int>(dsMR.TableRequirementFutureItems.colAirplaneToAggregateID), dsA);
            }
        }

        private void SetPriceFromAirplane(DataRow row, int aggregateId, EntityAirplane dsA) {
            // A matching row that is not an AirplaneAggregateRow makes the cast yield null, and it
            // is then handled like no match.
            var airplaneAggregate = dsA.TableAggregates.UndeletedRows()
                .Where(r => r.Field<int>(dsA.TableAggregates.colAirplaneToAggregateID) == aggregateId)
                .FirstOrDefault() as AirplaneAggregateRow;
            // No matching component on the airplane leaves the row's prices untouched: those of its
            // job card where the requirement item has one, else price type 1 and zero prices.
            if (airplaneAggregate == null) {
                return;
            }
            // A component with no maintenance task takes its own price as a fixed price with price
            // type 0. A component with a task takes the type, fixed price and hourly price from
            // the task list. Either way they replace the prices a job card gave the row. Each
            // assignment fires OnColumnChanged, so the row total is recomputed after every one of
            // these writes.
            if (airplaneAggregate.MaintenanceTaskID == 0) {
                row[colPriceTypeID] = 0;
                row[colFixedPrice] = airplaneAggregate.Price;
            } else {
                row[colPriceTypeID] = GlobalLists.MaintenanceTaskList.TableList.GetPriceType(airplaneAggregate.MaintenanceTaskID);
                row[colFixedPrice] = GlobalLists.MaintenanceTaskList.TableList.GetPrice(airplaneAggregate.MaintenanceTaskID);
                row[colHourlyPrice] = GlobalLists.MaintenanceTaskList.TableList.GetHourlyPrice(airplaneAggregate.MaintenanceTaskID);
            }
        }

        /// <summary>
        /// Writes the type, fixed price and hourly price in that order. Each write recomputes the
        /// row and the order total, so the total is final only after the hourly price is written.
        /// </summary>
        public void SetPrice(DataRow row, ServWorkItemPriceType priceType, decimal fixedPrice, decimal hourlyPrice) {
            row[colPriceTypeID] = (int)priceType;
            row[colFixedPrice] = fixedPrice;
            row[colHourlyPrice] = hourlyPrice;
        }

        #endregion

        /// <summary>
        /// The worker ID is written first because that write stamps the current time through
        /// OnColumnChanged; the record's time written next replaces the stamp. A null record clears
        /// both.
        /// </summary>
        public void UpdateCheckedByWorkRecord(DataRow row, WorkCompleteRecord rec) {
            if (rec != null) {
                row[colExecutedByID] = rec.WorkerID;
                row[colExecutedTime] = rec.Time;
            } else {
                row[colExecutedByID] = DBNull.Value;
                row[colExecutedTime] = DBNull.Value;
            }
        }

        /// <summary>
        /// Uses the same order as UpdateCheckedByWorkRecord, so the record's time replaces the
        /// stamp. A null record also resets the inspection count to 0.
        /// </summary>
        public void UpdateInspectedByWorkRecord(DataRow row, WorkCompleteRecord rec) {
            if (rec != null) {
                row[colInspectedByID] = rec.WorkerID;
                row[colInspectedTime] = rec.Time;
                row[colInspectedCount] = rec.Count;
            } else {
                row[colInspectedByID] = DBNull.Value;
                row[colInspectedTime] = DBNull.Value;
                row[colInspectedCount] = 0;
            }
        }

        /// <summary>
        /// True when at least one live work record points at this work item. The row must already
        /// have an ID, and the table must belong to a service order dataset.
        /// </summary>
        public bool HasWorkItemWorkRecords(DataRow row) {
            int wid = row.Field<int>(colServOrderWorkItemID);
            var res = from DataRow r
                      in ServOrderDS.TableWorkRecords.UndeletedRows()
                      where r.Field<int>(ServOrderDS.TableWorkRecords.colServOrderWorkItemID) == wid
                      select r;
            return res.FirstOrDefault() != null;
        }

        public bool HasWorkItemParts(DataRow row) {
            // Runs the same test as HasWorkItemWorkRecords, but over the order's parts, reading
            // their work item column through ConvertField.
            int wid = row.Field<int>(colServOrderWorkItemID);
            var res = from DataRow r
                      in ServOrderDS.TableParts.UndeletedRows()
                      where r.ConvertField<int>(ServOrderDS.TableParts.colServOrderWorkItemID) == wid
                      select r;
            return res.FirstOrDefault() != null;
        }

        public bool HasWorkItemJobCard(int workItemId) {
            // An unknown ID also gives 0, and so false.
            var jobCardId = this.UndeletedRows()
                .Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId)
                .Select(r => r.ConvertField<int>(colJobCardID))
                .FirstOrDefault();
            return jobCardId != 0;
        }

        public void SetJobCardForWorkItem(int workItemId, int jobCardId) {
            // Looks the row up by ID among live rows and does nothing when none matches. Each
            // price write below re-enters OnColumnChanged for a pricing column, not the job card
            // column, so control does not loop back here.
            var workItemRow = this.UndeletedRows()
                .Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId)
                .FirstOrDefault();
            if (workItemRow == null) {
                return;
            }
            var jobCard = ServOrderDS.GetJobCardFromCache(jobCardId);
            // A card missing from the cache clears the price type and zeroes both prices, and the
            // row total is recomputed from those values.
            if (jobCard == null) {
                workItemRow[colPriceTypeID] = DBNull.Value;
                workItemRow[colFixedPrice] = 0m;
                workItemRow[colHourlyPrice] = 0m;
                return;
            }
            // The card's price type and prices replace whatever the row held, including prices set
            // from an airplane component.
            workItemRow[colPriceTypeID] = jobCard.TableJobCard.colPriceTypeID.GetValue<int>();
            workItemRow[colFixedPrice] = jobCard.TableJobCard.colFixedPrice.GetValue<decimal>();
            workItemRow[colHourlyPrice] = jobCard.TableJobCard.colHourlyPrice.GetValue<decimal>();
        }

        public string GetPOHODAIssueSlipItemText(DataRow row) {
            // Joins the item name and its activity name with a comma, leaving out empty parts.
            // Example: "Wheel change" and "Replacement" give "Wheel change, Replacement"; with no
            // activity name the result is only "Wheel change"; with neither it is an empty string.
            string name = row.ConvertField<string>(colName);
            string activityName = GlobalLists.AggregateActivityList.TableList
                .GetActivityName(row.ConvertField<int>(colAggregateActivityID));
            var items = new List<string>();
            if (!string.IsNullOrEmpty(name)) {
                items.Add(name);
            }
            if (!string.IsNullOrEmpty(activityName)) {
                items.Add(activityName);
            }
            return string.Join(", ", items);
        }

        public bool IsCritical(int workItemId) {
            // Gives false for an unknown ID, since FirstOrDefault of a bool sequence is false.
            var isCritical = this.UndeletedRows()
                .Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId)
                .Select(r => r.Field<bool>(colIsCritical))
                .FirstOrDefault();
            return isCritical;
        }

        public int GetInspectedById(int workItemId) {
            // Like GetExecutedById, gives 0 when no live row has this ID.
            var res = GetWorkItemRows(workItemId).Select(r => r.ConvertField<int>(colInspectedByID))
                .FirstOrDefault();
            return res;
        }

        public int GetExecutedById(int workItemId) {
            var res = GetWorkItemRows(workItemId).Select(r => r.ConvertField<int>(colExecutedByID))
                .FirstOrDefault();
            return res;
        }

        public IEnumerable<DataRow> GetWorkItemRows(int workItemId) {
            // The query is lazy and reads the table again each time it is enumerated, so callers
            // see rows added or deleted since it was returned.
            return this.UndeletedRows()
                .Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId);
        }
    }
    #endregion
}
