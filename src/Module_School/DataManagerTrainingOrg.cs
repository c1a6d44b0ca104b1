/*
 * Loads, saves and deletes a training organisation: the organisation row plus its training-kind
 * rows, which are tied to it by the same organisation id. Save and delete both run
 * UpdateTrainingOrg inside the RunInDataContextTransaction callback.
 */
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FO.Data;
using FO.Users;

namespace FO.Module_School
{
	public class DataManagerTrainingOrg : DataManager
	{
		public void LoadTrainingOrg(EntityTrainingOrg ds, int id)
		{
			RunLoadEntityTablesSimple(ds.TableOrg, ds.TableOrg.colTrainingOrgID, id, ctx => ctx.LoadEntityTable(ds.TableTrainingKinds, ds.TableTrainingKinds.colTrainingOrgID, new int[] { id }));
		}

		public void SaveTrainingOrg(EntityTrainingOrg ds)
		{
			RunInDataContextTransaction(
			ctx =>
			{
				UpdateTrainingOrg(ctx, ds);
			});
		}

		public void DeleteTrainingOrg(EntityTrainingOrg ds)
		{
			RunInDataContextTransaction(
				ctx =>
				{
					// The organisation row is only marked deleted here, so the UpdateEntityTable
					// call that follows is what applies the deletion.
					ds.TableOrg.EntityRow.Delete();
					UpdateTrainingOrg(ctx, ds);
				});
		}

		private void UpdateTrainingOrg(DataContext ctx, EntityTrainingOrg ds)
		{
			// The organisation table is written before its training-kind rows, using the same
			// connection and transaction.
			UpdateEntityTable(ds.TableOrg, ds.TableOrg.colTrainingOrgID, ctx.Conn, ctx.Trans, false);
			UpdateEntityTable(ds.TableTrainingKinds, ds.TableTrainingKinds.colTrainingKindID, ctx.Conn, ctx.Trans, false);
		}
	}
}
