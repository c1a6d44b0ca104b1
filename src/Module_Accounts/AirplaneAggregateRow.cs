/*
 * Wraps one row of AirplaneAggregateTable as typed properties and moves its maintenance limits
 * forward. Each property reads its column through GetValue<T> with the column object exposed by
 * TypedTable and writes through the DataRow indexer, so all state lives in the underlying DataRow
 * and nothing is cached in the class. Each counter (hours, takeoffs, cycles, tach, hobbs, rin,
 * ptc) has a previous limit, an interval (the BI column), a current limit and a running total.
 * ComputeNewLimits uses these four columns to push each limit forward and to count periods, and
 * CanExtendPeriods reports whether the period count may still grow. The nullable date columns are
 * stored as DBNull when set to null.
 */
namespace FO.Module_Accounts {
    
    
    /// <summary>
    ///Represents the strongly named DataRow class.
    ///</summary>
    public class AirplaneAggregateRow : FO.Data.TypedDataRow<AirplaneAggregateTable>, IAirplaneLimit {
        
        /// <summary>
        ///Initialize instance.
        ///</summary>
        public AirplaneAggregateRow(global::System.Data.DataRowBuilder bld) : 
                base(bld) {
        }
        
        /// <summary>
        /// Every property in this class has the same shape: the getter converts the stored value
        /// through GetValue&lt;T&gt; with the matching column object held by TypedTable, and the
        /// setter assigns through the DataRow indexer. A write therefore changes the row in place
        /// and raises the table's usual column change handling; there is no field to keep in sync.
        /// </summary>
        public int AirplaneToAggregateID {
            get {
                return this.GetValue<int>(this.TypedTable.colAirplaneToAggregateID);
            }
            set {
                this[this.TypedTable.colAirplaneToAggregateID] = value;
            }
        }
        
        /// <summary>
        /// Plain column accessor with no logic of its own, following the same read and write path
        /// as the properties around it.
        /// </summary>
        public int AirplaneID {
            get {
                return this.GetValue<int>(this.TypedTable.colAirplaneID);
            }
            set {
                this[this.TypedTable.colAirplaneID] = value;
            }
        }
        
        public string Registration {
            get {
                return this.GetValue<string>(this.TypedTable.colRegistration);
            }
            set {
                this[this.TypedTable.colRegistration] = value;
            }
        }
        
