/*
 * Defines the task tables of a training syllabus as DataTables that share one set of columns and
 * differ in table name, key column names and extra columns. The abstract base asks each subclass
 * for these names in its constructor, renames the shared ID and parent-ID columns to match and
 * keys the table on the ID. The flight variant adds time, landing and approach counters and can
 * tell whether any undeleted task uses a group of them. The theory variant adds hour columns.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;


namespace FO.Module_School {
  /// <summary>
  /// Tabulka uloh sylabu - spolocna pre letovy a teoreticky sylabus.
  /// </summary>
  public abstract class TableSyllabusTask : EntityDataTable { //(Not in utils, custom name mapping)  
  
    /// <summary>
    /// Each subclass returns a fixed name. These are called from the base constructor before any
    /// subclass constructor body runs, so they must not depend on anything set there.
    /// </summary>
    protected abstract string GetTableName();
    protected abstract string GetIdFieldName();
    protected abstract string GetParentIdFieldName();

    #region Columns

    /// <summary>
    /// The constructor renames this column to the subclass's GetIdFieldName result, e.g.
    /// TrainingFlightSyllabusTaskID for flight tasks.
    /// </summary>
    public readonly EntityDataColumnAutoIncrement colID = new EntityDataColumnAutoIncrement("xID"); //Name of id field
    /// <summary>
    /// Copy is off for the parent link. When EntityTheorSyllabus copies tasks, it creates each row
    /// as a child of the new syllabus row through NewTask before copying the other fields.
    /// </summary>
    public readonly EntityDataColumn colParentID = new EntityDataColumn("xParentID", typeof(int)) { Copy = false };
    public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
    public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
    public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int)) { DefaultValue = 0 };

    #endregion Columns

    #region Constructors and Init

    /// <summary>
    /// The shared columns are added here, so they come before the columns each subclass constructor
    /// adds afterwards. The primary key on the ID column rejects duplicate IDs and lets rows be
    /// found by key.
    /// </summary>
    public TableSyllabusTask() {
      TableName = GetTableName();
      colID.ColumnName = GetIdFieldName();
      colParentID.ColumnName = GetParentIdFieldName();

      Columns.AddRange(new DataColumn[] { colID, colParentID, colName, colDescription, colOrderNumber });

      this.PrimaryKey = new DataColumn[] { colID };
    }
    #endregion

    /// <summary>
    /// The row is built as a child of the given syllabus row. Callers such as
    /// EntityTheorSyllabus.CopyInternal add it to Rows themselves. Its order number is one above
    /// GetMaxOrder, e.g. 3 gives 4.
    /// </summary>
    public virtual DataRow CreateNewTask(DataRow parentRow) {
      var nr = NewChildRow(parentRow);
      nr[colOrderNumber] = this.GetMaxOrder() + 1;
      return nr;
    }

    /// <summary>
    /// Vrati nazov ulohy podla ID
    /// </summary>
    /// <param name="id">ID hladana ulohy</param>
    /// <returns>Nazov ulohy</returns>
    public string GetTaskName(int id) {
      // Only undeleted rows are searched. With no match, FirstOrDefault yields null.
      string taskName = (from r in this.UndeletedRows()
                         where r.Field<int>(this.colID) == id
                         select DataUtility.ConvertField<string>(r, this.colName)).FirstOrDefault();
      return taskName;
    }
  }

  /// <summary>
  /// Tabuľka cvikov letového sylabu
  /// </summary>
  public class TableFlightSyllabusTask : TableSyllabusTask {
    public readonly EntityDataColumn colTaskNumber = new EntityDataColumn("TaskNumber", typeof(string));

    public readonly EntityDataColumn colFlightTimeSolo = new EntityDataColumn("FlightTimeSolo", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colFlightTimeDual = new EntityDataColumn("FlightTimeDual", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colFlightTimeIFR = new EntityDataColumn("FlightTimeIFR", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colFlightTimeSim = new EntityDataColumn("FlightTimeSim", typeof(int)) { DefaultValue = 0 };

    public readonly EntityDataColumn colLandingCountSolo = new EntityDataColumn("LandingCountSolo", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colLandingCountDual = new EntityDataColumn("LandingCountDual", typeof(int)) { DefaultValue = 0 };

    public readonly EntityDataColumn colApproachCount = new EntityDataColumn("ApproachCount", typeof(int)) { DefaultValue = 0 };
    public readonly EntityDataColumn colApproachCountSim = new EntityDataColumn("ApproachCountSim", typeof(int)) { DefaultValue = 0 };

    public readonly EntityDataColumn colIsGI = new EntityDataColumn("IsGI", typeof(bool)) { DefaultValue = false };
    public readonly EntityDataColumn colSimIfrOr = new EntityDataColumn("SimIfrOr", typeof(bool)) { DefaultValue = true };

    public readonly EntityDataColumn colTakeoffMethod = new EntityDataColumn("TakeoffMethod", typeof(string));

    public TableFlightSyllabusTask() {
      this.Columns.AddRange(new DataColumn[] { colTaskNumber, colFlightTimeSolo, colFlightTimeDual, colFlightTimeIFR,
                                               colFlightTimeSim, colLandingCountSolo, colLandingCountDual, colApproachCount, colApproachCountSim, colIsGI, colSimIfrOr, colTakeoffMethod });
    }

    protected override string GetTableName() {
      return "tblTrainingFlightSyllabusTask";
    }

    protected override string GetIdFieldName() {
      return "TrainingFlightSyllabusTaskID";
    }

    protected override string GetParentIdFieldName() {
      return "TrainingFlightSyllabusID";
    }

    public bool HasDualValues {
      get {
        return IsValueInCol(colFlightTimeDual, colLandingCountDual);
      }
    }

    public bool HasSoloValues {
      get {
        return IsValueInCol(colFlightTimeSolo, colLandingCountSolo);
      }
    }

    public bool HasSimValues {
      get {
        return IsValueInCol(colFlightTimeSim, colApproachCountSim);
      }
    }

    public bool HasIFRValues {
      get {
        return IsValueInCol(colFlightTimeIFR, colApproachCount);
      }
    }

    /// <summary>
    /// A column counts as used when its values, summed over the undeleted rows, exceed zero, and
    /// the first used column ends the search. For HasDualValues, dual times 0 and 0 sum to 0, then
    /// dual landings 0 and 1 sum to 1, so the result is true.
    /// </summary>
    private bool IsValueInCol(params DataColumn[] cols) {
      foreach (var col in cols) { 
        var colIsUsed = UndeletedRows().Sum(r => DataUtility.ConvertField<int>(r, col)) > 0;
        if (colIsUsed)
          return true;
      }
      return false;
    }
  }

  /// <summary>
  /// Tabuľka úloh teoretického sylabu
  /// </summary>
  public class TableTheorSyllabusTask : TableSyllabusTask {
    public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof(int));
    public readonly EntityDataColumn colHoursPractice = new EntityDataColumn("HoursPractice", typeof(int));
    public readonly EntityDataColumn colHoursExam = new EntityDataColumn("HoursExam", typeof(decimal));

    public TableTheorSyllabusTask() {
      this.Columns.AddRange(new DataColumn[] {
        colHours, colHoursPractice, colHoursExam
      });
    }

    protected override string GetTableName() {
      return "tblTrainingTheorSyllabusTask";
    }

    protected override string GetIdFieldName() {
      return "TrainingTheorSyllabusTaskID";
    }

    protected override string GetParentIdFieldName() {
      return "TrainingTheorSyllabusID";
    }
  }
}
