/*
 * Entity data set for an account of type Others, backed by one TableAccount and loaded and saved
 * through DataManagerOther. Saving stamps the audit columns with the current user's name, writes
 * the data, reloads it by account ID and refreshes both global account lists. Deletion can first
 * ask AccountUsingChecker whether the account is referenced elsewhere.
 */
using System.Data;
using FO.Data;
using FO.Users;

namespace FO.Module_Accounts 
{
	public class EntityOther : EntityDataSet
    {
        TableAccount _tableAccount = new TableAccount();
        DataManagerOther _dm = new DataManagerOther();

        public EntityOther()
        {
            Tables.Add(_tableAccount);
        }

        public TableAccount TableAccount
        {
            get { return _tableAccount; }
        }

        public override void NewEntity()
        {
            Clear();
            _tableAccount.NewAccount(AccountTypes.Others);
        }

        public override EntityDataSet CopyEntity()
        {
            var entity = new EntityOther();
            // NewEntity runs first so the copy starts as a fresh Others account, and the source
            // values are then copied over it.
            entity.NewEntity();
            entity.TableAccount.CopyFromEntityTable(_tableAccount);
            return entity;
        }

        public override void LoadEntity(int id)
        {
            Clear();
            _dm.LoadByAccountId(id, this);
        }

        public void LoadEntity(DataContext ctx, int id)
        {
            Clear();
            _dm.LoadByAccountId(ctx, id, this);
        }

        public override void SaveEntity()
        {
            _tableAccount.SetAuditColumns(FO.Users.User.Current.UserName);
            _dm.SaveOther(this);
            // Reloads by the account ID as it stands after SaveOther, which replaces the in-memory
            // data with what the database now holds.
            LoadEntity(_tableAccount.colAccountID.GetValue<int>());

            Module_Lists.GlobalLists.AccountLookupList.Refresh();
            Module_Lists.GlobalLists.AccountList.Refresh();
        }

        public override void DeleteEntity()
        {
            _tableAccount.EntityRow.Delete();
            _dm.SaveOther(this);

            Module_Lists.GlobalLists.AccountLookupList.Refresh();
            Module_Lists.GlobalLists.AccountList.Refresh();
        }

        public override void DeleteEntity(out string[] usings)
        {
            var checker = new AccountUsingChecker();
            int id = _tableAccount.colAccountID.GetValue<int>();
            // usings stays null whenever deletion goes ahead. An account with ID 0 or less is
            // deleted without the usage check, and any non-null result from AccountUsing blocks
            // the deletion.
            usings = null;
            if (id > 0)
            {
                usings = checker.AccountUsing(id);
                if (usings != null) return;
            }
            DeleteEntity();
        }

        public override void Validate()
        {
            _tableAccount.Validate();

            //~ Specificke
            if (string.IsNullOrEmpty(_tableAccount.colName.GetValue<string>()))
                _tableAccount.colName.Error = "err_accountName";
        }
    }
}
