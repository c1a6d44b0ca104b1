/*
 * Reads and writes message entities with their attachments and maintains the IsChangeForFoo flag
 * that picks out messages for synchronization. Load, save and delete each work on an
 * EntityFooMessage: the message table goes through the shared DataManager entity helpers, and the
 * attachment table loads or saves itself on the same context. Save and delete run both steps
 * inside one RunInDataContextTransaction call, while the listing queries use a plain context.
 */
using FO.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FO.Online
{
    public class DataManagerFooMessage : DataManager
    {
        public void LoadMessage(EntityFooMessage ds, int messageId)
        {
            RunLoadEntityTablesSimple(ds.TableMessage, ds.TableMessage.colFooMessageID, messageId, ctx =>
            {
                ds.TableAttachments.LoadFromDatabase(ctx, messageId);
            });
        }

        public void SaveMessage(EntityFooMessage ds)
        {
            // Adjusted before the transaction opens, so the value written is the normalized one.
            ds.TableMessage.colMessageDate.Value = FO.Data.DataUtility.NormalizeForOleDb(ds.TableMessage.colMessageDate.GetValue<DateTime>());

            this.RunInDataContextTransaction(ctx =>
            {
                DataManager.UpdateEntityTable(ds.TableMessage, ds.TableMessage.colFooMessageID, ctx);
                ds.TableAttachments.SaveToDatabase(ctx);
            });
        }
        
        public void DeleteMessage(EntityFooMessage ds)
        {
            // The row is only marked deleted in memory here; the database write happens inside the
            // transaction below.
            ds.TableMessage.EntityRow.Delete();

            this.RunInDataContextTransaction(ctx =>
            {
                DataManager.UpdateEntityTable(ds.TableMessage, ds.TableMessage.colFooMessageID, ctx);
                ds.TableAttachments.SaveToDatabase(ctx);
            });
        }

        public FooMessageTable GetMessageList(bool onlyPublic=false)
        {
            var tbl= new FooMessageTable();
            var fldList = DataUtility.CreateFieldString(tbl, String.Empty, ", ", true, false, true, true, true );

            var where=String.Empty;
            List<CommandParam> prms = new List<CommandParam>();
            // With onlyPublic set, IsPublic is compared to a bound true parameter; in either case
            // rows come back ordered by OrderNum ascending.
            if (onlyPublic == true)
            {
                where = " WHERE IsPublic=@T ";
                prms.Add(CommandParam.Bool("@T", true));
            }

            var sql = String.Format("SELECT {0} FROM {1}{2} ORDER BY {3} ASC", fldList, tbl.TableName, where, tbl.colOrderNum.ColumnName);

            this.RunInDataContext(ctx =>
            {
                ctx.FillTable(sql, tbl, prms.ToArray());
            });
            
            return tbl;
        }

        public void SetMessagesFooSynchronized()
        {
            // There is no WHERE clause, so the flag is cleared on every message, public or not.
            this.RunInDataContext(ctx =>
            {ctx.RunSql("UPDATE tblFooMessage SET IsChangeForFoo=@F",CommandParam.Bool("@F", false));});
        }
        
        public IEnumerable<FOMessage> GetChangedMessages()
        {
            var tbl = new DataTable();
            // Only public messages still flagged as changed are read, with both conditions bound
            // to the same @T.
            this.RunInDataContext(ctx => { ctx.FillTable("SELECT FooMessageID, MessageDate, Subject, OrderNum FROM tblFooMessage WHERE IsPublic=@T AND IsChangeForFoo=@T", tbl, CommandParam.Bool("@T", true));});

            // The list is sorted by MessageDate rather than OrderNum.
            var msgs =
                (from r in tbl.AsEnumerable()
                 select new FOMessage()
                 {
                     Id = r.Field<int>("FooMessageID"),
                     Date = r.ConvertField<DateTime>( "MessageDate"),
                     Subject = r.ConvertField<string>( "Subject"),
                     OrderNum=r.ConvertField<int>("OrderNum"),
                 })
                .OrderBy(m => m.Date)
                .ToList();

            return msgs;
        }
    }
}