        public string RestrictionName {
            get {
                return this.GetValue<string>(this.TypedTable.colRestrictionName);
            }
            set {
                this[this.TypedTable.colRestrictionName] = value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits overwrites this only when RestrictionDatePrev is not DateTime.MinValue
        /// and DaysBI is positive. The new value is built from the time passed to that method, not
        /// from this column's old value, so calling it twice with the same time gives the same
        /// date.
        /// </summary>
        public System.DateTime RestrictionDate {
            get {
                return this.GetValue<System.DateTime>(this.TypedTable.colRestrictionDate);
            }
            set {
                this[this.TypedTable.colRestrictionDate] = value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits never reads this column; the date recompute uses DaysBI instead.
        /// </summary>
        public int DaysBefore {
            get {
                return this.GetValue<int>(this.TypedTable.colDaysBefore);
            }
            set {
                this[this.TypedTable.colDaysBefore] = value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits replaces this with RestrictionHoursPrev plus HoursBI times 60 whenever
        /// HoursBI is positive. For example, Prev 1200 and HoursBI 5 give 1500, so this column
        /// counts in units 60 times finer than HoursBI.
        /// </summary>
        public int RestrictionHours {
            get {
                return this.GetValue<int>(this.TypedTable.colRestrictionHours);
            }
            set {
                this[this.TypedTable.colRestrictionHours] = value;
            }
        }
        
        /// <summary>
        /// Like the other Before columns, this is not read by ComputeNewLimits or CanExtendPeriods.
        /// </summary>
        public int HoursBefore {
            get {
                return this.GetValue<int>(this.TypedTable.colHoursBefore);
            }
            set {
                this[this.TypedTable.colHoursBefore] = value;
            }
        }
        
        /// <summary>
        /// Acts as the ceiling for RestrictionHoursPrev in ComputeNewLimits. A previous limit at or
        /// above this total is pulled down to it before the interval is added.
        /// </summary>
        public int TotalHours {
            get {
                return this.GetValue<int>(this.TypedTable.colTotalHours);
            }
            set {
                this[this.TypedTable.colTotalHours] = value;
            }
        }
        
        /// <summary>
        /// Stored and returned as is; the limit computation in this class does not use it.
        /// </summary>
        public int HoursInitStateID {
            get {
                return this.GetValue<int>(this.TypedTable.colHoursInitStateID);
            }
            set {
                this[this.TypedTable.colHoursInitStateID] = value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits sets this to RestrictionTakeoffsPrev plus TakeoffsBI with no scaling,
        /// unlike the hours limit. For example, Prev 300 and TakeoffsBI 50 give 350.
        /// </summary>
        public int RestrictionTakeoffs {
            get {
                return this.GetValue<int>(this.TypedTable.colRestrictionTakeoffs);
            }
            set {
                this[this.TypedTable.colRestrictionTakeoffs] = value;
            }
        }
        
        public int TakeoffsBefore {
            get {
                return this.GetValue<int>(this.TypedTable.colTakeoffsBefore);
            }
            set {
                this[this.TypedTable.colTakeoffsBefore] = value;
            }
        }
        
        /// <summary>
        /// Ceiling for RestrictionTakeoffsPrev when ComputeNewLimits clamps the previous takeoff
        /// limit.
        /// </summary>
        public int TotalTakeoffs {
            get {
                return this.GetValue<int>(this.TypedTable.colTotalTakeoffs);
            }
            set {
                this[this.TypedTable.colTotalTakeoffs] = value;
            }
        }
        
        public int TakeoffsInitStateID {
            get {
                return this.GetValue<int>(this.TypedTable.colTakeoffsInitStateID);
            }
            set {
                this[this.TypedTable.colTakeoffsInitStateID] = value;
            }
        }
        
        /// <summary>
        /// The cycle columns put the counter name first (CyclesRestriction, CyclesRestrictionPrev,
        /// CyclesTotal), but they play the same roles as the hours and takeoff columns.
        /// ComputeNewLimits sets this to CyclesRestrictionPrev plus CyclesBI.
        /// </summary>
        public int CyclesRestriction {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesRestriction);
            }
            set {
                this[this.TypedTable.colCyclesRestriction] = value;
            }
        }
        
        public int CyclesBefore {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesBefore);
            }
            set {
                this[this.TypedTable.colCyclesBefore] = value;
            }
        }
        
        /// <summary>
        /// Ceiling for CyclesRestrictionPrev in the clamp step of ComputeNewLimits.
        /// </summary>
        public int CyclesTotal {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesTotal);
            }
            set {
                this[this.TypedTable.colCyclesTotal] = value;
            }
        }
        
        public int CyclesInitialStateID {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesInitialStateID);
            }
            set {
                this[this.TypedTable.colCyclesInitialStateID] = value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits does not touch this flag. After the limits move it keeps whatever value
        /// was loaded or set by the caller.
        /// </summary>
        public bool IsExpired {
            get {
                return this.GetValue<bool>(this.TypedTable.colIsExpired);
            }
            set {
                this[this.TypedTable.colIsExpired] = value;
            }
        }
        
        public bool IsPrintable {
            get {
                return this.GetValue<bool>(this.TypedTable.colIsPrintable);
            }
            set {
                this[this.TypedTable.colIsPrintable] = value;
            }
        }
        
        public bool IsDone {
            get {
                return this.GetValue<bool>(this.TypedTable.colIsDone);
            }
            set {
                this[this.TypedTable.colIsDone] = value;
            }
        }
        
        /// <summary>
        /// Plain int column accessor; nothing in this class reads it.
        /// </summary>
        public int AirplaneAggregateKindID {
            get {
                return this.GetValue<int>(this.TypedTable.colAirplaneAggregateKindID);
            }
            set {
                this[this.TypedTable.colAirplaneAggregateKindID] = value;
            }
        }
        
        public System.DateTime DateRealization {
            get {
                return this.GetValue<System.DateTime>(this.TypedTable.colDateRealization);
            }
            set {
                this[this.TypedTable.colDateRealization] = value;
            }
        }
        
        public System.DateTime DateEntry {
            get {
                return this.GetValue<System.DateTime>(this.TypedTable.colDateEntry);
            }
            set {
                this[this.TypedTable.colDateEntry] = value;
            }
        }
        
        /// <summary>
        /// String columns are returned through GetValue&lt;string&gt; like the rest; this class
        /// applies no trimming or validation.
        /// </summary>
        public string AggregateName {
            get {
                return this.GetValue<string>(this.TypedTable.colAggregateName);
            }
            set {
                this[this.TypedTable.colAggregateName] = value;
            }
        }
        
        public string AggregateType {
            get {
                return this.GetValue<string>(this.TypedTable.colAggregateType);
            }
            set {
                this[this.TypedTable.colAggregateType] = value;
            }
        }
        
        public string AggregateSerialNumber {
            get {
                return this.GetValue<string>(this.TypedTable.colAggregateSerialNumber);
            }
            set {
                this[this.TypedTable.colAggregateSerialNumber] = value;
            }
        }
        
        public string MaintenanceSheetNumber {
            get {
                return this.GetValue<string>(this.TypedTable.colMaintenanceSheetNumber);
            }
            set {
                this[this.TypedTable.colMaintenanceSheetNumber] = value;
            }
        }
        
        /// <summary>
        /// DateTime.MinValue here makes ComputeNewLimits skip the date recompute, so a row without
        /// a previous date keeps its RestrictionDate. Unlike the numeric Prev columns, this one is
        /// never written by ComputeNewLimits.
        /// </summary>
        public System.DateTime RestrictionDatePrev {
            get {
                return this.GetValue<System.DateTime>(this.TypedTable.colRestrictionDatePrev);
            }
            set {
                this[this.TypedTable.colRestrictionDatePrev] = value;
            }
        }
        
        /// <summary>
        /// Passed as the count to FO.Gen.TimePeriodUnit.GetEndDate together with TimePeriodUnit and
        /// EndOfMonth. A zero or negative value leaves RestrictionDate unchanged.
        /// </summary>
        public int DaysBI {
            get {
                return this.GetValue<int>(this.TypedTable.colDaysBI);
            }
            set {
                this[this.TypedTable.colDaysBI] = value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits rewrites this before it derives the new hours limit, setting it to the
        /// smaller of itself and TotalHours. With Prev 1200 and TotalHours 1100 it drops to 1100;
        /// with TotalHours 1300 it stays 1200.
        /// </summary>
        public int RestrictionHoursPrev {
            get {
                return this.GetValue<int>(this.TypedTable.colRestrictionHoursPrev);
            }
            set {
                this[this.TypedTable.colRestrictionHoursPrev] = value;
            }
        }
        
        /// <summary>
        /// Only a positive value triggers the hours recompute. The value is multiplied by 60 before
        /// it is added to RestrictionHoursPrev.
        /// </summary>
        public int HoursBI {
            get {
                return this.GetValue<int>(this.TypedTable.colHoursBI);
            }
            set {
                this[this.TypedTable.colHoursBI] = value;
            }
        }
        
        /// <summary>
        /// Clamped by ComputeNewLimits to at most TotalTakeoffs, and then used as the base for the
        /// new RestrictionTakeoffs.
        /// </summary>
        public int RestrictionTakeoffsPrev {
            get {
                return this.GetValue<int>(this.TypedTable.colRestrictionTakeoffsPrev);
            }
            set {
                this[this.TypedTable.colRestrictionTakeoffsPrev] = value;
            }
        }
        
        /// <summary>
        /// Gates the takeoff recompute. Zero or negative leaves RestrictionTakeoffsPrev and
        /// RestrictionTakeoffs as they are.
        /// </summary>
        public int TakeoffsBI {
            get {
                return this.GetValue<int>(this.TypedTable.colTakeoffsBI);
            }
            set {
                this[this.TypedTable.colTakeoffsBI] = value;
            }
        }
        
        /// <summary>
        /// Clamped to at most CyclesTotal and then used as the base for CyclesRestriction, in the
        /// same two steps as the other counters.
        /// </summary>
        public int CyclesRestrictionPrev {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesRestrictionPrev);
            }
            set {
                this[this.TypedTable.colCyclesRestrictionPrev] = value;
            }
        }
        
        /// <summary>
        /// Gates the cycle recompute and is added unscaled to the clamped previous limit.
        /// </summary>
        public int CyclesBI {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesBI);
            }
            set {
                this[this.TypedTable.colCyclesBI] = value;
            }
        }
        
