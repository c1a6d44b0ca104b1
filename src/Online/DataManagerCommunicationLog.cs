/*
 * Loads, saves and deletes communication log entities (a log row with its error rows) through the
 * base DataManager helpers, and offers quick deletes that run SQL directly. In the SQL deletes,
 * error rows always go before their log rows.
 */
using System;
using FO.Data;

namespace FO.Online {
    public class DataManagerCommunicationLog : DataManager {

        #region load

        /// <summary>
        /// Loads the log row matching logId, then loads the error rows that share the same LogID in
        /// the same context.
        /// </summary>
        public void LoadCommunicationLog(EntityCommunicationLog ds, int logId) {
            RunLoadEntityTablesSimple( ds.TableLog, ds.TableLog.colLogID, logId, (ctx) => {
                LoadRelatedTable(ctx, ds.TableErrors, ds.TableErrors.colLogID, logId);
            } );
        }

        #endregion
        #region update

        public void SaveCommunicationLog(EntityCommunicationLog ds) {
            RunInDataContextTransaction( (ctx) => {
                UpdateLog(ds, ctx);
            } );
        }

        /// <summary>
        /// The entity row is marked deleted first, so the following update writes the deletion in a
        /// transaction.
        /// </summary>
        public void DeleteCommunicationLog(EntityCommunicationLog ds) {
            ds.TableLog.EntityRow.Delete();
            RunInDataContextTransaction( (ctx) => {
                UpdateLog( ds, ctx );
            }  );
        }


        /// <summary>
        /// Log table first, then errors table; both updates share the caller's context and
        /// transaction.
        /// </summary>
        void UpdateLog( EntityCommunicationLog ds, DataContext ctx ) {
            DataManager.UpdateEntityTable( ds.TableLog, ds.TableLog.colLogID, ctx );
            DataManager.UpdateEntityTable(ds.TableErrors, ds.TableErrors.colLogErrorID, ctx);
        }


        #endregion

        #region quick delete

        /// <summary>
        /// Deletes one log and its errors inside a single transaction, so both deletes succeed or
        /// fail together.
        /// </summary>
        public void QuickDelete(int logId) {
            var sqlDelErrors = string.Format( "DELETE FROM {0} WHERE LogID={1}", "tblFooCommLogError", logId );
            var sqlDel = string.Format( "DELETE FROM {0} WHERE LogID={1}", "tblFooCommLog", logId );

            RunInDataContextTransaction( (ctx) => {
                ctx.RunSql( sqlDelErrors );
                ctx.RunSql( sqlDel );
            }
            );
        }

        /// <summary>
        /// Reuses one parameter object, changing its value for each id. These deletes run in a
        /// plain context, not a transaction.
        /// </summary>
        public void QuickDelete(int[] logIds) {
            var sqlDelErrors = string.Format("DELETE FROM {0} WHERE LogID=@LID", "tblFooCommLogError");
            var sqlDel = string.Format("DELETE FROM {0} WHERE LogID=@LID", "tblFooCommLog");

            var prmLogID = CommandParam.Int("@LID", 0);
            RunInDataContext( ( ctx ) => {
                foreach(var lgID in logIds) {
                    prmLogID.Value = lgID;
                    ctx.RunSql(sqlDelErrors, prmLogID);
                    ctx.RunSql(sqlDel, prmLogID);
                }
            } );
        }

        public void QuickDeleteDate(DateTime dt) {
            var prmDate = CommandParam.DateTime( "@DT", dt );
            // Errors are deleted first because their subquery finds the old logs in the log table;
            // if the logs were deleted first, the subquery would match nothing.
            var sqlDelErrors = string.Format( "DELETE FROM {0} WHERE LogID IN (SELECT LogID FROM {1} WHERE LogDate < @DT)", "tblFooCommLogError", "tblFooCommLog" );
            var sqlDel = string.Format( "DELETE FROM {0} WHERE LogDate < @DT", "tblFooCommLog");

            RunInDataContext((ctx) => {
                ctx.RunSql(sqlDelErrors, prmDate);
                ctx.RunSql(sqlDel, prmDate);
            });
        }

        #endregion


    }
}
