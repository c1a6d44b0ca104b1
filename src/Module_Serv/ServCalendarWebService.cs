/*
 * Defines a calendar-event entity as a dataset of two tables, the event row and its assigned
 * workers, linked by a relation on ServCalendarID so that worker rows are children of the event
 * row. EntityServCalendarEvent creates, copies, loads, saves and deletes the event through
 * DataManagerServCalendar, and the two table classes supply the column layout, default values for
 * a new event and worker-row handling. Saving prepares the rows, namely audit columns,
 * normalization and dropping workers with no ID, before the data manager writes them, and then
 * reloads the entity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using FO.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace FO.Module_Serv {
public class EntityServCalendarEvent : EntityDataSet {
	DataManagerServCalendar _dm = new DataManagerServCalendar();

	public EntityServCalendarEvent() {
		TableCalendarEvent = new TableServCalendarEvent();
		TableWorkers = new TableServCalendarEventWorkers();
		Tables.AddRange(new DataTable[] { TableCalendarEvent, TableWorkers });
		// The relation lets NewChildRow in AddWorker attach a worker row to the event row.
		Relations.Add("CalendarToWorkers", TableCalendarEvent.colServCalendarID, TableWorkers.colServCalendarID);
	}

	public TableServCalendarEvent TableCalendarEvent { get; private set; }
	public TableServCalendarEventWorkers TableWorkers { get; private set; }

	public override void NewEntity() {
		Clear();
		TableCalendarEvent.NewRecord();
	}

	public void NewEntity(DateTime start, DateTime end) {
		Clear();
		TableCalendarEvent.NewRecord(start, end);
	}

	public override EntityDataSet CopyEntity() {
		EntityServCalendarEvent newEnt = new EntityServCalendarEvent();
		// The copy gets a fresh event row first so that the worker rows have a parent to attach
		// to, because CopyAllRows is given the new event row.
		newEnt.NewEntity();
		newEnt.TableCalendarEvent.CopyFromEntityTable(TableCalendarEvent);
		newEnt.TableWorkers.CopyAllRows(TableWorkers, newEnt.TableCalendarEvent.EntityRow);

		return newEnt;
	}

	public override void LoadEntity(int id) {
		Clear();
		_dm.LoadEvent(this, id);
	}

	public override void SaveEntity() {
		// The order matters: audit columns and normalization are applied, and empty worker rows
		// are deleted, all before the data manager writes the dataset.
		EntityDataTableStdColumns.SetAuditColumns(TableCalendarEvent, ServLogin.GetUserOrWorkerName());
		DataUtility.NormalizeDataColumns(TableCalendarEvent);
		TableWorkers.RemoveEmptyWorkers();
		_dm.SaveEvent(this);
		// Reloads using the ID the event row holds after saving, replacing the in-memory rows with
		// what LoadEvent returns for that ID.
		LoadEntity(TableCalendarEvent.colServCalendarID.GetValue<int>());
	}

	public override void DeleteEntity() {
		_dm.DeleteEvent(this);
	}

	public DataRow AddWorker(int workerID) {
		return TableWorkers.AddWorker(workerID, TableCalendarEvent.EntityRow);
	}
}

public class TableServCalendarEvent : EntityDataTable {
	public const string TABLE_NAME = "tblServCalendar";
	public readonly EntityDataColumnAutoIncrement colServCalendarID = new EntityDataColumnAutoIncrement("ServCalendarID");
	public readonly EntityDataColumn colStartDate = new EntityDataColumn("StartDate", typeof(DateTime));
	public readonly EntityDataColumn colEndDate = new EntityDataColumn("EndDate", typeof(DateTime));
	public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));
	public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
	public readonly EntityDataColumn colServPlaceID = new EntityDataColumn("ServPlaceID", typeof(int));
	public readonly EntityDataColumn colRecordTypeID = new EntityDataColumn("RecordTypeID", typeof(int));
	public readonly EntityDataColumn colApprovelLevelID = new EntityDataColumn("ApprovalLevelID", typeof(int));
	public readonly EntityDataColumn colIsExternal = new EntityDataColumn("IsExternal", typeof(bool)) { DefaultValue = false };
	public readonly EntityDataColumn colCreateWorkerID = new EntityDataColumn("CreateWorkerID", typeof(int));

	public TableServCalendarEvent() {
		TableName = TABLE_NAME;
		Columns.AddRange(new[] {colServCalendarID, colStartDate, colEndDate, colSubject, colDescription, colServPlaceID,
			colRecordTypeID, colApprovelLevelID, colIsExternal, colCreateWorkerID
		});

		EntityDataTableStdColumns.AddAuditColumns(this);
	}

	/// <summary>
	/// With no arguments, the event starts now and lasts one hour. With only a start of 9:00 the
	/// end becomes 10:00, because end defaults to start plus one hour. New events always get record
	/// type 0 and approval level 1.
	/// </summary>
	public void NewRecord(DateTime? start = null, DateTime? end = null) {
		start = start ?? DateTime.Now;
        end = end ?? start.Value.AddHours(1);

        DataRow row = NewRow();
		// The row is added to the table before its fields are set.
		Rows.Add(row);
		row[colStartDate] = start.Value;
		row[colEndDate] = end.Value;
		row[colRecordTypeID] = 0;
		row[colApprovelLevelID] = 1;
	}
}

public class TableServCalendarEventWorkers : EntityDataTable {
	public const string TABLE_NAME = "tblServCalendarToWorker";
	public readonly EntityDataColumnAutoIncrement colServCalendarToWorkerID = new EntityDataColumnAutoIncrement("ServCalendarToWorkerID");
	public readonly EntityDataColumn colServCalendarID = new EntityDataColumn("ServCalendarID", typeof(int)) { Copy = false };
	public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID", typeof(int));

	public TableServCalendarEventWorkers() {
		TableName = TABLE_NAME;
		Columns.AddRange(new[] { colServCalendarToWorkerID, colServCalendarID, colWorkerID });
	}

	public DataRow AddWorker(int workerID, DataRow rowParent) {
		DataRow row = NewChildRow(rowParent);
		Rows.Add(row);
		row[colWorkerID] = workerID;
		return row;
	}

	/// <summary>
	/// Deletes worker rows whose worker ID converts to 0. The rows are collected with ToList before
	/// deleting, because deleting rows while enumerating the live query could change the collection
	/// during the loop.
	/// </summary>
	public void RemoveEmptyWorkers() {
		var removedWorkers = this.UndeletedRows().Where(r => DataUtility.ConvertField<int>(r, colWorkerID) == 0)
			.ToList();
		foreach (var row in removedWorkers) {
			row.Delete();
		}
	}
}
}
