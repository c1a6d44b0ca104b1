/*
 * Holds the expertness names recorded for people, one row per name, each tied to a person through
 * PeopleID and keyed by an auto-increment ID. Callers can strip out rows whose name was never
 * filled in.
 */
using System;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class PeopleExpertnessTable : EntityDataTable
    {
        private const string TABLE_NAME = "tblPeopleToExpertness";

        public readonly EntityDataColumnAutoIncrement colPeopleExpertnessID = new EntityDataColumnAutoIncrement("PeopleToExpertnessID");
        public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colExpertnessName = new EntityDataColumn("ExpertnessName", typeof(string));

        public PeopleExpertnessTable()
            : base()
        {
            DataColumn[] columns = new DataColumn[] {
                this.colPeopleExpertnessID,
                this.colPeopleID,
                this.colExpertnessName,
            };
            this.Columns.AddRange(columns);
            this.TableName = PeopleExpertnessTable.TABLE_NAME;
        }

        public void RemoveEmptyRows()
        {
            // A row counts as empty only when ExpertnessName holds DBNull; the other columns play
            // no part in the test.
            FO.Data.DataUtility.RemoveEmptyRows(this, delegate(DataRow r) { return r[this.colExpertnessName] == DBNull.Value; });
        }
    }
}
