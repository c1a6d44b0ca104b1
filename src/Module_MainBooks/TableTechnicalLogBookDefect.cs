/*
 * Defines the in-memory table of technical log book defect rows: its column set, the default
 * values new rows get, a subset of columns grouped for aggregate data, and a query for expired
 * defects that are not yet resolved. The constructor does all of its work in one pass. It names
 * the table, adds every column field in a fixed order, attaches a ChangedColumnsHelper to the
 * finished table, and records the aggregate subset. Changed-column reporting for IChangedColumns
 * is handed entirely to that helper. IsAnyDefectExpired reads only the stored IsExpired and IsDone
 * flags of rows that are not deleted.
 */
using System.Data;
using System.Linq;
using System.Collections.Generic;
using FO.Data;

namespace FO.Module_MainBooks {
    /// <summary>
    /// Rows are typed as TechnicalLogBookDefectRow through the generic base. Each instance owns its
    /// own column objects because they are instance fields, which matters since a DataColumn can
    /// belong to only one DataTable.
    /// </summary>
    public class TableTechnicalLogBookDefect : TypedEntityDataTable<TechnicalLogBookDefectRow>, IChangedColumns {
        /// <summary>
        /// Instance field initializers run before this body, so every col field already holds a
        /// fresh column when it is added below.
        /// </summary>
        public TableTechnicalLogBookDefect() {
            TableName = TABLE_NAME;

            // This order fixes each column's ordinal position in the table. Names must be unique,
            // because DataColumnCollection rejects a duplicate column name with an exception.
            // Every column field declared below appears here exactly once.
            Columns.AddRange(new DataColumn[] {
                colTechnicalLogBookDefectID,
                colTechnicalLogBookID,
                colLegNumber,
                colDefectDate,
                colReportedAccountID,
                colDescription,
                colNoDefect,

                colCorrectiveAction,
                colCorrectedDate,
                colCorrectedAccountID,
                colCorrectedLicense,
                colCorrectedDescription,
                colCorrectedPlace,

                colAirplaneID,
                colRestrictionName,
                colRestrictionDate,
                colDaysBefore,
                colRestrictionHours,
                colHoursBefore,
                colTotalHours,
                colHoursInitStateID,
                colRestrictionTakeoffs,
                colTakeoffsBefore,
                colTotalTakeoffs,
                colTakeoffsInitStateID,
                colIsExpired,
                colIsPrintable,
                colIsDone,

                colAirplaneAggregateKindID,
                colAggregateName,
                colAggregateType,
                colAggregateSerialNumber,
                colCyclesRestriction,
                colCyclesBefore,
                colCyclesTotal,
                colCyclesInitialStateID,
                colMaintenanceSheetNumber,

                colTachRestriction,
                colTachBefore,
                colTachTotal,
                colTachInitialStateID,

                colHobbsRestriction,
                colHobbsBefore,
                colHobbsTotal,
                colHobbsInitialStateID,

                colRinRestriction,
                colRinBefore,
                colRinTotal,
                colRinInitialStateID,

                colPtcRestriction,
                colPtcBefore,
                colPtcTotal,
                colPtcInitialStateID,

                colAggregateActivityID,
                colManufacturerID,
                colBasedOnDocument,
                colOrderedByDocument,
                colCatalogNumber,
                colPrice,
                colRequiredHours,
                colMaintenanceTaskID,
                colIsMaintenanceTask,
                colTimePeriodUnit,
                colEndOfMonth,

                colAggregateDescription,
                colRecordEditDate,
                colDateRealization,
                colDatePlan,
                colShowInCalendar,
                colFooID
            });

            // Created only after the column set is complete, and given this table. The explicit
            // IChangedColumns.ChangedColumns property returns whatever this helper reports.
            _changedColsHelper = new ChangedColumnsHelper(this);

            // Holds 55 of the 70 columns: everything from AirplaneID through ShowInCalendar except
            // AggregateDescription. The ID, log book link, leg, defect report and correction
            // columns are left out, as is FooID. The array holds the same column objects that sit
            // in Columns, not copies of them.
            AggregatesCommonFields = new DataColumn[] {
                colAirplaneID,
                colRestrictionName,
                colRestrictionDate,
                colDaysBefore,
                colRestrictionHours,
                colHoursBefore,
                colTotalHours,
                colHoursInitStateID,
                colRestrictionTakeoffs,
                colTakeoffsBefore,
                colTotalTakeoffs,
                colTakeoffsInitStateID,
                colIsExpired,
                colIsPrintable,
                colIsDone,

                colAirplaneAggregateKindID,
                colAggregateName,
                colAggregateType,
                colAggregateSerialNumber,
                colCyclesRestriction,
                colCyclesBefore,
                colCyclesTotal,
                colCyclesInitialStateID,
                colMaintenanceSheetNumber,

                colTachRestriction,
                colTachBefore,
                colTachTotal,
                colTachInitialStateID,

                colHobbsRestriction,
                colHobbsBefore,
                colHobbsTotal,
                colHobbsInitialStateID,

                colRinRestriction,
                colRinBefore,
                colRinTotal,
                colRinInitialStateID,

                colPtcRestriction,
                colPtcBefore,
                colPtcTotal,
                colPtcInitialStateID,

                colAggregateActivityID,
                colManufacturerID,
                colBasedOnDocument,
                colOrderedByDocument,
                colCatalogNumber,
                colPrice,
                colRequiredHours,
                colMaintenanceTaskID,
                colIsMaintenanceTask,
                colTimePeriodUnit,
                colEndOfMonth,

                colRecordEditDate,
                colDateRealization,
                colDatePlan,
                colShowInCalendar
            };
        }

