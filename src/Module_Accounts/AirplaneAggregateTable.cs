/*
 * Defines the columns of the typed aircraft-aggregate table and the constructor that assembles
 * them. Each column is a readonly field whose Copy flag, DefaultValue and ReadOnly setting the
 * partial class's logic relies on. ExecuteAggregate copies a row with DataUtility.CopyDataRow,
 * then sets totals, IsDone and PlanInServCal itself. The constructor first gives the difference
 * columns their "restriction minus total" expressions, then adds every column in one AddRange,
 * names the table and only then creates the changed-columns helper. DaysDiff gets no expression
 * and is filled by ComputeDaysDiff instead.
 */
namespace FO.Module_Accounts {
    using System.Linq;
    using System.Linq.Expressions;
    
    /// <summary>
    ///DataTable tblAirplaneToAggregate.
    ///</summary>
    public partial class AirplaneAggregateTable : FO.Data.TypedEntityDataTable<AirplaneAggregateRow> {
        /// <summary>
        ///DataTable name.
        ///</summary>
        private const string TABLE_NAME = "tblAirplaneToAggregate";

        /// <summary>
        /// Row identity. DeleteAggregate and HasChildrenAggregates read it with Field&lt;int&gt;
        /// and match it against ParentID of other rows. OnColumnChanging passes a change of this
        /// value through DataUtility.PropagateParentRowChange to ParentID, unless SuspendedRecalc
        /// is set.
        /// </summary>
        public readonly FO.Data.EntityDataColumnAutoIncrement colAirplaneToAggregateID = new FO.Data.EntityDataColumnAutoIncrement("AirplaneToAggregateID");
        /// <summary>
        /// AirplaneID and Registration are Copy = false. NormalizeRegistration overwrites
        /// Registration in every undeleted row inside BeginLoadData/EndLoadData.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colAirplaneID = new FO.Data.EntityDataColumn("AirplaneID", typeof(int)){Copy = false};
        public readonly FO.Data.EntityDataColumn colRegistration = new FO.Data.EntityDataColumn("Registration", typeof(string)){Copy = false};
        /// <summary>
        /// RestrictionName is the first column in the list that CopyFromOtherAirplane transfers by
        /// column name from a row of another aircraft.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRestrictionName = new FO.Data.EntityDataColumn("RestrictionName", typeof(string));
        /// <summary>
        /// A RestrictionDate equal to DateTime.MinValue makes ComputeDaysDiff leave DaysDiff
        /// untouched for that row. Because the column is DateTime, IsZerroOrLess skips the
        /// zero-restriction test for it and judges only DaysDiff.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRestrictionDate = new FO.Data.EntityDataColumn("RestrictionDate", typeof(System.DateTime));
        public readonly FO.Data.EntityDataColumn colDaysBefore = new FO.Data.EntityDataColumn("DaysBefore", typeof(int)){DefaultValue = 0};
        /// <summary>
        /// A restriction of 0, the default, means "no limit". IsZerroOrLess returns false for it,
        /// so a zero HoursDiff on such a row never counts as expired.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRestrictionHours = new FO.Data.EntityDataColumn("RestrictionHours", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHoursBefore = new FO.Data.EntityDataColumn("HoursBefore", typeof(int)){DefaultValue = 0};
        /// <summary>
        /// Total columns are Copy = false. ExecuteAggregate writes the totals onto the finished row
        /// and again onto the new row before ComputeNewLimits runs. HoursDiff subtracts this value
        /// from RestrictionHours.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colTotalHours = new FO.Data.EntityDataColumn("TotalHours", typeof(int)){DefaultValue = 0, Copy = false};
        /// <summary>
        /// IsInitialStateUsed compares all seven initial-state ID columns (hours, takeoffs, cycles,
        /// tach, hobbs, Rin, Ptc) with the given state's ID. This is the only one that sets Copy =
        /// true explicitly.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colHoursInitStateID = new FO.Data.EntityDataColumn("HoursInitStateID", typeof(int)){Copy = true};
        public readonly FO.Data.EntityDataColumn colRestrictionTakeoffs = new FO.Data.EntityDataColumn("RestrictionTakeoffs", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTakeoffsBefore = new FO.Data.EntityDataColumn("TakeoffsBefore", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTotalTakeoffs = new FO.Data.EntityDataColumn("TotalTakeoffs", typeof(int)){DefaultValue = 0, Copy = false};
        public readonly FO.Data.EntityDataColumn colTakeoffsInitStateID = new FO.Data.EntityDataColumn("TakeoffsInitStateID", typeof(int));
        public readonly FO.Data.EntityDataColumn colCyclesRestriction = new FO.Data.EntityDataColumn("CyclesRestriction", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colCyclesBefore = new FO.Data.EntityDataColumn("CyclesBefore", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colCyclesTotal = new FO.Data.EntityDataColumn("CyclesTotal", typeof(int)){DefaultValue = 0, Copy = false};
        public readonly FO.Data.EntityDataColumn colCyclesInitialStateID = new FO.Data.EntityDataColumn("CyclesInitialStateID", typeof(int));
        /// <summary>
        /// IsAnyAggregateExpired counts rows that have IsExpired set and IsDone clear.
        /// HasExpiredChild looks for an expired row whose ParentID equals the given row's ID.
        /// ExecuteAggregate clears it on the new row.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colIsExpired = new FO.Data.EntityDataColumn("IsExpired", typeof(bool)){DefaultValue = false};
        public readonly FO.Data.EntityDataColumn colIsPrintable = new FO.Data.EntityDataColumn("IsPrintable", typeof(bool)){DefaultValue = true};
        /// <summary>
        /// ExecuteAggregate sets this on the executed row and clears it on the new one. When
        /// preserverPrevious is false, the executed row is deleted afterwards anyway.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colIsDone = new FO.Data.EntityDataColumn("IsDone", typeof(bool)){DefaultValue = false, Copy = false};
        public readonly FO.Data.EntityDataColumn colAirplaneAggregateKindID = new FO.Data.EntityDataColumn("AirplaneAggregateKindID", typeof(int));
        /// <summary>
        /// Holds the time passed to ExecuteAggregate, written onto the row that was marked done.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colDateRealization = new FO.Data.EntityDataColumn("DateRealization", typeof(System.DateTime));
        public readonly FO.Data.EntityDataColumn colDateEntry = new FO.Data.EntityDataColumn("DateEntry", typeof(System.DateTime));
        public readonly FO.Data.EntityDataColumn colAggregateName = new FO.Data.EntityDataColumn("AggregateName", typeof(string));
        public readonly FO.Data.EntityDataColumn colAggregateType = new FO.Data.EntityDataColumn("AggregateType", typeof(string));
        public readonly FO.Data.EntityDataColumn colAggregateSerialNumber = new FO.Data.EntityDataColumn("AggregateSerialNumber", typeof(string));
        /// <summary>
        /// Although Copy = false, CopyFromOtherAirplane still transfers this column because it
        /// assigns its listed columns one by one.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colMaintenanceSheetNumber = new FO.Data.EntityDataColumn("MaintenanceSheetNumber", typeof(string)){Copy = false};
        /// <summary>
        /// The Prev columns receive the new row's current limits in ExecuteAggregate right before
        /// ComputeNewLimits. This keeps the previous limit for all eight kinds: date, hours,
        /// takeoffs, cycles, tach, hobbs, Rin and Ptc.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colRestrictionDatePrev = new FO.Data.EntityDataColumn("RestrictionDatePrev", typeof(System.DateTime));
        public readonly FO.Data.EntityDataColumn colDaysBI = new FO.Data.EntityDataColumn("DaysBI", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRestrictionHoursPrev = new FO.Data.EntityDataColumn("RestrictionHoursPrev", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHoursBI = new FO.Data.EntityDataColumn("HoursBI", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRestrictionTakeoffsPrev = new FO.Data.EntityDataColumn("RestrictionTakeoffsPrev", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTakeoffsBI = new FO.Data.EntityDataColumn("TakeoffsBI", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colCyclesRestrictionPrev = new FO.Data.EntityDataColumn("CyclesRestrictionPrev", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colCyclesBI = new FO.Data.EntityDataColumn("CyclesBI", typeof(int)){DefaultValue = 0};
        /// <summary>
        /// From the tach columns on, limits, totals and tolerances are decimal, while hours,
        /// takeoffs and cycles are int. IsZerroOrLess converts both through Decimal, so the two
        /// kinds are compared alike.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colTachRestrictionPrev = new FO.Data.EntityDataColumn("TachRestrictionPrev", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTachBI = new FO.Data.EntityDataColumn("TachBI", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTachRestriction = new FO.Data.EntityDataColumn("TachRestriction", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTachBefore = new FO.Data.EntityDataColumn("TachBefore", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTachTotal = new FO.Data.EntityDataColumn("TachTotal", typeof(decimal)){DefaultValue = 0, Copy = false};
        public readonly FO.Data.EntityDataColumn colTachInitialStateID = new FO.Data.EntityDataColumn("TachInitialStateID", typeof(int));
        public readonly FO.Data.EntityDataColumn colHobbsRestrictionPrev = new FO.Data.EntityDataColumn("HobbsRestrictionPrev", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHobbsBI = new FO.Data.EntityDataColumn("HobbsBI", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHobbsRestriction = new FO.Data.EntityDataColumn("HobbsRestriction", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHobbsBefore = new FO.Data.EntityDataColumn("HobbsBefore", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHobbsTotal = new FO.Data.EntityDataColumn("HobbsTotal", typeof(decimal)){DefaultValue = 0, Copy = false};
        public readonly FO.Data.EntityDataColumn colHobbsInitialStateID = new FO.Data.EntityDataColumn("HobbsInitialStateID", typeof(int));
        public readonly FO.Data.EntityDataColumn colRinRestrictionPrev = new FO.Data.EntityDataColumn("RinRestrictionPrev", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRinBI = new FO.Data.EntityDataColumn("RinBI", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRinRestriction = new FO.Data.EntityDataColumn("RinRestriction", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRinBefore = new FO.Data.EntityDataColumn("RinBefore", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRinTotal = new FO.Data.EntityDataColumn("RinTotal", typeof(decimal)){DefaultValue = 0, Copy = false};
        public readonly FO.Data.EntityDataColumn colRinInitialStateID = new FO.Data.EntityDataColumn("RinInitialStateID", typeof(int));
        public readonly FO.Data.EntityDataColumn colPtcRestrictionPrev = new FO.Data.EntityDataColumn("PtcRestrictionPrev", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colPtcBI = new FO.Data.EntityDataColumn("PtcBI", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colPtcRestriction = new FO.Data.EntityDataColumn("PtcRestriction", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colPtcBefore = new FO.Data.EntityDataColumn("PtcBefore", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colPtcTotal = new FO.Data.EntityDataColumn("PtcTotal", typeof(decimal)){DefaultValue = 0, Copy = false};
        public readonly FO.Data.EntityDataColumn colPtcInitialStateID = new FO.Data.EntityDataColumn("PtcInitialStateID", typeof(int));
        /// <summary>
        /// The period columns follow the same restriction/total/before pattern. They have no Prev
        /// or initial-state column, and IsAnyDiffExpired does not include PeriodsDiff.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colPeriodsRestriction = new FO.Data.EntityDataColumn("PeriodsRestriction", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colPeriodsTotal = new FO.Data.EntityDataColumn("PeriodsTotal", typeof(int)){DefaultValue = 0, Copy = false};
        public readonly FO.Data.EntityDataColumn colPeriodsBefore = new FO.Data.EntityDataColumn("PeriodsBefore", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colAggregateActivityID = new FO.Data.EntityDataColumn("AggregateActivityID", typeof(int));
        public readonly FO.Data.EntityDataColumn colRecordEditDate = new FO.Data.EntityDataColumn("RecordEditDate", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colDescription = new FO.Data.EntityDataColumn("Description", typeof(string));
        public readonly FO.Data.EntityDataColumn colManufacturerID = new FO.Data.EntityDataColumn("ManufacturerID", typeof(int));
        public readonly FO.Data.EntityDataColumn colBasedOnDocument = new FO.Data.EntityDataColumn("BasedOnDocument", typeof(string));
        public readonly FO.Data.EntityDataColumn colOrderedByDocument = new FO.Data.EntityDataColumn("OrderedByDocument", typeof(string));
        public readonly FO.Data.EntityDataColumn colCatalogNumber = new FO.Data.EntityDataColumn("CatalogNumber", typeof(string));
        /// <summary>
        /// Each limit kind has a pair of tolerance columns ending in P and N, all defaulting to 0.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colDaysToleranceP = new FO.Data.EntityDataColumn("DaysToleranceP", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colDaysToleranceN = new FO.Data.EntityDataColumn("DaysToleranceN", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHoursToleranceP = new FO.Data.EntityDataColumn("HoursToleranceP", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHoursToleranceN = new FO.Data.EntityDataColumn("HoursToleranceN", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTakeoffsToleranceP = new FO.Data.EntityDataColumn("TakeoffsToleranceP", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTakeoffsToleranceN = new FO.Data.EntityDataColumn("TakeoffsToleranceN", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colCyclesToleranceP = new FO.Data.EntityDataColumn("CyclesToleranceP", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colCyclesToleranceN = new FO.Data.EntityDataColumn("CyclesToleranceN", typeof(int)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTachToleranceP = new FO.Data.EntityDataColumn("TachToleranceP", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colTachToleranceN = new FO.Data.EntityDataColumn("TachToleranceN", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHobbsToleranceP = new FO.Data.EntityDataColumn("HobbsToleranceP", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colHobbsToleranceN = new FO.Data.EntityDataColumn("HobbsToleranceN", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRinToleranceP = new FO.Data.EntityDataColumn("RinToleranceP", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colRinToleranceN = new FO.Data.EntityDataColumn("RinToleranceN", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colPtcToleranceP = new FO.Data.EntityDataColumn("PtcToleranceP", typeof(decimal)){DefaultValue = 0};
        public readonly FO.Data.EntityDataColumn colPtcToleranceN = new FO.Data.EntityDataColumn("PtcToleranceN", typeof(decimal)){DefaultValue = 0};
        /// <summary>
        /// Copy = false, so a row created by ExecuteAggregate gets its ParentID only from code.
        /// DeleteAggregate sets this to DBNull in every undeleted child before deleting the parent.
        /// Reads use ConvertField&lt;int&gt;, so a null ParentID is compared as whatever that
        /// conversion returns.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colParentID = new FO.Data.EntityDataColumn("ParentID", typeof(int)){Copy = false};
        /// <summary>
        /// Price and RequiredHours are overwritten from the global maintenance-task list whenever
        /// MaintenanceTaskID is nonzero. SetRowDataFromMaintenanceTaskList sets both to DBNull when
        /// the ID is 0.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colPrice = new FO.Data.EntityDataColumn("Price", typeof(decimal));
        public readonly FO.Data.EntityDataColumn colRequiredHours = new FO.Data.EntityDataColumn("RequiredHours", typeof(decimal));
        /// <summary>
        /// An ID of 0 is treated as "no task". SetRowDataFromMaintenanceTaskList then clears
        /// IsMaintenanceTask, while SetDataFromMaintenanceTaskList skips the row.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colMaintenanceTaskID = new FO.Data.EntityDataColumn("MaintenanceTaskID", typeof(int));
        public readonly FO.Data.EntityDataColumn colIsMaintenanceTask = new FO.Data.EntityDataColumn("IsMaintenanceTask", typeof(bool)){DefaultValue = false};
        /// <summary>
        /// TimePeriodUnit defaults to 1. Together with EndOfMonth it closes the column list that
        /// CopyFromOtherAirplane transfers between aircraft.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colTimePeriodUnit = new FO.Data.EntityDataColumn("TimePeriodUnit", typeof(int)){DefaultValue = 1};
        public readonly FO.Data.EntityDataColumn colEndOfMonth = new FO.Data.EntityDataColumn("EndOfMonth", typeof(bool)){DefaultValue = false};
        public readonly FO.Data.EntityDataColumn colDatePlan = new FO.Data.EntityDataColumn("DatePlan", typeof(System.DateTime));
        public readonly FO.Data.EntityDataColumn colShowInCalendar = new FO.Data.EntityDataColumn("ShowInCalendar", typeof(bool)){DefaultValue = false};
        public readonly FO.Data.EntityDataColumn colJobCardID = new FO.Data.EntityDataColumn("JobCardID", typeof(int));
        public readonly FO.Data.EntityDataColumn colIsCritical = new FO.Data.EntityDataColumn("IsCritical", typeof(bool)){DefaultValue = false};
        /// <summary>
        /// There is one next-date column per counter kind plus NextDateFirst. All are Copy = false,
        /// like the totals.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colNextDateHours = new FO.Data.EntityDataColumn("NextDateHours", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colNextDateTakeoffs = new FO.Data.EntityDataColumn("NextDateTakeoffs", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colNextDateCycles = new FO.Data.EntityDataColumn("NextDateCycles", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colNextDateTachs = new FO.Data.EntityDataColumn("NextDateTachs", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colNextDateHobbs = new FO.Data.EntityDataColumn("NextDateHobbs", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colNextDateRin = new FO.Data.EntityDataColumn("NextDateRin", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colNextDatePtc = new FO.Data.EntityDataColumn("NextDatePtc", typeof(System.DateTime)){Copy = false};
        public readonly FO.Data.EntityDataColumn colNextDateFirst = new FO.Data.EntityDataColumn("NextDateFirst", typeof(System.DateTime)){Copy = false};
        /// <summary>
        /// ShowInServCal carries over to a new row, but PlanInServCal is Copy = false.
        /// ExecuteAggregate also sets PlanInServCal to false on the new row explicitly.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colShowInServCal = new FO.Data.EntityDataColumn("ShowInServCal", typeof(bool)){DefaultValue = false, Copy = true};
        public readonly FO.Data.EntityDataColumn colPlanInServCal = new FO.Data.EntityDataColumn("PlanInServCal", typeof(bool)){DefaultValue = false, Copy = false};
        /// <summary>
        /// The difference columns except DaysDiff get an Expression in the constructor and are
        /// recalculated by the DataTable whenever their operands change.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colHoursDiff = new FO.Data.EntityDataColumn("HoursDiff", typeof(int)){ReadOnly = true};
        public readonly FO.Data.EntityDataColumn colTOsDiff = new FO.Data.EntityDataColumn("TOsDiff", typeof(int)){ReadOnly = true};
        /// <summary>
        /// DaysDiff has no expression, so ComputeDaysDiff briefly clears ReadOnly to write it. For
        /// example, a RestrictionDate ten days after today gives 10, and today or earlier gives 0
        /// or less, which IsAnyDiffExpired treats as expired.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colDaysDiff = new FO.Data.EntityDataColumn("DaysDiff", typeof(int)){ReadOnly = true, IsComputed = true};
        public readonly FO.Data.EntityDataColumn colCyclesDiff = new FO.Data.EntityDataColumn("CyclesDiff", typeof(int)){ReadOnly = true};
        public readonly FO.Data.EntityDataColumn colTachDiff = new FO.Data.EntityDataColumn("TachDiff", typeof(decimal)){ReadOnly = true};
        public readonly FO.Data.EntityDataColumn colHobbsDiff = new FO.Data.EntityDataColumn("HobbsDiff", typeof(decimal)){ReadOnly = true};
        public readonly FO.Data.EntityDataColumn colRinDiff = new FO.Data.EntityDataColumn("RinDiff", typeof(decimal)){ReadOnly = true};
        public readonly FO.Data.EntityDataColumn colPtcDiff = new FO.Data.EntityDataColumn("PtcDiff", typeof(decimal)){ReadOnly = true};
        public readonly FO.Data.EntityDataColumn colPeriodsDiff = new FO.Data.EntityDataColumn("PeriodsDiff", typeof(decimal)){ReadOnly = true};

        /// <summary>
        ///Constructor.
        ///</summary>
        public AirplaneAggregateTable() {
            {
                // prepare here some columns that have values computed from other columns ==============

                this.colHoursDiff.Expression = string.Format("{0}-{1}", colRestrictionHours.ColumnName, colTotalHours.ColumnName);
                // Example: RestrictionTakeoffs 500 and TotalTakeoffs 480 give a TOsDiff of 20. At
                // 500 takeoffs the diff is 0, and IsZerroOrLess reports it expired because the
                // restriction is nonzero.
                this.colTOsDiff.Expression = string.Format("{0}-{1}", colRestrictionTakeoffs.ColumnName, colTotalTakeoffs.ColumnName);
                this.colCyclesDiff.Expression = string.Format("{0}-{1}", colCyclesRestriction.ColumnName, colCyclesTotal.ColumnName);
                // The decimal operands give decimal results. For example, a TachRestriction of
                // 1200.5 and a TachTotal of 1190.0 give a TachDiff of 10.5.
                this.colTachDiff.Expression = string.Format("{0}-{1}", colTachRestriction.ColumnName, colTachTotal.ColumnName);
                this.colHobbsDiff.Expression = string.Format("{0}-{1}", colHobbsRestriction.ColumnName, colHobbsTotal.ColumnName);
                this.colRinDiff.Expression = string.Format("{0}-{1}", colRinRestriction.ColumnName, colRinTotal.ColumnName);
                this.colPtcDiff.Expression = string.Format("{0}-{1}", colPtcRestriction.ColumnName, colPtcTotal.ColumnName);
                // PeriodsDiff is declared decimal even though both of its operands are int
                // columns.
                this.colPeriodsDiff.Expression = string.Format("{0}-{1}", colPeriodsRestriction.ColumnName, colPeriodsTotal.ColumnName);

                // =====================================================

                FO.Data.EntityDataColumn[] cols = {
                    colAirplaneToAggregateID,
                    colAirplaneID,
                    colRegistration,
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
                    colCyclesRestriction,
                    colCyclesBefore,
                    colCyclesTotal,
                    colCyclesInitialStateID,
                    colIsExpired,
                    colIsPrintable,
                    colIsDone,
                    colAirplaneAggregateKindID,
                    colDateRealization,
                    colDateEntry,
                    colAggregateName,
                    colAggregateType,
                    colAggregateSerialNumber,
                    colMaintenanceSheetNumber,
                    colRestrictionDatePrev,
                    colDaysBI,
                    colRestrictionHoursPrev,
                    colHoursBI,
                    colRestrictionTakeoffsPrev,
                    colTakeoffsBI,
                    colCyclesRestrictionPrev,
                    colCyclesBI,
                    colTachRestrictionPrev,
                    colTachBI,
                    colTachRestriction,
                    colTachBefore,
                    colTachTotal,
                    colTachInitialStateID,
                    colHobbsRestrictionPrev,
                    colHobbsBI,
                    colHobbsRestriction,
                    colHobbsBefore,
                    colHobbsTotal,
                    colHobbsInitialStateID,
                    colRinRestrictionPrev,
                    colRinBI,
                    colRinRestriction,
                    colRinBefore,
                    colRinTotal,
                    colRinInitialStateID,
                    colPtcRestrictionPrev,
                    colPtcBI,
                    colPtcRestriction,
                    colPtcBefore,
                    colPtcTotal,
                    colPtcInitialStateID,
                    colPeriodsRestriction,
                    colPeriodsTotal,
                    colPeriodsBefore,
                    colAggregateActivityID,
                    colRecordEditDate,
                    colDescription,
                    colManufacturerID,
                    colBasedOnDocument,
                    colOrderedByDocument,
                    colCatalogNumber,
                    colDaysToleranceP,
                    colDaysToleranceN,
                    colHoursToleranceP,
                    colHoursToleranceN,
                    colTakeoffsToleranceP,
                    colTakeoffsToleranceN,
                    colCyclesToleranceP,
                    colCyclesToleranceN,
                    colTachToleranceP,
                    colTachToleranceN,
                    colHobbsToleranceP,
                    colHobbsToleranceN,
                    colRinToleranceP,
                    colRinToleranceN,
                    colPtcToleranceP,
                    colPtcToleranceN,
                    colParentID,
                    colPrice,
                    colRequiredHours,
                    colMaintenanceTaskID,
                    colIsMaintenanceTask,
                    colTimePeriodUnit,
                    colEndOfMonth,
                    colDatePlan,
                    colShowInCalendar,
                    colJobCardID,
                    colIsCritical,
                    colNextDateHours,
                    colNextDateTakeoffs,
                    colNextDateCycles,
                    colNextDateTachs,
                    colNextDateHobbs,
                    colNextDateRin,
                    colNextDatePtc,
                    colNextDateFirst,
                    colShowInServCal,
                    colPlanInServCal,
                    colHoursDiff,
                    colTOsDiff,
                    colDaysDiff,
                    colCyclesDiff,
                    colTachDiff,
                    colHobbsDiff,
                    colRinDiff,
                    colPtcDiff,
                    colPeriodsDiff};
                // Columns are added in array order, which fixes their index order in the table.
                // Each expression column comes after the restriction and total columns it refers
                // to.
                Columns.AddRange(cols);
                // TABLE_NAME is the only table name set here.
                TableName = TABLE_NAME;
            }

            // Created after all columns are in the table, since the helper receives the finished
            // table. The ChangedColumns property in the other part of the class returns its
            // collection.
            _changedColsHelper = new FO.Data.ChangedColumnsHelper(this);
        }
    }
}
