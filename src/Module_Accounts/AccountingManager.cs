/*
 * Posts the entries of an accounting entity to account balances, adding each entry's amount to the
 * account's AmountActual on the caller's connection and optional transaction. Apply and Discard
 * both go through SaveEntries and differ only in whether each entry is inverted first.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using FO.Data;

namespace FO.Module_Accounts
{
	public class AccountingManager
	{
		const string FIELD_AMOUNT = "AmountActual";

		public void Apply(IAccountingEntity entity, DataContext ctx)
		{
            IEnumerable<AccountingEntry> entries = entity.GetEntries();
            SaveEntries(entries, ctx, false);
		}
		public void Discard(IAccountingEntity entity, DataContext ctx)
		{
            IEnumerable<AccountingEntry> entries = entity.GetEntries();
			SaveEntries(entries, ctx, true);
		}

		void SaveEntries(IEnumerable<AccountingEntry> entries, DataContext ctx, bool invert)
		{
			foreach (AccountingEntry entry in entries)
			{
				// Zero amounts are skipped before any inversion, so they cause no database call.
				if (entry.Amount != 0m)
				{
					if (invert)
						entry.Invert();

					SaveEntry(entry, ctx);
				}
			}
		}

		void SaveEntry(AccountingEntry entry, DataContext ctx)
		{
			// The update adds to the stored value instead of overwriting it, so repeated calls
			// accumulate. An AccountId with no matching row updates nothing and raises no error,
			// because the affected-row count is ignored.
			string sql = string.Format("UPDATE tblAccount SET {0}={0} + @AMOUNT WHERE AccountID=@ACCOUNTID", FIELD_AMOUNT);

			DbCommand command = ctx.DB.GetSqlStringCommand(sql);
			ctx.DB.AddInParameter(command, "@AMOUNT", DbType.Currency, entry.Amount);
			ctx.DB.AddInParameter(command, "@ACCOUNTID", DbType.Int32, entry.AccountId);
			command.Connection = ctx.Conn;
			// Without a transaction on the context, the update runs directly on the connection.
			if (ctx.Trans != null)
				command.Transaction = ctx.Trans;
			
			command.ExecuteNonQuery();
		}
	}
}
