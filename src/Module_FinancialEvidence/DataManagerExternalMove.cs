using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FO.Data;
using Gen = FO.Gen;
using Print = FO.Print;
using FO.Module_Accounts;

namespace FO.Module_FinancialEvidence
{
    /// <summary>
    /// Data access for external moves (out invoices, in invoices, receipts) and their settlements;
    /// saving and deleting also keep the members' accounts in step.
    /// </summary>
    public class DataManagerExternalMove : DataManager
    {
        // Load a external move (out invoice, in invoice or receipt) and its settlement into the specified dataset
        public void LoadMove(int moveID, EntityExternalMove ds)
        {
            base.RunLoadEntityTables(ds.TableMove,
                ds.TableMove.colMoveID,
                moveID,
                delegate(Database db, System.Data.Common.DbConnection conn, System.Data.Common.DbDataAdapter adapter)
                {
                    // Load settlement only when move load was successful
                    if (ds.TableMove.Rows.Count > 0)
                        base.LoadRelatedTable(db, conn, adapter, moveID, ds, ds.TableSettlements, ds.TableSettlements.colMasterID);
                }
            );
        }

        // Get external move and its settlements from the specified connection.
        public EntityExternalMove GetExternalMove(int moveID, ExternalMoveKind kind, DataContext ctx)
        {
            // The kind decides which database tables the move and its settlements are read from.
            EntityExternalMove ds = EntityExternalMove.CreateExternalMove(kind);
            base.RunLoadEntityTables(ds.TableMove, ds.TableMove.colMoveID, moveID, ctx,
                delegate(DataContext x, System.Data.Common.DbDataAdapter adp)
                {
                    // Settlements are only loaded when the move row exists, so an unknown ID
                    // returns an empty dataset rather than orphan settlements.
                    if (ds.TableMove.Rows.Count > 0)
                        base.LoadRelatedTable(x, adp, moveID, ds, ds.TableSettlements, ds.TableSettlements.colMasterID);
                }
            );
            return ds;
        }

        // Save the move to the database and update the accounts (generate accounting operations)
        public void SaveMove(EntityExternalMove ds)
        {
            AccountingManager am = new AccountingManager();
            base.RunInDataContextTransaction(delegate(DataContext ctx)
            {
                // If the move is not new, remove it from accounts before update
                int ID = ds.TableMove.colMoveID.GetValue<int>();
                // A new move has no stored accounting yet; only a stored move (ID above zero) has
                // postings to reverse.
                if (ID > 0)
                {
                    // The stored copy is reloaded inside the same transaction so the postings
                    // reversed are the ones in the database, not the edited values in the dataset.
                    EntityExternalMove curr = this.GetExternalMove(ID, ds.Kind, ctx);
                    // Discard must run before the update: once the rows are overwritten the old
                    // amounts and accounts can no longer be read back to reverse them.
                    am.Discard(curr, ctx);
                }

                // Update move and settlements
                this.UpdateEntity(ds, ctx);

                // Apply the move to accounts
                am.Apply(ds, ctx);
            });
        }

        // Delete an external move. The table of the input dataset must contain only deleted rows.
        public void DeleteMove(EntityExternalMove ds)
        {
            AccountingManager am = new AccountingManager();
            base.RunInDataContextTransaction(delegate(DataContext ctx)
            {
                // If the move is not new, remove it from accounts before deletion
                int ID = ds.TableMove.colMoveID.GetValue<int>();
                if (ID > 0)
                {
                    EntityExternalMove curr = this.GetExternalMove(ID, ds.Kind, ctx);
                    // Postings are reversed before the rows are deleted, because afterwards there
                    // would be nothing left to read them from.
                    am.Discard(curr, ctx);
                }

                // Update move and settlements
                ds.TableMove.EntityRow.Delete();
                // All of this runs in one transaction, so a failed delete also rolls back the
                // reversal.
                this.UpdateEntity(ds, ctx);
            });
        }

        /// <summary>
        /// The move table is written before the settlements table; settlements point to the move
        /// through MasterID.
        /// </summary>
        private void UpdateEntity(EntityExternalMove ds, DataContext ctx)
        {
            base.UpdateEntityTable(ds.TableMove, ds.TableMove.colMoveID, ctx.Conn, ctx.Trans, false);
            base.UpdateEntityTable(ds.TableSettlements, ds.TableSettlements.colSettlementID, ctx.Conn, ctx.Trans, false);
        }