        /// <summary>
        /// The tach columns are decimal, so the clamp compares boxed decimals through IComparable.
        /// Fractional values keep their full precision through the min and the addition.
        /// </summary>
        public decimal TachRestrictionPrev {
            get {
                return this.GetValue<decimal>(this.TypedTable.colTachRestrictionPrev);
            }
            set {
                this[this.TypedTable.colTachRestrictionPrev] = value;
            }
        }
        
        /// <summary>
        /// Compared with a decimal zero, so any positive fraction such as 0.1 triggers the tach
        /// recompute.
        /// </summary>
        public decimal TachBI {
            get {
                return this.GetValue<decimal>(this.TypedTable.colTachBI);
            }
            set {
                this[this.TypedTable.colTachBI] = value;
            }
        }
        
        /// <summary>
        /// Set to the clamped TachRestrictionPrev plus TachBI. For example, Prev 250.5, TachTotal
        /// 240.2 and BI 100 first lower Prev to 240.2 and then give 340.2.
        /// </summary>
        public decimal TachRestriction {
            get {
                return this.GetValue<decimal>(this.TypedTable.colTachRestriction);
            }
            set {
                this[this.TypedTable.colTachRestriction] = value;
            }
        }
        
        public decimal TachBefore {
            get {
                return this.GetValue<decimal>(this.TypedTable.colTachBefore);
            }
            set {
                this[this.TypedTable.colTachBefore] = value;
            }
        }
        
