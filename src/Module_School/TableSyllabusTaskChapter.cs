/*
 * Holds the chapters of theory syllabus tasks as a DataTable keyed on the chapter ID, with each
 * row pointing to its task through the task-ID column. EntityTheorSyllabus relates this table to
 * its task and sub-chapter tables and reads the chapters of each task through GetChaptersForTask
 * when copying.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_School {
  public class TableSyllabusTaskChapter : EntityDataTable {
    public const string TABLE_NAME = "tblTrainingTheorSyllabusChapter";

    #region Columns

    public readonly EntityDataColumnAutoIncrement colTrainingTheorSyllabusChapterID = new EntityDataColumnAutoIncrement("TrainingTheorSyllabusChapterID");
    public readonly EntityDataColumn colTrainingTheorSyllabusTaskID = new EntityDataColumn("TrainingTheorSyllabusTaskID", typeof(int)) { Copy = false };
    public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
    public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
    public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int)) { DefaultValue = 0 };

    #endregion Columns

    #region Constructors and Init
    /// <summary>
    /// Konstruktor
    /// </summary>
    public TableSyllabusTaskChapter() {
      TableName = TABLE_NAME;

      Columns.AddRange(new DataColumn[] { colTrainingTheorSyllabusChapterID, colTrainingTheorSyllabusTaskID, colName, colDescription, colHours, colOrderNumber });

      this.PrimaryKey = new DataColumn[] { colTrainingTheorSyllabusChapterID };
    }
    #endregion

    /// <summary>
    /// The filter over undeleted rows runs again each time the result is enumerated. An unmatched
    /// task ID gives an empty sequence rather than null.
    /// </summary>
    public IEnumerable<DataRow> GetChaptersForTask(int taskId) {
      return this.UndeletedRows().Where(r => r.Field<int>(colTrainingTheorSyllabusTaskID) == taskId);
    }

    /// <summary>
    /// Returns null when no undeleted chapter has this ID.
    /// </summary>
    public string GetChapterName(int chapterId) {
      return (from r in this.UndeletedRows()
              where r.Field<int>(colTrainingTheorSyllabusChapterID) == chapterId
              select DataUtility.ConvertField<string>(r, colName)).FirstOrDefault();
    }
  }
}
