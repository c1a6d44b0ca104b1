/*
 * Models a loading station whose weight is a stored constant: GetStationWeight returns Weight
 * whatever aircraft is passed in, Clone copies name, arm and weight into a new instance, and
 * ChangeWeightUnit rewrites the stored weight in place through the unit's conversion.
 */
using System;

namespace FlightBalance.Utility
{
    public class FixedStation : Station
    {
        public override Utility.Enums.StationType Type
        {
            get { return Enums.StationType.Fixed; }
        }
        public float Weight { get; set; }

        public FixedStation()
        {

        }

        public FixedStation(string name, float arm, float weight)
            : base(name, arm)
        {
            this.Weight = weight;
        }
        
        public override Station Clone()
        {
            return new FixedStation(this.Name, this.Arm, this.Weight);
        }

        public override float GetStationWeight(Aircraft aircraft)
        {
            return this.Weight;
        }

        public override void ChangeWeightUnit(Enums.UnitTypeInfo unit)
        {
            Weight = unit.ChangeUnitWeight(Weight);
        }
    }
}
