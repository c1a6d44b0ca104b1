/*
 * Selects the unit system, Imperial at 0 or Metric at 1.
 */
namespace FlightBalance.Utility.Enums {
    public enum UnitType {
        Imperial = 0,
        Metric = 1
    }
}
