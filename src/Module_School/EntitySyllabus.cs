using System.Data;
using System.Data.Common;

using FO.Data;
using FO.Module_Lists;
using FO.Users;

namespace FO.Module_School {
  /// <summary>
  /// Entita uchovavajuca sylabus v databaze (letovy, teoreticky)
  /// </summary>
  public abstract class EntitySyllabus : EntityDataSet {
    /// <summary>
    /// Metoda vytvarajuca tabulku v zavislosti od typu sylabu
    /// </summary>
    /// <returns></returns>
    protected abstract TableTrainingSyllabus CreateSyllabusTable();
    /// <summary>
    /// Metoda vytvarajuca tabulku cvikov v zavislosti od typu sylabu
    /// </summary>
    /// <returns></returns>
    protected abstract TableSyllabusTask CreateTaskTable();

    #region Entity

    /// <summary>
    /// Tabulka sylabu - tblTrainingFlightSyllabus + tblTrainingTheorSyllabus
    /// </summary>
    public TableTrainingSyllabus TableSyllabus { get; private set; }
    /// <summary>
    /// tblTrainingTheorSyllabusTask + tblTrainingFlightSyllabusTask
    /// </summary>
    public TableSyllabusTask TableTasks { get; private set; }

    /// <summary>
    /// Links each task row to its syllabus row through colParentID, so tasks can be created as
    /// child rows of the syllabus header.
    /// </summary>
    DataRelation _relSyllabusToTask;

    #endregion Entity

    /// <summary>
    /// Shared data manager; the subclasses use it to load, save and delete their own syllabus type.
    /// </summary>
    protected DataManagerTrainingSyllabus _dm = new DataManagerTrainingSyllabus();

    /// <summary>
    /// Konstruktor
    /// </summary>
    public EntitySyllabus() {
      //Tabuky
      TableSyllabus = CreateSyllabusTable();
      // The abstract factory methods run inside this base constructor, before any subclass
      // constructor body, so overrides must not rely on subclass fields.
      TableTasks = CreateTaskTable();

      //Pridanie tabuliek do datasetu
      this.Tables.Add(TableSyllabus);
      this.Tables.Add(TableTasks);

      // The relation needs both tables already added to this dataset, so it must come after the
      // two Tables.Add calls.
      _relSyllabusToTask = this.Relations.Add("SyllabusToTask", TableSyllabus.colID, TableTasks.colParentID);
    }

    /// <summary>
    /// Nový sylabus
    /// </summary>
    public override void NewEntity() {
      // Clearing first leaves exactly one header row, which the rest of the entity reads through
      // TableSyllabus.EntityRow.
      this.Clear();
      TableSyllabus.NewRecord();
    }

    #region Copy

    /// <summary>
    /// Vytvara novú istanciu entity s kópiou všetkých údajov bez id
    /// </summary>
    public override EntityDataSet CopyEntity() {
      // A fresh instance of the same subclass, so the copy keeps the flight or theory table
      // layout.
      var copy = CreateNewInstance();
      copy.NewEntity();
      // The header must exist before CopyInternal runs, because copied tasks are attached to
      // copy.TableSyllabus.EntityRow.
      copy.TableSyllabus.CopyFromEntityTable(TableSyllabus);
      copy.CopyInternal(this);
      return copy;
    }

    /// <summary>
    /// V potomkoch implementovať správny typ vo volaní CopyEntity.
    /// </summary>
    /// <returns></returns>
    protected abstract EntitySyllabus CreateNewInstance();

    /// <summary>
    /// Implementuje kopirovanie v potomkoch
    /// </summary>
    /// <param name="src">Nacitany sylabus</param>
    protected abstract void CopyInternal(EntitySyllabus src);

    #endregion Copy


    #region Save

    /// <summary>
    /// Ulozenie sylabu;
    /// </summary>
    public override void SaveEntity() {
      // nastavenie zaznamu o kto a kedy vytvoril/upravil
      EntityDataTableStdColumns.SetAuditColumns(TableSyllabus, User.Current.UserName);

      // The save goes through the subclass, which also refreshes the matching global syllabus
      // list.
      SaveInternal();

      // Reloading by the stored id brings back database-assigned keys and audit values, so the
      // dataset matches what was saved.
      LoadEntity(TableSyllabus.colID.GetValue<int>());
    }

    /// <summary>
    /// Ulozenie v zavislosti od typu sylabu
    /// </summary>
    protected abstract void SaveInternal();

    #endregion Save

