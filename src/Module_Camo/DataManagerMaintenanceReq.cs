/*
 * Loads, saves and deletes a maintenance requirement held in an EntityMaintenanceRequirement
 * dataset, which has a header table and two child tables of items and future items, all linked by
 * the requirement ID. Loading reads the header first and fetches the children only when that
 * header exists. Save and delete each run inside a data-context transaction and send all three
 * tables through one shared update routine.
 */
using FO.Data;
using FO.Module_Lists;


namespace FO.Module_Camo
{
    public class DataManagerMaintenanceReq : DataManager
    {
        /// <summary>
        /// Načte posdisk změnových položek pro daný záznam z CM (položky musí odpovídat syllabu)
        /// </summary>
        public void LoadMaintenanceRequirement(EntityMaintenanceRequirement ds, int id)
        {
            RunLoadEntityTablesSimple(ds.TableRequirement, ds.TableRequirement.colMaintenanceRequirementID, new int[] { id },
                                           ctx =>
                                               {
                                                   // If no header row came back for this id, both child
                                                   // tables stay unloaded and the dataset keeps no rows
                                                   // for the requirement.
                                                   if (ds.TableRequirement.Rows.Count == 0)
                                                   {
                                                       return; //PSUL nebo neznámý typ
                                                   }

                                                   ctx.LoadEntityTable(ds.TableRequirementItems, ds.TableRequirementItems.colMaintenanceRequirementID, new int[] { id });
                                                   ctx.LoadEntityTable(ds.TableRequirementFutureItems, ds.TableRequirementFutureItems.colMaintenanceRequirementID, new int[] { id });
                                               });
        }

        public void SaveMaintenanceRequirement(EntityMaintenanceRequirement ds)
        {
            RunInDataContextTransaction(
                 ctx =>
                 {
                     UpdateMaintenanceRequirement(ds, ctx);
                 });
        }

        public void DeleteMaintenanceRequirement(EntityMaintenanceRequirement ds)
        {
            RunInDataContextTransaction(
                 ctx =>
                 {
                     // Only the header row is marked deleted here; the shared update pass then
                     // writes that deletion, together with any pending child-table changes, inside
                     // the same transaction.
                     ds.TableRequirement.EntityRow.Delete();
                     UpdateMaintenanceRequirement(ds, ctx);
                 });
        }

        private void UpdateMaintenanceRequirement(EntityMaintenanceRequirement ds, DataContext ctx)
        {
            // The header is written before the item and future-item tables, so within the
            // transaction the parent row is handled first.
            UpdateEntityTable(ds.TableRequirement, ds.TableRequirement.colMaintenanceRequirementID, ctx.Conn, ctx.Trans, false);

            UpdateEntityTable(ds.TableRequirementItems, ds.TableRequirementItems.colMaintenanceRequirementItemID, ctx.Conn, ctx.Trans, false);

            UpdateEntityTable(ds.TableRequirementFutureItems, ds.TableRequirementFutureItems.colMaintenanceRequirementFutureItemID, ctx.Conn, ctx.Trans, false);
        }

    }
}
