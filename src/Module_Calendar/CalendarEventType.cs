/*
 * Types of calendar event: Generic at 0 or AirplaneReservation at 1.
 */
using DevExpress.XtraScheduler;
using FO.Data;
using System.Data.Linq.Mapping;

namespace FO.Module_Calendar {
  public enum CalendarEventType {
    Generic = 0,
    AirplaneReservation = 1
  }
}
