/*
 * Holds the look-ahead thresholds for an aggregate check: ShowOnlyExpired is set to true by the
 * constructor, and every threshold starts at zero. FillFromSettings reads the shared
 * CommonSettings AirplaneWatcher section, so those settings must be available before it is called.
 */
using FO.Settings;

namespace FO.Module_Accounts
{
    public class AggregateCheckerParam
    {
        public bool ShowOnlyExpired { get; set; }

        public int DaysBefore { get; set; }
        public int TakeoffsBefore { get; set; }
        public int HoursBefore { get; set; }
        public int MinutesBefore { get; set; }
        public int CyclesBefore { get; set; }
        public int PeriodsBefore { get; set; }

        public AggregateCheckerParam()
        {
            ShowOnlyExpired = true;
        }

        /// <summary>
        /// Copies days, takeoffs, hours, cycles and periods one at a time, each only when its Use
        /// flag is on. A threshold whose flag is off keeps its current value and is not reset.
        /// </summary>
        public void FillFromSettings()
        {
            if (CommonSettings.Instance.AirplaneWatcher.UseDaysBefore)
            {
                this.DaysBefore = CommonSettings.Instance.AirplaneWatcher.DaysBefore;
            }
            if (CommonSettings.Instance.AirplaneWatcher.UseTakeoffsBefore)
            {
                this.TakeoffsBefore = CommonSettings.Instance.AirplaneWatcher.TakeoffsBefore;
            }
            if (CommonSettings.Instance.AirplaneWatcher.UseHoursBefore)
            {
                this.HoursBefore = CommonSettings.Instance.AirplaneWatcher.HoursBefore;
            }
            if (CommonSettings.Instance.AirplaneWatcher.UseCyclesBefore)
            {
                this.CyclesBefore = CommonSettings.Instance.AirplaneWatcher.CyclesBefore;
            }
            if (CommonSettings.Instance.AirplaneWatcher.UsePeriodsBefore)
            {
                this.PeriodsBefore = CommonSettings.Instance.AirplaneWatcher.PeriodsBefore;
            }
        }
    }
}