        /// <summary>
        /// True when at least one row that is not deleted is flagged expired and not yet done.
        /// </summary>
        public bool IsAnyDefectExpired {
            get {
                // Only stored flags are read; no dates or counters are compared here, so IsExpired
                // must already be set on the rows. Cast throws if an element is not a
                // TechnicalLogBookDefectRow. Example: rows (expired, done) and (not expired, not
                // done) give false; adding one (expired, not done) row gives true.
                var defects = this.UndeletedRows().Cast<TechnicalLogBookDefectRow>().Where(r => r.IsExpired && !r.IsDone);
                // Count enumerates every matching row. An empty table, or one holding only deleted
                // rows, yields 0 and so false.
                return defects.Count() > 0;
            }
        }

        //should be set in constructor
        public IEnumerable<DataColumn> AggregatesCommonFields { get; private set; }

        /// <summary>
        /// Explicit implementation, so ChangedColumns is reachable only through an IChangedColumns
        /// reference, not on the table type itself.
        /// </summary>
        IEnumerable<DataColumn> IChangedColumns.ChangedColumns {
            get {
                return _changedColsHelper.ChangedColumns;
            }
        }

        /// <summary>
        /// The first column in the table. It alone uses the auto-increment column type and is given
        /// only a name, with no explicit data type.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colTechnicalLogBookDefectID = new EntityDataColumnAutoIncrement("TechnicalLogBookDefectID");
        /// <summary>
        /// Copy = false is set here, on the correction fields, AirplaneID, RestrictionName,
        /// RestrictionDate and IsDone. It is also set on the hours, takeoffs, tach, Hobbs, Rin and
        /// Ptc total and initial-state columns, and on MaintenanceSheetNumber, RecordEditDate,
        /// DateRealization and FooID. Restriction thresholds and Before values keep the default
        /// flag.
        /// </summary>
        public readonly EntityDataColumn colTechnicalLogBookID = new EntityDataColumn("TechnicalLogBookID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colLegNumber = new EntityDataColumn("LegNumber", typeof(int));
        public readonly EntityDataColumn colDefectDate = new EntityDataColumn("DefectDate", typeof(System.DateTime));
        public readonly EntityDataColumn colReportedAccountID = new EntityDataColumn("ReportedAccountID", typeof(int));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        /// <summary>
        /// DataColumn.DefaultValue is filled into new rows when no value is given, so NoDefect
        /// starts false.
        /// </summary>
        public readonly EntityDataColumn colNoDefect = new EntityDataColumn("NoDefect", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colCorrectiveAction = new EntityDataColumn("CorrectiveAction", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colCorrectedDate = new EntityDataColumn("CorrectedDate", typeof(System.DateTime)) { Copy = false };
        public readonly EntityDataColumn colCorrectedAccountID = new EntityDataColumn("CorrectedAccountID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colCorrectedLicense = new EntityDataColumn("CorrectedLicense", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colCorrectedDescription = new EntityDataColumn("CorrectedDescription", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colCorrectedPlace = new EntityDataColumn("CorrectedPlace", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colRestrictionName = new EntityDataColumn("RestrictionName", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colRestrictionDate = new EntityDataColumn("RestrictionDate", typeof(System.DateTime)) { Copy = false };
        /// <summary>
        /// DaysBefore and the hours and takeoffs restriction and before counters default to 0, so
        /// new rows start with numbers rather than DBNull.
        /// </summary>
        public readonly EntityDataColumn colDaysBefore = new EntityDataColumn("DaysBefore", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colRestrictionHours = new EntityDataColumn("RestrictionHours", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colHoursBefore = new EntityDataColumn("HoursBefore", typeof(int)) { DefaultValue = 0 };
        /// <summary>
        /// TotalHours both defaults to 0 and carries Copy = false, as TotalTakeoffs does.
        /// </summary>
        public readonly EntityDataColumn colTotalHours = new EntityDataColumn("TotalHours", typeof(int)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colHoursInitStateID = new EntityDataColumn("HoursInitStateID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colRestrictionTakeoffs = new EntityDataColumn("RestrictionTakeoffs", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colTakeoffsBefore = new EntityDataColumn("TakeoffsBefore", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colTotalTakeoffs = new EntityDataColumn("TotalTakeoffs", typeof(int)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colTakeoffsInitStateID = new EntityDataColumn("TakeoffsInitStateID", typeof(int)) { Copy = false };
        /// <summary>
        /// IsExpired starts false; IsAnyDefectExpired reads the row's IsExpired value.
        /// </summary>
        public readonly EntityDataColumn colIsExpired = new EntityDataColumn("IsExpired", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// IsPrintable is the only boolean column here that defaults to true.
        /// </summary>
        public readonly EntityDataColumn colIsPrintable = new EntityDataColumn("IsPrintable", typeof(bool)) { DefaultValue = true };
        /// <summary>
        /// IsDone starts false, so a row later flagged expired counts toward IsAnyDefectExpired
        /// until IsDone is set.
        /// </summary>
        public readonly EntityDataColumn colIsDone = new EntityDataColumn("IsDone", typeof(bool)) { DefaultValue = false, Copy = false };
        public readonly EntityDataColumn colAirplaneAggregateKindID = new EntityDataColumn("AirplaneAggregateKindID", typeof(int));
        public readonly EntityDataColumn colAggregateName = new EntityDataColumn("AggregateName", typeof(string));
        public readonly EntityDataColumn colAggregateType = new EntityDataColumn("AggregateType", typeof(string));
        public readonly EntityDataColumn colAggregateSerialNumber = new EntityDataColumn("AggregateSerialNumber", typeof(string));
        /// <summary>
        /// Unlike the tach, Hobbs, Rin and Ptc groups, the cycles columns set neither a default
        /// value nor Copy = false, so new rows leave them DBNull unless filled.
        /// </summary>
        public readonly EntityDataColumn colCyclesRestriction = new EntityDataColumn("CyclesRestriction", typeof(int));
        public readonly EntityDataColumn colCyclesBefore = new EntityDataColumn("CyclesBefore", typeof(int));
        public readonly EntityDataColumn colCyclesTotal = new EntityDataColumn("CyclesTotal", typeof(int));
        public readonly EntityDataColumn colCyclesInitialStateID = new EntityDataColumn("CyclesInitialStateID", typeof(int));
        public readonly EntityDataColumn colMaintenanceSheetNumber = new EntityDataColumn("MaintenanceSheetNumber", typeof(string)) { Copy = false };
        /// <summary>
        /// Tach, Hobbs, Rin and Ptc values are decimal, while hours, takeoffs and cycles use int.
        /// Each of these four groups has a restriction, a before value, a total and an
        /// initial-state ID.
        /// </summary>
        public readonly EntityDataColumn colTachRestriction = new EntityDataColumn("TachRestriction", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colTachBefore = new EntityDataColumn("TachBefore", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colTachTotal = new EntityDataColumn("TachTotal", typeof(decimal)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colTachInitialStateID = new EntityDataColumn("TachInitialStateID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colHobbsRestriction = new EntityDataColumn("HobbsRestriction", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colHobbsBefore = new EntityDataColumn("HobbsBefore", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colHobbsTotal = new EntityDataColumn("HobbsTotal", typeof(decimal)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colHobbsInitialStateID = new EntityDataColumn("HobbsInitialStateID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colRinRestriction = new EntityDataColumn("RinRestriction", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colRinBefore = new EntityDataColumn("RinBefore", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colRinTotal = new EntityDataColumn("RinTotal", typeof(decimal)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colRinInitialStateID = new EntityDataColumn("RinInitialStateID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colPtcRestriction = new EntityDataColumn("PtcRestriction", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colPtcBefore = new EntityDataColumn("PtcBefore", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colPtcTotal = new EntityDataColumn("PtcTotal", typeof(decimal)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colPtcInitialStateID = new EntityDataColumn("PtcInitialStateID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colAggregateActivityID = new EntityDataColumn("AggregateActivityID", typeof(int));
        public readonly EntityDataColumn colManufacturerID = new EntityDataColumn("ManufacturerID", typeof(int));
        public readonly EntityDataColumn colBasedOnDocument = new EntityDataColumn("BasedOnDocument", typeof(string));
        public readonly EntityDataColumn colOrderedByDocument = new EntityDataColumn("OrderedByDocument", typeof(string));
        public readonly EntityDataColumn colCatalogNumber = new EntityDataColumn("CatalogNumber", typeof(string));
        /// <summary>
        /// Price and RequiredHours are decimal and have no default, so they start as DBNull.
        /// </summary>
        public readonly EntityDataColumn colPrice = new EntityDataColumn("Price", typeof(decimal));
        public readonly EntityDataColumn colRequiredHours = new EntityDataColumn("RequiredHours", typeof(decimal));
        public readonly EntityDataColumn colMaintenanceTaskID = new EntityDataColumn("MaintenanceTaskID", typeof(int));
        public readonly EntityDataColumn colIsMaintenanceTask = new EntityDataColumn("IsMaintenanceTask", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// TimePeriodUnit is the only column defaulting to a non-zero number, 1.
        /// </summary>
        public readonly EntityDataColumn colTimePeriodUnit = new EntityDataColumn("TimePeriodUnit", typeof(int)) { DefaultValue = 1 };
        public readonly EntityDataColumn colEndOfMonth = new EntityDataColumn("EndOfMonth", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// Although placed among the aggregate data, AggregateDescription is not part of
        /// AggregatesCommonFields.
        /// </summary>
        public readonly EntityDataColumn colAggregateDescription = new EntityDataColumn("AggregateDescription", typeof(string));
        public readonly EntityDataColumn colRecordEditDate = new EntityDataColumn("RecordEditDate", typeof(System.DateTime)) { Copy = false };
        public readonly EntityDataColumn colDateRealization = new EntityDataColumn("DateRealization", typeof(System.DateTime)) { Copy = false };
        public readonly EntityDataColumn colDatePlan = new EntityDataColumn("DatePlan", typeof(System.DateTime));
        public readonly EntityDataColumn colShowInCalendar = new EntityDataColumn("ShowInCalendar", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// FooID is the last column in the table and is kept out of AggregatesCommonFields.
        /// </summary>
        public readonly EntityDataColumn colFooID = new EntityDataColumn("FooID", typeof(int)) { Copy = false };

        /// <summary>
        /// A const, so its value is compiled into any code that references it; the constructor
        /// assigns it to TableName.
        /// </summary>
        public const string TABLE_NAME = "tblTechnicalLogBookDefect";

        /// <summary>
        /// Assigned once in the constructor. It is not readonly, but nothing in this class
        /// reassigns it.
        /// </summary>
        private ChangedColumnsHelper _changedColsHelper;
    }
}
