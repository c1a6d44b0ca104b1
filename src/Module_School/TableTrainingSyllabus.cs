/*
 * Defines the syllabus header tables, one per syllabus kind, which share ID, name and note columns
 * plus audit columns. Subclasses supply only the table name and ID column name, which the base
 * constructor applies. EntitySyllabus relates the ID to its task table's parent-ID column and
 * forwards its Validate to this table.
 */
using System.Data;

using FO.Data;

namespace FO.Module_School {
  /// <summary>
  /// Zakladna tabulka sylabov
  /// </summary>
  public abstract class TableTrainingSyllabus : EntityDataTable {//(Not in utils, custom name mapping)  

    #region Columns

    public readonly EntityDataColumnAutoIncrement colID = new EntityDataColumnAutoIncrement("xID"); //Name of id field
    public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
    public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

    #endregion Columns

    #region Constructors and Init

    protected abstract string GetTableName();
    protected abstract string GetIdFieldName();

    public TableTrainingSyllabus() {
      TableName = GetTableName();
      colID.ColumnName = GetIdFieldName();

      DataColumn[] all = new DataColumn[] { colID, colName, colNote };
      Columns.AddRange(all);

      // Audit columns go after the three main columns. EntitySyllabus.SaveEntity fills them
      // through SetAuditColumns with the current user name.
      EntityDataTableStdColumns.AddAuditColumns(this);

      this.PrimaryKey = new DataColumn[] { colID };
    }

    /// <summary>
    /// Vytvori novy riadok
    /// </summary>
    public void NewRecord() {
      // EntitySyllabus.NewEntity clears the whole dataset before calling this, so the table then
      // holds only this new row.
      DataRow nr = NewRow();
      this.Rows.Add(nr);
    }

    #endregion Constructors and Init

    #region Validation

    /// <summary>
    /// Validacia dat. zaznamov syllabu pred ulozenim
    /// </summary>
    public override void Validate() {
      base.Validate();

      // A null or empty name leaves the error key on the name column rather than throwing. This
      // check runs after the base validation.
      if (string.IsNullOrEmpty(colName.GetValue<string>())) {
        colName.Error = "err_setName";
      }
    }
    #endregion Validation
  }

  /// <summary>
  /// Tabuľka letového sylabu
  /// </summary>
  public class TableFlightSyllabus : TableTrainingSyllabus {
    protected override string GetTableName() {
      return "tblTrainingFlightSyllabus";
    }

    protected override string GetIdFieldName() {
      return "TrainingFlightSyllabusID";
    }
  }

  /// <summary>
  /// Tabuľka teoretického sylabu
  /// </summary>
  public class TableTheorSyllabus : TableTrainingSyllabus {
    protected override string GetTableName() {
      return "tblTrainingTheorSyllabus";
    }

    protected override string GetIdFieldName() {
      return "TrainingTheorSyllabusID";
    }
  }
}
