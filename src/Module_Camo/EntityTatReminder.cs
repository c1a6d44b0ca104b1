/*
 * Holds one TAT reminder email record: its recipients, airplane, date, subject, body and sent
 * state. TableTatReminder defines the columns and the row rules, and EntityTatReminder wraps that
 * table in an entity whose load, save and delete go through DataManagerTatReminder. NewEntity
 * creates a single row with the next document number. Saving stamps the audit columns first.
 * SetIsSend records the sent flag and time and can also push the sent time to the airplane.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using FO.Data;

using FO.Module_Accounts;
using FO.Users;

namespace FO.Module_Camo
{
    public class TableTatReminder : EntityDataTable
    {
        public const string TABLE_NAME = "tblTatReminder";

        public readonly EntityDataColumnAutoIncrement colTatReminderID = new EntityDataColumnAutoIncrement("TatReminderID");
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) {Copy = false};
        public readonly EntityDataColumn colSendTime = new EntityDataColumn("SendTime", typeof(DateTime)) { Copy = false };
        public readonly EntityDataColumn colEmailOwner = new EntityDataColumn("EmailOwner", typeof(string));
        public readonly EntityDataColumn colEmailOperator = new EntityDataColumn("EmailOperator", typeof(string));
        public readonly EntityDataColumn colEmailCamo = new EntityDataColumn("EmailCamo", typeof(string));
        public readonly EntityDataColumn colEmailService = new EntityDataColumn("EmailService", typeof(string));
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
        public readonly EntityDataColumn colTatDate = new EntityDataColumn("TatDate", typeof(DateTime));
        public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));
        public readonly EntityDataColumn colBody = new EntityDataColumn("Body", typeof(string));
        /// <summary>
        /// New reminders start unsent. IsSent, DocNumber and SendTime are marked Copy = false.
        /// </summary>
        public readonly EntityDataColumn colIsSent = new EntityDataColumn("IsSent", typeof(bool)) {DefaultValue = false, Copy = false};
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));

        public TableTatReminder()
        {
            TableName = TABLE_NAME;
            Columns.AddRange(new[] {
                colTatReminderID,                
                colDocNumber,
                colSendTime,
                colEmailOwner, colEmailOperator, colEmailCamo, colEmailService,
                colAirplaneID, colTatDate,
                colSubject, colBody,
                colIsSent,
                colNote
            });

            // Audit columns are added after the reminder's own columns and are filled by PreSave
            // through SetAuditColumns.
            this.AddAuditColumns();
        }

        public DataRow NewRecord()
        {
            // Clearing first leaves the new row as the only row in the table.
            Clear();
            DataRow rw = NewRow();
            Rows.Add(rw);

            // The number is drawn from the TatReminder document-number line for the current
            // economical period's year.
            rw[colDocNumber] = Gen.DocNumberLineManagers.TatReminder.GetNextDocNumber(EconomicalPeriodManager.Current.Year);

            return rw;
        }

        public override void Validate()
        {
            base.Validate();

            // An airplane ID of 0 counts as no airplane chosen, and the error is stored as a key
            // string rather than a message.
            if (colAirplaneID.GetValue<int>()==0)
                colAirplaneID.Error = "err_selectAirplane";

        }

        public string[] GetEmails()
        {
            var emails = new[] { colEmailOwner.GetValue<string>() , colEmailOperator.GetValue<string>(), colEmailCamo.GetValue<string>(), colEmailService.GetValue<string>() };
            // Null and empty addresses are dropped, the order stays owner, operator, CAMO,
            // service, and duplicates are kept. With owner "a@x", operator "", CAMO null and
            // service "a@x", the result is ["a@x", "a@x"].
            return (from e in emails where !string.IsNullOrEmpty(e) select e).ToArray();
        }
    }

    public class EntityTatReminder : EntityDataSet
    {
        /// <summary>
        /// Each entity instance creates its own data manager.
        /// </summary>
        private DataManagerTatReminder _dm = new DataManagerTatReminder();

        public EntityTatReminder()
        {
            TableReminder = new TableTatReminder();
            Tables.Add(TableReminder);

        }

        public TableTatReminder TableReminder { get; private set; }


        public override void NewEntity()
        {
            base.Clear();

            this.TableReminder.NewRecord();
        }

        public override EntityDataSet CopyEntity()
        {
            EntityTatReminder newDs = new EntityTatReminder();
            newDs.NewEntity();
            newDs.TableReminder.CopyFromEntityTable(TableReminder);
            return newDs;
        }

        public override void LoadEntity(int id)
        {
            // Clearing before the load keeps rows from an earlier entity out of the result.
            base.Clear();
            _dm.LoadTatReminder(this, id);

        }

        public override void SaveEntity()
        {
            PreSave();
            _dm.SaveTatReminder(this);
        }

        /// <summary>
        /// This overload saves through the caller's DataContext using the static SaveTatReminder,
        /// so the save can run inside work the caller already has open.
        /// </summary>
        public void SaveEntity(DataContext ctx)
        {
            PreSave();
            DataManagerTatReminder.SaveTatReminder(ctx, this);
        }

        private void PreSave()
        {
            TableReminder.SetAuditColumns(User.Current.UserName);
        }

        public override void DeleteEntity()
        {
            // The row is only marked deleted here, and the following save writes the deletion.
            TableReminder.EntityRow.Delete();
            _dm.SaveTatReminder(this);
        }

        public override void Validate()
        {
            base.Validate();

            TableReminder.Validate();
        }

        /// <summary>
        /// Each of the four addresses is overwritten with whatever the airplane returns for the
        /// given context.
        /// </summary>
        public void LoadAirplaneEmails(DataContext ctx, EntityAirplane dsAirplane)
        {
            TableReminder.colEmailOwner.Value = dsAirplane.GetEmailOwner(ctx);
            TableReminder.colEmailOperator.Value = dsAirplane.GetEmailOperator(ctx);
            TableReminder.colEmailCamo.Value = dsAirplane.GetEmailCamo(ctx);
            TableReminder.colEmailService.Value = dsAirplane.GetEmailService(ctx);
        }

        public void LoadAirplaneEmails(EntityAirplane dsAirplane)
        {
            // Opens a data context through the manager and delegates to the overload that takes a
            // context.
            _dm.RunInDataContext(ctx =>
            {
                LoadAirplaneEmails(ctx, dsAirplane);
            });

        }

        public void SetIsSend(bool isSent, bool saveSentDateOnAirplane)
        {
            TableReminder.colIsSent.Value = isSent;
            // The row stores a time normalized by NormalizeForOleDb when sent and DBNull when not,
            // so un-sending clears the time.
            TableReminder.colSendTime.Value = isSent ? DataUtility.NormalizeForOleDb(DateTime.Now) : DBNull.Value;
            if (saveSentDateOnAirplane)
            {
                // When isSent is false, dt stays null, so the airplane's reminder-sent time is
                // cleared as well.
                DateTime? dt = null;
                if (isSent)
                    dt = DateTime.Now;
                DataManagerAirplane dm = new DataManagerAirplane();
                // Uses a separate DataManagerAirplane keyed by the reminder row's airplane ID.
                dm.SetTatRemindSentTime(TableReminder.colAirplaneID.GetValue<int>(), dt);
            }
        }
    }
}
