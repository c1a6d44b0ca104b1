/*
 * Defines the fixed set of grouping options for book statistics. Each option pairs a localized
 * title and a StatisticsBooksGroupKind with the column name and caption used to split chart
 * series. GetInfo and IndexOfKind look an option up by its kind. StatisticsBooksDataSet only
 * supplies the concrete table type to its DataListDataSet base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;

namespace FO.Module_Statistics
{
    public class StatisticsBookGroupInfo
    {
        public static readonly StatisticsBookGroupInfo ByAirplanes = new StatisticsBookGroupInfo() 
        { 
            Title = Properties.Resources.statistics_groupByAirplanes_title, 
            Kind = StatisticsBooksGroupKind.ByAirplanes,
            SeriesField = "AirplaneID",
            SeriesTitle = Properties.Resources.airplane
        };

        public static readonly StatisticsBookGroupInfo ByPeople = new StatisticsBookGroupInfo()
        {
            Title = Properties.Resources.statistics_groupByPeople_title,
            Kind = StatisticsBooksGroupKind.ByPeople,
            SeriesField = "Pilot1AccountID",
            SeriesTitle = Properties.Resources.pilot
        };

        /// <summary>
        /// ByFirstMember uses the same series field and caption as ByPeople and differs from it
        /// only in title and kind.
        /// </summary>
        public static readonly StatisticsBookGroupInfo ByFirstMember = new StatisticsBookGroupInfo()
        {
            Title = Properties.Resources.statistics_groupByPeople_1Member_title,
            Kind = StatisticsBooksGroupKind.ByFirstMember,
            SeriesField = "Pilot1AccountID",
            SeriesTitle = Properties.Resources.pilot
        };

        public static readonly StatisticsBookGroupInfo BySecondMember = new StatisticsBookGroupInfo()
        {
            Title = Properties.Resources.statisics_groupByPeople_2Member_title,
            Kind = StatisticsBooksGroupKind.BySecondMember,
            SeriesField = "Pilot2AccountID",
            SeriesTitle = Properties.Resources.pilot
        };

        /// <summary>
        /// The order of this array sets the index that IndexOfKind returns, e.g. BySecondMember is
        /// at index 3.
        /// </summary>
        public static readonly StatisticsBookGroupInfo[] List = { ByAirplanes, ByPeople, ByFirstMember , BySecondMember};

        public static StatisticsBookGroupInfo GetInfo(StatisticsBooksGroupKind kind)
        {
            // First throws InvalidOperationException if no entry in List has the requested kind.
            return List.Where(i => i.Kind == kind).First();
        }

        public static int IndexOfKind(StatisticsBooksGroupKind kind)
        {
            StatisticsBookGroupInfo info = GetInfo(kind);
            // No Equals override is shown, so IndexOf compares references, which matches because
            // GetInfo returns the same static instance held in List.
            return Array.IndexOf(List, info);
        }

        public string Title { get; set; }
        public StatisticsBooksGroupKind Kind { get; set; }
        public String SeriesField { get; set; }
        public String SeriesTitle { get; set; }
    }

    public class StatisticsBooksDataSet : DataListDataSet
    {
        protected override DataListTable CreateDataListTable()
        {
            // Factory hook through which the base data set gets its concrete table.
            return new StatisticsBooksTable();
        }
    }
}
