namespace FO.Module_Calendar {
  /// <summary>
  /// Labels of the appointments the calendar storage builds from orders and limits; the values are
  /// the label ids of EntityCalendarEvent (LabelIdFlightOrder, LabelIdFlightOffer,
  /// LabelIdAggregate, LabelIdDefect).
  /// </summary>
  public enum CalendarLabelTypes {
    Order = 3,
    Offer = 5,
    AirplaneLimit = 11,
    CrewMemberLimit = 12
  }

  /// <summary>
  /// Labels of stored calendar rows (EntityCalendarEvent.LabelIdAirplaneReservation,
  /// LabelIdFlightOrder).
  /// </summary>
  public enum EventLabelType {
    ReservationAirplane = 2,
    OrderFlight = 3
  }

  /// <summary>
  /// Type of a calendar row (EntityCalendarEvent.TypeIdNormal).
  /// </summary>
  public enum EventType {
    None = 0
  }

  /// <summary>
  /// Status of a calendar row (EntityCalendarEvent.StatusIdConfirmed).
  /// </summary>
  public enum StatusType {
    Busy = 2
  }
}
