/*
 * Loads, saves and deletes a risk report together with its attachments. Loading fetches the report
 * row for one id and the attachments for that same id inside a single data-context callback.
 * Saving writes the report table and then the attachments inside a transactional callback.
 * Deleting marks the report row deleted and reuses the save path, so the removal reaches the
 * database only through SaveRiskReport.
 */
using FO.Data;
using FO.Data.Filtering;

namespace FO.Module_Tools
    {
    public class DataManagerRiskReport: DataManager
        {
        public void LoadRiskReport(EntityRiskReport ds, int id)
            {
            RunInDataContext(ctx => 
                {
                ctx.LoadEntityTable(ds.TableRiskReport, ds.TableRiskReport.colRiskReportID, new int[] {id});
                ds.TableAttachments.LoadFromDatabase(ctx, id); 
                });
            }

        public void SaveRiskReport(EntityRiskReport ds)
            {
            RunInDataContextTransaction(ctx =>
                {
                UpdateEntityTable(ds.TableRiskReport, ds.TableRiskReport.colRiskReportID, ctx);
                ds.TableAttachments.SaveToDatabase(ctx);
                });
            }

        public void DeleteRiskReport(EntityRiskReport ds)
            {
            // This only flags the row as deleted in memory; the following save is what issues the
            // delete through UpdateEntityTable.
            ds.TableRiskReport.EntityRow.Delete();

             SaveRiskReport(ds);
            }
        }
    }