    /// <summary>
    /// Validacia dat. zaznamov syllabu pred ulozenim 
    /// </summary>
    public override void Validate() {
      TableSyllabus.Validate();
    }

    /// <summary>
    /// Vytvori novy zaznam a priradi pod suciastku aktualneho sylabu
    /// </summary>
    /// <returns>Novy zaznam</returns>
    public DataRow NewTask() {
      // The row is created with its parent and order number but is not added; the caller must add
      // it to TableTasks.Rows.
      var nr = TableTasks.CreateNewTask(TableSyllabus.EntityRow);
      return nr;
    }
  }

  /// <summary>
  /// Letovy sylabus kurzu
  /// </summary>
  public class EntityFlightSyllabus : EntitySyllabus {
    protected override TableTrainingSyllabus CreateSyllabusTable() {
      return new TableFlightSyllabus();
    }

    protected override TableSyllabusTask CreateTaskTable() {
      return new TableFlightSyllabusTask();
    }

    protected override EntitySyllabus CreateNewInstance() {
      return new EntityFlightSyllabus();
    }

    /// <summary>
    /// Nacitanie letoveho sylabu
    /// </summary>
    /// <param name="id"></param>
    public override void LoadEntity(int id) {
      this.Clear();
      _dm.LoadFlightSyllabus(this, id);
    }

    protected override void SaveInternal() {
      _dm.SaveFlightSyllabus(this);
      GlobalLists.FlightSyllabusList.Refresh();
    }

    public override void DeleteEntity() {
      _dm.DeleteFlightSyllabus(this);
    }

    protected override void CopyInternal(EntitySyllabus src) {
      // Tasks are attached to this copy's header row, and their parent ids are not copied from the
      // source.
      this.TableTasks.CopyAllRows(src.TableTasks, this.TableSyllabus.EntityRow);
    }
  }

  /// <summary>
  /// Teoreticky sylabus kurzu
  /// </summary>
  public class EntityTheorSyllabus : EntitySyllabus {
    #region Entity

    /// <summary>
    /// Zoznam kapitol [tblTrainingTheorSyllabusChapter]
    /// </summary>
    public TableSyllabusTaskChapter TableChapters { get; private set; }

    /// <summary>
    /// Zoznam sub kapitol [tblTrainingTheorSyllabusSubChapter]
    /// </summary>
    public TableSyllabusSubChapter TableSubChapter { get; private set; }

    DataRelation _relTaskToChapters;
    DataRelation _relChaptersToSubs;
    #endregion Entity

    /// <summary>
    /// Konstruktor
    /// </summary>
    public EntityTheorSyllabus() {
      //Tabuky
      TableChapters = new TableSyllabusTaskChapter();
      TableSubChapter = new TableSyllabusSubChapter();

      //Pridanie tabuliek do datasetu
      this.Tables.Add(TableChapters);
      this.Tables.Add(TableSubChapter);

      // Chapters hang on tasks and subchapters on chapters; CopyForTaskEdit walks these two
      // relations to copy one task's subtree.
      _relTaskToChapters = Relations.Add("TaskToChapters", TableTasks.colID, TableChapters.colTrainingTheorSyllabusTaskID);
      _relChaptersToSubs = Relations.Add("ChaptersToSubs", TableChapters.colTrainingTheorSyllabusChapterID, TableSubChapter.colChapterID);
    }

    protected override TableTrainingSyllabus CreateSyllabusTable() {
      return new TableTheorSyllabus();
    }

    protected override TableSyllabusTask CreateTaskTable() {
      return new TableTheorSyllabusTask();
    }

    protected override EntitySyllabus CreateNewInstance() {
      return new EntityTheorSyllabus();
    }

    /// <summary>
    /// Nacitanie teoretickeho sylabu
    /// </summary>
    /// <param name="id"></param>
    public override void LoadEntity(int id) {
      this.Clear();
      _dm.LoadTheorSyllabus(this, id);
    }

    protected override void SaveInternal() {
      _dm.SaveTheorSyllabus(this);
      GlobalLists.TheorSyllabusList.Refresh();
    }

    public override void DeleteEntity() {
      _dm.DeleteTheorSyllabus(this);
    }

