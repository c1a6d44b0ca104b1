/*
 * Holds the checklist items of a job card as a tree. ParentID points at another item's
 * ServJobCardItemID, and OrderNumber orders the siblings under one parent. Columns marked
 * IsComputed carry execution, inspection, check and image-count state, and the image count is
 * derived from the image table of the owning EntityServJobCard. Copying runs in two passes: it
 * first duplicates rows, then retargets ParentID through an old-to-new ID map that the image table
 * reuses. Reordering, completion and language checks look only at undeleted rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Serv {
    public class TableServJobCardItem : EntityDataTable {

        #region Columns
        public readonly EntityDataColumnAutoIncrement colServJobCardItemID = new EntityDataColumnAutoIncrement("ServJobCardItemID");
        public readonly EntityDataColumn colServJobCardID = new EntityDataColumn("ServJobCardID", typeof(int)) { Copy=false };
        /// <summary>
        /// ParentID is flagged for copying, and CopyFrom then remaps it to the new item IDs.
        /// </summary>
        public readonly EntityDataColumn colParentID = new EntityDataColumn("ParentID", typeof(int)) { Copy=true };
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int));
        public readonly EntityDataColumn colOrderPosition = new EntityDataColumn("OrderPosition", typeof(string));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colName_EN = new EntityDataColumn("Name_EN", typeof(string));
        public readonly EntityDataColumn colImagesCount = new EntityDataColumn("ImagesCount", typeof(int)) { IsComputed=true, DefaultValue=0 };
        public readonly EntityDataColumn colNoReport = new EntityDataColumn("NoReport", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsCritical = new EntityDataColumn("IsCritical", typeof(bool)) { DefaultValue=false };
        public readonly EntityDataColumn colZone = new EntityDataColumn("Zone", typeof(string));
        public readonly EntityDataColumn colExecutedWorkerID = new EntityDataColumn("ExecutedWorkerID", typeof(int)) { IsComputed = true, Copy = false };
        public readonly EntityDataColumn colInspectedWorkerID = new EntityDataColumn("InspectedWorkerID", typeof(int)) { IsComputed = true, Copy = false };
        public readonly EntityDataColumn colExecutedTime = new EntityDataColumn("ExecutedTime", typeof(DateTime)) { IsComputed = true, Copy = false };
        public readonly EntityDataColumn colInspectedTime = new EntityDataColumn("InspectedTime", typeof(DateTime)) { IsComputed = true, Copy = false };
        public readonly EntityDataColumn colInspectedCount = new EntityDataColumn("InspectedCount", typeof(int)) { IsComputed = true, DefaultValue = 0 };
        public readonly EntityDataColumn colIsChecked = new EntityDataColumn("IsChecked", typeof(bool)) { IsComputed = true, DefaultValue = false };
        public readonly EntityDataColumn colIsNA = new EntityDataColumn("IsNA", typeof(bool)) { IsComputed=true, DefaultValue=false };
        public readonly EntityDataColumn colWRNote = new EntityDataColumn("WRNote", typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colWorkRecordCount = new EntityDataColumn("WorkRecordCount", typeof(int)) { IsComputed = true, DefaultValue=null };
		#endregion

		public const string COL_NAME = "Name";
		public const string COL_NAME_ENG = "Name_EN";

		public TableServJobCardItem() {
            TableName = "tblServJobCardItem";
            Columns.AddRange(new DataColumn[] { colServJobCardItemID, colServJobCardID, colParentID, colOrderNumber, colOrderPosition, colName, colName_EN, colImagesCount, 
                colNoReport, colIsCritical, colZone, colExecutedWorkerID, colInspectedWorkerID, colExecutedTime, colInspectedTime, colInspectedCount, colIsChecked, colIsNA, colWRNote, colWorkRecordCount });
        }

		public EntityServJobCard JobCardDS { get { return DataSet as EntityServJobCard; } }

		#region Handle column changing, set parent rows
		/// <summary>
		/// Parent-row propagation is skipped whenever SuspendedRecalc is set, so changes made in
		/// that state are not propagated cell by cell.
		/// </summary>
		protected override void OnColumnChanging(System.Data.DataColumnChangeEventArgs e) {
			base.OnColumnChanging(e);
			if (!SuspendedRecalc) {
				DataUtility.PropagateParentRowChange(e, colServJobCardItemID, colParentID);
			}
		}
		#endregion

		#region Kids
		/// <summary>
		/// True when any undeleted item names this row's ID as its ParentID, that is, when the row
		/// has at least one child.
		/// </summary>
		public bool HasChildrenAggregates(DataRow row) {
			int id = row.Field<int>(colServJobCardItemID);
			return (from r in this.UndeletedRows() where DataUtility.ConvertField<int>(r, colParentID) == id select r).FirstOrDefault() != null;
		}
		#endregion

		#region Copy

		/// <summary>
		/// Copies every undeleted source item as a child of rowParent and returns a map from source
		/// item ID to new item ID. The second pass rewrites the copied ParentID values through that
		/// map. For example, source items 5 (top level) and 6 (ParentID 5) copied as 101 and 102
		/// give the map {5:101, 6:102}, and the copy of 6 gets ParentID 101. A ParentID missing
		/// from the map keeps its copied value.
		/// </summary>
		public Dictionary<int, int> CopyFrom(TableServJobCardItem tblSrc, DataRow rowParent) {
            Dictionary<int, int> mapIDs = new Dictionary<int,int>();
            foreach (DataRow rowSrc in tblSrc.UndeletedRows()) {
                DataRow rowNew = NewChildRow(rowParent);
                Rows.Add(rowNew);
                CopyEntityRow(rowSrc, rowNew);
                int srcItemId = rowSrc.Field<int>(tblSrc.colServJobCardItemID);
                int newItemId = rowNew.Field<int>(colServJobCardItemID);
                mapIDs[srcItemId] = newItemId;
            }

            // This pass visits every undeleted row in the table, not only the new ones; in
            // CopyEntity the table is empty beforehand, so only copies are remapped.
            foreach (DataRow rowNew in this.UndeletedRows()) {
                int parentId = DataUtility.ConvertField<int>(rowNew, colParentID);
                if (parentId != 0) {
                    int newParentId = 0;
                    if (mapIDs.TryGetValue(parentId, out newParentId)) {
                        if (newParentId != 0) {
                            rowNew.SetField(colParentID, newParentId);
                        }
                    }
                }
            }
            return mapIDs;
        }



		#endregion


		#region Check
		/// <summary>
		/// Items flagged NoReport are left out; SetCheckAll and the executed and inspected counts
		/// work on this subset.
		/// </summary>
		public EnumerableRowCollection<DataRow> ReportableItems() {
			return from r in this.UndeletedRows() where !r.Field<bool>(colNoReport) select r;
		}

        /// <summary>
        /// Only reportable items are set, and NoReport items keep their IsChecked value.
        /// </summary>
        public void SetCheckAll(bool isChecked) {
            JobCardDS.RunWithSupenedRecalc(() => {
                foreach (DataRow row in ReportableItems()) {
                    row.SetField(colIsChecked, isChecked);
                }
            });
        }
		#endregion

		#region Now
		/// <summary>
		/// The row is added and its ParentID set before the order query, so for a non-zero parentId
		/// the sibling set is never empty. The new OrderNumber is one above the highest sibling;
		/// for example, siblings at 1, 2 and 3 give 4.
		/// </summary>
		public DataRow NewItem(DataRow entityRow, int parentId) {
			DataRow row = NewChildRow(entityRow);
			Rows.Add(row);
			if (parentId != 0) {
				row.SetField(colParentID, parentId);
			}
            row.SetField(colOrderNumber, GetMaxOrderNum(parentId)+1);
            return row;
		}

        /// <summary>
        /// Siblings are rows whose ParentID converts to parentId. Enumerable.Max throws
        /// InvalidOperationException when no row matches.
        /// </summary>
        public int GetMaxOrderNum(int parentId) {
            int ord = (from r in this.UndeletedRows() where DataUtility.ConvertField<int>(r, colParentID) == parentId select DataUtility.ConvertField<int>(r, colOrderNumber)).Max();
            return ord;
        }

        public int GetOrderNumber(DataRow row) {
            return row.Field<int>(colOrderNumber);
        }

        /// <summary>
        /// Shifts siblings so that their orders stay consecutive around the moved row. Moving up,
        /// e.g. siblings 1,2,3,4 with the row at 4 moved to 2: the others at 2 and 3 become 3 and
        /// 4, and any later siblings are renumbered too, which closes gaps. Moving down, e.g. the
        /// row at 2 moved to 4: the siblings at 3 and 4 become 2 and 3. When the orders are equal,
        /// only the row's own value is written.
        /// </summary>
        public void SetOrderNumber(DataRow row, int newOrder) {
            int parentId = DataUtility.ConvertField<int>(row, colParentID);
            int origOrder = DataUtility.ConvertField<int>(row, colOrderNumber);
            if (newOrder < origOrder) {
                IEnumerable<DataRow> rows = (from r in this.UndeletedRows()
                                             where DataUtility.ConvertField<int>(r, colParentID) == parentId && r.Field<int>(colOrderNumber) >= newOrder && r != row
                                             orderby r.Field<int>(colOrderNumber) select r);
                int order = newOrder + 1;
                foreach (DataRow other in rows) {
                    other.SetField(colOrderNumber, order);
                    order++;
                }
            } else if (newOrder > origOrder) {
                IEnumerable<DataRow> rows = (from r in this.UndeletedRows()
                                             where DataUtility.ConvertField<int>(r, colParentID) == parentId && r.Field<int>(colOrderNumber) <= newOrder && r.Field<int>(colOrderNumber) > origOrder
                                             orderby r.Field<int>(colOrderNumber) select r);
                int order = origOrder;
                foreach (DataRow other in rows) {
                    other.SetField(colOrderNumber, order);
                    order++;
                }
            }
            row.SetField(colOrderNumber, newOrder);
        }

        /// <summary>
        /// Returns the highest order across all items, whatever their parent; it throws when the
        /// table has no undeleted rows.
        /// </summary>
        public int GetMaxOrderNum() {
            int ord = (from r in this.UndeletedRows() select DataUtility.ConvertField<int>(r, colOrderNumber)).Max();
            return ord;
        }
		#endregion

		#region Executed & Inspected
		public bool AllItemsExecuted() {
			return AllItemsDone(colExecutedWorkerID);
		}

		public bool AllItemsInspected() {
			return AllItemsDone(colInspectedWorkerID);
		}

        /// <summary>
        /// Counts only reportable items and treats any non-DBNull worker ID as done, whereas
        /// AllItemsDone looks at all undeleted rows.
        /// </summary>
        public int GetExecutedCount() {
            return (from r in ReportableItems() where r[colExecutedWorkerID] != DBNull.Value select r).Count();
        }

        public int GetInspectedCount() {
            return (from r in ReportableItems() where r[colInspectedWorkerID] != DBNull.Value select r).Count();
        }

		/// <summary>
		/// An item is outstanding when IsChecked is false and the given worker column converts to
		/// 0. The result is true when no undeleted item is outstanding, so rows with IsChecked true
		/// never block it.
		/// </summary>
		private bool AllItemsDone(DataColumn exeOrInspCol) {
			int count = (from r in this.UndeletedRows()
			             where r.Field<bool>(colIsChecked) == false && DataUtility.ConvertField<int>(r, exeOrInspCol) == 0
			             select r).Count();
			return count == 0;
		}
        #endregion

        #region Images
        /// <summary>
        /// Counts the undeleted image rows of the owning EntityServJobCard whose item ID matches
        /// this row; it does nothing when the table sits outside such a DataSet.
        /// </summary>
        public void SetImgCount(DataRow row) {
            if (JobCardDS == null) return;
            row[colImagesCount] = (from r in JobCardDS.TableImages.UndeletedRows() where r.Field<int>(JobCardDS.TableImages.colServJobCardItemID) == row.Field<int>(colServJobCardItemID) select r).Count();
        }
  
        public void SetImagesCount() {
            foreach (DataRow item in this.UndeletedRows()) {
                SetImgCount(item);
            }
        }
    	#endregion

		#region Language

		/// <summary>
		/// True when any undeleted item has a non-empty Name; IsTextEN does the same for Name_EN.
		/// </summary>
		public bool IsTextCZ() {
			return (from r in this.UndeletedRows() where !string.IsNullOrEmpty(DataUtility.ConvertField<string>(r, colName)) select r).Count() > 0;
		}

		public bool IsTextEN() {
			return (from r in this.UndeletedRows() where !string.IsNullOrEmpty(DataUtility.ConvertField<string>(r, colName_EN)) select r).Count() > 0;
		}

		#endregion

		#region NA items
		public bool IsNAItemChecked() {
			int count = (from r in this.UndeletedRows() where r.Field<bool>(colIsNA) && r.Field<bool>(colIsChecked) select r).Count();
			return count > 0;
		}
		#endregion

		#region Exe
		/// <summary>
		/// Returns the items among ids whose executing worker is workerId; ids.Contains is
		/// evaluated once per row.
		/// </summary>
		public DataRow[] GetExecutedBy(int workerId, IEnumerable<int> ids) {
			return (from r in this.UndeletedRows()
					where ids.Contains(r.Field<int>(colServJobCardItemID)) && DataUtility.ConvertField<int>(r, colExecutedWorkerID) == workerId
					select r).ToArray();
		}
		#endregion

	}
}
