/*
 * Loads, saves and deletes flight and theory syllabus entities, and checks whether a syllabus is
 * referenced from tblTrainingOrgTrainingKind. Each public instance method wraps a static or
 * private worker in a data context; saves and deletes run inside a transaction. Loading a theory
 * syllabus cascades level by level, from syllabus to tasks to chapters to sub-chapters, and each
 * level's IDs come from the rows loaded just before it. Deleting marks the root row deleted and
 * then reuses the same update path as saving.
 */
using System;
using System.Data;
using System.Linq;

using FO.Data;



namespace FO.Module_School
{
  public class DataManagerTrainingSyllabus : DataManager
  {

    public void LoadFlightSyllabus(EntityFlightSyllabus ds, int id)
    {
      RunInDataContext(ctx => LoadFlightSyllabus(ds, id, ctx));
    }

    /// <summary>
    /// Static overload so callers that already hold a context can load within it; tasks are
    /// selected by their parent ID matching the syllabus ID.
    /// </summary>
    public static void LoadFlightSyllabus(EntityFlightSyllabus ds, int id, DataContext ctx)
    {
      ctx.LoadEntityTable(ds.TableSyllabus, ds.TableSyllabus.colID, id);
      ctx.LoadEntityTable(ds.TableTasks, ds.TableTasks.colParentID, id);
    }




    public void LoadTheorSyllabus(EntityTheorSyllabus ds, int id)
    {
      RunInDataContext(ctx => LoadTheorSyllabus(ds, id, ctx));
    }

    public static void LoadTheorSyllabus(EntityTheorSyllabus ds, int id, DataContext ctx)
    {
      ctx.LoadEntityTable(ds.TableSyllabus, ds.TableSyllabus.colID, id);
      ctx.LoadEntityTable(ds.TableTasks, ds.TableTasks.colParentID, id);

      // Task IDs come from the rows just loaded, so the chapter query runs only when the syllabus
      // has at least one task.
      int[] taskIDs = ds.TableTasks.AsEnumerable().Select(r => r.Field<Int32>(ds.TableTasks.colID)).ToArray();
      if (taskIDs != null && taskIDs.Length > 0) { ctx.LoadEntityTable(ds.TableChapters, ds.TableChapters.colTrainingTheorSyllabusTaskID, taskIDs); }

      // Sub-chapters are matched on their chapter ID against the chapter IDs just loaded; with no
      // chapters, no sub-chapter query runs.
      int[] chapterIDs = ds.TableChapters.AsEnumerable().Select(r => r.Field<Int32>(ds.TableChapters.colTrainingTheorSyllabusChapterID)).ToArray();
      if (chapterIDs != null && chapterIDs.Length > 0) { ctx.LoadEntityTable(ds.TableSubChapter, ds.TableSubChapter.colChapterID, chapterIDs); }
    }


    public void SaveFlightSyllabus(EntityFlightSyllabus ds)
    {
      RunInDataContextTransaction(ctx => UpdateFlightSyllabus(ctx, ds));
    }

    public void SaveTheorSyllabus(EntityTheorSyllabus ds)
    {
      RunInDataContextTransaction(ctx => UpdateTheorSyllabus(ctx, ds));
    }

    public void DeleteFlightSyllabus(EntityFlightSyllabus ds)
    {
      // Marking the root row deleted before the update lets the shared update path write the
      // deletion in the same transaction as the tasks.
      RunInDataContextTransaction(ctx => { ds.TableSyllabus.EntityRow.Delete(); UpdateFlightSyllabus(ctx, ds); });
    }

    public void DeleteTheorSyllabus(EntityTheorSyllabus ds)
    {
      RunInDataContextTransaction(ctx => { ds.TableSyllabus.EntityRow.Delete(); UpdateTheorSyllabus(ctx, ds); });
    }



    /// <summary>
    /// Shared by both syllabus kinds: writes the syllabus row first and then its tasks, using the
    /// connection and transaction of ctx.
    /// </summary>
    void UpdateSyllabus(DataContext ctx, EntitySyllabus ds)
    {
      UpdateEntityTable(ds.TableSyllabus, ds.TableSyllabus.colID, ctx.Conn, ctx.Trans, false);
      UpdateEntityTable(ds.TableTasks, ds.TableTasks.colID, ctx.Conn, ctx.Trans, false);
    }

    void UpdateFlightSyllabus(DataContext ctx, EntityFlightSyllabus ds)
    {
      UpdateSyllabus(ctx, ds);
    }

    void UpdateTheorSyllabus(DataContext ctx, EntityTheorSyllabus ds)
    {
      UpdateSyllabus(ctx, ds);
      // Theory syllabi add chapters and then sub-chapters after the shared tables, each keyed by
      // its own ID column.
      UpdateEntityTable(ds.TableChapters, ds.TableChapters.colTrainingTheorSyllabusChapterID, ctx.Conn, ctx.Trans, false);
      UpdateEntityTable(ds.TableSubChapter, ds.TableSubChapter.colTrainingTheorSyllabusSubChapterID, ctx.Conn, ctx.Trans, false);
    }


    /// <summary>
    /// True when one or more training kind rows point at this syllabus; for example, a count of 2
    /// gives true and 0 gives false.
    /// </summary>
    public bool IsFlightSyllabusUsed(int flightSyllabusId)
    {
      var num = RunInDataContextReturnValue(ctx => ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblTrainingOrgTrainingKind WHERE TrainingFlightSyllabusID=@ID", CommandParam.Int("@ID", flightSyllabusId)));
      return num > 0;
    }

    public bool IsTheorSyllabusUsed(int theorSyllabusId)
    {
      var num = RunInDataContextReturnValue(ctx => ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblTrainingOrgTrainingKind WHERE TrainingTheorSyllabusID=@ID", CommandParam.Int("@ID", theorSyllabusId)));
      return num > 0;
    }


  }
}
