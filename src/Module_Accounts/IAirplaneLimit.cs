/*
 * Holds the settable values of one airplane limit: for hours, takeoffs, cycles, periods, HOBBS,
 * TACH, RIN and PTC a restriction, a total and a "before" value, with initial state IDs for all
 * but periods, plus a restriction date and done and expired flags.
 */
using System;

namespace FO.Module_Accounts {
    public interface IAirplaneLimit {
        int RestrictionHours {get; set; }
        int RestrictionTakeoffs {get; set; }
        DateTime RestrictionDate {get; set; }

        bool IsDone {get; set; }
        bool IsExpired {get; set; }

        int HoursBefore {get; set; }

        int TakeoffsBefore {get; set; }

        int CyclesBefore {get; set; }
        int PeriodsBefore {get; set; }
        /// <summary>
        /// Days has only a "before" value, with no restriction or total.
        /// </summary>
        int DaysBefore {get; set; }

        int TotalHours { get; set; }

        int TotalTakeoffs { get; set; }

        /// <summary>
        /// From here the HOBBS, TACH, RIN and PTC values are decimal, while counts stay int.
        /// </summary>
        decimal HobbsBefore { get; set; }

        decimal TachBefore { get; set; }

        decimal RinBefore { get; set; }
        decimal PtcBefore { get; set; }


        int HoursInitStateID { get; set; }

        int TakeoffsInitStateID { get; set; }

        int CyclesInitialStateID { get; set; }

        int HobbsInitialStateID { get; set; }

        int TachInitialStateID { get; set; }

        int RinInitialStateID { get; set; }

        int PtcInitialStateID { get; set; }

        int CyclesRestriction { get; set; }

        decimal HobbsRestriction { get; set; }

        decimal PtcRestriction { get; set; }

        decimal RinRestriction { get; set; }

        decimal TachRestriction { get; set; }

        int CyclesTotal { get; set; }

        decimal HobbsTotal { get; set; }

        decimal PtcTotal { get; set; }

        decimal RinTotal { get; set; }

        decimal TachTotal { get; set; }

        int PeriodsRestriction { get; set; }

        int PeriodsTotal { get; set; }
    }
}
