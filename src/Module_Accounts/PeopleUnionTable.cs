/*
 * Holds the organizations a person belongs to, one row per union name linked to a PeopleID, with
 * an auto-increment key. Callers can strip out rows whose name was never entered.
 */
using System;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    /// <summary>
    /// členství člověka v organizacích
    /// </summary>
    public class PeopleUnionTable : EntityDataTable
    {
        private const string TABLE_NAME = "tblPeopleToUnion";

        public readonly EntityDataColumnAutoIncrement colPeopleUnionID = new EntityDataColumnAutoIncrement("PeopleToUnionID");
        public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colUnionName = new EntityDataColumn("UnionName", typeof(string));

        public PeopleUnionTable()
            : base()
        {
            DataColumn[] columns = new DataColumn[] {
                this.colPeopleUnionID,
                this.colPeopleID,
                this.colUnionName,
            };
            this.Columns.AddRange(columns);
            this.TableName = PeopleUnionTable.TABLE_NAME;
        }

        public void RemoveEmptyRows()
        {
            // A row counts as empty only when UnionName is DBNull; the PeopleID and key values do
            // not affect the test.
            FO.Data.DataUtility.RemoveEmptyRows(this, delegate(DataRow r) { return r[this.colUnionName] == DBNull.Value; });
        }
    }
}
