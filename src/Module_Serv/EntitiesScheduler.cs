/*
 * Defines the in-memory tables behind a service scheduler. The calendar table holds scheduler
 * appointment fields, service order fields and plan dates; a second table links workers to a
 * master id, and a third holds parent/dependent links. TableServCalendar registers all its columns
 * in the constructor. After rows are loaded, SetStartAndEndFields fills the scheduler
 * StartDate/EndDate of service order rows from actual or planned dates and records which source
 * column it used. ContainsResource and AddDependency are small helpers over the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Utils;
using FO.Data;

namespace FO.Module_Serv
{
    public class TableServCalendar : EntityDataTable
    {
        // DB calendar table
        public const string TABLE_NAME = "tblServCalendar";

        // scheduler columns
        public readonly EntityDataColumn colCalendarID = new EntityDataColumn("CalendarID", typeof(int)) { AutoIncrement = true, AutoIncrementSeed = 1 };
        public readonly EntityDataColumn colType = new EntityDataColumn("Type", typeof(int));
        public readonly EntityDataColumn colStartDate = new EntityDataColumn("StartDate", typeof(DateTime));
        public readonly EntityDataColumn colEndDate = new EntityDataColumn("EndDate", typeof(DateTime));
        public readonly EntityDataColumn colAllDay = new EntityDataColumn("AllDay", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));
        public readonly EntityDataColumn colLocation = new EntityDataColumn("Location", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        public readonly EntityDataColumn colStatus = new EntityDataColumn("Status", typeof(int));
        public readonly EntityDataColumn colLabel = new EntityDataColumn("Label", typeof(int));
        public readonly EntityDataColumn colResourceIDs = new EntityDataColumn("ResourceIDs", typeof(string));
        /// <summary>
        /// Code refers to this column through the field colReccurenceInfo, but its column name is
        /// RecurrenceInfo.
        /// </summary>
        public readonly EntityDataColumn colReccurenceInfo = new EntityDataColumn("RecurrenceInfo", typeof(string));
        public readonly EntityDataColumn colReminderInfo = new EntityDataColumn("ReminderInfo", typeof(string));

        // DB order properties
        public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(int));
        public readonly EntityDataColumn colServEventID = new EntityDataColumn("ServEventID", typeof(int));
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
        public readonly EntityDataColumn colServOrderState = new EntityDataColumn("ServOrderState", typeof(int));
        /// <summary>
        /// Single integer resource id, separate from the string ResourceIDs column;
        /// ContainsResource matches on this one.
        /// </summary>
        public readonly EntityDataColumn colResourceID = new EntityDataColumn("ResourceID", typeof(int));
        public readonly EntityDataColumn colApprovalLevelID = new EntityDataColumn("ApprovalLevelID", typeof(int));
        public readonly EntityDataColumn colRecordTypeID = new EntityDataColumn("RecordTypeID", typeof(int));
        public readonly EntityDataColumn colCheckOutWorkerID = new EntityDataColumn("CheckOutWorkerID", typeof(int));
        public readonly EntityDataColumn colResponsibleWorkerID = new EntityDataColumn("ResponsibleWorkerID", typeof(int));
        public readonly EntityDataColumn colPlanItemID = new EntityDataColumn("PlanItemID", typeof(int));
        public readonly EntityDataColumn colAggregateID = new EntityDataColumn("AggregateID", typeof(int));
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
  
        // order plan DB
        public readonly EntityDataColumn colDatePlannedStart = new EntityDataColumn("DatePlannedStart", typeof(DateTime));
        public readonly EntityDataColumn colDateStart = new EntityDataColumn("DateStart", typeof(DateTime));
        public readonly EntityDataColumn colDatePlannedFinish = new EntityDataColumn("DatePlannedFinish", typeof(DateTime));
        public readonly EntityDataColumn colDateFinish = new EntityDataColumn("DateFinish", typeof(DateTime));

        // computed
        public readonly EntityDataColumn colFieldStart = new EntityDataColumn("FieldStart", typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colFieldEnd = new EntityDataColumn("FieldEnd", typeof(string)) { IsComputed = true };
        
        public TableServCalendar()
        {
            // Only the columns in this array become part of the table, and their order here sets
            // the column ordinals, so colServEventID comes after colResourceID rather than in
            // declaration order.
            DataColumn[] cols = new DataColumn[] {colCalendarID, colType, colStartDate, colEndDate, colAllDay, colSubject, colLocation, colDescription,
                colStatus, colLabel, colResourceIDs, colReccurenceInfo, colReminderInfo, colServOrderID, colRegistration, colServOrderState, colResourceID, 
                colServEventID, colApprovalLevelID, colRecordTypeID, colCheckOutWorkerID, colResponsibleWorkerID, colPlanItemID, colAggregateID, colAirplaneID,
                colDatePlannedStart, colDateStart, colDatePlannedFinish, colDateFinish, colFieldStart, colFieldEnd};
            Columns.AddRange(cols);
            TableName = TABLE_NAME;
        }

        public bool ContainsResource(int resourceId)
        {
            // Considers only rows returned by UndeletedRows, and returns false on an empty table;
            // every matching row is counted before the comparison.
            int cnt = this.UndeletedRows().Where(r => r.ConvertField<int>(colResourceID)==resourceId).Count();
            return cnt > 0;
        }

        public void SetStartAndEndFields()
        {
            // Field<int> cannot turn DBNull into int, so every row returned by UndeletedRows needs
            // a non-null Label; only rows with the service order label are changed.
            var rows = this.UndeletedRows().Where(r => r.Field<int>(this.colLabel) == ServCalendarLabels.LabelIdServOrder);
            foreach (DataRow row in rows)
            {
                // Actual start wins over planned start. For example, if DateStart is DBNull,
                // StartDate takes DatePlannedStart and FieldStart becomes "DatePlannedStart"; if
                // both are DBNull, StartDate ends up DBNull.
                if (row[colDateStart] != DBNull.Value)
                {
                    row[colStartDate] = row[colDateStart];
                    row[colFieldStart] = colDateStart.ColumnName;
                }
                else
                {
                    row[colStartDate] = row[colDatePlannedStart];
                    row[colFieldStart] = colDatePlannedStart.ColumnName;
                }
                // End is chosen independently of start, so a row can show an actual start together
                // with a planned finish.
                if (row[colDateFinish] != DBNull.Value)
                {
                    row[colEndDate] = row[colDateFinish];
                    row[colFieldEnd] = colDateFinish.ColumnName;
                }
                else
                {
                    row[colEndDate] = row[colDatePlannedFinish];
                    row[colFieldEnd] = colDatePlannedFinish.ColumnName;
                }
            }
        }
    }

    /// <summary>
    /// Each row links a MasterID to a WorkerID, with RecordID counting up from 1 within this
    /// in-memory table.
    /// </summary>
    public class TableServCalendarWorkers : EntityDataTable
    {
        public readonly EntityDataColumn colRecordID = new EntityDataColumn("RecordID", typeof(int)) { AutoIncrement = true, AutoIncrementSeed = 1 };
        public readonly EntityDataColumn colMasterID = new EntityDataColumn("MasterID", typeof(int));
        public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID", typeof(int));

        public TableServCalendarWorkers()
        {
            TableName = "TableServCalendarWorkers";
            Columns.AddRange(new DataColumn[] { colRecordID, colMasterID, colWorkerID });
        }
    }

    /// <summary>
    /// Derives from plain DataTable rather than EntityDataTable, so its columns are ordinary
    /// DataColumns.
    /// </summary>
    public class TableServCalendarDependencies : DataTable
    {
        public readonly DataColumn colDependencyID = new DataColumn("DependencyID", typeof(int)) { AutoIncrement = true, AutoIncrementSeed = 1 };
        public readonly DataColumn colParentID = new DataColumn("ParentID", typeof(int));
        public readonly DataColumn colDependentID = new DataColumn("DependentID ", typeof(int));
        public readonly DataColumn colTypeID = new DataColumn("TypeID", typeof(int));

        public TableServCalendarDependencies()
        {
            TableName = "TableServCalendarDependencies";
            Columns.AddRange(new DataColumn[] { colDependencyID, colParentID, colDependentID, colTypeID });
        }

        /// <summary>
        /// Adds the row to Rows first and then sets values. A parentID or dependentID of 0 leaves
        /// that column DBNull, while typeID is always written (0 by default). The row is returned
        /// so callers can set more fields.
        /// </summary>
        public DataRow AddDependency(int parentID, int dependentID, int typeID = 0)
        {
            DataRow nrow = this.NewRow();
            Rows.Add(nrow);
            if (parentID != 0) nrow[colParentID] = parentID;
            if (dependentID != 0) nrow[colDependentID] = dependentID;
            nrow[colTypeID] = typeID;

            return nrow;
        }

    }


}
