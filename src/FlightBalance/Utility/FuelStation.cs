/*
 * Fuel-tank loading station whose weight is the fuel volume it holds times the aircraft's fuel
 * density. It reports StationType.Fuel, can be cloned, and converts its volume and capacity
 * together when the volume unit changes.
 */
using System;
using System.Xml.Serialization;
using FlightBalance.Utility.Enums;

namespace FlightBalance.Utility
{
    public class FuelStation : Station
    {
        public override StationType Type => StationType.Fuel;

        public int Volume { get; set; }

        public int Capacity { get; set; }

        public FuelStation()
        {
        }

        public FuelStation(string name, float arm, int volume, int capacity)
            : base(name, arm)
        {
            IsFuel = true;
            Volume = volume;
            Capacity = capacity;
        }

        public override Station Clone()
        {
            // Goes through the full constructor, so the copy also gets IsFuel set.
            return new FuelStation(Name, Arm, Volume, Capacity);
        }

        public override float GetStationWeight(Aircraft aircraft)
        {
            // Example: a volume of 100 at density 0.72 gives a weight of 72. The int volume is
            // promoted to float before multiplying.
            return Volume * aircraft.FuelDensity;
        }

        public override void ChangeVolumeUnit(UnitTypeInfo unit)
        {
            // Both values are converted with the same unit, so Volume and Capacity stay in one
            // unit.
            Volume = unit.ChangeUnitVolume(Volume);
            Capacity = unit.ChangeUnitVolume(Capacity);
        }
    }
}
