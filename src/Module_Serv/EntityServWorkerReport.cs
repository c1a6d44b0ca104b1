/*
 * Builds a worker's time report from service order work records. It keeps a detail table of
 * records and a daily summary table, linked by a relation. Loading stores the worker and date
 * range, clears the data set and passes it to a data manager's LoadWorkerReport. The month variant
 * then rebuilds the summary as one row per calendar day: it sums detail hours by the date of each
 * record's end time and writes that row's key into the matching detail rows. The work record table
 * also answers per-work-item queries and builds record objects, with job card data taken from the
 * owning service order data set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Serv
{
	public class EntityServWorkerReport : EntityDataSet
	{
		public TableServWorkerReporSum TableSum { get; private set; }

		public TableServWorkerReportDetail TableDetail { get; private set; }

		public int WorkerID { get; set; }

		public DateTime From { get; set; }

		public DateTime To { get; set; }

		public int Month { get; set; }

		public int Year { get; set; }


		#region Db I/O

		public EntityServWorkerReport()
		{
			TableSum = new TableServWorkerReporSum();
			TableDetail = new TableServWorkerReportDetail();

			Tables.Add(TableSum);
			Tables.Add(TableDetail);

			// The final false uses the ADO.NET overload that creates no constraints, so detail
			// rows whose SumID is empty or unmatched can still be loaded.
			Relations.Add("SumToDetail", TableSum.colServWorkerReportSumID, TableDetail.colSumID, false);
		}

		/// <summary>
		/// Clear empties both tables first, so a reload replaces rows instead of appending to them.
		/// WorkerID, From and To must already be set, because the data manager receives this whole
		/// object.
		/// </summary>
		void LoadReport()
		{
			Clear();

			FO.Module_Serv.DataManagerServWorker dm = new DataManagerServWorker();
			dm.LoadWorkerReport(this);
		}

		public void LoadReport(Int32 workerID, DateTime from, DateTime to)
		{
			WorkerID = workerID;
			From = from;
			To = to;

			LoadReport();
		}

		public void LoadMonthReport(Int32 workerID, int year, int month)
		{
			WorkerID = workerID;
			From = new DateTime(year, month, 1);
			// To is the last minute of the month: for a 31-day month, From is day 1 at 00:00 and
			// To is day 31 at 23:59.
			To = From.AddMonths(1).AddMinutes(-1);

			LoadReport();

			// FillMonth must follow the load because it reads the loaded detail rows and discards
			// any summary rows that came with them.
			FillMonth();
		}

		/// <summary>
		/// Emits a summary row for every day of the month, with 0 hours on days without records. A
		/// record is counted on the day its TimeTo falls, so work that crosses midnight lands on
		/// the end day.
		/// </summary>
		void FillMonth()
		{
			TableSum.Clear();

			for (DateTime dt = From, to = From.AddMonths(1); dt < to; dt = dt.AddDays(1))
			{

				IEnumerable<DataRow> rows = TableDetail.GetRowsForDate(dt);
				decimal hours = rows.Sum(r => r.ConvertField<decimal>(TableDetail.colHours));
				DataRow sumRow = TableSum.AddRow(dt, hours);

				foreach (DataRow detailRow in rows)
				{
					// The sum row's key comes from its auto-increment column; copying it here is
					// what makes the SumToDetail relation link the day's detail rows to it.
					detailRow[TableDetail.colSumID] = sumRow[TableSum.colServWorkerReportSumID];
				}
			}
		}

		#endregion // Db I/O
	}


	public class TableServWorkerReporSum : EntityDataTable
	{
		public readonly EntityDataColumnAutoIncrement colServWorkerReportSumID = new EntityDataColumnAutoIncrement("ServWorkerReportSumID");
		public readonly EntityDataColumn colDate = new EntityDataColumn("Date", typeof(DateTime));
		public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof(decimal)) { DefaultValue = 0.0m };

		public TableServWorkerReporSum()
		{
			TableName = "tblServWorkerReportSum";

			Columns.AddRange(new DataColumn[]
			{
				colServWorkerReportSumID, colDate, colHours
			});
		}

		/// <summary>
		/// Only Date and Hours are set; the ID is left to the auto-increment column.
		/// </summary>
		public DataRow AddRow(DateTime dt, decimal hours)
		{
			DataRow row = NewRow();

			row[colDate] = dt;
			row[colHours] = hours;

			Rows.Add(row);

			return row;
		}
	}

	public class TableServOrderWorkRecord : EntityDataTable
	{
		#region Columns

		public readonly EntityDataColumnAutoIncrement colServOrderWorkRecordID = new EntityDataColumnAutoIncrement("ServOrderWorkRecordID");
		public readonly EntityDataColumn colServOrderWorkItemID = new EntityDataColumn("ServOrderWorkItemID", typeof(Int32)) { Copy = false };
		public readonly EntityDataColumn colWorkerID = new EntityDataColumn("WorkerID", typeof(Int32));
		public readonly EntityDataColumn colTimeFrom = new EntityDataColumn("TimeFrom", typeof(DateTime));
		public readonly EntityDataColumn colTimeTo = new EntityDataColumn("TimeTo", typeof(DateTime));
		public readonly EntityDataColumn colHours = new EntityDataColumn("Hours", typeof(decimal)) { DefaultValue = 0m };
		public readonly EntityDataColumn colIsComplete = new EntityDataColumn("IsComplete", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsChecked = new EntityDataColumn("IsChecked", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsNA = new EntityDataColumn("IsNA", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsJobCardComplete = new EntityDataColumn("IsJobCardComplete", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsJobCardChecked = new EntityDataColumn("IsJobCardChecked", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
		public readonly EntityDataColumn colIsOvertime = new EntityDataColumn("IsOvertime", typeof(bool)) { DefaultValue = false };

		#endregion // Columns

		public TableServOrderWorkRecord()
		{
			TableName = "tblServOrderWorkRecord";

			Columns.AddRange(new DataColumn[]
			{
				colServOrderWorkRecordID, colServOrderWorkItemID, colWorkerID, colTimeFrom, colTimeTo, colHours, colIsComplete,
				colIsChecked, colIsNA, colIsJobCardComplete, colIsJobCardChecked, colNote, colIsOvertime
			});
		}

		/// <summary>
		/// Null when the table sits in another data set type, as the report detail table does
		/// inside EntityServWorkerReport.
		/// </summary>
		public EntityServOrder ServOrderDS
		{
			get { return (DataSet as EntityServOrder); }
		}

		public DataRow NewRecord(DataRow parentRow)
		{
			DataRow row = NewChildRow(parentRow);
			Rows.Add(row);
			return row;
		}

		// Will also set IsJobCardComplete and IsJobCardChecked if the work item has JC
		public void SetDataRow(DataRow row, ServOrderWorkRecord wr)
		{
			row[colServOrderWorkItemID] = wr.WorkItemID;
			row[colWorkerID] = wr.WorkerID;
			row[colTimeFrom] = wr.TimeFrom;
			row[colTimeTo] = wr.TimeTo;
			row[colHours] = wr.Hours;
			row[colIsComplete] = wr.IsComplete;
			row[colIsChecked] = wr.IsChecked;
			row[colIsNA] = wr.IsNA;
			row[colNote] = wr.Note;
			row[colIsOvertime] = wr.IsOvertime;

			// With no job card, the two job card flags keep whatever the row already held, which
			// is false on a new row.
			if (wr.JobCardID != 0)
			{
				row[colIsJobCardComplete] = wr.IsJobCardComplete;
				row[colIsJobCardChecked] = wr.IsJobCardChecked;
			}
		}


		public ServOrderWorkRecord GetWorkRecord(int id)
		{
			DataRow row = this
				.UndeletedRows()
				.Where(r => r.Field<int>(colServOrderWorkRecordID) == id)
				.FirstOrDefault();

			if (row == null)
			{
				// A missing ID yields a new, unfilled record rather than null.
				return new ServOrderWorkRecord();
			}

			return this.GetWorkRecord(row);
		}

		public ServOrderWorkRecord GetWorkRecord(DataRow row)
		{
			var rec = new ServOrderWorkRecord();

			// Same work record ID needs to be shared with work item form. Need two forms for the same record
			// to be able to update the data (one in table editor, another in item form), for instance the
			// checked/completed status.

			rec.ID = row.Field<int>(colServOrderWorkRecordID);


			rec.WorkItemID = row.Field<int>(colServOrderWorkItemID);
			rec.WorkerID = row.ConvertField<int>(colWorkerID);
			rec.TimeFrom = row.ConvertField<DateTime>(colTimeFrom);
			rec.TimeTo = row.ConvertField<DateTime>(colTimeTo);
			rec.Hours = row.ConvertField<decimal>(colHours);
			rec.IsComplete = row.Field<bool>(colIsComplete);
			rec.IsChecked = row.Field<bool>(colIsChecked);
			rec.IsNA = row.Field<bool>(colIsNA);

			rec.Note = row.ConvertField<string>(colNote);
			rec.IsOvertime = row.ConvertField<bool>(colIsOvertime);

			// Without a service order data set, the order, state and job card fields keep their
			// defaults.
			if (ServOrderDS == null)
			{
				return rec;
			}

			rec.OrderID = ServOrderDS.TableServOrder.colServOrderID.GetValue<Int32>();
			rec.OrderState = (ServOrderState)ServOrderDS.TableServOrder.colServOrderState.GetValue<Int32>();

			// Find the work item
			DataRow workItemRow = ServOrderDS.TableWorkItems
				.UndeletedRows()
				.Where(r => r.Field<int>(ServOrderDS.TableWorkItems.colServOrderWorkItemID) == rec.WorkItemID)
				.FirstOrDefault();

			if (workItemRow == null)
			{
				return rec;
			}

			// Job card items are gathered only when the work item has a job card; they are matched
			// by this record's ID, not by the work item.
			rec.JobCardID = workItemRow.ConvertField<int>(ServOrderDS.TableWorkItems.colJobCardID);

			if (rec.JobCardID != 0)
			{
				rec.JobCardItems.AddRange(
					ServOrderDS.TableWorkRecordJobCard
					.UndeletedRows()
					.Where(r => r.Field<int>(ServOrderDS.TableWorkRecordJobCard.colServOrderWorkRecordID) == rec.ID)
					.Select(r => new JobCardWorkRecordItem
					{
						JobCardItemID = r.ConvertField<int>(ServOrderDS.TableWorkRecordJobCard.colJobCardItemID),
						Note = r.ConvertField<string>(ServOrderDS.TableWorkRecordJobCard.colNote),
					})
				);
			}

			return rec;
		}

		public WorkCompleteRecord GetCompleteRecord(int workItemId)
		{
			return GetCompleteOrCheckedRecord(workItemId, colIsComplete);
		}

		public WorkCompleteRecord GetCheckedRecord(int workItemId)
		{
			return GetCompleteOrCheckedRecord(workItemId, colIsChecked);
		}

		/// <summary>
		/// Keeps the item's undeleted rows whose given flag column is true, newest TimeTo first.
		/// Example: three complete records ending at 09:00, 10:00 and 12:00 return the 12:00
		/// record's worker and time with Count 3. Returns null when none match. The query is
		/// deferred, so each Count and First call runs it again.
		/// </summary>
		public WorkCompleteRecord GetCompleteOrCheckedRecord(int workItemId, DataColumn isCompleteCol)
		{
			var completed = this
				.UndeletedRows()
				.Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId && r.Field<bool>(isCompleteCol))
				.OrderByDescending(r => r.ConvertField<DateTime>(colTimeTo))
				.Select(r => new WorkCompleteRecord
					{
						WorkerID = r.ConvertField<int>(colWorkerID),
						Time = r.ConvertField<DateTime>(colTimeTo)
					}
				);

			if (completed.Count() == 0)
			{
				return null;
			}

			WorkCompleteRecord rec = completed.First();
			rec.Count = completed.Count();

			return rec;
		}

		/// <summary>
		/// Counts every undeleted record for the item, whatever its flags.
		/// </summary>
		public int GetCountForWorkItem(int workItemId)
		{
			return this
				.UndeletedRows()
				.Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId)
				.Count();
		}

		/// <summary>
		/// The work item ID is read from the row and the check is passed to the work items table.
		/// </summary>
		public bool HasWorkItemJobCard(DataRow row)
		{
			int workItemID = row.ConvertField<Int32>(colServOrderWorkItemID);
			return ServOrderDS.TableWorkItems.HasWorkItemJobCard(workItemID);
		}

		/// <summary>
		/// True as soon as any undeleted record of the item is marked NA.
		/// </summary>
		public bool IsNAForWorkItem(int workItemId)
		{
			int count = this
				.UndeletedRows()
				.Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId && r.Field<bool>(colIsNA))
				.Count();

			return count > 0;
		}

		/// <summary>
		/// Null or empty notes are skipped and the rest keep table order; the result is an empty
		/// string when no notes remain.
		/// </summary>
		public string GetAllWorkRecordNotes(int workItemId)
		{
			IEnumerable<string> notes = this
				.UndeletedRows()
				.Where(r => r.Field<int>(colServOrderWorkItemID) == workItemId && !string.IsNullOrEmpty(r.ConvertField<string>(colNote)))
				.Select(r => r.ConvertField<string>(colNote));

			return string.Join(", ", notes);
		}
	}


	/// <summary>
	/// Adds order, item and summary columns to the inherited work record columns and keeps the base
	/// table name.
	/// </summary>
	public class TableServWorkerReportDetail : TableServOrderWorkRecord
	{
		public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(Int32));
		public readonly EntityDataColumn colServOrderName = new EntityDataColumn("ServOrderName", typeof(string));
		public readonly EntityDataColumn colWorkItemName = new EntityDataColumn("WorkItemName", typeof(string));
		/// <summary>
		/// FillMonth fills this with the key of the day's summary row.
		/// </summary>
		public readonly EntityDataColumn colSumID = new EntityDataColumn("SumID", typeof(int)) { IsComputed = true };
		public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));

		public TableServWorkerReportDetail()
		{
			Columns.AddRange(new DataColumn[]
			{
				colServOrderID, colServOrderName, colWorkItemName, colSumID, colRegistration
			});
		}

		/// <summary>
		/// Matches on the calendar date of TimeTo only, ignoring time of day, in the same way as
		/// GetRowsForDate.
		/// </summary>
		public decimal GetHoursForDate(DateTime date)
		{
			return this
				.UndeletedRows()
				.Where(r => r.ConvertField<DateTime>(colTimeTo).Date == date.Date)
				.Select(r => r.ConvertField<decimal>(colHours))
				.Sum();
		}

		/// <summary>
		/// The query is deferred and runs again on each enumeration, so FillMonth's sum and its
		/// loop each filter the table anew.
		/// </summary>
		public IEnumerable<DataRow> GetRowsForDate(DateTime date)
		{
			IEnumerable<DataRow> rows = this
				.UndeletedRows()
				.Where(r => r.ConvertField<DateTime>(colTimeTo).Date == date.Date);

			return rows;
		}
	}
}
