/*
 * Declares record-command flags, time-period units and predefined time ranges.
 */
using System;

namespace FO.Gen
{
    [Flags]
    public enum RecordCommands
    {
        None = 0,
        Save = 1,
        SaveAndNew = 2,
        SaveAndCopy = 4,
        SaveAndClose = 8,

        /// <summary>
        /// SaveAndPrev is 22 (16, 4, 2) and SaveAndNext is 50 (32, 16, 2). Both include SaveAndNew
        /// and share bit 16, so flag tests must compare the whole value.
        /// </summary>
        SaveAndPrev = 16 + 4 + 2,
        SaveAndNext = 32 + 16 + 2,

        All = 0xFF
    }


    public enum TimePeriodUnitId
    {
        Unknown = 0,
        Day = 1,
        Month = 2,
        Year = 3
    }

    public enum PredefTimeRangeKind
    {
        Unknown = 0,

        CurrentPeriod = 1,
        PreviousPeriod = 2,

        CurrentYear = 10,
        PreviousYear = 11,

        CurrentHalfYear = 20,
        PreviousHalfYear = 21,

        CurrentQuarter = 30,
        PreviousQuarter = 31,

        CurrentMonth = 40,
        PreviousMonth = 41,

        CurrentWeek = 50,
        PreviousWeek = 51,
    }   
}
