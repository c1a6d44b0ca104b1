/*
 * Decides for one aircraft which maintenance limits and open defects have run out, writing the
 * result to each row's IsExpired flag along with the totals the tests used. The checker keeps the
 * aircraft dataset and an AggregateTotals that the constructor builds from it. RunCheck fixes the
 * reference day and the optional run-wide margins, runs every limit test on each undeleted
 * aggregate and defect row, and can compute next due dates and save the aggregates. Each test
 * compares a total with its restriction minus a warning margin, so a limit fails before it is
 * reached; the Use flags add each row's own margin.
 */
using System;
using FO.Data;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    public class AggregateChecker
    {
        #region Constructor, properties

        /// <summary>
        /// Flags passed to LoadEntity by the constructor that takes an id, choosing which parts of
        /// the aircraft entity are loaded.
        /// </summary>
        const AirplaneLoadingComplexity _airplaneComplexity =
              AirplaneLoadingComplexity.Account
                | AirplaneLoadingComplexity.Acro
                | AirplaneLoadingComplexity.InitialStates
                | AirplaneLoadingComplexity.Aggregates;

        EntityAirplane _airplaneDS;

        /// <summary>
        /// Run-wide extra margins for the current RunCheck; null means only the per-row margins
        /// apply.
        /// </summary>
        AggregateCheckerParam _param;

        /// <summary>
        /// The day the date tests compare against; RunCheck sets it, and it holds MinValue before
        /// the first run.
        /// </summary>
        DateTime _today = DateTime.MinValue;

        /// <summary>
        /// Source of the accumulated hours, takeoffs, cycles, tach, hobbs, rin and ptc totals,
        /// looked up by initial-state id.
        /// </summary>
        AggregateTotals _totals;

        /// <summary>
        /// Kostruktor na základě již naplněného datasetu. 
        /// </summary>
        /// <param name="airplaneDS"></param>
        public AggregateChecker(EntityAirplane airplaneDS)
        {
            // Both constructors start with every per-row margin turned on.
            _airplaneDS = airplaneDS;
            UseAggregateDaysBefore = UseAggregateHoursBefore = UseAggregateTakeoffsBefore 
                = UseAggregateCyclesBefore = UseAggregatePeriodsBefore = true;

            _totals = new AggregateTotals(_airplaneDS);            
        }

        /// <summary>
        /// Konstruktor, při kterém se uloží datová sada letounu.
        /// </summary>
        /// <param name="airplaneAccountId"></param>
        public AggregateChecker(int airplaneAccountId)
        {
            _airplaneDS = new EntityAirplane();
            _airplaneDS.LoadEntity(airplaneAccountId, _airplaneComplexity);            
            UseAggregateDaysBefore = UseAggregateHoursBefore = UseAggregateTakeoffsBefore
                = UseAggregateCyclesBefore = UseAggregatePeriodsBefore = true;

            _totals = new AggregateTotals(_airplaneDS);
        }

        /// <summary>
        /// Datová sada, se kterou se pracuje.
        /// </summary>
        public EntityAirplane AirplaneDS
        {
            get { return _airplaneDS; }
        }

        /// <summary>
        /// Uplatnit DaysBefore u kontrol?
        /// </summary>
        public bool UseAggregateDaysBefore { get; set; }

        /// <summary>
        /// Uplatni HoursBefore u kontrol?
        /// </summary>
        public bool UseAggregateHoursBefore { get; set; }

        /// <summary>
        /// Uplatňovat TakeoffsBefore u kontrol?
        /// </summary>
        public bool UseAggregateTakeoffsBefore { get; set; }

        /// <summary>
        /// Uplatňovat CyclesBefore u koltrol?
        /// </summary>
        public bool UseAggregateCyclesBefore { get; set; }

        /// <summary>
        /// Uplatňovat PeriodsBefore u kontrol?
        /// </summary>
        public bool UseAggregatePeriodsBefore { get; set; }

        /// <summary>
        /// Může být nastaven pro počítání s jiným referenčním datem, než je dnešek.
        /// </summary>
        public DateTime ReferenceDate { get; set; }

        #endregion

        #region public: algorithms

        /// <summary>
        /// Provede kontrolu stanovených limitů dle  aktuálních údajů v datasetu se zadanými parametry.
        /// Kontrolované limity se zaznamenají do datasetu, v němž jsou ty, u kterých došlo k překročení,
        /// označeny jako IsExpired (lze i pro nastaveni persistResult = true uložit všechny, které patří do datasetu).
        /// </summary>
        /// <param name="param"></param>
        /// <param name="persistResults"></param>
        public bool RunCheck(AggregateCheckerParam param = null, bool persistResults = true, bool computeNextDates = true)
        {
            // An aircraft flagged to have no limits watched is left untouched and the call returns
            // false; otherwise it returns true.
            if (_airplaneDS.TableAirplane.colNoWatchLimits.GetValue<bool>())
                return false;

            _param = param;

            // A ReferenceDate left at its default MinValue means today.
            _today = ReferenceDate != DateTime.MinValue ? ReferenceDate : DateTime.Today;

            // Created once per run and reused for every aggregate row of this aircraft.
            var nextDateComp = new AggregateNextDateComputer(_airplaneDS.TableAirplane.colAirplaneID.GetValue<int>());

            // Deleted rows are skipped, because reading field values of a deleted DataRow throws.
            foreach (AirplaneAggregateRow agg in _airplaneDS.TableAggregates.Rows)
            {
                if (agg.RowState != System.Data.DataRowState.Deleted)
                {
                    CheckAggregate(agg);
                    if (computeNextDates)
                    {
                        // Next dates are computed after the check, on the same row.
                        nextDateComp.ComputeNextDates(agg);
                    }
                }                
            }

            // Defects go through the same tests, with their own rules for done entries and entries
            // without limits.
            foreach (TechnicalLogBookDefectRow defect in _airplaneDS.TableDefects.UndeletedRows())
            {
                CheckDefect(defect);                
            }            

            if (persistResults)
            {
                _airplaneDS.SaveAggregates();
            }

            return true;
        }

        #endregion        

        #region private: common algorithms

        /// <summary>
        /// Every test runs without short-circuiting, because each one also writes its total back to
        /// the row; the row is expired when any test fails.
        /// </summary>
        private void CheckAggregate(IAirplaneLimit aggregate)
        {
            var todayTest = true; // zkontrolovany datumovy limit
            var totalHoursTest = true; // total hours - souctova bilance podle zaverecek
            var totalTOsTest = true; // total TOs - souctova bilance podle zaverecek
            var totalCyclesTest = true; // total cycles - souctova bilance podle zaverecek
            var tachTest = true; // tach time
            var hobbsTest = true; // hobbs time
            var rinTest = true; // rinterface time
            var ptcTest = true; // powerplant time count
            var periodsTest = true; // periods - podil          

            todayTest = CheckDateRestriction(aggregate);
            totalHoursTest = CheckHoursRestriction(aggregate);
            totalTOsTest = CheckTOsRestriction(aggregate);
            totalCyclesTest = CheckCyclesRestriction(aggregate);
            tachTest = this.CheckTachRestriction(aggregate);
            hobbsTest = this.CheckHobbsRestriction(aggregate);
            rinTest = this.CheckRinRestriction(aggregate);
            ptcTest = this.CheckPtcRestriction(aggregate);
            periodsTest = CheckPeriods(aggregate);

            var testAll = (todayTest && totalHoursTest && totalTOsTest && totalCyclesTest 
                && tachTest && hobbsTest && rinTest && ptcTest && periodsTest);

            // The flag is overwritten on every run, so a previously expired row that now passes is
            // cleared.
            aggregate.IsExpired = !testAll; // to je finalni vysledek vsech kontrol         
        }

        /// <summary>
        /// A done defect is never expired, and an open defect with no limit set counts as expired
        /// at once; only open defects that have a limit get the full check.
        /// </summary>
        private void CheckDefect(TechnicalLogBookDefectRow defect)
        {
            if (defect.IsDone)
            {
                defect.IsExpired = false;
                return;
            }

            if (!defect.IsAnyLimitSet)
            {
                defect.IsExpired = true;
                return;
            }
            CheckAggregate(defect);
        }

        #endregion

        #region private: compute values

        /// <summary>
        /// The margin is the run-wide value plus the row's own value when its flag is on. Example:
        /// param 10 days and row 5 days give 15 with the flag on and 10 with it off.
        /// </summary>
        private int GetDaysBefore(IAirplaneLimit aggregate)
        {
            int tmp1 = UseAggregateDaysBefore ? aggregate.DaysBefore : 0;
            if (_param != null)
                return _param.DaysBefore + tmp1;
            return tmp1;
        }

        /// <summary>
        /// Example: param 2 hours 30 minutes and row margin 15 give 120 + 30 + 15 = 165.
        /// </summary>
        private int GetHoursBefore(IAirplaneLimit aggregate)
        {
            int tmp1 = UseAggregateHoursBefore ? aggregate.HoursBefore : 0;
            if (_param != null)
                return (_param.HoursBefore * 60) + _param.MinutesBefore + tmp1;  // jde o minuty
            return tmp1;
        }

        private int GetTakeoffsBefore(IAirplaneLimit aggregate)
        {
            int tmp1 = UseAggregateTakeoffsBefore ? aggregate.TakeoffsBefore : 0;
            if (_param != null)
                return _param.TakeoffsBefore + tmp1;
            return tmp1;
        }

        private int GetCyclesBefore(IAirplaneLimit aggregate)
        {
            int tmp1 = UseAggregateCyclesBefore ? aggregate.CyclesBefore : 0;
            if (_param != null)
                return _param.CyclesBefore + tmp1;
            return tmp1;
        }

        /// <summary>
        /// Follows the hours flag, and the param's HoursBefore is added as it is, not turned into
        /// minutes as in GetHoursBefore.
        /// </summary>
        private decimal GetTachBefore(IAirplaneLimit aggregate)
        {
            decimal tmp1 = UseAggregateHoursBefore ? aggregate.TachBefore : 0;
            if (_param != null)
                return _param.HoursBefore + tmp1;
            return tmp1;
        }

        private decimal GetHobbsBefore(IAirplaneLimit aggregate)
        {
            decimal tmp1 = UseAggregateHoursBefore ? aggregate.HobbsBefore : 0;
            if (_param != null)
                return _param.HoursBefore + tmp1;
            return tmp1;
        }

        /// <summary>
        /// Rin and Ptc margins follow the cycles flag and take the param's CyclesBefore.
        /// </summary>
        private decimal GetRinBefore(IAirplaneLimit aggregate)
        {
            decimal tmp1 = UseAggregateCyclesBefore ? aggregate.RinBefore : 0;
            if (_param != null)
                return _param.CyclesBefore + tmp1;
            return tmp1;
        }

        private decimal GetPtcBefore(IAirplaneLimit aggregate)
        {
            decimal tmp1 = UseAggregateCyclesBefore ? aggregate.PtcBefore : 0;
            if (_param != null)
                return _param.CyclesBefore + tmp1;
            return tmp1;
        }

        /// <summary>
        /// Periods have their own flag and their own param value.
        /// </summary>
        private decimal GetPeriodsBefore(IAirplaneLimit aggregate)
        {
            decimal tmp1 = UseAggregatePeriodsBefore ? aggregate.PeriodsBefore : 0;
            if (_param != null)
                return _param.PeriodsBefore + tmp1;
            return tmp1;
        }

        #endregion

        #region private: bus logic
        
        /// <summary>
        /// MinValue means no date limit. Otherwise the limit fails from the margin day onward: a
        /// restriction on day 20 with a 5-day margin gives day 15, and a reference day of 15 or
        /// later fails.
        /// </summary>
        private bool CheckDateRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.RestrictionDate != DateTime.MinValue)
            {
                int daysBefore = GetDaysBefore(aggregate);
                DateTime test = aggregate.RestrictionDate.AddDays(daysBefore * (-1));
                if (test <= _today)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// With no initial state, the shown total is reset to zero and the test passes. With a zero
        /// restriction the test passes and the stored total stays as it was.
        /// </summary>
        private bool CheckHoursRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.HoursInitStateID ==  0)
            {
                // initial state is missing
                aggregate.TotalHours = 0;
                return true;    // no countdown defined
            }

            if (aggregate.RestrictionHours == 0)
                return true;    // no countdown defined

            int totalHours = _totals.GetTotalHours(aggregate.HoursInitStateID);
            int hoursBefore = GetHoursBefore(aggregate);
            // Passes only when the total is strictly below the restriction minus the margin: with
            // restriction 6000 and margin 120, a total of 5880 fails and 5879 passes.
            int hoursTest = aggregate.RestrictionHours - hoursBefore;

            aggregate.TotalHours = totalHours;
            return (totalHours < hoursTest);
        }

        /// <summary>
        /// The tach, hobbs, rin and ptc tests follow the hours pattern, using decimal totals taken
        /// from AggregateTotals by their own initial-state ids.
        /// </summary>
        private bool CheckTachRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.TachInitialStateID == 0)
            {
                // initial state is missing
                aggregate.TachTotal = 0;
                return true;    // no countdown defined
            }

            if (aggregate.TachRestriction == 0)
                return true;    // no countdown defined

            decimal totalTach = _totals.GetTotalTach(aggregate.TachInitialStateID);
            decimal tachBefore = (decimal)GetTachBefore(aggregate);
            decimal tachTest = aggregate.TachRestriction - tachBefore;

            aggregate.TachTotal = totalTach;
            return (totalTach < tachTest);
        }

        private bool CheckHobbsRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.HobbsInitialStateID == 0)
            {
                // initial state is missing
                aggregate.HobbsTotal = 0;
                return true;    // no countdown defined
            }

            if (aggregate.HobbsRestriction == 0)
                return true;    // no countdown defined

            decimal totalHobbs = _totals.GetTotalHobbs(aggregate.HobbsInitialStateID);
            decimal hobbsBefore = (decimal)GetHobbsBefore(aggregate);
            decimal hobbsTest = aggregate.HobbsRestriction - hobbsBefore;

            aggregate.HobbsTotal = totalHobbs;
            return (totalHobbs < hobbsTest);
        }       
        
        /// <summary>
        /// The takeoff and cycle tests follow the same integer pattern as hours.
        /// </summary>
        private bool CheckTOsRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.TakeoffsInitStateID == 0)
            {
                // initial state is missing
                aggregate.TotalTakeoffs = 0;
                return true;    // no countdown defined
            }

            if (aggregate.RestrictionTakeoffs == 0)
                return true;    // no countdown defined

            int totalTakeoffs = _totals.GetTotalTOs(aggregate.TakeoffsInitStateID);
            int takeoffsBefore = GetTakeoffsBefore(aggregate);
            int takeoffsTest = aggregate.RestrictionTakeoffs - takeoffsBefore;

            aggregate.TotalTakeoffs = totalTakeoffs;
            return (totalTakeoffs < takeoffsTest);
        }

        private bool CheckCyclesRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.CyclesInitialStateID == 0)
            {
                // initial state is missing
                aggregate.CyclesTotal = 0;
                return true;    // no countdown defined
            }

            if (aggregate.CyclesRestriction == 0)
                return true;    // no countdown defined

            int totalCycles = _totals.GetTotalCycles(aggregate.CyclesInitialStateID);
            int cyclesBefore = GetCyclesBefore(aggregate);
            int cyclesTest = aggregate.CyclesRestriction - cyclesBefore;

            aggregate.CyclesTotal = totalCycles;
            return (totalCycles < cyclesTest);
        }

        private bool CheckRinRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.RinInitialStateID == 0)
            {
                // initial state is missing
                aggregate.RinTotal = 0;
                return true;    // no countdown defined
            }

            if (aggregate.RinRestriction == 0)
                return true;    // no countdown defined

            decimal totalRin = _totals.GetTotalRin(aggregate.RinInitialStateID);
            decimal rinBefore = (decimal)GetRinBefore(aggregate);
            decimal rinTest = aggregate.RinRestriction - rinBefore;

            aggregate.RinTotal = totalRin;
            return (totalRin < rinTest);
        }

        private bool CheckPtcRestriction(IAirplaneLimit aggregate)
        {
            if (aggregate.PtcInitialStateID == 0)
            {
                // initial state is missing
                aggregate.PtcTotal = 0;
                return true;    // no countdown defined
            }

            if (aggregate.PtcRestriction == 0)
                return true;    // no countdown defined

            decimal totalPtc = _totals.GetTotalPtc(aggregate.PtcInitialStateID);
            decimal ptcBefore = (decimal)GetPtcBefore(aggregate);
            decimal ptcTest = aggregate.PtcRestriction - ptcBefore;

            aggregate.PtcTotal = totalPtc;
            return (totalPtc < ptcTest);
        }

        /// <summary>
        /// Unlike the other tests, no initial state is needed: the total comes from the row itself,
        /// not from AggregateTotals, and is not written back.
        /// </summary>
        private bool CheckPeriods(IAirplaneLimit aggregate)
        {
            if (aggregate.PeriodsRestriction == 0)
                return true;

            int periodsTotal = aggregate.PeriodsTotal;
            // The cast to int drops any fraction of the margin, so 2.7 becomes 2.
            int periodsBefore = (int)GetPeriodsBefore(aggregate);
            int periodsTest = aggregate.PeriodsRestriction - periodsBefore;

            return (periodsTotal < periodsTest);
        }

        
        #endregion

    }
}
