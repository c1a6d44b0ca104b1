/*
 * Holds one worker record in a dataset with a single table. The constructor builds that table and
 * registers it. NewEntity clears the dataset and adds one blank row. SaveEntity stamps audit
 * columns with the current user name, persists through the data manager, then reloads by the saved
 * ID column and refreshes the global worker list. Validation flags a missing account and a
 * password the data manager reports as not unique.
 */
using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.Users;

namespace FO.Module_Serv
{
  /// <summary>
  /// Entita - mechanik
  /// </summary>
  public class EntityServWorker : EntityDataSet
  {
    public TableServWorker TableWorker { get; private set; }
    /// <summary>
    /// A shared instance used by the instance load, save and delete paths; the context overload of
    /// LoadEntity uses the static loader instead.
    /// </summary>
    DataManagerServWorker _dm = new DataManagerServWorker();

    public EntityServWorker()
      : base()
    {
      this.TableWorker = new TableServWorker();

      this.Tables.Add(TableWorker);
    }

    public override void NewEntity()
    {
      this.Clear();
      TableWorker.NewRecord();
    }

    public override EntityDataSet CopyEntity()
    {
      // The copy gets its own blank row first, so CopyFromEntityTable has a row to fill.
      EntityServWorker entity = new EntityServWorker();
      entity.NewEntity();
      entity.TableWorker.CopyFromEntityTable(this.TableWorker);
      return entity;
    }

    public override void LoadEntity(int id)
    {
      this.Clear();
      _dm.LoadServWorker(this, id);
    }

    public void LoadEntity(DataContext ctx, int id)
    {
      this.Clear();
      DataManagerServWorker.LoadServWorker(ctx, this, id);
    }

    public override void SaveEntity()
    {
      EntityDataTableStdColumns.SetAuditColumns(TableWorker, User.Current.UserName);
      _dm.SaveServWorker(this);
      // Reloads by the ID column after saving, so the entity shows the row as stored.
      LoadEntity(TableWorker.colServWorkerID.GetValue<int>());
      GlobalLists.ServWorkerList.Refresh();
    }

    public override void DeleteEntity()
    {
      _dm.DeleteTechOrder(this);
      GlobalLists.ServWorkerList.Refresh();
    }

    public override void Validate()
    {
      base.Validate();

      TableWorker.Validate();
    }

  }

  /// <summary>
  /// Tabulka - mechanik
  /// </summary>
  public class TableServWorker : EntityDataTable
  {
    public readonly EntityDataColumnAutoIncrement colServWorkerID = new EntityDataColumnAutoIncrement("ServWorkerID");
    public readonly EntityDataColumn colWorkerAccountID = new EntityDataColumn("WorkerAccountID", typeof(int));
    public readonly EntityDataColumn colFunctionName = new EntityDataColumn("FunctionName", typeof(string));
    /// <summary>
    /// Marked Copy = false, so this column is flagged to be left out when the table is copied.
    /// </summary>
    public readonly EntityDataColumn colPWD = new EntityDataColumn("PWD", typeof(string)) { Copy = false }; 
    public readonly EntityDataColumn colCanCheck = new EntityDataColumn("CanCheck", typeof(bool)) { DefaultValue = false };


    public TableServWorker()
      : base()
    {
      this.TableName = "tblServWorker";

      Columns.AddRange(new DataColumn[] 
      { 
        colServWorkerID,
        colWorkerAccountID,
        colFunctionName,
        colPWD,
        colCanCheck
      });

      // Audit columns are added after the worker columns; SaveEntity fills them before persisting.
      EntityDataTableStdColumns.AddAuditColumns(this);
    }

    public void NewRecord()
    {
      DataRow row = NewRow();
      this.Rows.Add(row);
    }

    public override void Validate()
    {
      base.Validate();

      if (colWorkerAccountID.GetValue<int>() == 0)
        colWorkerAccountID.Error = "err_workerAccount";

      string pwd = colPWD.GetValue<string>();
      // A null or empty password skips the uniqueness query entirely.
      if (!string.IsNullOrEmpty(pwd))
      {
        DataManagerServWorker dm = new DataManagerServWorker();
        if (!dm.IsPwdUnique(pwd, colServWorkerID.GetValue<int>()))
          colPWD.Error = "err_workerPwdNotUnique";
      }

    }
  }
}