    protected override void CopyInternal(EntitySyllabus src) {
      var entity = src as EntityTheorSyllabus;
      // A source of another syllabus type yields a copy with its header but no tasks.
      if (entity == null)
        return;
      foreach (DataRow oldTask in entity.TableTasks.UndeletedRows()) {
        var newTask = NewTask();
        // The row is added before its fields are copied so its auto-increment id exists before
        // chapters are linked to it.
        this.TableTasks.Rows.Add(newTask);
        this.TableTasks.CopyEntityRow(oldTask, newTask);
        // The old task id is read from the source table to find its chapters there; the new ids
        // come from this dataset.
        CopyChapters(newTask, entity, oldTask.Field<int>(entity.TableTasks.colID));
      }
    }

    /// <summary>
    /// Copies only the undeleted chapters of one source task, and each chapter's subchapters, under
    /// the new task.
    /// </summary>
    void CopyChapters(DataRow newTask, EntityTheorSyllabus srcDS, int taskId) {
      var oldChapters = srcDS.TableChapters.GetChaptersForTask(taskId);
      if (oldChapters == null)
        return;
      foreach (DataRow oldChapter in oldChapters) {
        var newChapter = NewChapter(newTask);
        this.TableChapters.Rows.Add(newChapter);
        this.TableChapters.CopyEntityRow(oldChapter, newChapter);
        CopySubChapters(newChapter, srcDS, oldChapter.Field<int>(srcDS.TableChapters.colTrainingTheorSyllabusChapterID));
      }
    }

    void CopySubChapters(DataRow newChapter, EntityTheorSyllabus srcDS, int chapterId) {
      var oldSubChs = srcDS.TableSubChapter.GetSubchapters(chapterId);
      if (oldSubChs == null)
        return;
      foreach (var oldSubch in oldSubChs) {
        var newSubCh = NewSubChapter(newChapter);
        this.TableSubChapter.Rows.Add(newSubCh);
        this.TableSubChapter.CopyEntityRow(oldSubch, newSubCh);
      }
    }

    /// <summary>
    /// Vytvara novu kapitolu priradenu k zadanej ulohe.
    /// </summary>
    /// <param name="parentTask"></param>
    /// <returns></returns>
    public DataRow NewChapter(DataRow parentTask) {
      var newRow = TableChapters.NewChildRow(parentTask);
      // The order number is one above the highest in the whole table, not within the parent task;
      // with orders 1, 2 and 5 the new chapter gets 6.
      newRow[TableChapters.colOrderNumber] = TableChapters.GetMaxOrder() + 1;
      return newRow;
    }

    public DataRow NewSubChapter(DataRow parentChapter) {
      var nr = TableSubChapter.NewChildRow(parentChapter);
      // Like chapters, subchapters are numbered across the whole table, not per parent chapter.
      nr[TableSubChapter.colOrderNumber] = TableSubChapter.GetMaxOrder() + 1;
      return nr;
    }

    /// <summary>
    /// Docasny sylabus na priebežnu editáciu jednej úlohy 
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    public EntityTheorSyllabus CopyForTaskEdit(DataRow task) {
      // The header is copied from the current EntityRow; a null task gives a syllabus with only
      // that header.
      EntityTheorSyllabus newDS = new EntityTheorSyllabus();

      //Kopia hlavicky
      DataRow newSyllabusRow = newDS.TableSyllabus.NewRow();
      newSyllabusRow.CopyFrom(TableSyllabus.EntityRow);
      newDS.TableSyllabus.Rows.Add(newSyllabusRow);

      if (task == null)
        return newDS;

      DataRow newTask = newDS.TableTasks.NewChildRow(newSyllabusRow);
      newTask.CopyFrom(task);
      newDS.TableTasks.Rows.Add(newTask);

      task.CopyChildRows(_relTaskToChapters, newTask, newDS.TableChapters, (oldChp, newChp) => {
        oldChp.CopyChildRows(this._relChaptersToSubs, newChp, newDS.TableSubChapter, null);
      });

      // AcceptChanges makes the copied rows unchanged, so only edits made afterwards count as
      // changes when merged back.
      newDS.AcceptChanges();
      return newDS;
    }

    public void MerageAfterTaskEdit(EntityTheorSyllabus ds) {
      // Rows are matched by primary key name; tasks are merged first, then chapters, then
      // subchapters, so parents come before children.
      DataSetMergeHelper.MergeChanges(TableTasks, ds.TableTasks, ds.TableTasks.colID.ColumnName);
      DataSetMergeHelper.MergeChanges(TableChapters, ds.TableChapters, ds.TableChapters.colTrainingTheorSyllabusChapterID.ColumnName);
      DataSetMergeHelper.MergeChanges(TableSubChapter, ds.TableSubChapter, ds.TableSubChapter.colTrainingTheorSyllabusSubChapterID.ColumnName);
    }
  }
}
