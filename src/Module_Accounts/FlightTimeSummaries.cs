namespace FO.Module_Accounts {
    using System;
    using System.Linq;
    using FO;
    using FO.Data;
    using FO.Gen;
    using FO.Users;
    using FO.Module_Lists;
    using System.Data;

    /// <summary>
    /// Table containing summaries of pilot flight time by aircraft.
    /// </summary>
    /// <remarks>
    /// This code has been generated using a template. <br />
    /// Manual changes may be overwritten.
    /// </remarks>
    public class FlightTimeByTypeSummaryTable : FO.Data.TypedEntityDataTable<FlightTimeByTypeSummaryRow> {

        /// <summary>
        /// Gets table name.
        /// </summary>
        public const string TABLE_NAME = "FlightTimeByTypeSummary";

        /// <summary>
        /// Initializes a new instance of the <see cref="FlightTimeByTypeSummaryTable"/> class.
        /// </summary>
        public FlightTimeByTypeSummaryTable() {
            // Column order here sets the column order of the table. RecordID is added first.
            System.Data.DataColumn[] cols = { colRecordID, colAccountID, colAirplaneTypeID, colPeriod, colTotalTime, colLastStart };
            this.Columns.AddRange(cols);
            this.TableName = TABLE_NAME;
        }

        /// <summary>
        /// Column with the unique ID.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colRecordID = new EntityDataColumnAutoIncrement("RecordID");
        /// <summary>
        /// These columns are the lookup key used by SelectRecord and the grouping key used by
        /// TransformToPivot.
        /// </summary>
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(System.Int32));
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(System.Int32));
        public readonly EntityDataColumn colPeriod = new EntityDataColumn("Period", typeof(System.String));
        public readonly EntityDataColumn colTotalTime = new EntityDataColumn("TotalTime", typeof(System.Int32));
        public readonly EntityDataColumn colLastStart = new EntityDataColumn("LastStart", typeof(System.DateTime));

        /// <summary>
        /// Returns the first non-deleted row matching account, type and period, or null if there is
        /// none. Duplicate keys are not rejected, so later matches are ignored.
        /// </summary>
        public FlightTimeByTypeSummaryRow SelectRecord(int accountId, int typeId, string periodCode) {
            var qry = from r in this.AsEnumerable().Cast<FlightTimeByTypeSummaryRow>()
                      where (r.RowState != System.Data.DataRowState.Deleted) && r.AccountID == accountId && r.AirplaneTypeID == typeId && r.Period == periodCode
                      select r;
            return qry.FirstOrDefault();
        }

        /// <summary>
        /// Builds a row and fills its key but does not add it to Rows. The caller must add it after
        /// setting TotalTime and LastStart.
        /// </summary>
        public FlightTimeByTypeSummaryRow NewFlightTimeRow(int accountId, int airplaneTypeId, string period) {
            FlightTimeByTypeSummaryRow row = this.NewRow() as FlightTimeByTypeSummaryRow;
            row.AccountID = accountId;
            row.AirplaneTypeID = airplaneTypeId;
            row.Period = period;
            return row;
        }

        /// <summary>
        /// Collapses the previous-period and current-period rows of each account and type into one
        /// pivot row, appended to pivotTbl. Rows with any other period code contribute only to
        /// LastStart.
        /// </summary>
        public void TransformToPivot(FlightTimeByTypePivotTable pivotTbl) {

            // Like SelectRecord, this query skips deleted rows, whose values cannot be read.
            var qry = from r in this.AsEnumerable().Cast<FlightTimeByTypeSummaryRow>()
                      where r.RowState != System.Data.DataRowState.Deleted
                      group r by new { r.AccountID, r.AirplaneTypeID };

            var grp = from g in qry
                      select new {
                          // A group without a row for a period gets 0 for that period. For
                          // example, previous 5 and 3 with current 7 give PrevTime 8 and CurrTime
                          // 7.
                          g.Key.AccountID,
                          g.Key.AirplaneTypeID,
                          PrevTime = g.Where(rr => rr.Period == TimePeriod.PeriodPrevious.Code).Sum(r => r.TotalTime),
                          CurrTime = g.Where(rr => rr.Period == TimePeriod.PeriodCommon.Code).Sum(r => r.TotalTime),
                          LastStart = g.Max(r => r.LastStart)
                      };
            // Produces one pivot row per distinct account and type pair, in the order each pair
            // first appears.
            foreach (var item in grp) {
                pivotTbl.AddRow(item.AccountID, item.AirplaneTypeID, item.PrevTime, item.CurrTime, item.LastStart);
            }
        }
    }

    /// <summary>
    /// Row containing summaries of pilot flight time by aircraft.
    /// </summary>
    /// <remarks>
    /// This code has been generated using a template. <br />
    /// Manual changes may be overwritten.
    /// </remarks>
    public class FlightTimeByTypeSummaryRow : FO.Data.TypedDataRow<FlightTimeByTypeSummaryTable> {

        /// <summary>
        /// Initializes a new instance of the <see cref="FlightTimeByTypeSummaryRow"/> class.
        /// </summary>
        /// <param name="bld">The row builder.</param>
        public FlightTimeByTypeSummaryRow(System.Data.DataRowBuilder bld)
            : base(bld) {
        }

        /// <summary>
        /// Gets or sets the unique ID.
        /// </summary>
        public System.Int32 RecordID {
            get { return GetValue<System.Int32>(TypedTable.colRecordID); }
            set { this[TypedTable.colRecordID] = value; }
        }

        /// <summary>
        /// Gets or sets ID of item in ACCOUNT table.
        /// </summary>
        public System.Int32 AccountID {
            get { return GetValue<System.Int32>(TypedTable.colAccountID); }
            set { this[TypedTable.colAccountID] = value; }
        }

        /// <summary>
        /// Gets or sets ID of item in AIRPLANE_TYPE table.
        /// </summary>
        public System.Int32 AirplaneTypeID {
            get { return GetValue<System.Int32>(TypedTable.colAirplaneTypeID); }
            set { this[TypedTable.colAirplaneTypeID] = value; }
        }

        /// <summary>
        /// Gets or sets period.
        /// </summary>
        public System.String Period {
            get { return GetValue<System.String>(TypedTable.colPeriod); }
            set { this[TypedTable.colPeriod] = value; }
        }

        /// <summary>
        /// Gets or sets total time.
        /// </summary>
        public System.Int32 TotalTime {
            get { return GetValue<System.Int32>(TypedTable.colTotalTime); }
            set { this[TypedTable.colTotalTime] = value; }
        }

        /// <summary>
        /// Gets or sets last start.
        /// </summary>
        public System.DateTime LastStart {
            get { return GetValue<System.DateTime>(TypedTable.colLastStart); }
            set { this[TypedTable.colLastStart] = value; }
        }

    }
}