        /// <summary>
        /// Ceiling for TachRestrictionPrev in the clamp step.
        /// </summary>
        public decimal TachTotal {
            get {
                return this.GetValue<decimal>(this.TypedTable.colTachTotal);
            }
            set {
                this[this.TypedTable.colTachTotal] = value;
            }
        }
        
        /// <summary>
        /// Not used by the limit computation, like the other InitialStateID columns.
        /// </summary>
        public int TachInitialStateID {
            get {
                return this.GetValue<int>(this.TypedTable.colTachInitialStateID);
            }
            set {
                this[this.TypedTable.colTachInitialStateID] = value;
            }
        }
        
        /// <summary>
        /// Hobbs columns follow the tach pattern: this previous limit is clamped to HobbsTotal
        /// whenever HobbsBI is positive.
        /// </summary>
        public decimal HobbsRestrictionPrev {
            get {
                return this.GetValue<decimal>(this.TypedTable.colHobbsRestrictionPrev);
            }
            set {
                this[this.TypedTable.colHobbsRestrictionPrev] = value;
            }
        }
        
        /// <summary>
        /// A positive value triggers the hobbs recompute and is added unscaled.
        /// </summary>
        public decimal HobbsBI {
            get {
                return this.GetValue<decimal>(this.TypedTable.colHobbsBI);
            }
            set {
                this[this.TypedTable.colHobbsBI] = value;
            }
        }
        
        /// <summary>
        /// Set by ComputeNewLimits to HobbsRestrictionPrev, after clamping, plus HobbsBI.
        /// </summary>
        public decimal HobbsRestriction {
            get {
                return this.GetValue<decimal>(this.TypedTable.colHobbsRestriction);
            }
            set {
                this[this.TypedTable.colHobbsRestriction] = value;
            }
        }
        
        public decimal HobbsBefore {
            get {
                return this.GetValue<decimal>(this.TypedTable.colHobbsBefore);
            }
            set {
                this[this.TypedTable.colHobbsBefore] = value;
            }
        }
        
        public decimal HobbsTotal {
            get {
                return this.GetValue<decimal>(this.TypedTable.colHobbsTotal);
            }
            set {
                this[this.TypedTable.colHobbsTotal] = value;
            }
        }
        
        public int HobbsInitialStateID {
            get {
                return this.GetValue<int>(this.TypedTable.colHobbsInitialStateID);
            }
            set {
                this[this.TypedTable.colHobbsInitialStateID] = value;
            }
        }
        
