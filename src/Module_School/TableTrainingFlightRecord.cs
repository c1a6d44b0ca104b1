/*
 * Holds a folder's training flight records and works out their values from the planned flight
 * tasks of the owning EntityTrainingFolder. Each record has four kind flags (dual, solo, IFR,
 * sim), and these decide which time and landing columns the getters and setters use, with dual
 * checked first. AddNew links a record to a folder task and gives it a document number. It then
 * subtracts the totals already recorded for that task from the task's planned values, which picks
 * a kind and can prefill what remains. Sums skip deleted rows, and UpdateTable stamps the audit
 * columns with the current user before it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;
using System.Data.SqlClient;

namespace FO.Module_School
{
	/// <summary>
	/// Запись тренировочного полета
	/// </summary>
	public class TableTrainingFlightRecord : EntityDataTable, IChangedColumns
	{
		public const string TABLE_NAME = "tblTrainingFlightRecord";

		/// <summary>
		/// Pads to five digits, so 7 becomes "00007". This keeps string order equal to numeric
		/// order up to 99999, which GetNewDocNumber depends on.
		/// </summary>
		private const string DOC_NUMBER_FORMAT = "{0:00000}";

		/// <summary>
		/// Backs ChangedColumns. It is built in the constructor only after every column has been
		/// added, audit columns included.
		/// </summary>
		private ChangedColumnsHelper _changedColsHelper;

		public readonly EntityDataColumnAutoIncrement colTrainingFlightRecordID = new EntityDataColumnAutoIncrement("TrainingFlightRecordID");
		public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
		public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime));
		public readonly EntityDataColumn colStaffID = new EntityDataColumn("StaffID", typeof(int));
		public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
		public readonly EntityDataColumn colFolderTaskID = new EntityDataColumn("FolderTaskID", typeof(int));
		public readonly EntityDataColumn colMainBookDocNumber = new EntityDataColumn("MainBookDocNumber", typeof(string));
		/// <summary>
		/// The false and 0 defaults let Field&lt;bool&gt; flag checks and sums read new rows
		/// without meeting DBNull.
		/// </summary>
		public readonly EntityDataColumn colIsDual = new EntityDataColumn("IsDual", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsSolo = new EntityDataColumn("IsSolo", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsIFR = new EntityDataColumn("IsIFR", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colIsSim = new EntityDataColumn("IsSim", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colFlightTimeSolo = new EntityDataColumn("FlightTimeSolo", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colFlightTimeDual = new EntityDataColumn("FlightTimeDual", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colFlightTimeIFR = new EntityDataColumn("FlightTimeIFR", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colFlightTimeSim = new EntityDataColumn("FlightTimeSim", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colLandingCountSolo = new EntityDataColumn("LandingCountSolo", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colLandingCountDual = new EntityDataColumn("LandingCountDual", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colApproachCount = new EntityDataColumn("ApproachCount", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colApproachCountSim = new EntityDataColumn("ApproachCountSim", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colEval = new EntityDataColumn("Eval", typeof(string));
		public readonly EntityDataColumn colEvalDescription = new EntityDataColumn("EvalDescription", typeof(string));
		
		public readonly EntityDataColumn colNoPreselect = new EntityDataColumn("NoPreselect", typeof(bool)) { DefaultValue = false };
	
		public readonly EntityDataColumn colTakeoffMethod = new EntityDataColumn("TakeoffMethod", typeof(string));
		public readonly EntityDataColumn colNotClose = new EntityDataColumn("NotClose", typeof(bool)) { DefaultValue = false };

		public readonly EntityDataColumn colFooID = new EntityDataColumn("FooID", typeof(int)) { Copy = false};
        public readonly EntityDataColumn colSyncDateToFoo = new EntityDataColumn("SyncDateToFoo", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colSyncDateFromFoo = new EntityDataColumn("SyncDateFromFoo", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colIsSynchronized = new EntityDataColumn("IsSynchronized", typeof(bool)) { Copy = false, DefaultValue = false};
        public readonly EntityDataColumn colFooEditDate = new EntityDataColumn("FooEditDate", typeof(DateTime)) { Copy = false };
       
		public TableTrainingFlightRecord()
		{
			this.TableName = TABLE_NAME;

			this.Columns.AddRange(new DataColumn[] { colTrainingFlightRecordID, colDocNumber, colFlightDate, colStaffID, colAirplaneID, colFolderTaskID
				, colMainBookDocNumber, colIsDual, colIsSolo, colIsIFR, colIsSim, colFlightTimeSolo, colFlightTimeDual, colFlightTimeIFR, colFlightTimeSim
				, colLandingCountSolo, colLandingCountDual, colApproachCount, colApproachCountSim, colEval, colEvalDescription
				, colNoPreselect, colTakeoffMethod, colNotClose, colFooID, colSyncDateToFoo, colSyncDateFromFoo, colIsSynchronized, colFooEditDate
                });

			EntityDataTableStdColumns.AddAuditColumns(this);

			// Created last, so the helper is handed the table with its full column set.
			_changedColsHelper = new ChangedColumnsHelper(this);
		}

		public IEnumerable<DataColumn> ChangedColumns { get { return _changedColsHelper.ChangedColumns; } }

		public void UpdateTable(DataContext ctx)
		{
			// Every row gets its audit columns set to the current user name before the write,
			// which is keyed on the record id column.
			EntityDataTableStdColumns.SetAllRowsAuditColumns(this, FO.Users.User.Current.UserName);
			DataManager.UpdateEntityTable(this, colTrainingFlightRecordID, ctx);
		}

		/// <summary>
		/// Deleted rows are left out. AcceptChanges marks each copied row Unchanged, so edits made
		/// in the copy show up as changes against this snapshot.
		/// </summary>
		public TableTrainingFlightRecord CopyForEdit()
		{
			var table = new TableTrainingFlightRecord();
			foreach (var r in UndeletedRows())
			{
				DataRow nr = table.NewRow();
				nr.CopyFrom(r);
				table.Rows.Add(nr);
			}
			table.AcceptChanges();
			return table;
		}

		public DataRow AddNew(int folderTaskId, EntityTrainingFolder ds, bool setRemainder)
		{
			DataRow r = this.NewRow();
			// The row is added before the sums below run. Its time and count defaults are 0, so it
			// does not change GetDiff results.
			this.Rows.Add(r);
			r[colFolderTaskID] = folderTaskId;
			// Only the date part of the implicit flight date is stored.
			r[colFlightDate] = Gen.ImplicitFlightDate.Date;
			r[colDocNumber] = GetNewDocNumber();

			// Finds the planned task whose folder-syllabus task id matches. If none is found, the
			// record keeps only its task id, date and document number, and all kind flags stay
			// false.
			DataRow taskRow = ds.TableFlightTasks.UndeletedRows().Where(row => row.Field<int>(ds.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID) == folderTaskId).FirstOrDefault();
			if (taskRow != null)
			{
				r[colTakeoffMethod] = taskRow[ds.TableFlightTasks.colTakeoffMethod];
				
				// Each remainder is the task's planned value minus what is already recorded for
				// it. For example, planned dual time 90 with records of 30 and 40 gives 20.
				int soloRemainder = GetDiff(colFlightTimeSolo, taskRow, folderTaskId);
				int landingSoloRemainder = GetDiff(colLandingCountSolo, taskRow, folderTaskId);
				int dualRemainder = GetDiff(colFlightTimeDual, taskRow, folderTaskId);
				int landingDualRemainder = GetDiff(colLandingCountDual, taskRow, folderTaskId);
				int ifrRemainder = GetDiff(colFlightTimeIFR, taskRow, folderTaskId);
				int approachRemainder = GetDiff(colApproachCount, taskRow, folderTaskId);
				int simRemainder = GetDiff(colFlightTimeSim, taskRow, folderTaskId);
				int approachCountSim = GetDiff(colApproachCountSim, taskRow, folderTaskId);

				// Only the first kind, in the order dual, solo, IFR, sim, that has any positive
				// time or count remainder is flagged. When setRemainder is true, only that kind's
				// two remainders are copied into the record.
				if (dualRemainder > 0 || landingDualRemainder > 0)
				{
					r[colIsDual] = true;
					if (setRemainder)
					{
						r[colFlightTimeDual] = dualRemainder;
						r[colLandingCountDual] = landingDualRemainder;
					}
				}
				else if (soloRemainder > 0 || landingSoloRemainder > 0)
				{
					r[colIsSolo] = true;
					if (setRemainder)
					{
						r[colFlightTimeSolo] = soloRemainder;
						r[colLandingCountSolo] = landingSoloRemainder;
					}
				}
				else if (ifrRemainder > 0 || approachRemainder > 0)
				{
					r[colIsIFR] = true;
					if (setRemainder)
					{
						r[colFlightTimeIFR] = ifrRemainder;
						r[colApproachCount] = approachRemainder;
					}
				}
				else if (simRemainder > 0 || approachCountSim > 0)
				{
					r[colIsSim] = true;
					if (setRemainder)
					{
						r[colFlightTimeSim] = simRemainder;
						r[colApproachCountSim] = approachCountSim;
					}
				}

				// Reached when every remainder is zero or below. The kind then comes from the
				// task's own type instead.
				if (!r.Field<bool>(colIsDual) && !r.Field<bool>(colIsSolo) && !r.Field<bool>(colIsIFR) && !r.Field<bool>(colIsSim))
				{
					SetKindIfNothingRemains(r, taskRow, ds);
				}
			}

			return r;
		}

		/// <summary>
		/// Checks solo first, then dual, IFR and sim, and falls back to Solo when the task matches
		/// none of them.
		/// </summary>
		private void SetKindIfNothingRemains(DataRow row, DataRow rowTask, EntityTrainingFolder ds)
		{
			if (ds.TableFlightTasks.IsTaskSolo(rowTask))
				SetTimeKind(row, TrainingTimeKind.Solo);
			else if (ds.TableFlightTasks.IsTaskDual(rowTask))
				SetTimeKind(row, TrainingTimeKind.Dual);
			else if (ds.TableFlightTasks.IsTaskIFR(rowTask))
				SetTimeKind(row, TrainingTimeKind.IFR);
			else if (ds.TableFlightTasks.IsTaskSim(rowTask))
				SetTimeKind(row, TrainingTimeKind.Sim);
			else
				SetTimeKind(row, TrainingTimeKind.Solo);
		}

		public int SumSoloTime(int taskId)
		{
			return GetSum(colFlightTimeSolo, taskId);
		}
		public int SumDualTime(int taskId)
		{
			return GetSum(colFlightTimeDual, taskId);
		}
		public int SumIFRTime(int taskId)
		{
			return GetSum(colFlightTimeIFR, taskId);
		}
		public int SumSimTime(int taskId)
		{
			return GetSum(colFlightTimeSim, taskId);
		}
		public int SumSoloLandingCount(int taskId)
		{
			return GetSum(colLandingCountSolo, taskId);
		}
		public int SumDualLandingCount(int taskId)
		{
			return GetSum(colLandingCountDual, taskId);
		}
		public int SumApproachCount(int taskId)
		{
			return GetSum(colApproachCount, taskId);
		}
		public int SumApproachCountSim(int taskId)
		{
			return GetSum(colApproachCountSim, taskId);
		}

		/// <summary>
		/// Adds up the column across undeleted records of one folder task. Values are read through
		/// ConvertField&lt;int&gt;.
		/// </summary>
		public int GetSum(DataColumn col, int taskId)
		{
			return UndeletedRows().Where(r => r.Field<int>(colFolderTaskID) == taskId
				).Sum(r => r.ConvertField<int>(col));
		}

		public int GetDiff(DataColumn col, DataRow row, int taskId)
		{
			// The planned value is read by column name, so a row from the flight-task table can be
			// passed in as long as it has a column with the same name.
			return row.ConvertField<int>(col.ColumnName) - GetSum(col, taskId);
		}

		public bool GetLastNotClose(int taskId)
		{
			// All filtered rows share the same sort key, and OrderBy is stable, so this returns
			// the last matching row in UndeletedRows order. The result is false when no record
			// exists for the task.
			var row = UndeletedRows().Where(r => r.Field<int>(colFolderTaskID) == taskId).OrderBy(r => r.Field<int>(colFolderTaskID)).LastOrDefault();
			return row != null && row.ConvertField<bool>(colNotClose);
		}

		public DataRow FindRow(int recordId)
		{
			return UndeletedRows().Where(r => r.Field<int>(colTrainingFlightRecordID) == recordId).FirstOrDefault();
		}

		public string GetNewDocNumber()
		{
			int n = 1;
			// The highest document number is taken by string order, which matches numeric order
			// while numbers keep the five-digit padding.
			string lastDocNumber = UndeletedRows().OrderBy(r => r.ConvertField<string>(colDocNumber)).Select(r => r.ConvertField<string>(colDocNumber)).LastOrDefault();
			if (!string.IsNullOrEmpty(lastDocNumber))
			{
				// With no rows the result is "00001", and "00041" gives "00042". If the last
				// number is not numeric, TryParse sets n to 0, so "00000" is returned.
				if (int.TryParse(lastDocNumber, out n))
				{
					n++;
				}
			}
			return string.Format(DOC_NUMBER_FORMAT, n);
		}

		/// <summary>
		/// The totals below cover every undeleted record, whatever its task.
		/// </summary>
		public int GetTotalDualTime()
		{
			return UndeletedRows().Sum(r => r.ConvertField<int>(colFlightTimeDual));
		}

		public int GetTotalDualLandingCount()
		{
			return UndeletedRows().Sum(r => r.ConvertField<int>(colLandingCountDual));
		}

		public int GetTotalSoloTime()
		{
			return UndeletedRows().Sum(r => r.ConvertField<int>(colFlightTimeSolo));
		}
		public int GetTotalSoloLandingCount()
		{
			return UndeletedRows().Sum(r => r.ConvertField<int>(colLandingCountSolo));
		}
		public int GetAllFlightTimes(DataRow row)
		{
			// Adds the four time columns whatever the kind flags say.
			return row.ConvertField<int>(colFlightTimeDual) + row.ConvertField<int>(colFlightTimeSolo) + row.ConvertField<int>(colFlightTimeIFR) + row.ConvertField<int>(colFlightTimeSim);
		}
		public int GetFlightTime(DataRow row)
		{
			var c = GetTimeColumn(row);
			return row.ConvertField<int>(c.ColumnName);
		}
		public void SetFlightTime(DataRow row, int time)
		{
			// Zeroing all four first leaves only the flagged kind's time column non-zero.
			row[colFlightTimeDual] = row[colFlightTimeSolo] = row[colFlightTimeIFR] = row[colFlightTimeSim] = 0;
			var c = GetTimeColumn(row);
			row[c] = time;
		}
		public int GetLandingCount(DataRow row)
		{
			var c = GetLandingColumn(row);
			return row.ConvertField<int>(c.ColumnName);
		}
		public void SetLandingCount(DataRow row, int landingCount)
		{
			// Only dual and solo have landing columns. IFR, sim or unflagged rows therefore write
			// to the dual landing column.
			row[colLandingCountDual] = row[colLandingCountSolo] = 0;
			var c = GetLandingColumn(row);
			row[c] = landingCount;
		}
		public DataColumn GetTimeColumn(DataRow row)
		{
			// Dual is the fallback when no flag is set. When several flags are set, the first in
			// dual, solo, IFR, sim order wins.
			var col = colFlightTimeDual;
			if (row.Field<bool>(colIsDual.ColumnName))
				col = colFlightTimeDual;
			else if (row.Field<bool>(colIsSolo.ColumnName))
				col = colFlightTimeSolo;
			else if (row.Field<bool>(colIsIFR.ColumnName))
				col = colFlightTimeIFR;
			else if (row.Field<bool>(colIsSim.ColumnName))
				col = colFlightTimeSim;

			return col;
		}

		public DataColumn GetLandingColumn(DataRow row)
		{
			var col = colLandingCountDual;
			if (row.Field<bool>(colIsDual.ColumnName))
				col = colLandingCountDual;
			else if (row.Field<bool>(colIsSolo.ColumnName))
				col = colLandingCountSolo;

			return col;
		}
		public TrainingTimeKind GetTimeKind(DataRow row)
		{
			// Like GetTimeColumn, this gives Dual when no flag is set.
			TrainingTimeKind kind = TrainingTimeKind.Dual;
			if (row.Field<bool>(colIsDual.ColumnName))
				kind = TrainingTimeKind.Dual;
			else if (row.Field<bool>(colIsSolo.ColumnName))
				kind = TrainingTimeKind.Solo;
			else if (row.Field<bool>(colIsIFR.ColumnName))
				kind = TrainingTimeKind.IFR;
			else if (row.Field<bool>(colIsSim.ColumnName))
				kind = TrainingTimeKind.Sim;
			return kind;
		}
		public void SetTimeKind(DataRow row, TrainingTimeKind kind)
		{
			// Clears all four flags so that exactly one ends up true. An enum value outside the
			// four cases sets Dual.
			row[colIsDual.ColumnName] = row[colIsSolo.ColumnName] = row[colIsIFR.ColumnName] = row[colIsSim.ColumnName] = false;
			var c = colIsDual;
			switch (kind)
			{
				case TrainingTimeKind.Dual: c = colIsDual; break;
				case TrainingTimeKind.Solo: c = colIsSolo; break;
				case TrainingTimeKind.IFR: c = colIsIFR; break;
				case TrainingTimeKind.Sim: c = colIsSim; break;
			}
			row[c] = true;
		}
		public void ResetRow(DataRow row, bool resetFlags)
		{ 
			// Times and counts are always zeroed. The kind flags are cleared only when resetFlags
			// is true.
			if (resetFlags)
				row[colIsDual.ColumnName] = row[colIsSolo.ColumnName] = row[colIsIFR.ColumnName] = row[colIsSim.ColumnName] = false;

			row[colFlightTimeSolo.ColumnName] = row[colFlightTimeDual.ColumnName] = row[colFlightTimeIFR.ColumnName] = row[colFlightTimeSim.ColumnName] = 0;
			row[colLandingCountDual.ColumnName] = row[colLandingCountSolo.ColumnName] = 0;
			row[colApproachCount.ColumnName] = row[colApproachCountSim.ColumnName] = 0;
		}
	
		public DataRow FindFirstDisconnected(bool includeGroundInstruction = false)
		{
			// Returns null when the table is not part of an EntityTrainingFolder, because task
			// order and ground-instruction ids come from that dataset.
			EntityTrainingFolder ds = DataSet as EntityTrainingFolder;
			if (ds == null)
				return null;

			// Keeps records that have no main-book document number and are not marked NoPreselect.
			// They are ordered by their task's order number, which is 0 when the task is not
			// found, then by document number.
			var s = UndeletedRows().Where(r => String.IsNullOrEmpty(r.ConvertField<string>(colMainBookDocNumber)) && !r.Field<bool>(colNoPreselect))
				.Select(r => new
					{
						Row = r,
						Order = ds.TableFlightTasks.UndeletedRows().Where(t => t.Field<int>(ds.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID) == r.Field<int>(colFolderTaskID)).Select(t => t.Field<int>(ds.TableFlightTasks.colOrderNumber)).FirstOrDefault()
					}).OrderBy(i => i.Order).ThenBy(i => i.Row.ConvertField<string>(colDocNumber)).Select(i => i.Row);


			if (!includeGroundInstruction && ds != null)
			{
                // Leaves out records whose task is flagged as ground instruction. The query is
                // deferred and runs only at FirstOrDefault.
                var giIds = ds.TableFlightTasks.UndeletedRows().Where(r => r.Field<bool>(ds.TableFlightTasks.colIsGI)).Select(r => r.Field<int>(ds.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID));
				s = s.Where(r => !giIds.Contains(r.ConvertField<int>(colFolderTaskID)));
			}			

			return s.FirstOrDefault();
		}

		public int FindFirstDisconnectedId(bool includeGroundInstruction = false)
		{
			// Returns 0 when no unlinked record qualifies.
			int id = 0;
			var r = FindFirstDisconnected(includeGroundInstruction);
			if (r != null)
			{
				id = r.Field<int>(colTrainingFlightRecordID);
			}

			return id;
		}
	
	}
}
