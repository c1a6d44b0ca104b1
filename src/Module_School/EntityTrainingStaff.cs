/*
 * Holds one training staff record with its licenses, courses, checks and file attachments in a
 * single dataset, with each child table related to the staff row through TrainingStaffID. Loading,
 * saving and deleting go through DataManagerTrainingStaff. Saving stamps audit columns, writes the
 * data, reloads by the staff ID and refreshes the global staff list. One table class serves both
 * courses and checks, told apart by the table and key names passed to it, and it can pick out rows
 * whose ValidTo has passed or falls within a given number of days.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;
using FO.FileStore;



namespace FO.Module_School
{
  public class EntityTrainingStaff : EntityDataSet
  {
    public TableTrainingStaff TableStaff { get; private set; }
    public TableTrainingToLicense TableLicense { get; private set; }
    public TableTrainingStaffCourseAndCheck TableCourses { get; private set; }
    public TableTrainingStaffCourseAndCheck TableChecks { get; private set; }
    public TableFileAttachment TableAttachment { get; private set; }

    DataRelation _relLicenseToStaff;
    DataRelation _relAttachmentsToStaff;
    DataRelation _relCoursesToStaff;
    DataRelation _relChecksToStaff;


    DataManagerTrainingStaff _dm = new DataManagerTrainingStaff();

    public EntityTrainingStaff() : base()
    {
      TableStaff = new TableTrainingStaff();
      // The parent row is passed as a lambda, so TableStaff.EntityRow is read when the lambda is
      // called, not at construction, and it follows later Clear or load calls.
      TableLicense = new TableTrainingToLicense("tblTrainingStaffLicense", "TrainingStaffLicenseID", "TrainingStaffID", () => TableStaff.EntityRow);
      TableAttachment = new TableFileAttachment("trainingStaff"); 

      TableCourses = new TableTrainingStaffCourseAndCheck("tblTrainingStaffCourse", "TrainingStaffCourseID");
      TableChecks = new TableTrainingStaffCourseAndCheck("tblTrainingStaffCheck", "TrainingStaffCheckID");

      // Tables must be in this dataset before Relations.Add, because an ADO.NET relation needs
      // both columns in tables of the same DataSet.
      Tables.Add(TableStaff);
      Tables.Add(TableLicense);
      Tables.Add(TableCourses);
      Tables.Add(TableChecks);
      Tables.Add(TableAttachment);

      // Relations.Add with these arguments also creates a unique constraint on the staff ID and
      // foreign key constraints on the child columns, so while constraints are enforced, child
      // rows whose TrainingStaffID has no matching staff row are rejected.
      _relLicenseToStaff = Relations.Add("LicenseToStaff", TableStaff.colTrainingStaffID, TableLicense.colParentID);
      _relAttachmentsToStaff = Relations.Add("AttachmentsToStaff", TableStaff.colTrainingStaffID, TableAttachment.colMasterRecordID);
      _relCoursesToStaff = Relations.Add("CoursesToStaff", TableStaff.colTrainingStaffID, TableCourses.colTrainingStaffID);
      _relChecksToStaff = Relations.Add("ChecksToStaff", TableStaff.colTrainingStaffID, TableChecks.colTrainingStaffID);
    }


    public override void NewEntity()
    {
      // Clear empties every table first, so after this call the dataset holds a single new staff
      // row and no child rows.
      Clear();
      TableStaff.NewRecord();
    }

    /// <summary>
    /// The copy takes the staff row's values and the attachments; licenses, courses and checks are
    /// not carried into the new entity.
    /// </summary>
    public override EntityDataSet CopyEntity()
    {
      var ds = new EntityTrainingStaff();
      ds.NewEntity();
      ds.TableStaff.CopyFromEntityTable(TableStaff);
      ds.TableAttachment.CopyInTo(TableAttachment);
      return ds;
    }

    public override void LoadEntity(int id)
    {
      Clear();
      _dm.LoadStaff(this, id);
    }

    public override void SaveEntity()
    {
      // Audit columns are stamped with the current user's name before writing; the reload
      // afterwards uses the value in the staff ID column, so the entity reflects what the save
      // stored.
      TableStaff.SetAuditColumns(FO.Users.User.Current.UserName);
      _dm.SaveStaff(this);
      LoadEntity(TableStaff.colTrainingStaffID.GetValue<int>());
      FO.Module_Lists.GlobalLists.TrainingStaffList.Refresh();
    }

    public override void DeleteEntity()
    {
      // Nothing is reloaded after deletion; only the global staff list is refreshed.
      _dm.DeleteStaff(this);
      FO.Module_Lists.GlobalLists.TrainingStaffList.Refresh();
    }

  }


  public class TableTrainingStaff : EntityDataTable, IChangedColumns
  {
    public const string TABLE_NAME = "tblTrainingStaff";

    ChangedColumnsHelper _changeHelper;

    public readonly EntityDataColumnAutoIncrement colTrainingStaffID = new EntityDataColumnAutoIncrement("TrainingStaffID");
    public readonly EntityDataColumn colInstructorAccountID = new EntityDataColumn("InstructorAccountID", typeof(Int32));
    public readonly EntityDataColumn colTrainingOrgID = new EntityDataColumn("TrainingOrgID", typeof(Int32));
    public readonly EntityDataColumn colFunctionName = new EntityDataColumn("FunctionName", typeof(String));
    public readonly EntityDataColumn colFlightTimeKind_total = new EntityDataColumn("FlightTimeKind_total", typeof(String));
    public readonly EntityDataColumn colFlightTime_total = new EntityDataColumn("FlightTime_total", typeof(Int32));
    public readonly EntityDataColumn colFITime_total = new EntityDataColumn("FITime_total", typeof(Int32));
    public readonly EntityDataColumn colFlightTimeKind_1 = new EntityDataColumn("FlightTimeKind_1", typeof(String));
    public readonly EntityDataColumn colFlightTime_1 = new EntityDataColumn("FlightTime_1", typeof(Int32));
    public readonly EntityDataColumn colFITime_1 = new EntityDataColumn("FITime_1", typeof(Int32));
    public readonly EntityDataColumn colFlightTimeKind_2 = new EntityDataColumn("FlightTimeKind_2", typeof(String));
    public readonly EntityDataColumn colFlightTime_2 = new EntityDataColumn("FlightTime_2", typeof(Int32));
    public readonly EntityDataColumn colFITime_2 = new EntityDataColumn("FITime_2", typeof(Int32));
    public readonly EntityDataColumn colFlightTimeKind_3 = new EntityDataColumn("FlightTimeKind_3", typeof(String));
    public readonly EntityDataColumn colFlightTime_3 = new EntityDataColumn("FlightTime_3", typeof(Int32));
    public readonly EntityDataColumn colFITime_3 = new EntityDataColumn("FITime_3", typeof(Int32));
    public readonly EntityDataColumn colFlightTimeKind_4 = new EntityDataColumn("FlightTimeKind_4", typeof(String));
    public readonly EntityDataColumn colFlightTime_4 = new EntityDataColumn("FlightTime_4", typeof(Int32));
    public readonly EntityDataColumn colFITime_4 = new EntityDataColumn("FITime_4", typeof(Int32));
    public readonly EntityDataColumn colFlightTimeKind_5 = new EntityDataColumn("FlightTimeKind_5", typeof(String));
    public readonly EntityDataColumn colFlightTime_5 = new EntityDataColumn("FlightTime_5", typeof(Int32));
    public readonly EntityDataColumn colFITime_5 = new EntityDataColumn("FITime_5", typeof(Int32));
    public readonly EntityDataColumn colFlightTimeKind_6 = new EntityDataColumn("FlightTimeKind_6", typeof(String));
    public readonly EntityDataColumn colFlightTime_6 = new EntityDataColumn("FlightTime_6", typeof(Int32));
    public readonly EntityDataColumn colFITime_6 = new EntityDataColumn("FITime_6", typeof(Int32));

    public TableTrainingStaff() : base()
    {
      _changeHelper = new ChangedColumnsHelper(this);

      this.TableName = TABLE_NAME;
      // Columns are added as a kind, flight time and FI time group for the total and then for
      // slots 1 to 6; audit columns are appended after them.
      this.Columns.AddRange(new DataColumn[] { colTrainingStaffID, colInstructorAccountID, colTrainingOrgID, colFunctionName, colFlightTimeKind_total, colFlightTime_total, colFITime_total, colFlightTimeKind_1, colFlightTime_1, colFITime_1, colFlightTimeKind_2, colFlightTime_2, colFITime_2, colFlightTimeKind_3, colFlightTime_3, colFITime_3, colFlightTimeKind_4, colFlightTime_4, colFITime_4, colFlightTimeKind_5, colFlightTime_5, colFITime_5, colFlightTimeKind_6, colFlightTime_6, colFITime_6  });

      this.AddAuditColumns();
    }

    public void NewRecord()
    {
      // The row is created with the table's column defaults, including the auto-increment ID, and
      // is added right away so it exists as a record before any field is set.
      var r = this.NewRow();
      this.Rows.Add(r);
    }

    public IEnumerable<DataColumn> ChangedColumns
    { 
      get { return _changeHelper.ChangedColumns; } 
    }
  }



  public class TableTrainingStaffCourseAndCheck : EntityDataTable
  {
    /// <summary>
    /// The column name given here is replaced in the constructor by idName, so courses and checks
    /// each get their own key column name.
    /// </summary>
    public readonly EntityDataColumnAutoIncrement colID = new EntityDataColumnAutoIncrement("xxID");
    public readonly EntityDataColumn colTrainingStaffID = new EntityDataColumn("TrainingStaffID", typeof(Int32));
    public readonly EntityDataColumn colDate = new EntityDataColumn("Date", typeof(DateTime));
    public readonly EntityDataColumn colValidTo = new EntityDataColumn("ValidTo", typeof(DateTime));
    public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(String));
    public readonly EntityDataColumn colExaminerName = new EntityDataColumn("ExaminerName", typeof(String));

    /// <summary>
    /// For example, ("tblTrainingStaffCheck", "TrainingStaffCheckID") gives a table named
    /// tblTrainingStaffCheck with key column TrainingStaffCheckID.
    /// </summary>
    public TableTrainingStaffCourseAndCheck(string tableName, string idName) : base()
    {
      this.TableName = tableName;
      this.colID.ColumnName = idName;
      this.Columns.AddRange(new DataColumn[] { colID, colTrainingStaffID, colDate, colValidTo, colName, colExaminerName });
    }

    /// <summary>
    /// Skips deleted rows and rows whose ValidTo is not after DateTime.MinValue; Days is now minus
    /// ValidTo, so it is positive once ValidTo has passed. A row is kept when Days is at least
    /// minus expiredInDays. With 30: ValidTo 10 days ahead gives -10 and is kept, 40 days ahead
    /// gives -40 and is dropped, 5 days ago gives 5 and is kept. The query is lazy, so DateTime.Now
    /// is read for each row as the result is enumerated.
    /// </summary>
    public IEnumerable<DataRow> GetExpiredRows(int expiredInDays)
    {
      var allRowsWithDaysInfo = this.UndeletedRows().Where(r => r.ConvertField<DateTime>(colValidTo) > DateTime.MinValue).Select(r => new { Row = r, Days = (DateTime.Now - r.ConvertField<DateTime>(colValidTo)).TotalDays });

      return allRowsWithDaysInfo.Where(i => i.Days >= -1 * expiredInDays).Select(i => i.Row);
    }

  }
}
