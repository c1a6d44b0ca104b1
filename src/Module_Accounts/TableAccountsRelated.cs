/*
 * Holds the accounts linked to a master account as an entity table named tblAccountsRelated, with
 * an auto-increment row ID, the two account keys and several columns marked computed. Its two
 * queries support editing: one checks whether an account is already linked in another row, the
 * other whether any row carries a given account type.
 */
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Accounts
{
    public class TableAccountsRelated : EntityDataTable
    {
        public const string TABLE_NAME = "tblAccountsRelated";

        public readonly EntityDataColumnAutoIncrement colAccountsRelatedID = new EntityDataColumnAutoIncrement("AccountsRelatedID");
        public readonly EntityDataColumn colMasterAccountID = new EntityDataColumn("MasterAccountID",typeof(int));
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID",typeof(int));
        public readonly EntityDataColumn colIndx = new EntityDataColumn("Indx",typeof(string)) { IsComputed = true };
        public readonly EntityDataColumn colAmountActual = new EntityDataColumn("AmountActual",typeof(decimal)) { IsComputed = true };
        public readonly EntityDataColumn colInsertDate = new EntityDataColumn("InsertDate",typeof(System.DateTime)) { IsComputed = true };
        public readonly EntityDataColumn colEndingDate = new EntityDataColumn("EndingDate",typeof(System.DateTime)) { IsComputed = true };
        public readonly EntityDataColumn colAccountType = new EntityDataColumn("AccountType",typeof(string)) { IsComputed = true };

        public TableAccountsRelated()
        {
            base.Columns.AddRange(new DataColumn[]{this.colAccountsRelatedID,this.colMasterAccountID,
            this.colAccountID,this.colIndx,this.colAmountActual,this.colInsertDate,this.colEndingDate,this.colAccountType});
            base.TableName = TABLE_NAME;
        }

        /// <summary>
        /// Counts rows other than rowId that link accountId; deleted rows are filtered first
        /// because reading fields of a deleted row throws. Example: rows 1 and 2 both with account
        /// 5, ContainsSameAccount(5, 1) sees row 2 and returns true.
        /// </summary>
        public bool ContainsSameAccount(int accountId, int rowId)
        {
            int cnt = this.AsEnumerable()
                .Where(r => r.RowState != DataRowState.Deleted
                    && r.Field<int>(this.colAccountsRelatedID) != rowId
                    && DataUtility.ConvertField<int>(r, this.colAccountID) == accountId)
                .Count();

            return cnt > 0;
        }

        // Check if related collection contains row with the given account type.
        public bool ContainsAccountType(string accountType)
        {
            // FirstOrDefault stops at the first match and yields null when none; the string
            // comparison is ordinal and case-sensitive.
            return this.UndeletedRows()
                .Where(r => DataUtility.ConvertField<string>(r, this.colAccountType) == accountType)
                .FirstOrDefault() != null;
        }
    }
}
