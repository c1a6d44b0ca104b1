/*
 * A saved report layout (ReportData) stored under its parent report's identification, with a flag
 * marking the primary layout. Save, Delete and SetAsPrimary hand off to DataManagerUserReport.
 * SetReportLayout captures a report's layout as text through a MemoryStream. RestoreReportLayout
 * loads that text back into a report while keeping its current state.
 */
using System.Linq;
using FO.Data;
using System.Data;

namespace FO.Print
{
    public class UserReport
    {
        public int ReportId
        {
            get;
            set;
        }

        public string ParentName
        {
            get;
            set;
        }

        public string ReportName
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public bool IsPrimary
        {
            get;
            set;
        }

        public string ReportData
        {
            get;
            set;
        }

        /// <summary>
        /// Only ParentName is filled in, so ReportId stays 0 until Save sets it.
        /// </summary>
        public UserReport(IFOReport parentReport)
        {
            ParentName = parentReport.Identification;
        }

        public UserReport(DataRow row)
        {
            FillFromDataRow(row);
        }

        public void FillFromDataRow(DataRow row)
        {
            ReportId = row.Field<int>("ReportID");
            ParentName = row.Field<string>("ParentName");
            ReportName = row.Field<string>("ReportName");
            Description = row.ConvertField<string>("Description");
            ReportData = row.Field<string>("ReportData");
            IsPrimary = row.Field<bool>("IsPrimary");
        }

        public void Save()
        {
            DataManagerUserReport dm = new DataManagerUserReport();
            dm.SaveUserReport(this);
        }

        public void Delete()
        {
            DataManagerUserReport dm = new DataManagerUserReport();
            dm.DeleteUserReport(this);
        }

        /// <summary>
        /// In the database this only clears IsPrimary on the other reports with the same
        /// ParentName. This object's own flag and its row are left unchanged.
        /// </summary>
        public void SetAsPrimary()
        {
            DataManagerUserReport dm = new DataManagerUserReport();
            dm.MakeOtherNonPrimary(this);
        }

        public void SetReportLayout(IFOReport report)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            report.SaveLayoutToXml(ms);
            // The stream is rewound after writing so the reader starts at the beginning of the
            // layout XML.
            ms.Position = 0;
            System.IO.StreamReader streamReader = new System.IO.StreamReader(ms);
            ReportData = streamReader.ReadToEnd();
        }

        public void RestoreReportLayout(IFOReport report)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(ms);
            streamWriter.Write(ReportData);
            // Flush pushes the buffered text into the MemoryStream, and the rewind lets the load
            // read it from the start. Without both steps, the loader would see an empty or partial
            // stream.
            streamWriter.Flush();
            ms.Position = 0;

            //notice that the report is usually
            //managed by some module scoped manager, which detects ReportData change
            //and fires reload whenever necessary
            FOReportState state = report.GetAndResetState(FOReportStateContentType.All);
            // Loading replaces the layout, and the state captured just before it is applied again
            // afterwards.
            report.LoadLayoutFromXml(ms);
            report.RestoreState(state);
        }

    }
}
