/*
 * Reads and updates file-attachment rows, and keeps a separate list of unique ids queued for sync
 * deletion. All SQL is built from the typed TableFileAttachment column names. The by-unique-id and
 * by-master-id loaders each come as a static method that takes a DataContext, plus an instance
 * overload that wraps it in RunInDataContext. LoadFilesToSync and SetFilesSynchronized work on the
 * IsSynchronized flag. SaveItemToDeleteOnFoo, GetUniqueIdsToSyncDelete and EraseIdsToSyncDelete
 * share tblAttachmentSyncDeleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;

namespace FO.FileStore
{
    public class DataManagerFileAttachment : DataManager
    {
        /// <summary>
        /// Fills tbl with the attachments of one master record. The work-area key comes from
        /// tbl.WorkAreaKey, not from an argument, so the table must carry the right key before the
        /// call.
        /// </summary>
        public static void LoadFromDatabase(DataContext ctx, int masterRecordId, TableFileAttachment tbl)
        {
            string fieldsStr = DataUtility.CreateFieldString(tbl, String.Empty, ", ", true, true, false, true, true);
            string sql = String.Format("SELECT {0} FROM {1}", fieldsStr, tbl.TableName);
            sql += String.Format(" WHERE {0}=@ID AND {1}=@WA", tbl.colMasterRecordID.ColumnName, tbl.colWorkAreaKey.ColumnName);

            ctx.FillTable(sql, tbl,
                CommandParam.Int("@ID", masterRecordId), CommandParam.String("@WA", tbl.WorkAreaKey));
        }

        //нагрузка списка вложений по Guid-ам
        public static void LoadFromDatabaseByUniqueIds(DataContext ctx, TableFileAttachment tbl, IEnumerable<string> uniqueIds)
        {
            // Null or empty input returns before any query is built, because an IN list with no
            // items would be invalid SQL; tbl is left as it was.
            if (uniqueIds == null || uniqueIds.Count() == 0)
                return;

            string fieldsStr = DataUtility.CreateFieldString(tbl, String.Empty, ", ", true, true, false, true, true);

            List<CommandParam> prms = new List<CommandParam>();
            List<string> prmNames = new List<string>();
            foreach (string uid in uniqueIds)
            {
                // Each id gets its own parameter, named from the current list size; three ids give
                // @UID0, @UID1, @UID2 and the clause "IN (@UID0, @UID1, @UID2)".
                string prmName = "@UID" + prms.Count;
                prmNames.Add(prmName);
                prms.Add(CommandParam.String(prmName, uid));
            }

            string sql = String.Format("SELECT {0} FROM {1}", fieldsStr, tbl.TableName);
            sql += String.Format(" WHERE {0} IN ({1})", tbl.colUniqueID.ColumnName, String.Join(", ", prmNames));

            ctx.FillTable(sql, tbl, prms.ToArray());
        }

        public void LoadFromDatabaseByUniqueIds(TableFileAttachment tbl, IEnumerable<string> uniqueIds)
        {
            this.RunInDataContext(ctx => LoadFromDatabaseByUniqueIds(ctx, tbl, uniqueIds));
        }

        public static void LoadFromDatabaseByMasterIds(DataContext ctx, TableFileAttachment tbl, string workAreaKey, IEnumerable<int> masterIds)
        {
            // Same empty guard as the unique-id loader: with no master ids nothing is queried and
            // tbl is not touched.
            if (masterIds == null || masterIds.Count() == 0)
                return;

            string fieldsStr = DataUtility.CreateFieldString(tbl, String.Empty, ", ", true, true, false, true, true);

            string sql = String.Format("SELECT {0} FROM {1}", fieldsStr, tbl.TableName);
            // Master ids are ints, so they are written into the SQL text as literals; ids 5 and 7
            // give "IN (5,7)". Only the work-area key is passed as a parameter.
            sql += String.Format(" WHERE {0} IN ({1}) AND {2}=@WA", tbl.colMasterRecordID.ColumnName, String.Join(",", masterIds), tbl.colWorkAreaKey.ColumnName);

            ctx.FillTable(sql, tbl, CommandParam.String("@WA", workAreaKey));
        }

        public void LoadFromDatabaseByMasterIds(TableFileAttachment tbl, string workAreaKey, IEnumerable<int> masterIds)
        {
            this.RunInDataContext(ctx => LoadFromDatabaseByMasterIds(ctx, tbl, workAreaKey, masterIds));
        }

        //вложение для синхронизации еще нет в БД Foo
        public static void SaveItemToDeleteOnFoo(DataContext ctx, string uniqueId)
        {
            ctx.RunSql("INSERT INTO tblAttachmentSyncDeleted (UniqueID) VALUES (@ID)", CommandParam.String("@ID", uniqueId));
        }

        //файлы, нуждающиеся в синхронизации - для вложений к kbts и organization
        public TableFileAttachment LoadFilesToSync(IEnumerable<string> workAreaKeys)
        {
            // A new table is created for each call, so the returned table holds only the rows of
            // this query.
            TableFileAttachment tbl = new TableFileAttachment(String.Empty);
            string fieldsStr = DataUtility.CreateFieldString(tbl, String.Empty, ", ", true, true, false, true, true);

            string sql = String.Format("SELECT {0} FROM {1}", fieldsStr, tbl.TableName);
            sql += String.Format(" WHERE {0}=@FALSE", tbl.colIsSynchronized.ColumnName);

            List<CommandParam> prms = new List<CommandParam>();
            prms.Add(CommandParam.Bool("@FALSE", false));

            // With null or no keys the work-area filter is left off, and every row with
            // IsSynchronized false is loaded.
            if (workAreaKeys != null && workAreaKeys.Count() > 0)
            {
                List<string> prmNames = new List<string>();
                foreach (string key in workAreaKeys)
                {
                    // Names are numbered from prmNames, not prms, because prms already holds
                    // @FALSE; keys "a" and "b" give @WA0 and @WA1.
                    string prmName = "@WA" + prmNames.Count;
                    prmNames.Add(prmName);
                    prms.Add(CommandParam.String(prmName, key));
                }
                sql += String.Format(" AND {0} IN ({1})", tbl.colWorkAreaKey.ColumnName, String.Join(", ", prmNames));
            }

            this.RunInDataContext(ctx => ctx.FillTable(sql, tbl, prms.ToArray()));

            return tbl;
        }

        //файл синхронизирован с Foo
        public void SetFilesSynchronized(IEnumerable<string> uniqueIds)
        {
            // One UPDATE runs per id, and the same two parameter objects are reused, with the id
            // value set before each run. An empty list runs no statement.
            CommandParam prmTrue = CommandParam.Bool("@TRUE", true);
            CommandParam prmUID = CommandParam.String("@UID", String.Empty);

            this.RunInDataContext(ctx =>
                {                    
                    foreach (string uid in uniqueIds)
                    {
                        prmUID.Value = uid;
                        ctx.RunSql("UPDATE tblFileAttachment SET IsSynchronized=@TRUE WHERE UniqueID=@UID", prmTrue, prmUID);
                    }
                });
        }

        //UniqueIDs вложений, которые нужно удалить из Foo при синхронизации
        public IEnumerable<string> GetUniqueIdsToSyncDelete()
        {
            // An untyped DataTable; its only column, UniqueID, comes from the query below.
            DataTable tbl = new DataTable();

            this.RunInDataContext(ctx =>
                ctx.FillTable("SELECT UniqueID FROM tblAttachmentSyncDeleted", tbl));

            // Select is deferred but reads the DataTable already filled above, so no further
            // database access happens when the result is enumerated.
            return tbl.AsEnumerable().Select(r => r.Field<string>("UniqueID"));
        }

        //очистка списка UniqueIDs для удаления из Foo
        public void EraseIdsToSyncDelete()
        {
            // Deletes every row with no filter, clearing the whole list that
            // GetUniqueIdsToSyncDelete reads.
            this.RunInDataContext(ctx => ctx.RunSql("DELETE FROM tblAttachmentSyncDeleted"));
        }

        //для вложений
        public string GetFileName(string uniqueId)
        {
            string fileName = string.Empty;

            // The lambda assigns the captured local, so fileName stays string.Empty unless the
            // scalar query assigns it.
            this.RunInDataContext(ctx => fileName = ctx.RunSqlGetScalar<string>("SELECT FileName FROM tblFileAttachment WHERE UniqueID=@UID", CommandParam.String("@UID", uniqueId)));           
            
            return fileName;
        }
    }
}
