/*
 * Result codes for closing a period, plus a parameterless PeriodChanged delegate for change
 * notifications.
 */
namespace FO.Module_WorkActivity {
  public enum ClosingPeriodResult {
    OK = 0,
    PeriodAlreadyClosed = 101
  }

  public delegate void PeriodChanged();
}
