/*
 * Abstract base for a named load position at an Arm distance. The XmlInclude attributes let
 * XmlSerializer write and read each subclass through a Station-typed member. Length conversion
 * rescales Arm here. Weight and volume conversion do nothing unless a subclass overrides them, and
 * each subclass supplies its own weight.
 */
using System;
using FlightBalance.Utility.Enums;
using System.Xml.Serialization;

namespace FlightBalance.Utility
{
    [XmlInclude(typeof(VariableStation))]
    [XmlInclude(typeof(FuelStation))]
    [XmlInclude(typeof(FixedStation))]
    public abstract class Station
    {
        public abstract StationType Type { get; }
        public string Name { get; set; }
        public float Arm { get; set; }

        public bool IsFuel { get; set; }

        protected Station() { }
        protected Station(string name, float arm)
        {
            Name = name;
            Arm = arm;
        }

        public abstract Station Clone();

        public virtual void ChangeLengthUnit(UnitTypeInfo unit)
        {
            Arm = unit.ChangeUnitLength(Arm);
        }

        public virtual void ChangeWeightUnit(UnitTypeInfo unit)
        {
        }

        public virtual void ChangeVolumeUnit(UnitTypeInfo unit)
        {
        }

        public abstract float GetStationWeight(Aircraft aircraft);
    }
}
