/*
 * Models a saved statistics view as a data set with one main table. That table's single row stores
 * the view's name, owning user, chart type, time range settings, filter text and layout text. The
 * base constructor gets the table from the derived class through CreateMainTable and adds it to
 * Tables, so each derived entity supplies its own table type carrying these shared columns.
 * NewEntity clears all data and seeds one default row. Validate runs the base checks before the
 * table's own name check, and GetDateInterval turns the stored range settings into concrete from
 * and to dates.
 */
using System.Data;
using FO.Data;
using FO.Gen;
using FO.Users;

namespace FO.Module_Statistics
{
    public abstract class EntityStatistics : EntityDataSet
    {
        TableEntityStatistics _tableMain;

        protected abstract TableEntityStatistics CreateMainTable();

        /// <summary>
        /// CreateMainTable runs from this constructor before the derived class's constructor body,
        /// so an override must build its table without relying on fields that body would set.
        /// </summary>
        public EntityStatistics()
        {
            DataManager = new DataManagerStatistics();
            _tableMain = CreateMainTable();
            this.Tables.Add(_tableMain);
        }

        public TableEntityStatistics TableMain { get { return _tableMain; } }

        public DataManagerStatistics DataManager { get; private set; }

        public override void NewEntity()
        {
            // Clearing the whole data set first drops rows in every table, then NewRecord leaves
            // the main table with exactly one freshly defaulted row.
            base.Clear();
            TableMain.NewRecord();
        }

        public override void Validate()
        {
            base.Validate();
            TableMain.Validate();
        }
    }