        /// <summary>
        /// Rin previous limit, clamped to RinTotal by ComputeNewLimits when RinBI is positive.
        /// </summary>
        public decimal RinRestrictionPrev {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRinRestrictionPrev);
            }
            set {
                this[this.TypedTable.colRinRestrictionPrev] = value;
            }
        }
        
        /// <summary>
        /// Gates the rin recompute; compared with decimal zero, so fractional intervals count.
        /// </summary>
        public decimal RinBI {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRinBI);
            }
            set {
                this[this.TypedTable.colRinBI] = value;
            }
        }
        
        /// <summary>
        /// Set to the clamped RinRestrictionPrev plus RinBI.
        /// </summary>
        public decimal RinRestriction {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRinRestriction);
            }
            set {
                this[this.TypedTable.colRinRestriction] = value;
            }
        }
        
        public decimal RinBefore {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRinBefore);
            }
            set {
                this[this.TypedTable.colRinBefore] = value;
            }
        }
        
        public decimal RinTotal {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRinTotal);
            }
            set {
                this[this.TypedTable.colRinTotal] = value;
            }
        }
        
        public int RinInitialStateID {
            get {
                return this.GetValue<int>(this.TypedTable.colRinInitialStateID);
            }
            set {
                this[this.TypedTable.colRinInitialStateID] = value;
            }
        }
        
        /// <summary>
        /// Ptc previous limit, clamped to PtcTotal when PtcBI is positive. Ptc is the last counter
        /// handled before the period count.
        /// </summary>
        public decimal PtcRestrictionPrev {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPtcRestrictionPrev);
            }
            set {
                this[this.TypedTable.colPtcRestrictionPrev] = value;
            }
        }
        
        /// <summary>
        /// Gates the ptc recompute and is added to the clamped previous limit.
        /// </summary>
        public decimal PtcBI {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPtcBI);
            }
            set {
                this[this.TypedTable.colPtcBI] = value;
            }
        }
        
        /// <summary>
        /// Set by ComputeNewLimits to PtcRestrictionPrev plus PtcBI.
        /// </summary>
        public decimal PtcRestriction {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPtcRestriction);
            }
            set {
                this[this.TypedTable.colPtcRestriction] = value;
            }
        }
        
        public decimal PtcBefore {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPtcBefore);
            }
            set {
                this[this.TypedTable.colPtcBefore] = value;
            }
        }
        
        public decimal PtcTotal {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPtcTotal);
            }
            set {
                this[this.TypedTable.colPtcTotal] = value;
            }
        }
        
        public int PtcInitialStateID {
            get {
                return this.GetValue<int>(this.TypedTable.colPtcInitialStateID);
            }
            set {
                this[this.TypedTable.colPtcInitialStateID] = value;
            }
        }
        
        /// <summary>
        /// Zero is treated specially. CanExtendPeriods returns true for it, yet ComputeNewLimits
        /// never raises PeriodsTotal while it is zero, as long as PeriodsTotal is not negative.
        /// </summary>
        public int PeriodsRestriction {
            get {
                return this.GetValue<int>(this.TypedTable.colPeriodsRestriction);
            }
            set {
                this[this.TypedTable.colPeriodsRestriction] = value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits adds one per call only while this is below PeriodsRestriction, so it
        /// stops at that value. With a restriction of 3 it goes 0, 1, 2, 3 and then stays at 3.
        /// </summary>
        public int PeriodsTotal {
            get {
                return this.GetValue<int>(this.TypedTable.colPeriodsTotal);
            }
            set {
                this[this.TypedTable.colPeriodsTotal] = value;
            }
        }
        
        /// <summary>
        /// Not read by ComputeNewLimits or CanExtendPeriods.
        /// </summary>
        public int PeriodsBefore {
            get {
                return this.GetValue<int>(this.TypedTable.colPeriodsBefore);
            }
            set {
                this[this.TypedTable.colPeriodsBefore] = value;
            }
        }
        
        public int ManufacturerID {
            get {
                return this.GetValue<int>(this.TypedTable.colManufacturerID);
            }
            set {
                this[this.TypedTable.colManufacturerID] = value;
            }
        }
        
        public string BasedOnDocument {
            get {
                return this.GetValue<string>(this.TypedTable.colBasedOnDocument);
            }
            set {
                this[this.TypedTable.colBasedOnDocument] = value;
            }
        }
        
        public string OrderedByDocument {
            get {
                return this.GetValue<string>(this.TypedTable.colOrderedByDocument);
            }
            set {
                this[this.TypedTable.colOrderedByDocument] = value;
            }
        }
        
        /// <summary>
        /// The P and N tolerance pairs for each counter are plain columns. None of them enters
        /// ComputeNewLimits or CanExtendPeriods, so limits move without any tolerance applied here.
        /// </summary>
        public int DaysToleranceP {
            get {
                return this.GetValue<int>(this.TypedTable.colDaysToleranceP);
            }
            set {
                this[this.TypedTable.colDaysToleranceP] = value;
            }
        }
        
        public int DaysToleranceN {
            get {
                return this.GetValue<int>(this.TypedTable.colDaysToleranceN);
            }
            set {
                this[this.TypedTable.colDaysToleranceN] = value;
            }
        }
        
        public int HoursToleranceP {
            get {
                return this.GetValue<int>(this.TypedTable.colHoursToleranceP);
            }
            set {
                this[this.TypedTable.colHoursToleranceP] = value;
            }
        }
        
        public int HoursToleranceN {
            get {
                return this.GetValue<int>(this.TypedTable.colHoursToleranceN);
            }
            set {
                this[this.TypedTable.colHoursToleranceN] = value;
            }
        }
        
        public int TakeoffsToleranceP {
            get {
                return this.GetValue<int>(this.TypedTable.colTakeoffsToleranceP);
            }
            set {
                this[this.TypedTable.colTakeoffsToleranceP] = value;
            }
        }
        
        public int TakeoffsToleranceN {
            get {
                return this.GetValue<int>(this.TypedTable.colTakeoffsToleranceN);
            }
            set {
                this[this.TypedTable.colTakeoffsToleranceN] = value;
            }
        }
        
        public int CyclesToleranceP {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesToleranceP);
            }
            set {
                this[this.TypedTable.colCyclesToleranceP] = value;
            }
        }
        
        public int CyclesToleranceN {
            get {
                return this.GetValue<int>(this.TypedTable.colCyclesToleranceN);
            }
            set {
                this[this.TypedTable.colCyclesToleranceN] = value;
            }
        }
        
        /// <summary>
        /// Decimal tolerance pairs for the decimal counters (tach, hobbs, rin, ptc), read and
        /// written without conversion.
        /// </summary>
        public decimal TachToleranceP {
            get {
                return this.GetValue<decimal>(this.TypedTable.colTachToleranceP);
            }
            set {
                this[this.TypedTable.colTachToleranceP] = value;
            }
        }
        
        public decimal TachToleranceN {
            get {
                return this.GetValue<decimal>(this.TypedTable.colTachToleranceN);
            }
            set {
                this[this.TypedTable.colTachToleranceN] = value;
            }
        }
        
        public decimal HobbsToleranceP {
            get {
                return this.GetValue<decimal>(this.TypedTable.colHobbsToleranceP);
            }
            set {
                this[this.TypedTable.colHobbsToleranceP] = value;
            }
        }
        
        public decimal HobbsToleranceN {
            get {
                return this.GetValue<decimal>(this.TypedTable.colHobbsToleranceN);
            }
            set {
                this[this.TypedTable.colHobbsToleranceN] = value;
            }
        }
        
        public decimal RinToleranceP {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRinToleranceP);
            }
            set {
                this[this.TypedTable.colRinToleranceP] = value;
            }
        }
        
        public decimal RinToleranceN {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRinToleranceN);
            }
            set {
                this[this.TypedTable.colRinToleranceN] = value;
            }
        }
        
        public decimal PtcToleranceP {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPtcToleranceP);
            }
            set {
                this[this.TypedTable.colPtcToleranceP] = value;
            }
        }
        
        public decimal PtcToleranceN {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPtcToleranceN);
            }
            set {
                this[this.TypedTable.colPtcToleranceN] = value;
            }
        }
        
        /// <summary>
        /// Plain int column; the class does not use it to navigate to any other row.
        /// </summary>
        public int ParentID {
            get {
                return this.GetValue<int>(this.TypedTable.colParentID);
            }
            set {
                this[this.TypedTable.colParentID] = value;
            }
        }
        
        /// <summary>
        /// Decimal column with no rounding applied by this class.
        /// </summary>
        public decimal Price {
            get {
                return this.GetValue<decimal>(this.TypedTable.colPrice);
            }
            set {
                this[this.TypedTable.colPrice] = value;
            }
        }
        
        public decimal RequiredHours {
            get {
                return this.GetValue<decimal>(this.TypedTable.colRequiredHours);
            }
            set {
                this[this.TypedTable.colRequiredHours] = value;
            }
        }
        
        public int MaintenanceTaskID {
            get {
                return this.GetValue<int>(this.TypedTable.colMaintenanceTaskID);
            }
            set {
                this[this.TypedTable.colMaintenanceTaskID] = value;
            }
        }
        
        public bool IsMaintenanceTask {
            get {
                return this.GetValue<bool>(this.TypedTable.colIsMaintenanceTask);
            }
            set {
                this[this.TypedTable.colIsMaintenanceTask] = value;
            }
        }
        
        /// <summary>
        /// Stored as an int and passed unchanged as the first argument of
        /// FO.Gen.TimePeriodUnit.GetEndDate, which is where its values are interpreted.
        /// </summary>
        public int TimePeriodUnit {
            get {
                return this.GetValue<int>(this.TypedTable.colTimePeriodUnit);
            }
            set {
                this[this.TypedTable.colTimePeriodUnit] = value;
            }
        }
        
        /// <summary>
        /// Passed as the last argument of GetEndDate when ComputeNewLimits recomputes
        /// RestrictionDate.
        /// </summary>
        public bool EndOfMonth {
            get {
                return this.GetValue<bool>(this.TypedTable.colEndOfMonth);
            }
            set {
                this[this.TypedTable.colEndOfMonth] = value;
            }
        }
        
        public int JobCardID {
            get {
                return this.GetValue<int>(this.TypedTable.colJobCardID);
            }
            set {
                this[this.TypedTable.colJobCardID] = value;
            }
        }
        
        public bool IsCritical {
            get {
                return this.GetValue<bool>(this.TypedTable.colIsCritical);
            }
            set {
                this[this.TypedTable.colIsCritical] = value;
            }
        }
        
        /// <summary>
        /// In the nullable date setters, a null Nullable&lt;DateTime&gt; boxes to a null reference,
        /// so the ?? stores DBNull.Value; a set value boxes as a plain DateTime. The getter asks
        /// GetValue for Nullable&lt;DateTime&gt; instead of DateTime.
        /// </summary>
        public System.DateTime? NextDateHours {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDateHours);
            }
            set {
                this[this.TypedTable.colNextDateHours] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        public System.DateTime? NextDateTakeoffs {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDateTakeoffs);
            }
            set {
                this[this.TypedTable.colNextDateTakeoffs] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        public System.DateTime? NextDateCycles {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDateCycles);
            }
            set {
                this[this.TypedTable.colNextDateCycles] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        public System.DateTime? NextDateTachs {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDateTachs);
            }
            set {
                this[this.TypedTable.colNextDateTachs] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        public System.DateTime? NextDateHobbs {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDateHobbs);
            }
            set {
                this[this.TypedTable.colNextDateHobbs] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        public System.DateTime? NextDateRin {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDateRin);
            }
            set {
                this[this.TypedTable.colNextDateRin] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        public System.DateTime? NextDatePtc {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDatePtc);
            }
            set {
                this[this.TypedTable.colNextDatePtc] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        /// <summary>
        /// ComputeNewLimits writes none of the NextDate columns; they change only through these
        /// setters.
        /// </summary>
        public System.DateTime? NextDateFirst {
            get {
                return this.GetValue<System.Nullable<System.DateTime>>(this.TypedTable.colNextDateFirst);
            }
            set {
                this[this.TypedTable.colNextDateFirst] = ((object)(value)) ?? global::System.DBNull.Value;
            }
        }
        
        /// <summary>
        /// Plain bool column; the limit logic below does not read it.
        /// </summary>
        public bool ShowInServCal {
            get {
                return this.GetValue<bool>(this.TypedTable.colShowInServCal);
            }
            set {
                this[this.TypedTable.colShowInServCal] = value;
            }
        }
        
        public bool PlanInServCal {
            get {
                return this.GetValue<bool>(this.TypedTable.colPlanInServCal);
            }
            set {
                this[this.TypedTable.colPlanInServCal] = value;
            }
        }
        
        /// <summary>
        /// Moves each limit forward when its interval is positive, and uses tm only for the date
        /// limit. For each counter, the delegate first writes the clamped previous limit back into
        /// its Prev column, and the next line reads that updated Prev to build the new limit.
        /// Swapping the two lines would add the interval to the unclamped value. Counters with a
        /// zero or negative interval are left alone, and each call also changes the period count,
        /// so repeated calls keep changing the row.
        /// </summary>
        public void ComputeNewLimits(System.DateTime tm) {
            // Both conditions must hold: a MinValue previous date or a zero or negative DaysBI
            // skips the date recompute.
            if ((this.RestrictionDatePrev != global::System.DateTime.MinValue)
                        && (this.DaysBI > 0)) {
                // The new date depends on tm, DaysBI, TimePeriodUnit and EndOfMonth, not on the
                // old RestrictionDate or RestrictionDatePrev, and RestrictionDatePrev is not
                // updated here.
                this.RestrictionDate = FO.Gen.TimePeriodUnit.GetEndDate(this.TimePeriodUnit, tm, this.DaysBI, this.EndOfMonth);
            }
            if ((this.HoursBI > 0)) {
                // Lowers RestrictionHoursPrev to TotalHours when it is at or above it; otherwise
                // it writes back the same value.
                this.GetNewLimitBase(this.RestrictionHoursPrev, this.TotalHours, (v) => this.RestrictionHoursPrev = v);
                // Reads the Prev value just written, so the clamp takes effect; HoursBI is scaled
                // by 60 on the way.
                this.RestrictionHours = (this.RestrictionHoursPrev + (this.HoursBI * 60));
            }
            if ((this.TakeoffsBI > 0)) {
                // Same clamp-then-add pattern as hours, but the interval is added without scaling.
                this.GetNewLimitBase(this.RestrictionTakeoffsPrev, this.TotalTakeoffs, (v) => this.RestrictionTakeoffsPrev = v);
                this.RestrictionTakeoffs = (this.RestrictionTakeoffsPrev + this.TakeoffsBI);
            }
            if ((this.CyclesBI > 0)) {
                // Cycle columns take the same two steps, with the cycle-specific column names.
                this.GetNewLimitBase(this.CyclesRestrictionPrev, this.CyclesTotal, (v) => this.CyclesRestrictionPrev = v);
                this.CyclesRestriction = (this.CyclesRestrictionPrev + this.CyclesBI);
            }
            // The decimal counters compare against an explicit decimal zero; from here on they
            // follow the same clamp-then-add order.
            if ((this.TachBI > ((decimal)(0)))) {
                this.GetNewLimitBase(this.TachRestrictionPrev, this.TachTotal, (v) => this.TachRestrictionPrev = v);
                this.TachRestriction = (this.TachRestrictionPrev + this.TachBI);
            }
            if ((this.HobbsBI > ((decimal)(0)))) {
                this.GetNewLimitBase(this.HobbsRestrictionPrev, this.HobbsTotal, (v) => this.HobbsRestrictionPrev = v);
                this.HobbsRestriction = (this.HobbsRestrictionPrev + this.HobbsBI);
            }
            if ((this.RinBI > ((decimal)(0)))) {
                this.GetNewLimitBase(this.RinRestrictionPrev, this.RinTotal, (v) => this.RinRestrictionPrev = v);
                this.RinRestriction = (this.RinRestrictionPrev + this.RinBI);
            }
            // Ptc is the last limit updated before the period count.
            if ((this.PtcBI > ((decimal)(0)))) {
                this.GetNewLimitBase(this.PtcRestrictionPrev, this.PtcTotal, (v) => this.PtcRestrictionPrev = v);
                this.PtcRestriction = (this.PtcRestrictionPrev + this.PtcBI);
            }
            // The period count rises by one only while below its restriction, so a restriction of
            // zero or one already reached stops it.
            if ((this.PeriodsTotal < this.PeriodsRestriction)) {
                this.PeriodsTotal += 1;
            }
        }
        
        /// <summary>
        /// True while the count is below its restriction, or whenever the restriction is zero. For
        /// example, a total of 2 and a restriction of 3 give true, 3 and 3 give false, and any
        /// total with restriction 0 gives true.
        /// </summary>
        public bool CanExtendPeriods() {
            return ((this.PeriodsTotal < this.PeriodsRestriction) 
                        || (this.PeriodsRestriction == 0));
        }
        
        /// <summary>
        /// Returns the smaller of the two values, and total on a tie: (100, 90) gives 90, (90, 90)
        /// gives 90 and (80, 90) gives 80. CompareTo takes object, so the int or decimal argument
        /// is boxed; because T is shared by both arguments, the boxed values always have the same
        /// type, which CompareTo(object) requires.
        /// </summary>
        private T GetNewLimitBase<T>(T prevLimit, T total)
            where T : System.IComparable {
            if ((prevLimit.CompareTo(total) >= 0)) {
                return total;
            }
            return prevLimit;
        }
        
        /// <summary>
        /// Lets each call site in ComputeNewLimits send the result straight back into a row column
        /// through a setter lambda, because properties cannot be passed by ref.
        /// </summary>
        private void GetNewLimitBase<T>(T prevLimit, T total, System.Action<T> setProc) 
            where T : System.IComparable {
            // Computes the clamped limit with the overload above, before anything is written.
            T newLimit = this.GetNewLimitBase(prevLimit, total);
            // Writes the result back even when it equals prevLimit, so the Prev column is always
            // assigned once per call site.
            setProc(newLimit);
        }
    }
}