        // Get settlements and moves suitable for the creation of invoice items.
        // The transfered settlements are filtered by the criteria given by the caller.
        // Results returned in the same table of the structure:
        //      MoveID,DocNumber,DocDate,Subject,VATRate,NoVAT,MoveType,NoInvoice,
        //      SettlementID,AccountID,Percent,Amount,IsInvoiceSubject,InvoiceID,InvoiceItemID,InvoiceNumber,AdvanceAmount
        public void GetMovesForTransferToInvoice(DataTable tbl, ExternalMoveKind moveKind,
            IEnumerable<int> moveIDs, IEnumerable<int> settlementsIDs, int accountId)
        {
            // One row comes back per settlement, with the move fields repeated on each; a move
            // without settlements is dropped by the inner join.
            string sql = string.Format("SELECT M.MoveID, M.DocNumber, M.DocDate, M.Subject, M.VATRate, M.NoVAT, M.MoveType, M.NoInvoice, " +
                "S.SettlementID, S.AccountID, S.Percent, S.Amount, S.IsInvoiceSubject, S.InvoiceID, S.InvoiceItemID, S.InvoiceNumber, S.AdvanceAmount " +
                "FROM {0} M INNER JOIN {1} S ON S.MasterID=M.MoveID",
                moveKind.DbTable, moveKind.DbTableSettlements);

            // Criteria
            bool moves = moveIDs != null && moveIDs.Count() > 0;
            // Count() walks the sequence, so a lazy sequence passed in is enumerated more than
            // once.
            bool setts = settlementsIDs != null && settlementsIDs.Count() > 0;
            // "WHERE 1=1" is added only when at least one criterion follows, so every criterion
            // can start with AND. With no IDs and an account of 0, all settlements of the kind are
            // returned.
            bool filter = moves || setts || accountId != 0;
            if (filter == true)
                sql += " WHERE 1=1";

            // Specific moves only
            if (moves == true)
                sql += string.Format(" AND M.MoveID IN ({0})", String.Join(", ", moveIDs));

            // Specific settlements only
            if (setts == true)
                sql += string.Format(" AND S.SettlementID IN ({0})", String.Join(", ", settlementsIDs));

            // Criteria: on a specific account only
            if (accountId != 0)
                sql += string.Format(" AND S.AccountID={0}", accountId);

            // The caller's table is filled as is; its columns must match the selected field list.
            base.RunInDataContext(delegate(DataContext ctx) { ctx.FillTable(sql, tbl); } );
        }

        // Load the list of moves of the given kind into the specified dataset.
        // The criteria is restricted to the given list of IDs.
        // The ID list limits the data to specified external moves; the same IDs are used from related tables.
        public void LoadList(EntityExternalMove ds, ExternalMoveKind moveKind, IEnumerable<int> ids)
        {
            // Construct the list of SQL field strings
            string sqlFieldsMove = DataUtility.CreateFieldString(ds.TableMove,
                string.Empty, ", ", true, false, true, true, true);

            // The settlement fields carry the "S" alias because the join with the move table could
            // make column names ambiguous.
            string sqlFieldsSetts = DataUtility.CreateFieldString(ds.TableSettlements,
                "S", ", ", true, true, true, true, true);

            // Move list query
            string sqlMaster = string.Format("SELECT {0} FROM {1}", sqlFieldsMove, moveKind.DbTable);

            // Specific moves only
            if (ids != null && ids.Count() > 0)
                sqlMaster += string.Format(" WHERE MoveID IN ({0})", string.Join(", ", ids));

            // Settlements list query
            string sqlSetts = string.Format("SELECT {0} FROM {1} S INNER JOIN {2} ON S.MasterID={2}.MoveID",
                sqlFieldsSetts, moveKind.DbTableSettlements, moveKind.DbTable);

            // Specific moves only, SQL condition
            if (ids != null && ids.Count() > 0)
                sqlSetts += string.Format(" WHERE MasterID IN ({0})", string.Join(", ", ids));

            // Fill the tables
            base.RunInDataContext(delegate(DataContext ctx)
            {
                // The moves are filled before the settlements; the settlement query selects the
                // same moves by MasterID. With no IDs, both tables get every row of the kind.
                ctx.FillTable(sqlMaster, ds.TableMove);
                ctx.FillTable(sqlSetts, ds.TableSettlements);
            });
        }

        // Return array of IDs of moves
        public static int[] GetMoveIDs(DataContext ctx, ExternalMoveKind moveKind)
        {
            // Returns every move ID of the kind, unfiltered; an empty table gives an empty array.
            DataTable tbl = new DataTable();
            string sql = string.Format("SELECT MoveID FROM {0}", moveKind.DbTable);
            ctx.FillTable(sql, tbl);

            return tbl.AsEnumerable().Select(r => r.Field<int>("MoveID")).ToArray();
        }

        // Load one row of settlements by its ID
        public Gen.SettlementRow LoadSettlementRow(ExternalMoveKind moveKind, int settlementId)
        {
            // Load the settlements row
            Gen.SettlementTable tbl = new Gen.SettlementTable(moveKind.DbTableSettlements);
            base.RunInDataContext(delegate(DataContext ctx)
            {
                ctx.LoadEntityTable(tbl, tbl.colSettlementID, settlementId);
            });

            // Returns null when no settlement has that ID.
            return tbl.AsEnumerable().FirstOrDefault() as Gen.SettlementRow;
        }
    }
}
