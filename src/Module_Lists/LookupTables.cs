/*
 * Two plain ID-and-name lookup tables for licences and expertness. They use ordinary DataColumns
 * and have no lookup methods of their own.
 */
using System.Data;


namespace FO.Module_Lists
{
    /// <summary>
    /// Licence lookup rows are LicenceID paired with LicenceName.
    /// </summary>
    public class LicenceDataTable : DataTable
    {
        private const string TABLE_NAME = "tblLicence";

        public readonly DataColumn colLicenceID = new DataColumn("LicenceID", typeof(int));
        public readonly DataColumn colLicenceName = new DataColumn("LicenceName", typeof(string));


        public LicenceDataTable()
        {
            Columns.Add(colLicenceID);
            Columns.Add(colLicenceName);
            TableName = TABLE_NAME;
        }
    }

    /// <summary>
    /// Expertness rows follow the same ID-and-name pattern as licences.
    /// </summary>
    public class ExpertnessDataTable : DataTable
    {
        private const string TABLE_NAME = "tblExpertness";

        public readonly DataColumn colExpertnessID = new DataColumn("ExpertnessID", typeof(int));
        public readonly DataColumn colExpertnessName = new DataColumn("ExpertnessName", typeof(string));


        public ExpertnessDataTable()
        {
            Columns.Add(colExpertnessID);
            Columns.Add(colExpertnessName);
            TableName = TABLE_NAME;
        }
    }
}
