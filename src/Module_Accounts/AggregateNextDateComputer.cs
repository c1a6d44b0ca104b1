/*
 * Projects the date on which an aircraft aggregate will reach each usage limit. Each projection
 * divides the remaining allowance by the aircraft's average daily usage and adds that many days to
 * today. The earliest projection, together with a fixed restriction date, becomes NextDateFirst.
 * Usage totals are loaded once per instance for the aircraft given to the constructor and then
 * reused for every aggregate passed in.
 */
using FO.Data;
using System;

namespace FO.Module_Accounts
{
    public class AggregateNextDateComputer
    {
        /// <summary>
        /// Filled on the first GetTotals call and never cleared, so a reused instance keeps the
        /// data from that first load.
        /// </summary>
        private AirplaneSimpleTotals _totals;

        public AggregateNextDateComputer(int airplaneId)
        {
            AirplaneID = airplaneId;
        }

        public int AirplaneID { get; private set; }

        /// <summary>
        /// Each of the seven counters gets either a projected date or null. A counter gets null
        /// when it has no limit or when its daily average is zero.
        /// </summary>
        public void ComputeNextDates(AirplaneAggregateRow agg, DataContext ctx = null)
        {
            var totals = this.GetTotals(ctx);
            var today = DateTime.Today;

            //hours
            this.SetNextDateInt(agg.RestrictionHours, agg.HoursBefore, agg.TotalHours, totals.HourDayAvg, today, d => agg.NextDateHours = d);
            this.SetNextDateDecimal(agg.RestrictionTakeoffs, agg.TakeoffsBefore, agg.TotalTakeoffs, totals.TakeoffsAvg, today, d => agg.NextDateTakeoffs = d);
            this.SetNextDateDecimal(agg.CyclesRestriction, agg.CyclesBefore, agg.CyclesTotal, totals.CycleAvg, today, d => agg.NextDateCycles = d);
            this.SetNextDateDecimal(agg.TachRestriction, agg.TachBefore, agg.TachTotal, totals.TachAvg, today, d => agg.NextDateTachs = d);
            this.SetNextDateDecimal(agg.HobbsRestriction, agg.HobbsBefore, agg.HobbsTotal, totals.HobbsAvg, today, d => agg.NextDateHobbs = d);
            this.SetNextDateDecimal(agg.RinRestriction, agg.RinBefore, agg.RinTotal, totals.RinAvg, today, d => agg.NextDateRin = d);
            this.SetNextDateDecimal(agg.PtcRestriction, agg.PtcBefore, agg.PtcTotal, totals.PtcAvg, today, d => agg.NextDatePtc = d);

            // Must run last, because it reads the seven dates set just above.
            this.SetNextDateFirst(agg);
        }

        private void SetNextDateFirst(AirplaneAggregateRow agg)
        {
            var dates = new System.Collections.Generic.List<DateTime>();

            if(agg.NextDateHours != null) dates.Add(agg.NextDateHours.Value);
            if(agg.NextDateTakeoffs != null) dates.Add(agg.NextDateTakeoffs.Value);
            if(agg.NextDateCycles != null) dates.Add(agg.NextDateCycles.Value);
            if(agg.NextDateTachs != null) dates.Add(agg.NextDateTachs.Value);
            if(agg.NextDateHobbs != null) dates.Add(agg.NextDateHobbs.Value);
            if(agg.NextDateRin != null) dates.Add(agg.NextDateRin.Value);
            if(agg.NextDatePtc != null) dates.Add(agg.NextDatePtc.Value);

            // DateTime.MinValue marks an aggregate with no fixed restriction date, which is
            // therefore left out of the minimum.
            if(agg.RestrictionDate != DateTime.MinValue)
            {
                dates.Add(agg.RestrictionDate);
            }

            if(dates.Count > 0)
            {
                agg.NextDateFirst = System.Linq.Enumerable.Min(dates);
            }
            else
            {
                agg.NextDateFirst = null;
            }
        }

        /// <summary>
        /// The remaining amount is limit minus the usage before and the current total, and integer
        /// division truncates the number of days. Example: limit 500, before 100, total 300,
        /// average 4 per day give 100 / 4 = 25, so today plus 25 days. A limit that is already
        /// exceeded gives a date in the past.
        /// </summary>
        private void SetNextDateInt(int limit, int before, int total, int dayAvg, DateTime toDate, Action<DateTime?> setProc)
        {
            if(limit == 0 || dayAvg == 0)
            {
                setProc(null);
                return;
            }

            var diffDays = limit - before - total;
            var usageDays = diffDays / dayAvg;
            var date = toDate.AddDays(usageDays);
            setProc(date);
        }