    public abstract class TableEntityStatistics : EntityDataTable
    {
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colUserID = new EntityDataColumn("UserID", typeof(int));
        public readonly EntityDataColumn colChartType = new EntityDataColumn("ChartType", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colUseTimeRange = new EntityDataColumn("UseTimeRange", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colTimeRangeKind = new EntityDataColumn("TimeRangeKind", typeof(int)) { DefaultValue = (int)TimeRangeKind.Predef };

        public readonly EntityDataColumn colFloatDateFrom = new EntityDataColumn("FloatDateFrom", typeof(System.DateTime));
        public readonly EntityDataColumn colFloatDateFromYearKind = new EntityDataColumn("FloatDateFromYearKind", typeof(int));
        public readonly EntityDataColumn colFloatDateTo = new EntityDataColumn("FloatDateTo", typeof(System.DateTime));
        public readonly EntityDataColumn colFloatDateToYearKind = new EntityDataColumn("FloatDateToYearKind", typeof(int));
        public readonly EntityDataColumn colPreDefTimeRangeID = new EntityDataColumn("PreDefTimeRangeID", typeof(int)) { DefaultValue = 1 };
        public readonly EntityDataColumn colDaysBefore = new EntityDataColumn("DaysBefore", typeof(int)) { DefaultValue = 30 };
        public readonly EntityDataColumn colTimeScale = new EntityDataColumn("TimeScale", typeof(int)) { DefaultValue = 2 };

        public readonly EntityDataColumn colInstantFilterString = new EntityDataColumn("InstantFilterString", typeof(string));
        public readonly EntityDataColumn colFormLayout = new EntityDataColumn("FormLayout", typeof(string));


        /// <summary>
        /// The shared columns come first in this order, and the columns from
        /// EntityDataTableStdColumns.AddAuditColumns are appended after them.
        /// </summary>
        public TableEntityStatistics()
        {
            EntityDataColumn[] cols = new EntityDataColumn[] {
                colName, 
                colUserID,colChartType
                ,colUseTimeRange,colTimeRangeKind
                ,colFloatDateFrom,colFloatDateFromYearKind,colFloatDateTo,colFloatDateToYearKind
                ,colPreDefTimeRangeID,colDaysBefore,colTimeScale
                ,colInstantFilterString,colFormLayout
            };
            this.Columns.AddRange(cols);

            EntityDataTableStdColumns.AddAuditColumns(this);
        }

        public FloatYearDate FloatDateFrom
        {
            get
            {
                return EntityRow.GetFloatYearDate(colFloatDateFrom);
            }
            set
            {
                EntityRow.SetFloatYearDate(value, colFloatDateFrom);
            }
        }

        public FloatYearDate FloatDateTo
        {
            get
            {
                return EntityRow.GetFloatYearDate(colFloatDateTo);
            }
            set
            {
                EntityRow.SetFloatYearDate(value, colFloatDateTo);
            }
        }

        /// <summary>
        /// Clears the table so it holds a single row and adds the row before filling it. The
        /// defaults are the current user, chart type 0, a predefined range with ID 1, 30 days back
        /// and a month time scale. The exact range defaults to the whole current calendar year, so
        /// a year Y gives 1 January Y to 31 December Y, both marked as this year's floating dates.
        /// </summary>
        public virtual DataRow NewRecord()
        {
            Clear();
            DataRow row = NewRow();
            this.Rows.Add(row);
            row[colUserID] = User.Current.UserId;
            row[colChartType] = 0;
            row[colUseTimeRange] = true;
            row[colTimeRangeKind] = (int)TimeRangeKind.Predef;
            row[colFloatDateFrom] = new System.DateTime(System.DateTime.Today.Year, 1, 1);
            row[colFloatDateFromYearKind] = (int)FloatYearKind.ThisYear;
            row[colFloatDateTo] = new System.DateTime(System.DateTime.Today.Year, 12, 31);
            row[colFloatDateToYearKind] = (int)FloatYearKind.ThisYear;
            row[colPreDefTimeRangeID] = 1;
            row[colDaysBefore] = 30;
            row[colTimeScale] = (int)TimeScaleKind.Months;
            return row;
        }

        /// <summary>
        /// Returns null when the table is not inside an EntityStatistics, because of the as cast.
        /// </summary>
        public EntityStatistics EntityStatistics
        {
            get
            {
                return DataSet as EntityStatistics;
            }
        }

        public override void Validate()
        {
            base.Validate();
            // A name that is null, empty or only whitespace fails, and the error is set on the
            // name column as the key err_setName.
            if (string.IsNullOrWhiteSpace(colName.GetValue<string>()))
            {
                colName.Error = "err_setName";
            }
        }

        /// <summary>
        /// Passes the current row, its two floating dates and the three column names to the static
        /// overload below.
        /// </summary>
        public DateInterval GetDateInterval()
        {
            return GetDateInterval(EntityRow,
                FloatDateFrom,FloatDateTo,
                colTimeRangeKind.ColumnName,
                colPreDefTimeRangeID.ColumnName,
                colDaysBefore.ColumnName);
        }

        /// <summary>
        /// Takes column names instead of columns, so any row carrying fields with those names can
        /// be resolved, not only rows of this table.
        /// </summary>
        public static DateInterval GetDateInterval(DataRow row, FloatYearDate fltDateFrom, FloatYearDate fltDateTo
            , string timeRangeKindColName
            , string preDefTimeRangeIdColName
            , string daysBeforeColName
            )
        {
            DateInterval interval = new DateInterval();

            TimeRangeKind kind = row.ConvertField<TimeRangeKind>(timeRangeKindColName);

            // A kind matching none of the cases returns the empty DateInterval created above.
            switch (kind)
            {
                case TimeRangeKind.Exact:
                    interval.DateFrom = fltDateFrom.FloatDateTime;
                    interval.DateTo = fltDateTo.FloatDateTime;

                    break;
                case TimeRangeKind.Predef:
                    PredefTimeRangeKind preDefRangeId = row.ConvertField<PredefTimeRangeKind>(preDefTimeRangeIdColName);
                    PredefTimeRange preDefRange = PredefTimeRange.FindRange(preDefRangeId);
                    interval = preDefRange.GetTimeRange();
                    break;
                // Counts back from today, so 30 days gives today minus 30 days to today; both ends
                // sit at midnight because Today is used.
                case TimeRangeKind.DaysBefore:
                    int daysBefore = row.ConvertField<int>(daysBeforeColName);
                    interval.DateFrom = System.DateTime.Today.AddDays(-1 * daysBefore);
                    interval.DateTo = System.DateTime.Today;
                    break;
            }

            return interval;
        }
    }
}
