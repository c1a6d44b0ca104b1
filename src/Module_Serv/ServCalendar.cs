/*
 * Holds service calendar approval levels, event types, and integer label IDs 0, 2 and 4 for
 * generic, service order and aggregate labels.
 */
namespace FO.Module_Serv {
  public enum ServCalendarApprovalLevel {
    Requested = 1,
    Approved = 2,
    Refused = 3
  }

  public enum ServCalendarEventType {
    Generic = 0,
    Absence = 1,
    Overtime = 2
  }

  public static class ServCalendarLabels {
    public const int LabelIdGeneric = 0;
    public const int LabelIdServOrder = 2;
    public const int LabelIdAggregate = 4;
  }
}
