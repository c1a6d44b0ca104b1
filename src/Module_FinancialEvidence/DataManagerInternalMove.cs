using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;

namespace FO.Module_FinancialEvidence
{
    /// <summary>
    /// Class to manage internal moves
    /// </summary>
    public class DataManagerInternalMove : DataManager
    {
        /// <summary>
        /// Method to load internal move entity with all tables
        /// </summary>
        /// <param name="internalMoveID">internal move identifier</param>
        /// <param name="ds">internal move dataset</param>
        public void LoadInternalMove(int internalMoveID, EntityInternalMove ds)
        {
            // The callback runs after the master row is filled; payers and recipients are loaded
            // only when that row exists.
            RunLoadEntityTables(ds.TableInternalMove, ds.TableInternalMove.colInternalMoveID, internalMoveID, (db, conn, adp) =>
                                                                   {
                                                                       // do not load payers, and receivers if not exists internal move
                                                                       if (ds.TableInternalMove.Rows.Count == 0)
                                                                           return;

                                                                       LoadRelatedTable(db, conn, adp, internalMoveID, ds,
                                                                           ds.TablePayers, ds.TablePayers.colMasterID);

                                                                       LoadRelatedTable(db, conn, adp, internalMoveID, ds,
                                                                           ds.TableRecipients, ds.TableRecipients.colMasterID);
                                                                   });
        }

        /// <summary>
        /// Method to update all tables of internal move entity in database
        /// </summary>
        /// <param name="ds">internal move dataset</param>
        public void SaveInternalMove(EntityInternalMove ds)
        {
            AccountingManager am = new AccountingManager();

            // Discard, update and apply run in one transaction, so a failure in any step leaves
            // neither the old entries removed nor the new ones half booked.
            RunInDataContextTransaction(ctx =>
                {
                    // get internal move id from dataset
                    var internalMoveID = ds.TableInternalMove.colInternalMoveID.GetValue<int>();

                    // An ID of zero or less means the move was never saved, so there are no
                    // earlier accounting entries to discard.
                    if (internalMoveID > 0)
                    {
                        // for update internal move load original internal move
                        var originalSettlement = GetInternalMove(internalMoveID, ctx);

                        // and discard accounting transactions of original internal move
                        am.Discard(originalSettlement, ctx);
                    }

                    // update internal move entity
                    UpdateEntity(ds, ctx);

                    // and apply accounting transactions of internal move
                    am.Apply(ds, ctx);
                });
        }

        /// <summary>
        /// Method to delete internal move entity
        /// </summary>
        /// <param name="ds">internal move dataset</param>
        public void DeleteIternalMove(EntityInternalMove ds)
        {
            AccountingManager am = new AccountingManager();

            RunInDataContextTransaction(ctx =>
                                        {
                                            // get internal move id from dataset
                                            var internalMoveID = ds.TableInternalMove.colInternalMoveID.GetValue<int>();

                                            // Entries of the stored move are discarded before its
                                            // row is deleted, while the original can still be
                                            // read.
                                            if (internalMoveID > 0)
                                            {
                                                // for delete internal move load original internal move
                                                var originalSettlement = GetInternalMove(internalMoveID, ctx);

                                                // and discard accounting transactions of original internal move
                                                am.Discard(originalSettlement, ctx);
                                            }
                           
                                            // delete internal move entity
                                            ds.TableInternalMove.EntityRow.Delete();
                            
                                            // and update internal move
                                            UpdateEntity(ds, ctx);
                                        });
        }

        /// <summary>
        /// Method to update internal move entity
        /// </summary>
        /// <param name="ds">internal move dataset</param>
        /// <param name="ctx">database transaction context</param>
        private void UpdateEntity(EntityInternalMove ds, DataContext ctx)
        {
            // The master table is written before payers and recipients, whose rows refer to it
            // through the settlement ID.
            UpdateEntityTable(ds.TableInternalMove, ds.TableInternalMove.colInternalMoveID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TablePayers, ds.TablePayers.colSettlementID, ctx.Conn, ctx.Trans, false);
            UpdateEntityTable(ds.TableRecipients, ds.TableRecipients.colSettlementID, ctx.Conn, ctx.Trans, false);
        }

        /// <summary>
        /// Method to load internal move within database context
        /// </summary>
        /// <param name="internalMoveID">internal move identifier</param>
        /// <param name="ctx">database transaction context</param>
        /// <returns>dataset with loaded internal move data</returns>
        public EntityInternalMove GetInternalMove(int internalMoveID, DataContext ctx)
        {
            var ds = new EntityInternalMove();

            // Unlike LoadInternalMove, this loads related tables even when no master row is found,
            // giving an empty dataset rather than an error.
            RunLoadEntityTables(ds.TableInternalMove, ds.TableInternalMove.colInternalMoveID, internalMoveID, ctx,
                                (x, adp) =>
                                {
                                    LoadRelatedTable(x, adp, internalMoveID, ds, ds.TablePayers, ds.TablePayers.colMasterID);
                                    LoadRelatedTable(x, adp, internalMoveID, ds, ds.TableRecipients, ds.TableRecipients.colMasterID);
                                });

            return ds;
        }

