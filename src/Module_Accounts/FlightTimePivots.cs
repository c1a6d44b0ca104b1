namespace FO.Module_Accounts {
    using System;
    using FO;
    using FO.Data;
    using FO.Gen;
    using FO.Module_Lists;
    using System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Contains flightTime table.
    /// </summary>
    public class FlightTimeByTypePivotTable : FO.Data.TypedEntityDataTable<FlightTimeByTypePivotRow> {

        /// <summary>
        /// Gets table name.
        /// </summary>
        public const string TABLE_NAME = "FlightTimeByTypePivotTable";

        /// <summary>
        /// Initializes a new instance of the <see cref="FlightTimeByTypePivotTable"/> class.
        /// </summary>
        public FlightTimeByTypePivotTable() {
            // TotalTime and AirplaneTypeName are derived columns, and AddRow is where they are
            // filled in.
            System.Data.DataColumn[] cols = { colAccountID, colAirplaneTypeID, colPrevPeriodTime, colCurrPeriodTime, colTotalTime, colAirplaneTypeName, colLastStart };
            this.Columns.AddRange(cols);
            this.TableName = TABLE_NAME;
        }

        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(System.Int32));
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(System.Int32));
        public readonly EntityDataColumn colPrevPeriodTime = new EntityDataColumn("PrevPeriodTime", typeof(System.Int32));
        public readonly EntityDataColumn colCurrPeriodTime = new EntityDataColumn("CurrPeriodTime", typeof(System.Int32));
        public readonly EntityDataColumn colTotalTime = new EntityDataColumn("TotalTime", typeof(System.Int32));
        public readonly EntityDataColumn colAirplaneTypeName = new EntityDataColumn("AirplaneTypeName", typeof(System.String));
        public readonly System.Data.DataColumn colLastStart = new DataColumn("LastStart", typeof(System.DateTime));

        /// <summary>
        /// Adds a pivot row where TotalTime is prevTime plus currTime, for example 8 and 7 give 15.
        /// The type name is looked up from the global airplane type list.
        /// </summary>
        public FlightTimeByTypePivotRow AddRow(int accountId, int airplaneTypeId, int prevTime, int currTime, DateTime lastStart) {
            FlightTimeByTypePivotRow row = this.NewRow() as FlightTimeByTypePivotRow;
            // The row is added to the table before its values are set, so any column constraints
            // or change events see it while the values are still being filled in.
            this.Rows.Add(row);
            row.AccountID = accountId;
            row.AirplaneTypeID = airplaneTypeId;
            row.PrevPeriodTime = prevTime;
            row.CurrPeriodTime = currTime;
            // Plain Int32 addition, so a sum past Int32.MaxValue wraps to a negative value.
            row.TotalTime = prevTime + currTime;
            row.LastStart = lastStart;
            row.AirplaneTypeName = FO.Module_Lists.GlobalLists.AirplaneTypeList.TableList.GetTypeName(airplaneTypeId);
            return row;
        }
    }

    /// <summary>
    /// Row representing single flight time.
    /// </summary>
    /// <remarks>
    /// This code has been generated using a template. <br />
    /// Manual changes may be overwritten.
    /// </remarks>
    public class FlightTimeByTypePivotRow : FO.Data.TypedDataRow<FlightTimeByTypePivotTable> {

        /// <summary>
        /// Initializes a new instance of the <see cref="FlightTimeByTypePivotRow"/> class.
        /// </summary>
        /// <param name="bld">The row builder.</param>
        public FlightTimeByTypePivotRow(System.Data.DataRowBuilder bld)
            : base(bld) {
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
        /// Gets or sets time in previous period.
        /// </summary>
        public System.Int32 PrevPeriodTime {
            get { return GetValue<System.Int32>(TypedTable.colPrevPeriodTime); }
            set { this[TypedTable.colPrevPeriodTime] = value; }
        }

        /// <summary>
        /// Gets or sets time in current period.
        /// </summary>
        public System.Int32 CurrPeriodTime {
            get { return GetValue<System.Int32>(TypedTable.colCurrPeriodTime); }
            set { this[TypedTable.colCurrPeriodTime] = value; }
        }

        /// <summary>
        /// Gets or sets total time (PrevPeriodTime + CurrPeriodTime).
        /// </summary>
        public System.Int32 TotalTime {
            get { return GetValue<System.Int32>(TypedTable.colTotalTime); }
            set { this[TypedTable.colTotalTime] = value; }
        }

        /// <summary>
        /// Gets or sets Airplane type name (derived column);.
        /// </summary>
        public System.String AirplaneTypeName {
            get { return GetValue<System.String>(TypedTable.colAirplaneTypeName); }
            set { this[TypedTable.colAirplaneTypeName] = value; }
        }

        public System.DateTime LastStart {
            get { return GetValue<System.DateTime>(TypedTable.colLastStart); }
            set { this[TypedTable.colLastStart] = value; }
        }
    }
}
