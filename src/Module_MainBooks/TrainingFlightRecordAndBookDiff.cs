/*
 * Single-bit flags, one per compared field such as Date or Time, combined with OR; None is zero.
 */
using System;

namespace FO.Module_MainBooks {
  [Flags]
  public enum TrainingFlightRecordAndBookDiff {
    None = 0,
    Date = 1 << 0,
    Airplane = 1 << 1,
    Instructor = 1 << 2,
    Kind = 1 << 3,
    Time = 1 << 4,
    LandingCount = 1 << 5,
    TakeoffMethod = 1 << 6
  }
}
