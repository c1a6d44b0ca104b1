/*
 * Reads and writes EntityTrainingOrg: it loads the organisation row and its training kinds by
 * organisation ID, and saves or deletes them in one transaction, organisation table first and
 * kinds second. The overloads that take a DataContext let a caller work inside its own
 * transaction.
 */
using FO.Data;
using System.Data.SqlClient;

namespace FO.Module_School
{
    public class DataManagerTrainingOrg : DataManager
    {    
        public void LoadTrainingOrg(EntityTrainingOrg ds,int id)
        {         
            RunInDataContext(delegate(DataContext ctx)
            {
                LoadTrainingOrg(ctx, ds, id);
            });
        }

        public void LoadTrainingOrg(DataContext ctx, EntityTrainingOrg ds, int id)
        {         
            ctx.LoadEntityTable(ds.TableOrg, ds.TableOrg.colTrainingOrgID, id);
            ctx.LoadEntityTable(ds.TableTrainingKinds, ds.TableTrainingKinds.colTrainingOrgID, id);
        }

        public void SaveTrainingOrg(EntityTrainingOrg ds)
        {
            RunInDataContextTransaction(delegate(DataContext ctx)
            {
                UpdateTrainingOrg(ctx, ds);
            });
        }

        public void DeleteTrainingOrg(EntityTrainingOrg ds)
        {
            RunInDataContextTransaction(delegate(DataContext ctx)
            {
                // Only the organisation row is marked deleted; kind rows are written according to
                // their own states.
                ds.TableOrg.EntityRow.Delete();
                UpdateTrainingOrg(ctx, ds);
            });
        }

        public void UpdateTrainingOrg(DataContext ctx, EntityTrainingOrg ds)
        {            
            UpdateEntityTable(ds.TableOrg, ds.TableOrg.colTrainingOrgID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableTrainingKinds, ds.TableTrainingKinds.colTrainingKindID, ctx.Conn, ctx.Trans, false);
                        
        }
    }
}
