using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;

namespace FO.Print
{
    public class DataManagerUserReport : DataManagerSupport
    {
        /// <summary>
        /// Saves UserReport instance to DB
        /// </summary>
        /// <param name="report">User report to save</param>
        public void SaveUserReport(UserReport report)
        {
            // Clearing the other primaries and saving this row run in one transaction, so either
            // both commit or neither does.
            RunInDataContextTransaction((ctx) =>
            {
                if (report.IsPrimary)
                {
                    // For a new report ReportId is 0, so this clears the flag on every existing
                    // report of the parent.
                    MakeOtherNonPrimary(report, ctx);
                }

                // The returned key replaces ReportId, so a newly inserted report gets its ID and
                // later saves hit the same row.
                report.ReportId = DataCommandHelper.RunUpdateOrInsert(ctx, "tblReport",
                    FieldParam.String("ParentName", report.ParentName),
                    FieldParam.String("ReportName", report.ReportName),
                    FieldParam.String("Description", report.Description),
                    FieldParam.Bool("IsPrimary", report.IsPrimary),
                    FieldParam.String("ReportData", report.ReportData),
                    FieldParam.Int("ReportID", report.ReportId, true, true));
            });
        }

        /// <summary>
        /// Loads UserReport instance from DB 
        /// </summary>
        /// <param name="reportId">ID of report to restore</param>
        /// <returns>Restored UserReport instance</returns>
        public UserReport LoadUserReport(int reportId)
        {
            // Returns null unless exactly one row matches.
            UserReport ret = null;
            DataTable tbl = new DataTable();
            RunInDataContext((ctx) =>
            {
                ctx.FillTable("SELECT ReportID, ParentName, ReportName, Description, ReportData, IsPrimary FROM tblReport WHERE ReportID=@ID", tbl,
                  CommandParam.Int("@ID", reportId));
            });

            if (tbl.Rows.Count == 1)
            {
                ret = new UserReport(tbl.Rows[0]);
            }

            return ret;
        }

        /// <summary>
        /// Deletes UserReport instance from DB
        /// </summary>
        /// <param name="report">UserReport to delete</param>
        public void DeleteUserReport(UserReport report)
        {
            RunInDataContext((ctx) =>
            {
                ctx.RunSql("DELETE FROM tblReport WHERE ReportID=@ID", CommandParam.Int("@ID", report.ReportId));
            });
        }
        
        /// <summary>
        /// Load a list of reports given to parent report name
        /// </summary>
        /// <param name="parentName">Parent report name</param>
        /// <returns>List of reports of given base report</returns>
        public IList<UserReport> LoadReportList(string parentName)
        {
            DataTable tbl = new DataTable();
            List<UserReport> ret = new List<UserReport>();
            RunInDataContext((ctx) =>
            {
                // Exact match on ParentName. Returns an empty list when nothing matches.
                ctx.FillTable("SELECT ReportID, ParentName, ReportName, Description, ReportData, IsPrimary FROM tblReport WHERE ParentName=@PN", tbl,
                    CommandParam.String("@PN", parentName));
            });         

            foreach (DataRow row in tbl.Rows)
            {   
                UserReport p = new UserReport(row);
                ret.Add(p);
            }

            return ret;
        }

        /// <summary>
        /// Sets all other reports of the same parent report to be non primary
        /// </summary>
        /// <param name="report">Current report instance</param>
        public static void MakeOtherNonPrimary(UserReport report, DataContext ctx)
        {
            ctx.RunSql("UPDATE tblReport SET IsPrimary=@FALSE WHERE ParentName=@PN AND ReportID <> @ID",
                CommandParam.Bool("@FALSE", false),
                CommandParam.String("@PN", report.ParentName),
                CommandParam.Int("@ID", report.ReportId));
        }

        /// <summary>
        /// Sets all other reports of the same parent report to be non primary
        /// </summary>
        /// <param name="report">Current report instance</param>
        public void MakeOtherNonPrimary(UserReport report)
        {
            // Runs in its own context without the transaction used by SaveUserReport.
            RunInDataContext((ctx) =>
            {
                MakeOtherNonPrimary(report, ctx);
            });
        }
    }
}
