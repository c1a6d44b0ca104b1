/*
 * Defines how a statistics time range is given and which time unit scales it, each with Unknown at
 * 0.
 */
using FO.Module_Stores;
using System.Data.Linq.Mapping;
using System.Xml.XPath;
using FO.Module_Accounts;

namespace FO.Module_Statistics {
  public enum TimeRangeKind {
    Unknown = 0,
    Exact = 1,
    Predef = 2,
    DaysBefore = 3
  }

  public enum TimeScaleKind {
    Unknown = 0,
    Years = 1,
    Months = 2,
    Weeks = 3,
    Days = 4

  }
}
