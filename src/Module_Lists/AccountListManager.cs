/*
 * Returns filtered views of the account list table by account type. Several types are combined
 * into one OR'ed row filter over the type column.
 */
using System.Data;
using System.Text;
using FO.Module_Accounts;

namespace FO.Module_Lists
{
    public class AccountListManager : ListManager<AccountListTable>
    {
        public DataView GetAccountsByType(AccountTypeInfo accountType)
        {
            return GetAccountsByTypes(new[] { accountType });
        }

        public DataView GetAccountsByTypes(AccountTypeInfo[] accountTypes)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < accountTypes.Length; i++)
            {
                // The type IDs are quoted as text. Two types with IDs X and Y give "<type
                // column>='X' or <type column>='Y'". An empty array leaves the filter empty, and
                // the view then shows every current row.
                sb.AppendFormat("{0}='{1}'", TableList.colType.ColumnName, accountTypes[i].ID);

                if (i < accountTypes.Length - 1)
                {
                    sb.Append(" or ");
                }
            }

            var maskedView = new DataView(TableList, sb.ToString(), string.Empty, DataViewRowState.CurrentRows);

            return maskedView;
        }
    }
}
