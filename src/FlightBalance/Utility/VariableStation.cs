/*
 * A station whose weight is whatever was last set, stored together with its MinWeight and
 * MaxWeight bounds.
 */
using System;
using FlightBalance.Utility.Enums;

namespace FlightBalance.Utility
{
    public class VariableStation : Station
    {
        public override StationType Type { get { return StationType.Variable; } }
        public float MinWeight { get; set; }
        public float MaxWeight { get; set; }
        public float LastSetWeight { get; set; }

        /// <summary>
        /// The public parameterless constructor lets XmlSerializer create this type when it reads a
        /// Station.
        /// </summary>
        public VariableStation() { }

        public VariableStation(string name, float arm, float minWeight, float maxWeight, float lastSetWeight, bool isFuel)
            : base(name, arm)
        {
            MinWeight = minWeight;
            MaxWeight = maxWeight;
            LastSetWeight = lastSetWeight;
            IsFuel = isFuel;
        }

        public override Station Clone()
        {
            // Copies every field, IsFuel included, so the clone can be edited or unit-converted
            // without touching the original.
            return new VariableStation(Name, Arm, MinWeight, MaxWeight, LastSetWeight, IsFuel);
        }

        public override float GetStationWeight(Aircraft aircraft)
        {
            // The aircraft argument is ignored, because the weight comes only from LastSetWeight.
            return LastSetWeight;
        }

        /// <summary>
        /// All three weights are converted together so the value and its bounds stay in one unit.
        /// Arm is handled separately by the base ChangeLengthUnit.
        /// </summary>
        public override void ChangeWeightUnit(UnitTypeInfo unit)
        {
            MinWeight = unit.ChangeUnitWeight(MinWeight);
            MaxWeight = unit.ChangeUnitWeight(MaxWeight);
            LastSetWeight = unit.ChangeUnitWeight(LastSetWeight);
        }
    }
}
