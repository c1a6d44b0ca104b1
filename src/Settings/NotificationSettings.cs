/*
 * Plain option holders for the three watchers that CommonSettings reads from the current user's
 * profile: pilot licences, airplanes and account balances.
 */
using System.Xml.Serialization;

namespace FO.Settings
{
    public class PilotsLicenceWatcherSettings
    {
        public bool WatchOnStartup { get; set; }

        public bool WatchOnInsert { get; set; }

        public int AdvanceDays { get; set; }

    }

    public class AirplaneWatcherSettings
    {

        public bool WatchOnStartup { get; set; }

        public bool WatchOnInsert { get; set; }

        /// <summary>
        /// Each Use...Before flag pairs with the matching ...Before threshold below; with no
        /// constructor, flags start false and thresholds start at 0.
        /// </summary>
        public bool UseDaysBefore { get; set; }

        public bool UseTakeoffsBefore { get; set; }

        public bool UseHoursBefore { get; set; }

        public bool UseCyclesBefore { get; set; }

        public bool UsePeriodsBefore { get; set; }

        public int DaysBefore { get; set; }

        public int TakeoffsBefore { get; set; }

        public int HoursBefore { get; set; }

        public int CyclesBefore { get; set; }

        public int PeriodsBefore { get; set; }
    }

    public class AccountsStateWatcherSettings
    {

        public bool WatchOnStartup { get; set; }

        public bool WatchOnInsert { get; set; }

        public decimal AmountLimit { get; set; }

        /// <summary>
        /// AccountTypesSet is kept separately and is not derived from the list's contents.
        /// </summary>
        public System.Collections.Generic.List<string> AccountTypes { get; set; }
        public bool AccountTypesSet { get; set; }

        public AccountsStateWatcherSettings()
        {
            // Starts as an empty list, so callers can add items without a null check.
            AccountTypes = new System.Collections.Generic.List<string>();
        }
    }
}
