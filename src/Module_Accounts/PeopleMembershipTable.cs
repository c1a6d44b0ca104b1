/*
 * Holds a person's memberships, linking a PeopleID to a MembershipID, with an auto-increment key.
 * Callers can drop rows where no membership was chosen.
 */
using System;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class PeopleMembershipTable : EntityDataTable
    {
        private const string TABLE_NAME = "tblPeopleToMembership";

        public readonly EntityDataColumnAutoIncrement colPeopleMembershipID = new EntityDataColumnAutoIncrement("PeopleToMembershipID");
        public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colMembershipID = new EntityDataColumn("MembershipID", typeof(int));

        public PeopleMembershipTable()
            : base()
        {
            DataColumn[] columns = new DataColumn[] {
                this.colPeopleMembershipID,
                this.colPeopleID,
                this.colMembershipID,
            };
            this.Columns.AddRange(columns);
            this.TableName = PeopleMembershipTable.TABLE_NAME;
        }

        public void RemoveEmptyRows()
        {
            // A row counts as empty only when MembershipID is DBNull, so any chosen membership
            // keeps the row.
            FO.Data.DataUtility.RemoveEmptyRows(this, delegate(DataRow r) { return r[this.colMembershipID] == DBNull.Value; });
        }
    }
}
