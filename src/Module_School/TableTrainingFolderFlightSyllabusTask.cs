/*
 * Holds the flight-syllabus tasks copied into one training folder, each with required amounts and
 * matching "Completed" amounts. CopyFromFlightSyllabus replaces every task from a syllabus entity
 * through CopyRowFromFlightSyllabus, which links each new row to the folder row and records the
 * source task id. GetTotalCompleteness turns a row's required and completed amounts into a
 * fraction from 0 to 1. It uses the sum helpers, and it switches to the two IFR helpers when both
 * an IFR and a simulator amount are required. FindFirstIncompleteTask uses that fraction, the
 * NotClose and NoPreselect flags and OrderNumber to pick the task to offer next.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_School
{
    public class TableTrainingFolderFlightSyllabusTask: EntityDataTable
    {
        public const string TABLE_NAME = "tblTrainingFolderFlightSyllabusTask";

        #region columns
        
        public readonly EntityDataColumnAutoIncrement colTrainingFolderFlightSyllabusTaskID = new EntityDataColumnAutoIncrement("TrainingFolderFlightSyllabusTaskID");
        /// <summary>
        /// Holds the id of the folder the task belongs to. New rows are created as children of the
        /// parent folder row given to CopyRowFromFlightSyllabus.
        /// </summary>
        public readonly EntityDataColumn colTrainingFolderID = new EntityDataColumn("TrainingFolderID", typeof(int)) { Copy = false };
        /// <summary>
        /// FindFirstIncompleteTask sorts by this column, so it sets which open task comes first.
        /// </summary>
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int));
        public readonly EntityDataColumn colTaskNumber = new EntityDataColumn("TaskNumber", typeof(string));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        /// <summary>
        /// The eight columns from here to ApproachCountSim hold the amounts a task requires. The
        /// IsTask* checks, IsFlightTask and all totals read these.
        /// </summary>
        public readonly EntityDataColumn colFlightTimeSolo = new EntityDataColumn("FlightTimeSolo", typeof(int));
        public readonly EntityDataColumn colFlightTimeDual = new EntityDataColumn("FlightTimeDual", typeof(int));
        public readonly EntityDataColumn colFlightTimeIFR = new EntityDataColumn("FlightTimeIFR", typeof(int));
        public readonly EntityDataColumn colFlightTimeSim = new EntityDataColumn("FlightTimeSim", typeof(int));
        public readonly EntityDataColumn colLandingCountSolo = new EntityDataColumn("LandingCountSolo", typeof(int));
        public readonly EntityDataColumn colLandingCountDual = new EntityDataColumn("LandingCountDual", typeof(int));
        public readonly EntityDataColumn colApproachCount = new EntityDataColumn("ApproachCount", typeof(int));
        public readonly EntityDataColumn colApproachCountSim = new EntityDataColumn("ApproachCountSim", typeof(int));
        /// <summary>
        /// Completed counterparts of the eight required amounts. Completeness divides these by the
        /// required ones, and they are the only ones that change as the student progresses.
        /// </summary>
        public readonly EntityDataColumn colCompletedFlightTimeSolo = new EntityDataColumn("CompletedFlightTimeSolo", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCompletedFlightTimeDual = new EntityDataColumn("CompletedFlightTimeDual", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCompletedFlightTimeIFR = new EntityDataColumn("CompletedFlightTimeIFR", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCompletedFlightTimeSim = new EntityDataColumn("CompletedFlightTimeSim", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCompletedLandingCountSolo = new EntityDataColumn("CompletedLandingCountSolo", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCompletedLandingCountDual = new EntityDataColumn("CompletedLandingCountDual", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCompletedApproachCount = new EntityDataColumn("CompletedApproachCount", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCompletedApproachCountSim = new EntityDataColumn("CompletedApproachCountSim", typeof(int)) { Copy = false };
		/// <summary>
		/// Set by CopyRowFromFlightSyllabus to the source task's id, linking each copied row back
		/// to its syllabus task.
		/// </summary>
		public readonly EntityDataColumn colOrigFlightSyllabusTaskID = new EntityDataColumn("OrigFlightSyllabusTaskID", typeof(int));
		public readonly EntityDataColumn colIsGI = new EntityDataColumn("IsGI", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colNoPreselect = new EntityDataColumn("NoPreselect", typeof(bool)) { DefaultValue = false };
		/// <summary>
		/// When true, which is the default, the simulator requirement alone is the target of the
		/// IFR completeness helpers, and completed IFR and sim amounts both count toward it. When
		/// false, the target is the sum of both.
		/// </summary>
		public readonly EntityDataColumn colSimIfrOr = new EntityDataColumn("SimIfrOr", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colTakeoffMethod = new EntityDataColumn("TakeoffMethod", typeof(string));
		/// <summary>
		/// When set, FindFirstIncompleteTask treats the task as open even if its completeness has
		/// reached 1.
		/// </summary>
		public readonly EntityDataColumn colNotClose = new EntityDataColumn("NotClose", typeof(bool)) { DefaultValue = false, Copy = false};
        
        /// <summary>
        /// Computed by ADO.NET from TaskNumber and Name, matching the text GetTaskNumberAndName
        /// builds by hand, e.g. "3 - Circuits".
        /// </summary>
        public readonly EntityDataColumn colNumberAndName = new EntityDataColumn("NumberAndName", typeof(string)) {
			Copy = false,
            IsComputed = true,
            Expression = "TaskNumber + ' - ' + Name"
			};
		/// <summary>
		/// True when any of the eight required amounts is above zero. The completed amounts play no
		/// part.
		/// </summary>
		public readonly EntityDataColumn colIsFlightTask = new EntityDataColumn("IsFlightTask", typeof(bool)) {
			Copy = false,
            IsComputed = true,
            Expression = "(FlightTimeSolo > 0) OR (FlightTimeDual > 0) OR (FlightTimeIFR > 0) OR (FlightTimeSim > 0) OR (LandingCountSolo > 0) OR (LandingCountDual > 0) OR (ApproachCount > 0) OR (ApproachCountSim > 0)"
			};
		

        #endregion columns
        
        public TableTrainingFolderFlightSyllabusTask(): base()
        {
            this.TableName = TABLE_NAME;
            
            this.Columns.AddRange(new DataColumn[] {
                    colTrainingFolderFlightSyllabusTaskID,
                    colTrainingFolderID,
                    colOrderNumber,
                    colTaskNumber,
                    colName,
                    colDescription,
                    colFlightTimeSolo,
                    colFlightTimeDual,
                    colFlightTimeIFR,
                    colFlightTimeSim,
                    colLandingCountSolo,
                    colLandingCountDual,
                    colApproachCount,
                    colApproachCountSim,
                    colCompletedFlightTimeSolo,
                    colCompletedFlightTimeDual,
                    colCompletedFlightTimeIFR,
                    colCompletedFlightTimeSim,
                    colCompletedLandingCountSolo,
                    colCompletedLandingCountDual,
                    colCompletedApproachCount,
                    colCompletedApproachCountSim,
                    colOrigFlightSyllabusTaskID,
					colIsGI,
					colNoPreselect,
					colSimIfrOr,
					colTakeoffMethod,
					colNotClose,
					colNumberAndName,
					colIsFlightTask
                });
            
        }
        
        /// <summary>
        /// Looks only at undeleted rows and returns null when no row has this id.
        /// </summary>
        public string GetTaskNumberAndName(int id)
        {
            return this.UndeletedRows().Where(r => r.Field<int>(colTrainingFolderFlightSyllabusTaskID) == id)
                                .Select(r => string.Format("{0} - {1}", r[colTaskNumber], r[colName]))
                                .FirstOrDefault();
        }
        /// <summary>
        /// Replaces rather than merges: every current task is deleted first, then every undeleted
        /// syllabus task is copied in its source order.
        /// </summary>
        public void CopyFromFlightSyllabus(EntityFlightSyllabus ds, DataRow parentRow)
        {
            // ToList takes a snapshot first, so deleting rows does not change the sequence being
            // looped over.
            this.UndeletedRows().ToList().ForEach(r => r.Delete());
            
            foreach (DataRow r in ds.TableTasks.UndeletedRows())
            {
                CopyRowFromFlightSyllabus(ds, r, parentRow);
            }
        }
        public void CopyRowFromFlightSyllabus(EntityFlightSyllabus ds, DataRow syllRow, DataRow parentRow)
        {
            // The new row is added to the table before CopyEntityRow fills it, and its source id
            // is written last.
            DataRow nrow = this.NewChildRow(parentRow, null);
            this.Rows.Add(nrow);
            
            ds.TableTasks.CopyEntityRow(syllRow, nrow);
            // Written after CopyEntityRow, so this column ends up holding the source task's id
            // whatever the copy set.
            nrow[colOrigFlightSyllabusTaskID] = syllRow.Field<int>(ds.TableTasks.colID);
        }
        
        /// <summary>
        /// Like IsTaskDual, IsTaskIFR and IsTaskSim below, a task counts as solo if either its
        /// required time or its required count for that category is above zero.
        /// </summary>
        public bool IsTaskSolo(DataRow row)
        {
            return (row.ConvertField<int>(colFlightTimeSolo) > 0 || row.ConvertField<int>(colLandingCountSolo) > 0);
        }

        public bool IsTaskDual(DataRow row)
        {
            return (row.ConvertField<int>(colFlightTimeDual) > 0 || row.ConvertField<int>(colLandingCountDual) > 0);
        }
        
        public bool IsTaskIFR(DataRow row)
        {
            return (row.ConvertField<int>(colFlightTimeIFR) > 0 || row.ConvertField<int>(colApproachCount) > 0);
        }

        public bool IsTaskSim(DataRow row)
        {
            return (row.ConvertField<int>(colFlightTimeSim) > 0 || row.ConvertField<int>(colApproachCountSim) > 0);
        }
        
        /// <summary>
        /// Reads the NotClose flag that FindFirstIncompleteTask uses to keep a finished task open.
        /// </summary>
        public bool NotClose(DataRow row)
        {
            return row.ConvertField<bool>(colNotClose);
        }
        
        /// <summary>
        /// Combines a time fraction and a count fraction, each capped at 1, and averages them when
        /// both apply. For example, required dual 60 and solo 30 with 105 completed gives 105/90,
        /// capped to 1. Required landings 10 with 5 done gives 0.5, so the result is (1 + 0.5) / 2
        /// = 0.75. When neither requirement exists the result is 0.
        /// </summary>
        public decimal GetTotalCompleteness(DataRow row)
        {
            bool setTime = false;
            bool seApp = false;

            decimal timeCompleteness = 0;
            
            // Only when both IFR and sim time are required does the SimIfrOr rule apply. Otherwise
            // all four time categories are pooled.
            if (row.ConvertField<int>(colFlightTimeSim) > 0 && row.ConvertField<int>(colFlightTimeIFR) > 0)
            {
                timeCompleteness = GetIfrTimeCompleteness(row);                
                setTime = true;
            }
            else
            {
                int reqTime = GetTotalTime(row);
                int reqTimeCompleted = GetTotalTimeCompleted(row);
                // A task with no required time leaves setTime false, so time does not pull down
                // the average.
                if (reqTime != 0)
                {
                    timeCompleteness = (decimal)reqTimeCompleted / (decimal)reqTime;
                    setTime = true;
                }
            }
            
            decimal appCompleteness = 0;
            // Counts follow the same pattern: both IFR and sim approaches required selects the
            // SimIfrOr rule. Otherwise landings and approaches of every kind are pooled.
            if (row.ConvertField<int>(colApproachCountSim) > 0 && row.ConvertField<int>(colApproachCount) > 0)
            {
                appCompleteness = GetIfrAppCompleteness(row);
                seApp = true;
            }
            else
            {
                int reqApp = GetTotalLandingsAndApproaches(row);
                int reqAppCompleted = GetTotalLandingsAndApproachesCompleted(row);
                if (reqApp != 0)
                {
                    appCompleteness = (decimal)reqAppCompleted / (decimal)reqApp;
                    seApp = true;
                }
            }
            
            

            // Capping stops extra work in one area from making up for a shortfall in the other
            // when both are averaged.
            timeCompleteness = System.Math.Min(timeCompleteness, 1.0M);
            appCompleteness = System.Math.Min(appCompleteness, 1.0M);
            
            decimal result = 0;
            
            if (setTime && seApp)
            {
                result = (timeCompleteness + appCompleteness) / 2.0M;
            }
            else if (setTime)
            {
                result = timeCompleteness;
            }
            else if (seApp)
            {
                result = appCompleteness;
            }
            
            return result;            
        }
        
        /// <summary>
        /// With SimIfrOr set, sim 60 and IFR 60 required and 60 IFR completed gives 60/60 = 1.
        /// Without it the target is 120, giving 0.5. The result is not capped here;
        /// GetTotalCompleteness caps it.
        /// </summary>
        private decimal GetIfrTimeCompleteness(DataRow row)
        {
            decimal result = 0;
            
            int completedTime = row.ConvertField<int>(colCompletedFlightTimeIFR) + row.ConvertField<int>(colCompletedFlightTimeSim);
            int reqTime = 0;
            if (row.Field<bool>(colSimIfrOr))
            {
                reqTime = row.ConvertField<int>(colFlightTimeSim);
            }
            else
            {
                reqTime = row.ConvertField<int>(colFlightTimeIFR) + row.ConvertField<int>(colFlightTimeSim);
            }
            
            if (reqTime != 0)
            {
                result = (decimal)completedTime / (decimal)reqTime;
            }
            
            return result;
        }
        
        private decimal GetIfrAppCompleteness(DataRow row)
        {
            decimal result = 0;
            
            int completedTime = row.ConvertField<int>(colCompletedApproachCount) + row.ConvertField<int>(colCompletedApproachCountSim);
            int reqTime = 0;
            // The same rule as GetIfrTimeCompleteness, applied to approach counts instead of time.
            if (row.Field<bool>(colSimIfrOr))
            {
                reqTime = row.ConvertField<int>(colApproachCountSim);
            }
            else
            {
                reqTime = row.ConvertField<int>(colApproachCountSim) + row.ConvertField<int>(colApproachCount);
            }
            
            if (reqTime != 0)
            {
                result = (decimal)completedTime / (decimal)reqTime;
            }
            
            return result;
        }
        
        /// <summary>
        /// Sums the four required time categories. A result of 0 also excludes the row from
        /// FindFirstIncompleteTask.
        /// </summary>
        public int GetTotalTime(DataRow row)
        {
            return row.ConvertField<int>(colFlightTimeDual) + row.ConvertField<int>(colFlightTimeSolo) + row.ConvertField<int>(colFlightTimeIFR) + row.ConvertField<int>(colFlightTimeSim);
        }
        
        public int GetTotalTimeCompleted(DataRow row)
        {
            return row.ConvertField<int>(colCompletedFlightTimeDual) + row.ConvertField<int>(colCompletedFlightTimeSolo) + row.ConvertField<int>(colCompletedFlightTimeIFR) + row.ConvertField<int>(colCompletedFlightTimeSim);
        }
        
        /// <summary>
        /// Pools landings and approaches into one count, so one category can make up for another
        /// when completeness is computed.
        /// </summary>
        public int GetTotalLandingsAndApproaches(DataRow row)
        {
            return row.ConvertField<int>(colLandingCountDual) + row.ConvertField<int>(colLandingCountSolo) + row.ConvertField<int>(colApproachCount) + row.ConvertField<int>(colApproachCountSim);
        }
        
        public int GetTotalLandingsAndApproachesCompleted(DataRow row)
        {
            return row.ConvertField<int>(colCompletedLandingCountDual) + row.ConvertField<int>(colCompletedLandingCountSolo) + row.ConvertField<int>(colCompletedApproachCount) + row.ConvertField<int>(colCompletedApproachCountSim);
        }
        
        /// <summary>
        /// A candidate task needs some required time, so tasks with only landings or approaches are
        /// skipped. It must also be under full completeness or marked NotClose, and not marked
        /// NoPreselect. The lowest OrderNumber wins. Returns null when nothing qualifies.
        /// </summary>
        public DataRow FindFirstIncompleteTask()
        {
            DataRow result = this.UndeletedRows()
                            .Where(r => (GetTotalTime(r) > 0) && ((GetTotalCompleteness(r) < 1.0M)||(NotClose(r))) && !r.Field<bool>(colNoPreselect))
                            .OrderBy(r => r.ConvertField<int>(colOrderNumber))
                            .FirstOrDefault();
            return result;

        }
        
        /// <summary>
        /// Returns 0 when no task qualifies, so callers must treat 0 as "none".
        /// </summary>
        public int FindFirstIncompleteTaskId()
        {
            int result = 0;
                        
            DataRow r = this.FindFirstIncompleteTask();
            if (r != null)
            {
                result = r.Field<int>(colTrainingFolderFlightSyllabusTaskID);
            }

            return result;
        }
        
    }
}
