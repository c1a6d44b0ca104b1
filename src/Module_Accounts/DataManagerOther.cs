/*
 * Loads and saves the account table of an EntityOther, and lists the ids of accounts of the Others
 * type. The two load overloads differ only in opening their own connection or using a caller's
 * DataContext. Both pass empty delegates, so only the account table is filled.
 */
using System;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class DataManagerOther : DataManager
    {
		public void LoadByAccountId(int accountId, EntityOther ds)
		{
			RunLoadEntityTables(ds.TableAccount, ds.TableAccount.colAccountID, accountId, delegate(Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Data.Common.DbConnection conn, System.Data.Common.DbDataAdapter adp)
			{				
			});
		}

		public void LoadByAccountId(DataContext ctx, int accountId, EntityOther ds)
		{
			RunLoadEntityTables(ds.TableAccount, ds.TableAccount.colAccountID, accountId, ctx, delegate(DataContext x, System.Data.Common.DbDataAdapter adp) 
			{
			});
		}

		public void SaveOther(EntityOther ds)
		{
			DataManagerAccount accM = new DataManagerAccount();

			// The initial amount is discarded, the account table is written, and the initial
			// amount is set again. All three steps run on the same context.
			RunInDataContextTransaction(delegate(DataContext ctx ) 
			{
				accM.DiscardInitialAmount(ds.TableAccount, ctx);
				UpdateEntityTable(ds.TableAccount, ds.TableAccount.colAccountID, ctx.Conn, ctx.Trans, false);
				accM.SetInitialAmount(ds.TableAccount, ctx);
			});
		}

		public static int [] GetAllAccountIds(DataContext ctx)
		{							
			System.Data.DataTable dt = new System.Data.DataTable();			
			// Filters by the Others type id, which is passed as a string parameter.
			ctx.FillTable("SELECT AccountID FROM tblAccount WHERE AccountType=@TP", dt, CommandParam.String("@TP", AccountTypes.Others.ID));
			return dt.AsEnumerable().Select(r => r.Field<int>("AccountID")).ToArray();
		}
	}
}
