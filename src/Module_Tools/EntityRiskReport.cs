/*
 * Holds one risk report table and its file attachments table in a single dataset, linked by a
 * relation from the report ID to each attachment's master record ID. Loading, saving and deleting
 * all go through one data manager instance kept in a field. Saving first stamps the audit columns
 * with the current user's name, then persists the data, then clears the dataset and reads it back
 * by ID so it shows what was stored.
 */
using System.Data;
using FO.Data;
using FO.FileStore;
using FO.Users;

namespace FO.Module_Tools
{
    public class EntityRiskReport : EntityDataSet
    {
        public TableRiskReport TableRiskReport { get; set; }
        public TableFileAttachment TableAttachments { get; private set; }

        DataManagerRiskReport _dm = new DataManagerRiskReport();

        public EntityRiskReport()
        {
            this.TableRiskReport = new TableRiskReport();
            this.Tables.Add(this.TableRiskReport);
            TableAttachments = new TableFileAttachment(@"riskReports");

            this.Tables.Add(TableAttachments);
            // Both tables must already be in this dataset's Tables collection before the relation
            // can be added, so this line has to stay after the two Tables.Add calls.
            this.Relations.Add("AttachmentsToFolder", this.TableRiskReport.colRiskReportID, TableAttachments.colMasterRecordID);
        }


        public override void NewEntity()
        {
            this.Clear();
            this.TableRiskReport.NewRecord();
        }

        public override EntityDataSet CopyEntity()
        {
            EntityRiskReport copyEntity = new EntityRiskReport();
            copyEntity.NewEntity();
            // Only the report table's data is copied; the copy's attachments table stays as
            // NewEntity left it.
            copyEntity.TableRiskReport.CopyFromEntityTable(this.TableRiskReport);
            return copyEntity;
        }

        public override void LoadEntity(int id)
        {
            this.Clear();
            _dm.LoadRiskReport(this, id);
        }

        public override void SaveEntity()
        {
            EntityDataTableStdColumns.SetAuditColumns(this.TableRiskReport, User.Current.UserName);
            _dm.SaveRiskReport(this);
            // The reload reads the ID from the report table after SaveRiskReport has run, then
            // LoadEntity clears the dataset and fills it again.
            this.LoadEntity(this.TableRiskReport.colRiskReportID.GetValue<int>());
        }

        public override void DeleteEntity()
        {
            _dm.DeleteRiskReport(this);
        }

        public override void Validate()
        {
            base.Validate();
        }

    }
}
