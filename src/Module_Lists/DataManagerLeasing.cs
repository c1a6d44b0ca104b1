/*
 * Loads and saves a lessor together with its leasing kinds and their tariffs, and lists all lessor
 * IDs. Both loaders follow the same path: fill the lessor row by ID, stop if it is missing, load
 * kinds by lessor ID, then load tariffs once for each loaded kind. Saving writes the three tables
 * in that same parent-to-child order inside one RunInTransaction call.
 */
using System.Data;
using System.Data.Common; 
using System.Linq;

using FO.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FO.Module_Lists
{
    public class DataManagerLeasing : DataManager
    {
        public void LoadLessorEntity(LessorEntity ds, int lessorId)
        {
            var db = DB;

            var conn = db.CreateConnection();
            var adapter = db.GetDataAdapter();
            
            // The connection is opened here and closed in finally, so the early return for a
            // missing lessor still closes it, and so does an exception.
            conn.Open();
            try
            {
              

                var cmdBld = new DataTableCommandBuilder(DB, ds.TableLessor, ds.TableLessor.colLessorID);
                cmdBld.SetSelectCommandValue(ds.TableLessor.colLessorID, lessorId);
                cmdBld.SetDataAdapterSelect(ref adapter, conn);
                               

                adapter.Fill(ds, ds.TableLessor.TableName);
                // With no lessor row, the kinds and tariffs tables stay empty.
                if (ds.TableLessor.Rows.Count == 0) return;
                //Таблица Виды аренд
                LoadRelatedTable(db, conn, adapter, lessorId, ds, ds.TableLeasingKinds, 
                    ds.TableLeasingKinds.colLessorID, null);

                //Таблицы Тарифы
                foreach (DataRow row in ds.TableLeasingKinds.Rows)
                {
                    // Tariffs are loaded per kind, so this loop must run after the kinds table is
                    // filled. Each call adds that kind's tariffs to the same tariffs table.
                    var kindId = (int)row[ds.TableLeasingKinds.colLeasingKindID];
                    LoadRelatedTable(db, conn, adapter, kindId, ds, ds.TableLeasingTariffs,
                        ds.TableLeasingTariffs.colLeasingKindID, null);
                }
            }
            finally
            {
                conn.Close();
            }
        }

        public LessorEntity GetLessor(DataContext ctx, int lessorId)
        {
            var ds = new LessorEntity();

            RunLoadEntityTables(ds.TableLessor, ds.TableLessor.colLessorID, lessorId, ctx, (loadCtx, adapter) =>
            {
               
                // This check runs inside the callback, so it relies on RunLoadEntityTables having
                // filled the lessor table before calling it.
                if (ds.TableLessor.Rows.Count == 0) return;

                //Таблица Виды аренд
                LoadRelatedTable(loadCtx, adapter, lessorId, ds, ds.TableLeasingKinds, ds.TableLeasingKinds.colLessorID);

                //Таблицы Тарифы
                foreach (DataRow row in ds.TableLeasingKinds.Rows)
                {
                    var kindId = row.Field<int>(ds.TableLeasingKinds.colLeasingKindID);
                    LoadRelatedTable(loadCtx, adapter, kindId, ds, ds.TableLeasingTariffs,
                        ds.TableLeasingTariffs.colLeasingKindID);
                }
            });

            return ds;
        }

        public void SaveLessorEntity(LessorEntity lessor)
        {
            RunInTransaction((conn, trans) =>
            {
                // Lessor rows are written before kinds, and kinds before tariffs, all on the same
                // connection and transaction.
                UpdateEntityTable(lessor.TableLessor, lessor.TableLessor.colLessorID, conn, trans, false);
               
                UpdateEntityTable(lessor.TableLeasingKinds, lessor.TableLeasingKinds.colLeasingKindID, conn, trans, false);
                
                UpdateEntityTable(lessor.TableLeasingTariffs, lessor.TableLeasingTariffs.colLeasingTariffID, conn, trans, false);
                                               
                
            });
            
        }

        /// <summary>
        /// Получить коллекцию ID всех арендодателей.
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static int[] GetAllLessorsIDs(DataContext ctx)
        {
            var tbl = new DataTable();
            ctx.FillTable("SELECT LessorID FROM tblLessor", tbl);
            // Each LessorID is read with Field<int>. The array is empty when the query returns no
            // rows.
            return tbl.AsEnumerable().Select(r => r.Field<int>("LessorID")).ToArray();
        }
    }
}
