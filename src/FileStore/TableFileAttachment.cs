/*
 * Keeps file-attachment records for one work area in a typed DataTable and keeps a file store in
 * step with the rows when they are saved. Rows enter through InsertNewRow, or through CopyInTo,
 * which calls it for each usable source row; each new row is made a child of ParentRow. Deleting a
 * row queues its unique id, work area and sync flag in a per-instance list through OnRowDeleting.
 * SaveToDatabase first copies added files into the store, then removes the queued files, and only
 * then writes the rows through DataManager.UpdateEntityTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using FO.Data;

namespace FO.FileStore
{
  public class TableFileAttachment : TypedEntityDataTable<FileAttachmentRow>
  {
    public const string TABLE_NAME = "tblFileAttachment";
    //columns
    public readonly EntityDataColumnAutoIncrement colFileAttachmentID = new EntityDataColumnAutoIncrement("FileAttachmentID");
    public readonly EntityDataColumn colWorkAreaKey = new EntityDataColumn("WorkAreaKey", typeof(string));
    public readonly EntityDataColumn colMasterRecordID = new EntityDataColumn("MasterRecordID", typeof(int));
    public readonly EntityDataColumn colUniqueID = new EntityDataColumn("UniqueID", typeof(string));
    public readonly EntityDataColumn colOriginalPath = new EntityDataColumn("OriginalPath", typeof(string));
    public readonly EntityDataColumn colFileName = new EntityDataColumn("FileName", typeof(string));
    /// <summary>
    /// The default of 0 matters because InsertNewRow sets FileSize only when the source file
    /// exists; otherwise the row keeps 0.
    /// </summary>
    public readonly EntityDataColumn colFileSize = new EntityDataColumn("FileSize", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colRecordCreateDate = new EntityDataColumn("RecordCreateDate", typeof(DateTime));
    public readonly EntityDataColumn colIsSynchronized = new EntityDataColumn("IsSynchronized", typeof(bool));
    public readonly EntityDataColumn colSyncDateToFoo = new EntityDataColumn("SyncDateToFoo", typeof(DateTime));
    public readonly EntityDataColumn colSyncCheckSum = new EntityDataColumn("SyncCheckSum", typeof(string));

    /// <summary>
    /// The key given here becomes the fallback work area for InsertNewRow. The array order is the
    /// order in which the columns are added to the table.
    /// </summary>
    public TableFileAttachment(string workAreaKey) {
      TableName = TABLE_NAME;
      WorkAreaKey = workAreaKey;
      DataColumn[] cols = new DataColumn[] {
        colFileAttachmentID, colWorkAreaKey, colMasterRecordID, colUniqueID,
        colOriginalPath, colFileName, colFileSize, colRecordCreateDate,
        colIsSynchronized,colSyncDateToFoo,colSyncCheckSum};
      Columns.AddRange(cols);
    }

    /// <summary>
    /// In this propety is stored value of work area this table belong to.
    /// </summary>
    public string WorkAreaKey { get;private set; }

    /// <summary>
    /// Properties returns partent row for this table(if exists)
    /// </summary>
    public DataRow ParentRow {
      get {
        // Only the first parent relation is looked at, and only the first row of its parent table.
        // If the parent table holds three rows, every new attachment still goes under row 0.
        // Returns null when there is no relation, the parent table is empty, or that first row is
        // deleted.
        if (ParentRelations.Count == 0)
          return null;
        DataRelation rel = ParentRelations[0];
        if (rel == null||rel.ParentTable==null)
          return null;
        if (rel.ParentTable.Rows.Count == 0)
          return null;
        DataRow row = rel.ParentTable.Rows[0];
        // Deleted table has no parent
        if (row.RowState == DataRowState.Deleted)
          return null;
        return row;
      }
    }

    /// <summary>
    /// Copies rows from Table into this table.
    /// If original file has been deleted then this file is not included
    /// In new row of this table is included WorkAreaKey of the source row.
    /// </summary>
    /// <param name="srcTable"></param>
    public void CopyInTo(TableFileAttachment srcTable) {
      // Deleted source rows are skipped, and so are rows whose original path no longer exists on
      // disk. The copies are new Added rows, so on the next save their files are inserted into the
      // store again under new unique ids.
      foreach (FileAttachmentRow row in srcTable.Rows) {
        if (row.RowState != DataRowState.Deleted) {
          if (File.Exists(row.OriginalPath)) {
            // The source row's work area is passed on. If it is null or empty, InsertNewRow falls
            // back to this table's WorkAreaKey.
            InsertNewRow(row.FileName, row.OriginalPath, row.WorkAreaKey);
          }
        }
      }
    }

    /// <summary>
    /// Builds the row as a child of ParentRow, which may be null, and adds it in Added state. It
    /// does not touch the store; the file is copied only at SaveToDatabase.
    /// </summary>
    public FileAttachmentRow InsertNewRow(string fileName, string originalFileName, string workAreaKey = null) {
      if (string.IsNullOrEmpty(workAreaKey))
        workAreaKey = WorkAreaKey;
      FileAttachmentRow row=NewChildRow(ParentRow,null) as FileAttachmentRow;
      row.WorkAreaKey = workAreaKey;
      row.FileName = fileName;
      row.OriginalPath = originalFileName;
      row.RecordCreateDate = DataUtility.NormalizeForOleDb(DateTime.Now);
      // FileSize
      FileInfo fi = new FileInfo(originalFileName);
      // The size is read from the original path at insert time. A missing file leaves the column
      // default of 0.
      if (fi.Exists)
        row.FileSize = (int)fi.Length;
      // Adding the row puts it in the Added state that GetAddedFiles selects at save time.
      Rows.Add(row);
      return row;
    }

    /// <summary>
    /// Loads data from database into rows of current table.
    /// </summary>
    /// <param name="ctx"></param>
    /// <param name="masterRecordId"></param>
    public void LoadFromDatabase(DataContext ctx, int masterRecordId) {
      DataManagerFileAttachment.LoadFromDatabase(ctx, masterRecordId, this);
    }

    /// <summary>
    /// Save current content of this table into database
    /// </summary>
    /// <param name="ctx"></param>
    public void SaveToDatabase(DataContext ctx) {
      // Save added files
      InsertNewFilesToFileStore();
      // Remove deleted files
      RemoveDeletedFilesFromFileStore(ctx);
      // save updated files into database (inserted or changed)
      DataManager.UpdateEntityTable(this, colFileAttachmentID, ctx);
    }

    /// <summary>
    /// Finds the first live row with this id. An unknown id does nothing. Delete raises
    /// OnRowDeleting, which queues the row's file for removal from the store at the next save.
    /// </summary>
    public void DeleteAttachment(int fileAttId) {
      DataRow row =
        (from r in AsEnumerable().Cast<FileAttachmentRow>()
         where r.RowState != DataRowState.Deleted && r.FileAttachmentID == fileAttId
         select r).FirstOrDefault();
      if (row != null)
        row.Delete();
    }

    /// <summary>
    /// Returns the first non-deleted row with the id, or null when none matches.
    /// </summary>
    public FileAttachmentRow FindRow(int fileAttId) {
      FileAttachmentRow[] rows =
        (from r in AsEnumerable().Cast<FileAttachmentRow>()
         where r.RowState != DataRowState.Deleted && r.FileAttachmentID == fileAttId
         select r).ToArray();
      return rows.FirstOrDefault();
    }

    /// <summary>
    /// Selects only rows in the Added state. Modified rows are not copied into the store again.
    /// </summary>
    public FileAttachmentRow[] GetAddedFiles() {
      FileAttachmentRow[] added =
        (from r in AsEnumerable().Cast<FileAttachmentRow>()
         where r.RowState == DataRowState.Added
         select r).ToArray();
      return added;
    }

    /// <summary>
    /// Runs before UpdateEntityTable in SaveToDatabase so that each new row's UniqueID, returned by
    /// the store, is written to the database together with the row.
    /// </summary>
    private void InsertNewFilesToFileStore() {
      FileAttachmentRow[] added = GetAddedFiles();
      // Copy files into file kin local repository
      foreach (var albumRow in added) {
        // Copy file here
        albumRow.UniqueID = FileStoreManager.Instance.InsertFileIntoStore(albumRow.OriginalPath, albumRow.WorkAreaKey);
      }
    }

    /// <summary>
    /// Deletes all unique ids collected during Row deleted
    /// Delete files from file store dor all correspinding rows
    /// </summary>
    private void RemoveDeletedFilesFromFileStore(DataContext ctx) {
      // Every queued file is removed from the local store. Only entries flagged IsSynchronized are
      // also recorded through SaveItemToDeleteOnFoo, using the same context as the save.
      foreach (DeletedItem di in _deletedUniqueIds) {
        FileStoreManager.Instance.DeleteFileFromStore(di.UniqueId, di.WorkAreaKey);
        if (di.IsSynchronized) {
          DataManagerFileAttachment.SaveItemToDeleteOnFoo(ctx, di.UniqueId);
        }
      }
      // The queue is cleared once all entries are handled, so a later save does not delete the
      // same files again.
      _deletedUniqueIds.Clear();
    }

    /// <summary>
    /// Filled by OnRowDeleting and emptied by RemoveDeletedFilesFromFileStore. It holds at most one
    /// entry per UniqueId.
    /// </summary>
    private List<DeletedItem> _deletedUniqueIds = new List<DeletedItem>();

    /// <summary>
    /// Stores info about file inside file store that has to be deleted.
    /// This happens upon table deleted row or call to SaveChanges function.
    /// </summary>
    class DeletedItem {
      public string WorkAreaKey { get; set; }
      public string UniqueId { get; set; }
      public bool IsSynchronized { get; set; }
    }

    /// <summary>
    /// Captures UniqueID, WorkAreaKey and IsSynchronized while the row is still readable, before it
    /// becomes Deleted.
    /// </summary>
    protected override void OnRowDeleting(DataRowChangeEventArgs e) {
      base.OnRowDeleting(e);
      FileAttachmentRow row = e.Row as FileAttachmentRow;
      if (row != null) {
        // If two rows with the same UniqueID are deleted, only the first one is queued, so its
        // file is deleted once.
        if (_deletedUniqueIds.Where(i => i.UniqueId == row.UniqueID).Count() == 0) {
          _deletedUniqueIds.Add(new DeletedItem() { UniqueId = row.UniqueID, WorkAreaKey = row.WorkAreaKey,IsSynchronized=row.IsSynchronized});
        }
      }
    }
  }

  /// <summary>
  /// Typed accessors over the owning table's columns. Getters read through GetValue&lt;T&gt;, and
  /// setters write through the indexer using TypedTable's column instances.
  /// </summary>
  public class FileAttachmentRow : TypedDataRow<TableFileAttachment>
  {
    public FileAttachmentRow(DataRowBuilder bld) : base(bld) { }

    public int FileAttachmentID {
      get { return GetValue<int>(TypedTable.colFileAttachmentID); }
      set { this[TypedTable.colFileAttachmentID] = value; }
    }
    public string WorkAreaKey {
      get { return GetValue<string>(TypedTable.colWorkAreaKey); }
      set { this[TypedTable.colWorkAreaKey] = value; }
    }
    public int MasterRecordID {
      get { return GetValue<int>(TypedTable.colMasterRecordID); }
      set { this[TypedTable.colMasterRecordID] = value; }
    }
    public string UniqueID {
      get { return GetValue<string>(TypedTable.colUniqueID); }
      set { this[TypedTable.colUniqueID] = value; }
    }
    public string OriginalPath {
      get { return GetValue<string>(TypedTable.colOriginalPath); }
      set { this[TypedTable.colOriginalPath] = value; }
    }
    public string FileName {
      get { return GetValue<string>(TypedTable.colFileName); }
      set { this[TypedTable.colFileName] = value; }
    }
    public int FileSize {
      get { return GetValue<int>(TypedTable.colFileSize); }
      set { this[TypedTable.colFileSize] = value; }
    }
    public DateTime RecordCreateDate {
      get { return GetValue<DateTime>(TypedTable.colRecordCreateDate); }
      set { this[TypedTable.colRecordCreateDate] = value; }
    }
    public bool IsSynchronized {
      get { return GetValue<bool>(TypedTable.colIsSynchronized); }
      set { this[TypedTable.colIsSynchronized] = value; }
    }
    public DateTime SyncDateToFoo {
      get { return GetValue<DateTime>(TypedTable.colSyncDateToFoo); }
      set { this[TypedTable.colSyncDateToFoo] = value; }
    }
    public string SyncCheckSum {
      get { return GetValue<string>(TypedTable.colSyncCheckSum); }
      set { this[TypedTable.colSyncCheckSum] = value; }
    }
  }
}
