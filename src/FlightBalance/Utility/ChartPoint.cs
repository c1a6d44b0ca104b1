/*
 * Holds one arm and weight pair as a mutable point. It can copy itself, and its unit conversions
 * overwrite Arm or Weight in place with whatever the given UnitTypeInfo returns.
 */
using FlightBalance.Utility.Enums;

namespace FlightBalance.Utility
{
    public class ChartPoint
    {
        public float Arm { get; set; }
        public float Weight { get; set; }


        public ChartPoint()
        {
        }

        public ChartPoint(float arm, float weight)
        {
            Arm = arm;
            Weight = weight;
        }

        /// <summary>
        /// Returns a separate instance, so converting the copy leaves this point unchanged.
        /// </summary>
        public ChartPoint Clone()
        {
            return new ChartPoint(this.Arm, this.Weight);
        }

        public void ChangeArmUnit(UnitTypeInfo unit)
        {
            this.Arm = unit.ChangeUnitLength(this.Arm);
        }

        public void ChangeWeightUnit(UnitTypeInfo unit)
        {
            this.Weight = unit.ChangeUnitWeight(this.Weight);
        }
    }
}
