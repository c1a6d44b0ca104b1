/*
 * Defines in-memory DataTables for an account's flight-time totals per period. A generic base
 * supplies the hour columns and a computed hour sum, and two subclasses build on it: one table
 * keyed by airplane type, and a wider one keyed by airplane kind with takeoff, launch and category
 * counters. In the type table, each row's kind ID is looked up from the global airplane-type list
 * whenever its type is set or the row is added. The kind table collects totals through AddToSum,
 * which finds or creates the row for an account, kind and period and adds another row's figures
 * into it. SetGldFields then copies hours into the glider or TMG columns according to each kind's
 * category.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Shared column set for both flight-time tables; TRow is the typed row class each subclass
    /// produces. Derived constructors add their own columns after these, so the base columns always
    /// come first in the table.
    /// </summary>
    public class AccountFlightTimeTable<TRow> : TypedEntityDataTable<TRow> where TRow : DataRow
    {
        /// <summary>
        /// Auto-incremented key; RowComparer identifies rows by this value alone.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colRecordID = new EntityDataColumnAutoIncrement("RecordID");
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int));
        public readonly EntityDataColumn colPeriod = new EntityDataColumn("Period", typeof(string));
        public readonly EntityDataColumn colYear = new EntityDataColumn("Year", typeof(int));

        /// <summary>
        /// The hour counters default to 0 so that a new row's SumHours expression evaluates to a
        /// number rather than DBNull.
        /// </summary>
        public readonly DataColumn colSoloHours = new DataColumn("SoloHours", typeof (int)) {DefaultValue = 0};
        public readonly DataColumn colFoHours = new DataColumn("FOHours", typeof(int)) { DefaultValue = 0 };
        public readonly DataColumn colDualHours = new DataColumn("DualHours", typeof(int)) { DefaultValue = 0 };
        /// <summary>
        /// LastStart has no default and stays DBNull until it is assigned.
        /// </summary>
        public readonly DataColumn colLastStart = new DataColumn("LastStart", typeof (DateTime));

        /// <summary>
        /// Derived, read-only total that the DataTable recomputes whenever one of the three hour
        /// columns changes; for example Solo 3, Dual 2 and FO 1 give 6.
        /// </summary>
        public readonly EntityDataColumn colSumHours = new EntityDataColumn("SumHours", typeof(int))
                                          {
                                              Expression = "SoloHours+DualHours+FOHours",
                                              ReadOnly = true
                                          };

        public AccountFlightTimeTable()
        {
            DataColumn[] columns = new DataColumn[]
                                       {
                                           colRecordID,
                                           colAccountID,
                                           colPeriod,
                                           colYear,
                                           colSoloHours,
                                           colFoHours,
                                           colDualHours,
                                           colLastStart,
                                           colSumHours
                                       };
            // SumHours comes after the three columns its expression names, because the expression
            // is bound when the column joins the table.
            Columns.AddRange(columns);
        }

        public readonly RowComparerClass RowComparer = new RowComparerClass();

        /// <summary>
        /// Treats two rows as equal when their RecordID values match, whatever their other fields
        /// or owning table, so it can be passed to LINQ set operations or hash-based collections.
        /// </summary>
        public class RowComparerClass : IEqualityComparer<TRow>
        {
            public bool Equals(TRow r1, TRow r2)
            {
                return r1.Field<int>("RecordID") == r2.Field<int>("RecordID");
            }

            public int GetHashCode(TRow r)
            {
                return r.Field<int>("RecordID").GetHashCode();
            }
        }
    }

    public class AccountFlightTimeByTypeTable : AccountFlightTimeTable<FlightTimeByTypeRow>
    {
        public const string TABLE_NAME = "tblAccountToFlightTimeByType";

        public readonly DataColumn colAirplaneTypeID =
            new DataColumn("AirplaneTypeID", typeof(int));

        /// <summary>
        /// Filled from the airplane-type list rather than set by callers; see OnColumnChanged and
        /// OnRowChanged below.
        /// </summary>
        public readonly EntityDataColumn colAirplaneKindID = new EntityDataColumn("AirplaneKindID", typeof(int)) { IsComputed = true };

        public AccountFlightTimeByTypeTable()
        {
            DataColumn[] columns = 
            {           
                colAirplaneTypeID,
                colAirplaneKindID
            };
            Columns.AddRange(columns);

            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Returns the first undeleted row for the given type, creating and adding an otherwise
        /// empty one when none exists, so the caller always gets a row that is already in the
        /// table. The kind of a new row is derived by the change hooks below.
        /// </summary>
        public DataRow RowByType(int airplaneTypeId)
        {
            var rows = AsEnumerable().Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r.Field<int>(colAirplaneTypeID) == airplaneTypeId);
            var row = rows.FirstOrDefault();
            if (row == null)
            {
                row = NewRow();
                row[colAirplaneTypeID] = airplaneTypeId;
                Rows.Add(row);
            }
            return row;
        }

        /// <summary>
        /// Builds a detached row with account, type and period set; the caller must add it to Rows.
        /// Unlike RowByType, it does not check for an existing row with the same keys.
        /// </summary>
        public FlightTimeByTypeRow NewFlightTimeRow(int accountId, int airplaneTypeId, string period)
        {
            var r = NewRow() as FlightTimeByTypeRow;
            r.AccountID = accountId;
            r.AirplaneTypeID = airplaneTypeId;
            r.Period = period;
            return r;
        }

        /// <summary>
        /// Deletes every live type row whose kind and period match those of the given kind row,
        /// regardless of AccountID.
        /// </summary>
        public void DeleteTypesByKindInPeriod(FlightTimeByKindRow kind)
        {
            var rows = AsEnumerable().Cast<FlightTimeByTypeRow>().Where(r =>
                r.RowState != DataRowState.Deleted &&
                r.AirplaneKindID == kind.AirplaneKindID &&
                r.Period == kind.Period);

            foreach (var r in rows)
            {
                r.Delete();
            }
        }

        /// <summary>
        /// Keeps AirplaneKindID in step with AirplaneTypeID: each time the type column changes, the
        /// kind is looked up in the global type list. When the lookup returns null, the previous
        /// kind value is kept.
        /// </summary>
        protected override void OnColumnChanged(DataColumnChangeEventArgs e)
        {
            base.OnColumnChanged(e);
            if (e.Column == colAirplaneTypeID)
            {
                AirplaneKindRow row = GlobalLists.AirplaneTypeList.TableList.
                    GetAirplaneKind(e.Row.Field<int>(colAirplaneTypeID));
                if (row != null)
                {
                    // Writing the kind column raises this handler again, but the type-column check
                    // above stops it from doing another lookup.
                    e.Row[colAirplaneKindID] = row.AirplaneKindID;
                }
            }
        }

        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);

            // On Add, the kind is derived again from whatever type the row holds at that moment,
            // which covers rows whose type was set before they joined the table.
            if (e.Action == DataRowAction.Add)
            {
                FlightTimeByTypeRow row = e.Row as FlightTimeByTypeRow;
                if (row != null)
                {
                    row.SetAirplaneKindId();
                }
            }
        }
    }

    /// <summary>
    /// Typed accessors over the by-type table's columns; TypedTable is the owning
    /// AccountFlightTimeByTypeTable.
    /// </summary>
    public class FlightTimeByTypeRow : TypedDataRow<AccountFlightTimeByTypeTable>
    {
        public FlightTimeByTypeRow(DataRowBuilder bld)
            : base(bld)
        {
        }

        public int RecordID
        {
            get
            {
                return GetValue<int>(TypedTable.colRecordID);
            }
            set
            {
                this[TypedTable.colRecordID] = value;
            }
        }

        public int AccountID
        {
            get
            {
                return GetValue<int>(TypedTable.colAccountID);
            }
            set
            {
                this[TypedTable.colAccountID] = value;
            }
        }

        /// <summary>
        /// The setter is private: the kind comes only from SetAirplaneKindId or from the table's
        /// column-change hook.
        /// </summary>
        public int AirplaneKindID
        {
            get
            {
                return GetValue<int>(TypedTable.colAirplaneKindID);

            }
            private set
            {
                this[TypedTable.colAirplaneKindID] = value;
            }
        }

        public int AirplaneTypeID
        {
            get
            {
                return GetValue<int>(TypedTable.colAirplaneTypeID);
            }
            set
            {
                this[TypedTable.colAirplaneTypeID] = value;
            }
        }

        public string Period
        {
            get
            {
                return GetValue<string>(TypedTable.colPeriod);
            }
            set
            {
                this[TypedTable.colPeriod] = value;
            }
        }

        public int Year
        {
            get
            {
                return GetValue<int>(TypedTable.colYear);
            }
            set
            {
                this[TypedTable.colYear] = value;
            }
        }


        /// <summary>
        /// Read-only because the column is an expression over Solo, Dual and FO hours.
        /// </summary>
        public int SumHours
        {
            get
            {
                return GetValue<int>(TypedTable.colSumHours);
            }
        }

        public int SoloHours
        {
            get
            {
                return GetValue<int>(TypedTable.colSoloHours);
            }
            set
            {
                this[TypedTable.colSoloHours] = value;
            }
        }

        public int DualHours
        {
            get
            {
                return GetValue<int>(TypedTable.colDualHours);
            }
            set
            {
                this[TypedTable.colDualHours] = value;
            }
        }

        public int FOHours
        {
            get
            {
                return GetValue<int>(TypedTable.colFoHours);
            }
            set
            {
                this[TypedTable.colFoHours] = value;
            }
        }

        public DateTime LastStart
        {
            get
            {
                return GetValue<DateTime>(TypedTable.colLastStart);
            }
            set
            {
                this[TypedTable.colLastStart] = value;
            }
        }


        /// <summary>
        /// Looks up the kind for the current type; if the list returns no kind for it,
        /// AirplaneKindID is left as it was.
        /// </summary>
        public void SetAirplaneKindId()
        {
            AirplaneKindRow r = GlobalLists.AirplaneTypeList.TableList.
                GetAirplaneKind(AirplaneTypeID);
            if (r != null)
            {
                AirplaneKindID = r.AirplaneKindID;
            }
        }

        /// <summary>
        /// Overwrites this row's three hour counters with the sums of the two given rows, so
        /// passing this row as row1 accumulates row2 into it. For example, this row with Solo 3 and
        /// row2 with Solo 5 ends with Solo 8. Only the three hour columns are written; SumHours
        /// follows through its expression.
        /// </summary>
        public void AcceptSum(FlightTimeByTypeRow row1, FlightTimeByTypeRow row2)
        {
            SoloHours = row1.SoloHours + row2.SoloHours;
            DualHours = row1.DualHours + row2.DualHours;
            FOHours = row1.FOHours + row2.FOHours;
        }
    }

    /// <summary>
    /// Per-kind totals table. Besides the base hours, it tracks takeoffs by launch method, hours
    /// and takeoffs under special conditions, distance, and glider/TMG split columns.
    /// </summary>
    public class AccountFlightTimeByKindTable : AccountFlightTimeTable<FlightTimeByKindRow>
    {
        public const string TABLE_NAME = "tblAccountToFlightTimeByKind";

        public readonly EntityDataColumn colAirplaneKindID =
            new EntityDataColumn("AirplaneKindID", typeof (int));

        public readonly EntityDataColumn colSoloTOs =
            new EntityDataColumn("SoloTOs", typeof (int)) {DefaultValue = 0};

        public readonly EntityDataColumn colDualTOs =
            new EntityDataColumn("DualTOs", typeof (int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colInstructorHours =
            new EntityDataColumn("InstructorHours", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colInstructorTOs =
            new EntityDataColumn("InstructorTOs", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colInstrumentsHours =
            new EntityDataColumn("InstrumentsHours", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colInstrumentsTOs =
            new EntityDataColumn("InstrumentsTOs", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colAcroHours =
            new EntityDataColumn("AcroHours", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colAcroTOs =
            new EntityDataColumn("AcroTOs", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colNightHours =
            new EntityDataColumn("NightHours", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colNightTOs =
            new EntityDataColumn("NightTOs", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colIFRHours =
            new EntityDataColumn("IFRHours", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colIFRTOs =
            new EntityDataColumn("IFRTOs", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colFOTOs =
            new EntityDataColumn("FOTOs", typeof(int)) { DefaultValue = 0 };


        /// <summary>
        /// Derived totals: SumTOs adds solo, dual and FO takeoffs, and DayTOs subtracts night
        /// takeoffs from that. For example, 4 solo, 2 dual, 1 FO and 3 night give SumTOs 7 and
        /// DayTOs 4.
        /// </summary>
        public readonly EntityDataColumn colSumTOs =
            new EntityDataColumn("SumTOs", typeof(int))
            {
                Expression = "SoloTOs+DualTOs+FOTOs",
                ReadOnly = true
            };

        public readonly EntityDataColumn colDayTOs =
            new EntityDataColumn("DayTOs", typeof (int))
            {
                Expression = "SumTOs - NightTOs",
                ReadOnly = true
            };

        public readonly EntityDataColumn colTowTOs =
            new EntityDataColumn("TowTOs", typeof (int)) {DefaultValue = 0};

        public readonly EntityDataColumn colWinchTOs =
            new EntityDataColumn("WinchTOs", typeof (int)) {DefaultValue = 0};

        public readonly EntityDataColumn colKm =
            new EntityDataColumn("Km", typeof (int)) {DefaultValue = 0};

        public readonly EntityDataColumn colCloudHours =
            new EntityDataColumn("CloudHours", typeof (int)) {DefaultValue = 0};

        public readonly EntityDataColumn colCarTOs =
            new EntityDataColumn("CarTOs", typeof (int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colBungeeTOs =
            new EntityDataColumn("BungeeTOs", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colSelfTOs =
            new EntityDataColumn("SelfTOs", typeof (int)) {DefaultValue = 0};

        public readonly EntityDataColumn colMultiHours =
            new EntityDataColumn("MultiHours", typeof (int)) {DefaultValue = 0};

        /// <summary>
        /// These five columns are written only by SetGldFields, from the hour and takeoff columns
        /// of the same row.
        /// </summary>
        public readonly EntityDataColumn colGldPicHours =
            new EntityDataColumn("GldPicHours", typeof(int)) { DefaultValue = 0, IsComputed = true };

        public readonly EntityDataColumn colGldDualHours =
            new EntityDataColumn("GldDualHours", typeof(int)) { DefaultValue = 0, IsComputed = true };

        public readonly EntityDataColumn colTmgPicHours =
            new EntityDataColumn("TmgPicHours", typeof(int)) { DefaultValue = 0, IsComputed = true };

        public readonly EntityDataColumn colTmgDualHours =
            new EntityDataColumn("TmgDualHours", typeof(int)) { DefaultValue = 0, IsComputed = true };

        public readonly EntityDataColumn colTmgTOs =
            new EntityDataColumn("TmgTOs", typeof(int)) { DefaultValue = 0, IsComputed = true };


        public AccountFlightTimeByKindTable()
        {
            // Expression columns follow the columns they read, and SumTOs must stay ahead of
            // DayTOs, which refers to it.
            Columns.AddRange(new EntityDataColumn[]
            {
                colAirplaneKindID,
                colSoloTOs,
                colDualTOs,
                colInstructorHours,
                colInstructorTOs,                
                colInstrumentsHours,
                colInstrumentsTOs,                
                colAcroHours, 
                colAcroTOs,
                colNightHours,
                colNightTOs,
                colIFRHours,
                colIFRTOs,                
                colFOTOs,               
                colSumTOs,
                colDayTOs,
                colTowTOs, 
                colWinchTOs,
                colKm,
                colCloudHours,
                colCarTOs,
                colBungeeTOs,
                colSelfTOs,
                colMultiHours,               
                colGldPicHours,
                colGldDualHours,
                colTmgPicHours,
                colTmgDualHours,
                colTmgTOs
            });

            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Same pattern as in the by-type table: it returns a detached row that still has to be
        /// added to Rows.
        /// </summary>
        public FlightTimeByKindRow NewFlightTimeRow(int accountId, int airplaneKindId, string period)
        {
            var r = NewRow() as FlightTimeByKindRow;
            r.AccountID = accountId;
            r.AirplaneKindID = airplaneKindId;
            r.Period = period;
            return r;
        }


        /// <summary>
        /// Splits each undeleted row's hours by the category of its kind. A TMG kind copies solo
        /// and dual hours and total takeoffs into the Tmg columns; any other kind copies solo and
        /// dual hours into the Gld columns. The other group's columns are not reset, so they keep
        /// their earlier values (0 by default). The copies do not follow later changes, so call
        /// this after the totals are final.
        /// </summary>
        public void SetGldFields()
        {
            foreach (DataRow r in this.UndeletedRows())
            {
                var kindId = r.Field<int>(colAirplaneKindID);
                var categoryId = GlobalLists.AirplaneKindList.TableList.GetCategoryId(kindId);

                if (categoryId == AircraftCategory.TMG.Id)
                {
                    r[colTmgPicHours] = r[colSoloHours];
                    r[colTmgDualHours] = r[colDualHours];
                    r[colTmgTOs] = r[colSumTOs];
                }
                else
                {
                    r[colGldPicHours] = r[colSoloHours];
                    r[colGldDualHours] = r[colDualHours];
                }
            }

        }

        /// <summary>
        /// Adds one row's figures into the table's total row for the same account, kind and period,
        /// creating and adding that total row first if it does not exist yet. The total row is
        /// passed as its own first operand, with the incoming row as the second.
        /// </summary>
        public void AddToSum(FlightTimeByKindRow row)
        {
            var sumRow = SelectRecord(row.AccountID, row.AirplaneKindID,
                row.Period);
            if (sumRow == null)
            {
                sumRow = NewFlightTimeRow(row.AccountID, row.AirplaneKindID, row.Period);
                Rows.Add(sumRow);
            }

            sumRow.AcceptSum(sumRow, row);

        }

        /// <summary>
        /// Linear scan that returns the first live row matching all three keys, or null when none
        /// does; the period is compared as an exact string.
        /// </summary>
        public FlightTimeByKindRow SelectRecord(int accountId, int kindId, string periodCode)
        {
            return AsEnumerable().Cast<FlightTimeByKindRow>()
                .Where(r =>
                       r.RowState != DataRowState.Deleted &&
                       r.AccountID == accountId &&
                       r.AirplaneKindID == kindId &&
                       r.Period == periodCode)
                .FirstOrDefault();
        }
    }
}
