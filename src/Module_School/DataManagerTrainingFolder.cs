/*
 * Loads, saves and deletes a training folder: the folder row, its flight tasks with their flight
 * records, its theory tasks with chapters and sub-chapters, its licences and its attachments, all
 * through DataContext. Each public entry point without a context opens one and hands it to an
 * overload that takes a DataContext, so a caller already inside a transaction can reuse that
 * overload. Saving goes through UpdateTrainingFolder, which handles deleted flight records before
 * it writes the tables: it unlinks their main-book records and queues their FooID values in
 * tblTrainingFlightRecordDeleted. The Foo-prefixed methods read and write the FooID and
 * IsSynchronized columns and that deleted-record queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;
using System.Data.SqlClient;
using FO.Module_MainBooks;
using FO.Online;

namespace FO.Module_School
{
    public class DataManagerTrainingFolder : DataManager
    {
        /// <summary>
        /// Opens a context with RunInDataContext rather than the transaction variant used by saves;
        /// the overload below does the loading.
        /// </summary>
        public void LoadTrainingFolder(EntityTrainingFolder ds, int id)
        {         
            RunInDataContext(delegate(DataContext ctx)
            {
                LoadTrainingFolder(ctx, ds, id);
            });
        }

        /// <summary>
        /// Order matters here: flight tasks must be loaded before LoadChildTable fetches the flight
        /// records whose FolderTaskID matches a loaded task's TrainingFolderFlightSyllabusTaskID.
        /// Every table is filtered by the folder id, either directly or through its parent table.
        /// </summary>
        public void LoadTrainingFolder(DataContext ctx, EntityTrainingFolder ds, int id)
        {         
            ctx.LoadEntityTable(ds.TableTrainingFolder, ds.TableTrainingFolder.colTrainingFolderID, id);
            ctx.LoadEntityTable(ds.TableFlightTasks, ds.TableFlightTasks.colTrainingFolderID, id);
            ctx.LoadChildTable(ds.TableFlightTasks, ds.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID, ds.TableFlightRecords, ds.TableFlightRecords.colFolderTaskID);                
            ctx.LoadEntityTable(ds.TableLicense, ds.TableLicense.colParentID, id);                        
            DataManagerTrainingFolder.LoadTheorTasks(ds, id, ctx);     
            ds.TableAttachment.LoadFromDatabase(ctx, id);
        }

        /// <summary>
        /// Loads the theory hierarchy in three levels. First the folder's tasks, then the chapters
        /// whose task ID matches a loaded task, then the sub-chapters whose ChapterID matches a
        /// loaded chapter. Each level depends on the level above it being loaded first.
        /// </summary>
        private static void LoadTheorTasks(EntityTrainingFolder ds, int id, DataContext ctx)
        {
            ctx.LoadEntityTable(ds.TableTheorTasks, ds.TableTheorTasks.colTrainingFolderID, id);
            ctx.LoadChildTable(ds.TableTheorTasks, ds.TableTheorTasks.colTrainingFolderTheorSyllabusTaskID, ds.TableTheorChapters, ds.TableTheorChapters.colTrainingFolderTheorSyllabusTaskID);
            ctx.LoadChildTable(ds.TableTheorChapters, ds.TableTheorChapters.colTrainingFolderTheorSyllabusChapterID, ds.TableTheorSubChapters, ds.TableTheorSubChapters.colChapterID);
        }

        /// <summary>
        /// Runs the whole UpdateTrainingFolder sequence inside one RunInDataContextTransaction
        /// call, so every table is written in the same transaction.
        /// </summary>
        public void SaveTrainingFolder(EntityTrainingFolder ds)
        {
            RunInDataContextTransaction(delegate(DataContext ctx)
            {
                UpdateTrainingFolder(ds, ctx);
            });
        }

        /// <summary>
        /// For callers that already own a context. No transaction is started here; the caller's
        /// ctx.Trans is used.
        /// </summary>
        public void SaveTrainingFolder(DataContext ctx, EntityTrainingFolder ds)
        {
            UpdateTrainingFolder(ds, ctx);
        }

        /// <summary>
        /// Marks only the folder's EntityRow as deleted, then pushes the changes through the normal
        /// update inside a transaction. Rows in the child tables are written according to their own
        /// row states.
        /// </summary>
        public void DeleteTrainingFolder(EntityTrainingFolder ds)
        {
            RunInDataContextTransaction(delegate(DataContext ctx)
            {
                ds.TableTrainingFolder.EntityRow.Delete();
                UpdateTrainingFolder(ds, ctx);
            });
        }

        /// <summary>
        /// Both deleted-record helpers read deleted rows through GetChanges, so they run before
        /// ds.TableFlightRecords.UpdateTable writes those deletions. Tables are then written in a
        /// fixed order: the folder, flight tasks, theory tasks, chapters, sub-chapters and
        /// licences, then flight records and attachments.
        /// </summary>
        public void UpdateTrainingFolder(EntityTrainingFolder ds, DataContext ctx)
        {
            DisconnectDeletedFlightRecords(ctx, ds);
            SaveDeletedFlightRecords(ctx, ds);
            UpdateEntityTable(ds.TableTrainingFolder, ds.TableTrainingFolder.colTrainingFolderID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableFlightTasks, ds.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableTheorTasks, ds.TableTheorTasks.colTrainingFolderTheorSyllabusTaskID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableTheorChapters, ds.TableTheorChapters.colTrainingFolderTheorSyllabusChapterID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableTheorSubChapters, ds.TableTheorSubChapters.colTrainingFolderTheorSyllabusSubChapterID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableLicense, ds.TableLicense.colID, ctx.Conn, ctx.Trans, false);
            ds.TableFlightRecords.UpdateTable(ctx);
            ds.TableAttachment.SaveToDatabase(ctx);
        }
        /// <summary>
        /// Ulozi seznam zaznamu k odstraneni.
        /// </summary>
        private void SaveDeletedFlightRecords(DataContext ctx, EntityTrainingFolder ds)
        {
            // A deleted row only exposes its Original version, so every field read below asks for
            // DataRowVersion.Original. GetChanges returns null when no row is in the Deleted
            // state.
            DataTable chtbl = ds.TableFlightRecords.GetChanges(DataRowState.Deleted);
            if (chtbl == null)  // zadne zaznamy nesmazal
                return;

            // Only FooID values other than 0 are queued, so a deleted row whose FooID reads as 0
            // never reaches tblTrainingFlightRecordDeleted. The value stored there, in the table's
            // TrainingFlightRecordID column, is the FooID and not the record's own ID.
            var ids = from r in chtbl.AsEnumerable()
                      where (DataUtility.ConvertField<int>(r, "FooID", DataRowVersion.Original) != 0)
                      select DataUtility.ConvertField<int>(r, "FooID", DataRowVersion.Original);

            foreach (int fooId in ids)  // kontrola duplicity
            {
                // A result of 0 is treated as not found. For example, if FooID 57 was queued by an
                // earlier save, recId comes back as 57 and the insert is skipped. Inserts run on
                // the same ctx, so a FooID repeated within this batch is also found on its second
                // pass.
                int recId = ctx.RunSqlGetScalar<int>("SELECT TrainingFlightRecordID FROM tblTrainingFlightRecordDeleted WHERE TrainingFlightRecordID=@CID", CommandParam.Int("@CID",fooId));
                if (recId == 0)
                {
                    DataCommandHelper.RunInsert(ctx, "tblTrainingFlightRecordDeleted",
                        FieldParam.Int("TrainingFlightRecordID", fooId, false, false));
                }
            }           
        }

        /// <summary>
        /// A deleted flight record that carried a MainBookDocNumber is still referenced from a
        /// main-book table, and this method clears that reference from the main-book side. The
        /// prefix of the doc number decides which table holds it: the engine-book prefix selects
        /// EngineBookParam.DbTable and the glider-book prefix selects GliderBookParam.DbTable. A
        /// number matching neither prefix is ignored.
        /// </summary>
        private void DisconnectDeletedFlightRecords(DataContext ctx, EntityTrainingFolder ds)
        {
            DataTable chtbl = ds.TableFlightRecords.GetChanges(DataRowState.Deleted);
            if (chtbl == null)
                return;
                       
            // Rows with a null or empty doc number are filtered out here, so the StartsWith calls
            // below never see null.
            var q = from r in chtbl.AsEnumerable()
                      where (!string.IsNullOrEmpty(DataUtility.ConvertField<string>(r, ds.TableFlightRecords.colMainBookDocNumber, DataRowVersion.Original)))
                      select new 
                      {
                          // Field<int> cannot return null, so each deleted row is expected to hold
                          // a TrainingFlightRecordID in its Original version.
                          FlightRecordID = r.Field<int>(ds.TableFlightRecords.colTrainingFlightRecordID.ColumnName, DataRowVersion.Original),
                          MainBookDocNumber = DataUtility.ConvertField<string>(r, ds.TableFlightRecords.colMainBookDocNumber.ColumnName, DataRowVersion.Original),
                      };

            int[] ids = (from i in q where i.MainBookDocNumber.StartsWith(EntityMainBookRecord.EngineBookParam.DocNumberLine.Definition.Prefix) select i.FlightRecordID).ToArray();
            int[] idsg = (from i in q where i.MainBookDocNumber.StartsWith(EntityMainBookRecord.GliderBookParam.DocNumberLine.Definition.Prefix) select i.FlightRecordID).ToArray();

            // When a book type has no matching deleted records, no UPDATE is issued for it.
            if (ids != null && ids.Length > 0)
                DisconnectMainBookRecords(ctx, EntityMainBookRecord.EngineBookParam.DbTable, ids);            

            if (idsg != null && idsg.Length > 0)
                DisconnectMainBookRecords(ctx, EntityMainBookRecord.GliderBookParam.DbTable, idsg);
        }

        /// <summary>
        /// Clears the three training link columns, in one statement, on every row of the given
        /// main-book table whose TrainingFlightRecordID is in the list. The IDs are joined with ",
        /// ": for example {12, 15} gives "WHERE TrainingFlightRecordID IN (12, 15)". A null or
        /// empty list returns before any SQL is built, so an "IN ()" clause is never produced. The
        /// table name is inserted into the SQL as given.
        /// </summary>
        public static void DisconnectMainBookRecords(DataContext ctx, string tableName, params int[] flightRecordsIds)
        {
            if (flightRecordsIds == null || flightRecordsIds.Length == 0)
                return;

            string sql = string.Format("UPDATE {0} SET TrainingFolderID=NULL, TrainingTaskID=NULL, TrainingFlightRecordID=NULL WHERE TrainingFlightRecordID IN ({1})",
                tableName,
                string.Join(", ", flightRecordsIds));

            ctx.RunSql(sql);
        }
        /// <summary>
        /// Leaves a main-book document number on at most one flight record. Every other record
        /// holding the same MainBookDocNumber has it set to NULL, and currentFlightRecordId keeps
        /// its link.
        /// </summary>
        public static void DisconnectOtherFlightRecords(DataContext ctx, string mainBookDocNumber, int currentFlightRecordId)
        {
            string sqlbm = "UPDATE tblTrainingFlightRecord SET MainBookDocNumber = NULL WHERE MainBookDocNumber=@MBDN AND TrainingFlightRecordID <> @FRID";
            ctx.RunSql(sqlbm, CommandParam.String("@MBDN", mainBookDocNumber), CommandParam.Int("@FRID", currentFlightRecordId));
        }

        /// <summary>
        /// Clears the main-book doc number of a single flight record. Unlike
        /// DisconnectMainBookRecords, it changes tblTrainingFlightRecord and not a main-book table.
        /// </summary>
        public static void DisconnectFlightRecord(DataContext ctx, int recordId)
        {
            string sqlbm = "UPDATE tblTrainingFlightRecord SET MainBookDocNumber = NULL WHERE TrainingFlightRecordID = @FRID";
            ctx.RunSql(sqlbm, CommandParam.Int("@FRID", recordId));
        }

        /// <summary>
        /// Finds the student's open folder (DateEnd IS NULL) with the lowest TrainingFolderID and
        /// loads only its TableTrainingFolder row. A scalar result of 0 counts as no folder and
        /// leaves tbl null. The Rows.Count check also returns null when an ID was found but the
        /// load produced no row.
        /// </summary>
        public TableTrainingFolder GetFirstActiveFolderForAccount(int studentAccountId)
        {
            TableTrainingFolder tbl = null;
            string sql = "SELECT TOP 1 TrainingFolderID FROM tblTrainingFolder WHERE StudentAccountID=@AID AND DateEnd IS NULL ORDER BY TrainingFolderID";
            int folderId = 0;
            RunInDataContext(delegate(DataContext ctx)
            {
                folderId = ctx.RunSqlGetScalar<int>(sql, CommandParam.Int("@AID", studentAccountId) );
                if (folderId != 0)
                {
                    tbl = new TableTrainingFolder();
                    ctx.LoadEntityTable(tbl, tbl.colTrainingFolderID, folderId);
                }
            });

            if (tbl == null || tbl.Rows.Count == 0)
                return null;

            return tbl;
        }

        /// <summary>
        /// Loads only the first part of what LoadTrainingFolder loads: the folder row, its flight
        /// tasks and their flight records. Theory tasks, licences and attachments are left empty.
        /// </summary>
        public void LoadTrainingFolderForFooImport(DataContext ctx, EntityTrainingFolder ds, int id)
        {
            ctx.LoadEntityTable(ds.TableTrainingFolder, ds.TableTrainingFolder.colTrainingFolderID, id);
            ctx.LoadEntityTable(ds.TableFlightTasks, ds.TableFlightTasks.colTrainingFolderID, id);
            ctx.LoadChildTable(ds.TableFlightTasks, ds.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID, ds.TableFlightRecords, ds.TableFlightRecords.colFolderTaskID);           
        }

        public int[] GetFolderIDsForFooImport(DataContext ctx)
        {            
            var tbl = new DataTable();
            // There is no ORDER BY, so the IDs come back in whatever order the database returns
            // them. An empty result yields an empty array.
            ctx.FillTable("SELECT TrainingFolderID FROM tblTrainingFolder WHERE DateEnd IS NULL", tbl);
            return tbl.AsEnumerable().Select(r=>r.Field<int>("TrainingFolderID")).ToArray();                        
        }

        public void FooSetFlightRecordsSynchronized()
        {
            RunInDataContext(delegate(DataContext ctx)
            {
                // The statement has no WHERE clause, so every row in tblTrainingFlightRecord is
                // marked synchronized.
                ctx.RunSql("UPDATE tblTrainingFlightRecord SET IsSynchronized=@T", CommandParam.Bool("@T",true));
            });
        }

        public void FooRemoveAllFlightRecordIdsToDelete()
        {
            RunInDataContext(delegate(DataContext ctx)
            {
                // Removes every queued ID written by SaveDeletedFlightRecords, with no filter.
                ctx.RunSql("DELETE FROM tblTrainingFlightRecordDeleted");
            });
        }

        public int[] GetFlightRecordsWithoutFooId(DataContext ctx)
        {
            var tbl = new DataTable();
            // SQL "IS NULL" only matches stored NULLs, so a record whose FooID is 0 is not
            // returned.
            ctx.FillTable("SELECT TrainingFlightRecordID FROM tblTrainingFlightRecord WHERE FooID IS NULL", tbl);
            return tbl.AsEnumerable().Select(r => r.Field<int>("TrainingFlightRecordID")).ToArray();
        }

        /// <summary>
        /// Writes each mapping's FooId into the record whose ID equals InternalId, with one UPDATE
        /// per entry. Entries with FooId 0 are skipped, so those records keep their current FooID.
        /// </summary>
        public void FooSetFlightRecordsFooId(List<SyncMap> map)
        {
            RunInDataContext(delegate(DataContext ctx)
            {
                foreach (var m in map)
                {
                    if (m.FooId != 0)
                    {
                        ctx.RunSql("UPDATE tblTrainingFlightRecord SET FooID=@FOID WHERE TrainingFlightRecordID=@ID", CommandParam.Int("@FOID", m.FooId), CommandParam.Int("@ID", m.InternalId));
                    }
                }
            });
        }
        
        /// <summary>
        /// Vrati tabulku s ID zaznamu, ulohy a slozky pro zadane letove zaznamy.
        /// </summary>
        /// <param name="flightRecIds"></param>
        public DataTable FooGetFlightRecordDependencyGrid(IEnumerable<int> flightRecIds)
        {
            // A null or empty list returns null instead of an empty table, so callers must handle
            // null.
            if (flightRecIds == null || flightRecIds.Count() == 0)
                return null;

            DataTable tbl = new DataTable();
            // Each result row joins a flight record to its task through FolderTaskID, and that
            // task to its folder. The inner joins drop any record whose task or folder row is
            // missing.
            string sql = "SELECT R.TrainingFlightRecordID AS FlightRecordID, T.TrainingFolderFlightSyllabusTaskID AS TaskID, F.TrainingFolderID AS FolderID FROM tblTrainingFlightRecord R INNER JOIN (tblTrainingFolderFlightSyllabusTask T INNER JOIN tblTrainingFolder F ON T.TrainingFolderID = F.TrainingFolderID) ON R.FolderTaskID = T.TrainingFolderFlightSyllabusTaskID";
            if (flightRecIds != null && flightRecIds.Count() > 0)
            {
                // For example, IDs {3, 8} append " WHERE R.TrainingFlightRecordID IN (3, 8)".
                sql += string.Format(" WHERE R.TrainingFlightRecordID IN ({0})", string.Join(", ", flightRecIds));
            }

            RunInDataContext(delegate(DataContext ctx)
            {
                ctx.FillTable(sql, tbl);
            });

            return tbl;
        }

        public void FooLoadFlightRecordList(EntityTrainingFlightRecordList ds, params int[] ids)
        {
            // Loads only the flight-record rows whose TrainingFlightRecordID is in ids. No context
            // is passed in, and the last argument is null.
            RunLoadEntityTablesSimple(ds.TableFlightRecords, ds.TableFlightRecords.colTrainingFlightRecordID, ids, null);           
        }

        public void SaveFlightRecordList(EntityTrainingFlightRecordList ds)
        {
            RunInDataContextTransaction(delegate(DataContext ctx)
            {
                ds.TableFlightRecords.UpdateTable(ctx);
            });
        }

        public void DeleteFlightRecordList(EntityTrainingFlightRecordList ds)
        {
            // Marks the table's EntityRow as deleted and writes the table's changes in one
            // transaction. Any other loaded rows are written according to their own row states.
            RunInDataContextTransaction(delegate(DataContext ctx)
            {
                ds.TableFlightRecords.EntityRow.Delete();
                ds.TableFlightRecords.UpdateTable(ctx);
            });
        }

        public string[] FooGetTrainingFolderImages()
        {
            DataTable tbl = new DataTable();
            string sql = "SELECT PhotoImgName FROM tblTrainingFolder WHERE NOT PhotoImgName IS NULL";
            RunInDataContext(delegate(DataContext ctx)
            {
                ctx.FillTable(sql, tbl);
            });
     

            // SQL already drops NULL names, and this filter also drops empty strings. For example,
            // the rows "a.jpg", "" and NULL yield only "a.jpg".
            return tbl.AsEnumerable().Where(r=> !string.IsNullOrEmpty(DataUtility.ConvertField<string>(r, "PhotoImgName"))).Select(r => DataUtility.ConvertField<string>(r, "PhotoImgName")).ToArray();
        }
    }
}