        /// <summary>
        /// Same projection in decimals, with the number of days rounded by decimal.Round using its
        /// default to-even rule: 10.5 days gives 10 and 11.5 gives 12.
        /// </summary>
        private void SetNextDateDecimal(decimal limit, decimal before, decimal total, decimal dayAvg, DateTime toDate, Action<DateTime?> setProc)
        {
            if(limit == 0 || dayAvg == 0)
            {
                setProc(null);
                return;
            }

            var diffValue = limit - before - total;
            var usageDays = (int)decimal.Round(diffValue / dayAvg, 0);
            var date = toDate.AddDays(usageDays);
            setProc(date);
        }

        /// <summary>
        /// Finds the aircraft's main-book table from its kind code, then loads the totals with a
        /// new DataManagerAirplane, or with the static overload when a context is given. The
        /// context only matters on the first call.
        /// </summary>
        private AirplaneSimpleTotals GetTotals(DataContext ctx = null)
        {
            if(this._totals == null)
            {
                var airplaneKindCode = Module_Lists.GlobalLists.AirplaneLookupList.TableAirplanes.GetBookByAirplaneId(this.AirplaneID);
                var mainBook = Module_Lists.AirplaneKindMainBook.FindByCode(airplaneKindCode);
                var mainBookTable = mainBook.MainBookParam.DbTable;

                if (ctx == null)
                {
                    DataManagerAirplane dm = new DataManagerAirplane();
                    this._totals = dm.GetSimpleTotals(this.AirplaneID, mainBookTable);
                }
                else
                {
                    this._totals = DataManagerAirplane.GetSimpleTotals(ctx, this.AirplaneID, mainBookTable);
                }
            }

            return this._totals;
        }
    }

    /// <summary>
    /// Raw usage counters and the first and last dates of the recorded period, with per-day
    /// averages computed over that span.
    /// </summary>
    public class AirplaneSimpleTotals
    {
        public int Hours { get; set; }
        public int Takeoffs { get; set; }
        public int Cycles { get; set; }
        public decimal Tachs { get; set; }
        public decimal Hobbs { get; set; }
        public decimal Rin { get; set; }
        public decimal Ptc { get; set; }
        public DateTime? DateFirst { get; set; }
        public DateTime? DateLast { get; set; }

        /// <summary>
        /// Whole days between the first and last date, rounded to even: a span of 10.5 days gives
        /// 10. Returns 0 when either date is missing.
        /// </summary>
        public int TotalDays
        {
            get
            {
                if(this.DateFirst == null || this.DateLast == null)
                    return 0;

                return (int)Math.Round((this.DateLast.Value - this.DateFirst.Value).TotalDays, 0);
            }
        }

        /// <summary>
        /// Integer average per day: 250 hours over 100 days gives 2. An average below one hour per
        /// day becomes 0, which makes the hours projection null.
        /// </summary>
        public int HourDayAvg
        {
            get { return this.GetIntAvg(this.Hours); }
        }

        public decimal TakeoffsAvg
        {
            get { return this.GetDecimalAvg(this.Takeoffs); }
        }

        public decimal CycleAvg
        {
            get { return this.GetDecimalAvg(this.Cycles); }
        }
        
        public decimal TachAvg
        {
            get { return this.GetDecimalAvg(this.Tachs); }
        }

        public decimal HobbsAvg
        {
            get { return this.GetDecimalAvg(this.Hobbs); }
        }

        public decimal RinAvg
        {
            get { return this.GetDecimalAvg(this.Rin); }
        }

        public decimal PtcAvg
        {
            get { return this.GetDecimalAvg(this.Ptc); }
        }

        /// <summary>
        /// Returns 0 when there is no span, so that the caller's zero-average check gives null
        /// instead of dividing by zero.
        /// </summary>
        private int GetIntAvg(int total)
        {
            if(this.TotalDays == 0) return 0;

            return total / this.TotalDays;
        }

        /// <summary>
        /// Decimal counterpart of GetIntAvg, which keeps fractions, so 45 takeoffs over 100 days
        /// gives 0.45.
        /// </summary>
        private decimal GetDecimalAvg(decimal total)
        {
            if(this.TotalDays == 0) return 0m;

            return total / this.TotalDays;
        }
    }
}
