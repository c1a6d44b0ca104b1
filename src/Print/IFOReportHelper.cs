using System;
using System.Linq;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Parameters;
using FO.Data;

namespace FO.Print
{
    /// <summary>
    /// static class, pomocné metody pro tiskové sestavy
    /// </summary>
    public static class IFOReportHelper
    {
        /// <summary>
        /// vrátí jedinečný identifikátor sestavy (Type.FullName)
        /// </summary>
        public static string GetIdentification(XtraReport rep)
        {
            // The full type name serves as the key under which report layouts are stored and
            // looked up, so renaming or moving a report class detaches it from its saved layouts.
            return rep.GetType().FullName;
        }

        /// <summary>
        /// Detail band sestavy
        /// </summary>
        public static DetailBand GetDefaultDetailBand(XtraReport rep)
        {
            foreach (Band band in rep.Bands)
            {
                // Only the first detail band is returned; null means the report has no detail
                // band.
                if (band is DetailBand) return band as DetailBand;
            }

            return null;
        }
        /// <summary>
        /// získání stavu sestavy (FOReportState) dle požadavku contentType
        /// </summary>
        public static FOReportState GetState(XtraReport rep, FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            var state = new FOReportState() { ContentType = contentType };

            // Each content flag is tested separately, so any combination of DataSource, Bands and
            // Parameters can be captured.
            if ((contentType & FOReportStateContentType.DataSource) == FOReportStateContentType.DataSource)
            {
                state.DataSource = rep.DataSource;
                state.DataMember = rep.DataMember;
            }

            if ((contentType & FOReportStateContentType.Bands) == FOReportStateContentType.Bands)
            {
                foreach (Band b in rep.Bands)
                {
                    // The band objects themselves are stored, not copies, so later changes to a
                    // band also show in the saved state.
                    state.Bands.Add(b);
                }
            }

            if ((contentType & FOReportStateContentType.Parameters) == FOReportStateContentType.Parameters)
            {
                foreach (Parameter p in rep.Parameters)
                {
                    // Copies of the parameters are stored; RestoreState copies only their
                    // Value back.
                    state.Parameters.Add(new Parameter() { Name = p.Name, Value = p.Value });
                }
            }

            return state;
        }
        /// <summary>
        /// získání stavu sestavy (FOReportState) dle požadavku contentType a resetování
        /// </summary>
        public static FOReportState GetAndResetState(XtraReport rep, FOReportStateContentType contentType = FOReportStateContentType.All)
        {
            FOReportState state = GetState(rep, contentType);
            // The state is read before the reset, otherwise the captured DataSource and DataMember
            // would already be cleared.
            ResetState(rep);
            return state;
        }
        /// <summary>
        /// nastaví DataSource=null a resetuje další parametry tak, aby byla sestava v počátečním stavu
        /// </summary>
        public static void ResetState(XtraReport rep)
        {
            rep.DataSource = null;
            rep.DataMember = String.Empty;
        }
        /// <summary>
        /// obnoví sestavu ze stavu FOReportState
        /// </summary>
        public static void RestoreState(XtraReport rep, FOReportState state)
        {
            if ((state.ContentType & FOReportStateContentType.DataSource) == FOReportStateContentType.DataSource)
            {
                // DataMember is set before DataSource; this is the reverse of ResetState, which
                // clears DataSource first.
                rep.DataMember = state.DataMember;
                rep.DataSource = state.DataSource;
            }

            if ((state.ContentType & FOReportStateContentType.Parameters) == FOReportStateContentType.Parameters)
            {
                foreach (Parameter p in state.Parameters)
                {
                    // Parameters are matched by name, and a saved parameter the report no longer
                    // has is skipped without error.
                    Parameter param = rep.Parameters[p.Name];
                    if (param != null) param.Value = p.Value;
                }
            }
        }
        /// <summary>
        /// Rerturns true if report contains specific Band
        /// </summary>
        public static bool ContainsBand(XtraReport rep, Band band)
        {
            foreach (Band b in rep.Bands)
            {
                // Bands are compared by Name only, so two different band instances with the same
                // name count as a match.
                if (b.Name == band.Name) return true;
            }

            return false;
        }
        public static void SetDefaultLayout(IFOReport rep)
        {
            DataManagerUserReport dm = new DataManagerUserReport();
            var reports =dm.LoadReportList(rep.Identification);
            if (reports != null)
            {
                // Only the layout flagged as primary is applied; if the list is null or has no
                // primary entry, the report keeps its current layout.
                var report = (from l in reports where l.IsPrimary select l).FirstOrDefault();
                if (report != null)
                {
                    report.RestoreReportLayout(rep);
                }
            }
        }
    }
}
