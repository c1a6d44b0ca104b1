/*
 * Describes the two unit systems and converts values between them: each instance's coefficients
 * turn a value in its own units into the other system's units, and GetInfo finds the instance for
 * a UnitType.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlightBalance.Utility.Enums
{
    public class UnitTypeInfo
    {
        /// <summary>
        /// Multiplying by these gives metric values, e.g. ChangeUnitWeight(10) is about 4.536 kg.
        /// </summary>
        public static readonly UnitTypeInfo Imperial = new UnitTypeInfo()
            { Id = UnitType.Imperial, UnitWeight = "lb", UnitLength = "in", UnitVolume = "gal",
            CoefWeight = 0.45359236f, CoefLength = 2.54f, CoefVolume = 3.7854118f };

        public static readonly UnitTypeInfo Metric = new UnitTypeInfo()
            { Id = UnitType.Metric, UnitWeight = "kg", UnitLength = "cm", UnitVolume = "l", 
            CoefWeight = 2.2046225f, CoefLength = 0.39370078f, CoefVolume = 0.26417205f };
      

        public UnitType Id { get; set; }
        public string UnitWeight { get; set; }
        public string UnitLength { get; set; }
        public string UnitVolume { get; set; }

        public float CoefWeight { get; private set; }
        public float CoefLength { get; private set; }
        public float CoefVolume { get; private set; }
        

        public float ChangeUnitWeight(float val)
        {
            double ret = val * CoefWeight;
            return (float)ret;
        }

        public float ChangeUnitLength(float val)
        {
            double ret = val * CoefLength;
            return (float)ret;
        }

        /// <summary>
        /// Volumes are rounded to whole numbers with Math.Round's default banker's rounding, so
        /// Imperial 10 gal gives 37.85, then 38.
        /// </summary>
        public int ChangeUnitVolume(int val)
        {
            double ret = val * CoefVolume;
            return (int)Math.Round(ret);
        }


        /// <summary>
        /// Must stay below Imperial and Metric, because static initializers run in text order and
        /// moving it up would fill it with nulls.
        /// </summary>
        public static readonly UnitTypeInfo[] List = new UnitTypeInfo[]
        {
            Imperial,
            Metric
        };

        /// <summary>
        /// First throws InvalidOperationException when no entry has this Id.
        /// </summary>
        public static UnitTypeInfo GetInfo(UnitType id)
        {
            return List.Where(i => i.Id == id).First();
        }

    }
}
