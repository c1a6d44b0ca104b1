/*
 * A report DataSet that holds one people-list table, created with the dataset and exposed as the
 * same instance through TablePeople.
 */
using System.Data;

namespace FO.Module_Accounts.Reports
{
    public class ReportDatasetPeople : DataSet
    {
        private ReportTablePeopleList _tablePeople = new ReportTablePeopleList();

        public ReportDatasetPeople()
        {
            this.Tables.Add(_tablePeople);
        }

        public ReportTablePeopleList TablePeople
        {
            get { return _tablePeople; }
        }
    }
}
