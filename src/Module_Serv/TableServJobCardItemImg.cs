/*
 * Keeps the image rows of job card items; each row links to an item by ID and names a file in
 * ImageStoreManager's store. Before a save, the stored names of deleted rows are used to delete
 * their files, and RemoveAddedImages does the same for newly added rows. Copying duplicates each
 * stored file through ImageStoreManager and points the new row at the copied item through the ID
 * map from TableServJobCardItem.CopyFrom.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Utility;

namespace FO.Module_Serv {
    public class TableServJobCardItemImg : EntityDataTable {
        #region Columns
        public readonly EntityDataColumnAutoIncrement colServJobCardItemImgID = new EntityDataColumnAutoIncrement("ServJobCardItemImgID");
        public readonly EntityDataColumn colServJobCardItemID = new EntityDataColumn("ServJobCardItemID", typeof(int));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        #endregion

        public TableServJobCardItemImg() {
            TableName = "tblServJobCardItemImg";
            Columns.AddRange(new DataColumn[] { colServJobCardItemImgID, colServJobCardItemID, colName });
        }

        public DataRow NewRecord(DataRow parentRow) {
            DataRow newRow = NewChildRow(parentRow);
            return newRow;
        }

        public DataRow NewRecord(DataRow parentRow, string imgName) {
            DataRow newRow = NewRecord(parentRow);
            newRow.SetField(colName, imgName);
            return newRow;
        }

        public IEnumerable<DataRow> GetItemImages(int itemId) {
            return from r in this.UndeletedRows() where r.Field<int>(colServJobCardItemID) == itemId select r;
        }

        /// <summary>
        /// A deleted DataRow has no Current version, so the name is read from its Original version.
        /// </summary>
        public void RemoveDeletedImages() {
            IEnumerable<DataRow> rows = from r in this.AsEnumerable() where r.RowState == DataRowState.Deleted select r;
            foreach (DataRow row in rows) {
                string imgOrigName = DataUtility.ConvertField<string>(row, colName.ColumnName, DataRowVersion.Original);
                ImageStoreManager.DeleteImage(imgOrigName);
            }
        }

        /// <summary>
        /// An added row has no Original version, so its Current name is used.
        /// </summary>
        public void RemoveAddedImages() {
            IEnumerable<DataRow> rows = from r in this.AsEnumerable() where r.RowState == DataRowState.Added select r;
            foreach (DataRow row in rows) {
                string imgOrigName = DataUtility.ConvertField<string>(row, colName.ColumnName, DataRowVersion.Current);
                ImageStoreManager.DeleteImage(imgOrigName);
            }
        }

        /// <summary>
        /// Source images whose item is not in idMap are skipped, and so are images whose file copy
        /// returns a null or empty name. Otherwise a new row gets the mapped item ID and the name
        /// of the copied file.
        /// </summary>
        public void CopyFrom(TableServJobCardItemImg tblSrc, Dictionary<int, int> idMap) {
            foreach (DataRow rowSrc in tblSrc.UndeletedRows()) {
                int itemId = rowSrc.Field<int>(tblSrc.colServJobCardItemID);
                int newItemId = 0;
                if (idMap.TryGetValue(itemId, out newItemId)) {
                    string srcImgName = DataUtility.ConvertField<string>(rowSrc, tblSrc.colName);
                    string newImgName = ImageStoreManager.CopyImage(srcImgName);
                    if (!string.IsNullOrEmpty(newImgName)) {
                        DataRow newRow = this.NewRow();
                        Rows.Add(newRow);
                        newRow[colServJobCardItemID] = newItemId;
                        newRow[colName] = newImgName;
                    }
                }
            }
        }

    }
}
