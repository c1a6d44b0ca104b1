/*
 * Pairs each TrainingFlightRecordAndBookDiff flag with a localized description. It turns a
 * combined flags value into the list of differences it contains. GetDiffList tests powers of two
 * up to the largest key in List and returns the matching entries in ascending bit order.
 */
using System.Linq;
using System.Collections.Generic;

namespace FO.Module_MainBooks
{
    public class TrainingFlightRecordAndBookDiffInfo
    {
        public TrainingFlightRecordAndBookDiff Key { get; set; }
        public string Description { get; set; }

        public static readonly TrainingFlightRecordAndBookDiffInfo Date = new TrainingFlightRecordAndBookDiffInfo()
        {
            Key = TrainingFlightRecordAndBookDiff.Date,
            Description = Resources.trainingFlightAndBookDiff_Date
        };

        public static readonly TrainingFlightRecordAndBookDiffInfo Airplane = new TrainingFlightRecordAndBookDiffInfo()
        {
            Key = TrainingFlightRecordAndBookDiff.Airplane,
            Description = Resources.trainingFlightAndBookDiff_Airplane
        };

        public static readonly TrainingFlightRecordAndBookDiffInfo Instructor = new TrainingFlightRecordAndBookDiffInfo()
        {
            Key = TrainingFlightRecordAndBookDiff.Instructor,
            Description = Resources.trainingFlightAndBookDiff_Instructor
        };

        public static readonly TrainingFlightRecordAndBookDiffInfo Kind = new TrainingFlightRecordAndBookDiffInfo()
        {
            Key = TrainingFlightRecordAndBookDiff.Kind,
            Description = Resources.trainingFlightAndBookDiff_Kind
        };

        public static readonly TrainingFlightRecordAndBookDiffInfo Time = new TrainingFlightRecordAndBookDiffInfo()
        {
            Key = TrainingFlightRecordAndBookDiff.Time,
            Description = Resources.trainingFlightAndBookDiff_Time
        };

        public static readonly TrainingFlightRecordAndBookDiffInfo LandingCount = new TrainingFlightRecordAndBookDiffInfo()
        {
            Key = TrainingFlightRecordAndBookDiff.LandingCount,
            Description = Resources.trainingFlightAndBookDiff_LandingCount
        };

        public static readonly TrainingFlightRecordAndBookDiffInfo TakeoffMethod = new TrainingFlightRecordAndBookDiffInfo()
        {
            Key = TrainingFlightRecordAndBookDiff.TakeoffMethod,
            Description = Resources.trainingFlightAndBookDiff_TakeoffMethod
        };


        /// <summary>
        /// Static initializers run in the order they are written. This array must stay below the
        /// seven fields or it would hold nulls. A flag missing from the array is never reported by
        /// GetDiffList.
        /// </summary>
        public static readonly TrainingFlightRecordAndBookDiffInfo[] List = new TrainingFlightRecordAndBookDiffInfo[]
        {
            Date,
            Airplane,
            Instructor,
            Kind,
            Time,
            LandingCount,
            TakeoffMethod
        };

        /// <summary>
        /// Returns an empty list when no listed flag is set in val.
        /// </summary>
        public static IEnumerable<TrainingFlightRecordAndBookDiffInfo> GetDiffList(TrainingFlightRecordAndBookDiff val)
        {
            List<TrainingFlightRecordAndBookDiffInfo> result = new List<TrainingFlightRecordAndBookDiffInfo>();

            // The loop upper bound is the largest key value. Any bits set in val above it are
            // ignored.
            uint maxValue = List.Max(i => (uint)i.Key);

            // test takes the values 1, 2, 4, 8 and so on. For example, a val with bits 1 and 4 set
            // yields the entries keyed 1 and then 4.
            for (uint test = 1; test <= maxValue; test = test * 2)
            {
                TrainingFlightRecordAndBookDiff v = (TrainingFlightRecordAndBookDiff)test;
                // A bit counts only if it is fully set in val.
                if ((val & v) == v)
                {
                    var info = List.Where(i => i.Key == v).FirstOrDefault();
                    // Powers of two that have no entry in List are skipped.
                    if (info != null)
                    {
                        result.Add(info);
                    }
                }
            }
            return result;
        }
    }
}
