namespace FO.Module_Calendar {
  /// <summary>
  /// ENUMERATION - types of ACCOUNT - CALENDAR - EVENT relationships
  /// </summary>
  public enum CalendarAccountAssocType {
    /// <summary>
    /// Generic is the only relationship kind, and zero is also the default value.
    /// </summary>
    Generic = 0
  }
}
