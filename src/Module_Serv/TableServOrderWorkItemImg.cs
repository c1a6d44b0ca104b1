/*
 * Keeps image records for service order work items, while the images themselves live in the
 * external store that ImageStoreManager manages. The table holds only the stored file name in
 * ImgName. The in-memory picture sits in the computed ImgObject column. SaveNewImages writes the
 * pictures of new rows to the store and records their names. RemoveDeletedImages removes the files
 * of deleted rows. LoadImagesFromStore fills ImgObject again from the stored names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using FO.Data;

namespace FO.Module_Serv
{
    public class TableServOrderWorkItemImg : EntityDataTable
    {
        public readonly EntityDataColumnAutoIncrement colServOrderWorkItemImgID = new EntityDataColumnAutoIncrement("ServOrderWorkItemImgID");
        public readonly EntityDataColumn colServOrderItemID = new EntityDataColumn("ServOrderItemID",typeof(int));
        public readonly EntityDataColumn colCreateBy = new EntityDataColumn("CreateBy",typeof(string));
        public readonly EntityDataColumn colDateCreate = new EntityDataColumn("DateCreate",typeof(DateTime));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note",typeof(string));
        public readonly EntityDataColumn colImgName = new EntityDataColumn("ImgName",typeof(string));
        /// <summary>
        /// Holds the in-memory image. LoadImageFromStore fills it and SaveNewImages reads it.
        /// </summary>
        public readonly EntityDataColumn colImgObject = new EntityDataColumn("ImgObject",typeof(System.Drawing.Image)){ IsComputed = true };
        public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID",typeof(int));
        
        public TableServOrderWorkItemImg()
        {
            TableName = "tblServOrderWorkItemImg";
        Columns.AddRange(new DataColumn[] {
            colServOrderWorkItemImgID,
            colServOrderItemID,
            colCreateBy,
            colDateCreate,
            colNote,
            colImgName,
            colImgObject,
            colWorkerID
        });
        }
        
        public DataRow NewRecord(DataRow parentRow)
        {
            DataRow workRow;

            workRow = NewChildRow(parentRow, (string)null);
            Rows.Add(workRow);
            return workRow;
        }

        public void SaveNewImages()
        {
            // Only newly added rows are handled, so pictures that are already stored are not
            // written again.
            var newImgs = this.AddedRows();
            foreach (var r in newImgs)
            {
                // The value is cast with as Bitmap. A missing picture, or one that is not a
                // Bitmap, gives null, and the row keeps its current ImgName.
                var img = r[colImgObject] as System.Drawing.Bitmap;
                if (img != null)
                {
                    // The name is generated first, the picture is saved under it, and only then is
                    // the name written into the row. This must run before the rows are persisted,
                    // or ImgName is still unset.
                    string newName = FO.Utility.ImageStoreManager.GetNewImageName();
                    FO.Utility.ImageStoreManager.SaveImage(img, newName);
                    r[colImgName] = newName;
                }
            }
        }

        public void RemoveDeletedImages()
        {
            // This must run before the changes are accepted, because accepted deleted rows leave
            // the table and their file names are lost.
            var deletedImgs = this.AsEnumerable().Where(r => r.RowState == DataRowState.Deleted);
            foreach (var r in deletedImgs)
            {
                // A deleted row throws if its current values are read, so the name is taken from
                // the Original version.
                string imgName = r.ConvertField<string>(colImgName.ColumnName, DataRowVersion.Original);
                FO.Utility.ImageStoreManager.DeleteImage(imgName);
            }
        }

        /// <summary>
        /// Loads images to virtual Image column from store.
        /// </summary>
        public void LoadImagesFromStore()
        {
            foreach (var r in this.UndeletedRows())
            {
                // Each undeleted row is loaded in turn, and deleted rows are skipped.
                LoadImageFromStore(r);
            }
        }

        /// <summary>
        /// Loads image to virtual Image column from store.
        /// </summary>
        public void LoadImageFromStore(DataRow r)
        {
            // ImgObject is replaced with whatever the store returns for the stored name.
            string imgName = r.ConvertField<string>(colImgName);
            r[colImgObject] = FO.Utility.ImageStoreManager.LoadImage(imgName);
        }

        /// <summary>
        /// Zjistí počet obrázků pracovního úkolu.
        /// </summary>
        public int GetImagesCount(int workItemId)
        {
            // Counts the undeleted image rows whose ServOrderItemID matches workItemId, and
            // returns 0 when there are none.
            return 
                (from r in this.UndeletedRows().Where(r => r.Field<int>(colServOrderItemID) == workItemId) select r).Count();
        }
    }
}
