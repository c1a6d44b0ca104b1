/*
 * Loads the service-worker list, then fills each undeleted row's account name from the global
 * account lookup list.
 */
using FO.Data;

namespace FO.Module_Lists
{
	public class ServWorkerListManager : ListManager<ServWorkerListTable>
	{
		protected override void Load()
		{
			base.Load();

			foreach (var r in this.TableList.UndeletedRows())
			{
				r[TableList.colAccountName] = GlobalLists.AccountLookupList.TableList.GetAccountName(r.ConvertField<int>(TableList.colWorkerAccountID));
			}
		}
		
	}
}