        /// <summary>
        /// Method to load list of internal moves with payers and recipients
        /// </summary>
        /// <param name="ds">internal move list dataset</param>
        /// <param name="ids">Optional internal move ids. If null or empty,
        /// all internal moves will be loaded.</param>
        public void LoadList(EntityInternalMove ds, IEnumerable<int> ids)
        {
            var fields = DataUtility.CreateFieldString(ds.TableInternalMove, string.Empty, ", ", true, false, true, true, true);
            // Payers and recipients share one field list built from the payer table, so both
            // tables are expected to have the same columns.
            var fieldsSettlements = DataUtility.CreateFieldString(ds.TablePayers, "S", ", ", true, true, true, true, true);

            var sqlMaster = string.Format("SELECT {0} FROM {1}", fields, ds.TableInternalMove.TableName);
            // With no IDs, every internal move and all its payers and recipients are loaded.
            if (ids != null && ids.Count() > 0)
                sqlMaster += string.Format(" WHERE InternalMoveID IN ({0})", string.Join(", ", ids));

            // The join keeps only settlements whose master move exists; the IN filter below then
            // narrows them to the requested moves.
            var sqlPayers = string.Format("SELECT {0} FROM {1} S INNER JOIN {2} ON S.MasterID={2}.InternalMoveID",
                fieldsSettlements, ds.TablePayers.TableName, ds.TableInternalMove.TableName);

            var sqlRecipients = string.Format("SELECT {0} FROM {1} S INNER JOIN {2} ON S.MasterID={2}.InternalMoveID",
                fieldsSettlements, ds.TableRecipients.TableName, ds.TableInternalMove.TableName);

            if (ids != null && ids.Count() > 0)
            {
                sqlPayers += string.Format(" WHERE MasterID IN ({0})", string.Join(", ", ids));
                sqlRecipients += string.Format(" WHERE MasterID IN ({0})", string.Join(", ", ids));
            }

            RunInDataContext(ctx =>
                             {
                                 ctx.FillTable(sqlMaster, ds.TableInternalMove);
                                 ctx.FillTable(sqlPayers, ds.TablePayers);
                                 ctx.FillTable(sqlRecipients, ds.TableRecipients);
                             });
        }

        /// <summary>
        /// Method to get Internal moves for transfer invoice
        /// </summary>
        /// <param name="tbl">Filled internal moves data</param>
        /// <param name="moveIDs">Filter by internal move IDs</param>
        /// <param name="settlementsIDs">Filter by settlement IDs</param>
        /// <param name="accountId">Filter by account ID</param>
        public void GetMovesForTransferToInvoice(DataTable tbl, IEnumerable<int> moveIDs, IEnumerable<int> settlementsIDs, int accountId)
        {
            // MoveType is fixed at 0 for internal moves, and only payer rows are read, not
            // recipients.
            var sql = "SELECT M.InternalMoveID AS MoveID, M.DocNumber, M.DocDate, M.Subject, M.VATRate, " +
                      "M.NoVAT, 0 AS MoveType, M.NoInvoice, S.SettlementID, S.AccountID, " +
                      "S.Percent, S.Amount, S.IsInvoiceSubject, S.InvoiceID, S.InvoiceItemID, S.InvoiceNumber FROM tblInternalMove M " +
                      "INNER JOIN tblInternalMovePayer S ON S.MasterID=M.InternalMoveID";

            var filterMoveIDs = moveIDs != null && moveIDs.Count() > 0;
            var filterSettlementIDs = settlementsIDs != null && settlementsIDs.Count() > 0;
            // WHERE 1=1 lets every filter be appended with AND, whichever of them is used. An
            // account ID of zero means no account filter.
            var whereUsed = filterMoveIDs || filterSettlementIDs || accountId != 0;
            if (whereUsed)
                sql += " WHERE 1=1";

            if (filterMoveIDs)
                sql += string.Format(" AND M.InternalMoveID IN ({0})", string.Join(", ", moveIDs));

            if (filterSettlementIDs)
                sql += string.Format(" AND S.SettlementID IN ({0})", string.Join(", ", settlementsIDs));

            if (accountId != 0)
                sql += string.Format(" AND S.AccountID={0}", accountId);

            RunInDataContext(ctx =>
                             ctx.FillTable(sql, tbl));
        }

        /// <summary>
        /// Method to get array of all internal move ids within db data context
        /// </summary>
        /// <param name="ctx">db data context</param>
        /// <returns>arrays of all internal move ids</returns>
        public static int[] GetAllInternalMovesIds(DataContext ctx)
        {
            var tblSettlementsIds = new DataTable();
            ctx.FillTable("SELECT InternalMoveID FROM tblInternalMove", tblSettlementsIds);

            // Field<int> fails if the column holds a null.
            return tblSettlementsIds.AsEnumerable().Select(r => r.Field<int>("InternalMoveID")).ToArray();
        }

        /// <summary>
        /// Method to get internal move identifier from document number
        /// </summary>
        /// <param name="docNumber">document number</param>
        /// <returns>internal move identifier</returns>
        public int GetInternalMoveID(string docNumber)
        {
            // Stays zero when no move has this document number.
            var id = 0;

            // The document number goes in as a parameter, not by string concatenation.
            RunInDataContext(ctx =>
                             id = ctx.RunSqlGetScalar<int>("SELECT InternalMoveID FROM tblInternalMove WHERE DocNumber=@DOC", CommandParam.String("@DOC", docNumber)));

            return id;
        }
    }
}
