/*
 * Identifies an aggregate part; values start at 1, so 0 has no name.
 */
namespace FO.Module_Accounts {
    public enum AggregateTypes
    {
        Airframe = 1,
        Engine = 2,
        Propeller = 3,
        RightEngine = 4,
        RightPropeller = 5
    }
}
