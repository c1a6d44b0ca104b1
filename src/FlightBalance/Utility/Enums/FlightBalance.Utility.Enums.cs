/*
 * Names the kinds of balance station: Fixed, Variable and Fuel, valued 0 to 2.
 */
using System.Xml.Serialization;
namespace FlightBalance.Utility.Enums
{
    public enum StationType
    {
        Fixed = 0,
        Variable = 1,
        Fuel = 2
    }
}
