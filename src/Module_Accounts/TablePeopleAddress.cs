/*
 * A plain DataTable with one row per person: the account id, name, title and postal address, held
 * in seven public columns that the constructor registers.
 */
using System.Collections.Generic;
using System.Data;

namespace FO.Module_Accounts
{
    public class TablePeopleAddress : DataTable
    {
        public readonly DataColumn colAccountId = new DataColumn("AccountId", typeof(int));
        public readonly DataColumn colFirstName = new DataColumn("FirstName", typeof(string));
        public readonly DataColumn colLastName = new DataColumn("LastName", typeof(string));
        public readonly DataColumn colTitle = new DataColumn("Title", typeof(string));
        public readonly DataColumn colCity = new DataColumn("City", typeof(string));
        public readonly DataColumn colStreet = new DataColumn("Street", typeof(string));
        public readonly DataColumn colZIP = new DataColumn("ZIP", typeof(string));

        public TablePeopleAddress()
        {
            // Columns are added in this order, so positional access sees AccountId first and ZIP
            // last; no table name or primary key is set here.
            DataColumn[] columns ={colAccountId, colFirstName, colLastName, colTitle, colCity, colStreet, colZIP};
            Columns.AddRange(columns);
        }
    }
}
