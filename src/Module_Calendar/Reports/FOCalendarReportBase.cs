using DevExpress.XtraScheduler.Reporting;
using FO.Print;

namespace FO.Module_Calendar.Reports
{
    /// <summary>
    /// Bazová třída pro všechny kalendářové reporty
    /// </summary>
    public class FOCalendarReportBase : XtraSchedulerReport, IFOReport
    {
        /// <summary>
        /// The full type name identifies the report, so each subclass gets its own identity.
        /// </summary>
        public string Identification
        {
            get { return GetType().FullName; }
        }

        /// <summary>
        /// Exposes this report as the XtraReport the printing code works with.
        /// </summary>
        public DevExpress.XtraReports.UI.XtraReport XReport
        {
            get { return this; }
        }
        

        public virtual DevExpress.XtraReports.UI.DetailBand GetDefaultDetailBand()
        {
            return IFOReportHelper.GetDefaultDetailBand(this);
        }
        

        #region FOReportState
        
        /// <summary>
        /// Vrací kopii aktuálního stavu - chová se jako read-only.
        /// </summary>
        public FOReportState GetState(FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            return IFOReportHelper.GetState(this, contentType);
        }

        
        /// <summary>
        /// Vrací kopii aktuálního stavu - report je po operaci v defaultním stavu..
        /// </summary>
        /// <returns></returns>
        public FOReportState GetAndResetState(FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            // The report is left in its default state after the call, so callers must restore the
            // state themselves if they still need it.
            return IFOReportHelper.GetAndResetState(this, contentType);
        }
        

        /// <summary>
        /// Resetuje stav reportu na defaultní (nastaví default layout, band visibility a resetuje property při. PaperKind, Margins a Landscape vychází z article) - Použité pro počáteční nastavení načteného reportu podle Article
        /// </summary>
        /// <remarks>Restuje, rekurzivně pro obsažené reporty.</remarks>
        public void ResetState()
        {
            // Applies the defaults to this report and, recursively, to the reports it contains.
            IFOReportHelper.ResetState(this);
        }

        /// <summary>
        /// Nastaví this report (+rekurzivně obsažené reporty) do stavu state
        /// </summary>
        /// <param name="state"></param>
        public void RestoreState(FOReportState state)
        {
            IFOReportHelper.RestoreState(this, state);
        }

        /// <summary>
        /// Is the the contained in this report (deeply)
        /// </summary>
        public bool ContainsBand(DevExpress.XtraReports.UI.Band band)
        {
            return IFOReportHelper.ContainsBand(this, band);
        }

        /// <summary>
        /// Load ReportDefaultLayout for this report
        /// </summary>
        public void SetDefaultLayout()
        {
            IFOReportHelper.SetDefaultLayout(this);
        }
        #endregion
    }
    
}
