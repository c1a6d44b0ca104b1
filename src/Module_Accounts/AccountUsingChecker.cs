using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Module_FinancialEvidence;

using FO.Data;
using FO.Gen;
using FO.Module_MainBooks;
using FO.Module_Stores;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Lists the workspaces whose records still reference an account or airplane, so the caller can
    /// refuse a delete while any are left.
    /// </summary>
    public class AccountUsingChecker : DataManager
    {
        private const string AID_PARAM_NAME = "@AID";

        /// <summary>
        /// Finds modules that are using the account.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <returns>Returns list of modules that use account. Otherwise returns null.</returns>
        public string[] AccountUsing(int accountId)
        {
            // Codes are added in a fixed order, which callers see as the order of the returned
            // array.
            List<string> result = new List<string>();

            // All checks run in one data context, so they share a connection and each costs one
            // COUNT query.
            this.RunInDataContext(ctx =>
            {
                if (IsAccountUsedAsRelated(accountId, ctx))
                {
                    result.Add("ws_people");
                }

                if (IsAccountUsedInMainBook(accountId, MainBookType.EngineBook, ctx))
                {
                    result.Add("ws_engineBook");
                }

                if (IsAccountUsedInMainBook(accountId, MainBookType.GliderBook, ctx))
                {
                    result.Add("ws_gliderBook");
                }

                if (IsAccountUsedInInternalMoves(accountId, ctx))
                {
                    result.Add("ws_internalMovements");
                }

                if (IsAccountUsedInExternalMove(accountId, ExternalMoveKind.Bank, ctx))
                {
                    result.Add("ws_bankMovements");
                }

                if (IsAccountUsedInExternalMove(accountId, ExternalMoveKind.Cash, ctx))
                {
                    result.Add("ws_cashMovements");
                }

                if (IsAccountUsedInExternalMove(accountId, ExternalMoveKind.BankImport, ctx))
                {
                    result.Add("ws_bankMovementsImport");
                }

                if (IsAccountUsedInExternalMove(accountId, ExternalMoveKind.CashImport, ctx))
                {
                    result.Add("ws_cashMovementsImport");
                }

                if (IsAccountUsedInStockMovements(accountId, ctx))
                {
                    result.Add("ws_stockMovements");
                }

                if (IsAccountUsedInWorkActivity(accountId, ctx))
                {
                    result.Add("ws_workActivity");
                }

                if (IsAccountUsedInInvoice(accountId, ctx))
                {
                    result.Add("ws_invoicing");
                }
            });

            // An empty result turns into null rather than an empty array, so callers test for null
            // to mean "unused".
            if (result.Count > 0)
            {
                return result.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Finds modules that are using the airplane.
        /// </summary>
        /// <param name="airplaneId">Airplane ID.</param>
        /// <returns>Returns list of modules that use account. Otherwise returns null.</returns>
        public string[] AirplaneUsing(int airplaneId)
        {
            // Same null-on-empty contract as the account check.
            List<string> result = new List<string>();

            this.RunInDataContext(ctx =>
            {
                if (IsAirplaneUsedInMainBook(airplaneId, MainBookType.EngineBook, ctx))
                {
                    result.Add("ws_engineBook");
                }

                if (IsAirplaneUsedInMainBook(airplaneId, MainBookType.GliderBook, ctx))
                {
                    result.Add("ws_gliderBook");
                }

                if (IsAirplaneUsedInParaBook(airplaneId, ctx))
                {
                    result.Add("ws_paraBook");
                }
            });

            if (result.Count > 0)
            {
                return result.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Determines whether the airplane is used in a certain main book.
        /// </summary>
        /// <param name="airplaneId">Airplane ID.</param>
        /// <param name="bookType">Type of a main book (engine or glider).</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the airplane is used. Otherwise returns False.</returns>
        public bool IsAirplaneUsedInMainBook(int airplaneId, MainBookType bookType, DataContext ctx)
        {
            EntityMainBookRecord entity = EntityMainBookRecord.CreateMainBookEntity(bookType);
            TableMainBook table = entity.TableMainBook;

            // Only the table and column names are formatted into the SQL; the id always goes in as
            // the @AID parameter.
            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}={2}",
                table.TableName, table.colAirplaneID.ColumnName, AID_PARAM_NAME);

            return EvaluateCmd(airplaneId, sql, ctx);
        }

        /// <summary>
        /// Determines whether the airplane is used in the para book.
        /// </summary>
        /// <param name="airplaneId">Airplane ID.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the airplane is used. Otherwise returns False.</returns>
        public bool IsAirplaneUsedInParaBook(int airplaneId, DataContext ctx)
        {
            ParaBookEntityTable table = new ParaBookEntityTable();

            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}={2}",
                table.TableName, table.colAirplaneID.ColumnName, AID_PARAM_NAME);

            return EvaluateCmd(airplaneId, sql, ctx);
        }

        /// <summary>
        /// Determines whether the account is used in a certain main book.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="bookType">Type of a main book (engine or glider).</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        public bool IsAccountUsedInMainBook(int accountId, MainBookType bookType, DataContext ctx)
        {
            EntityMainBookRecord entity = EntityMainBookRecord.CreateMainBookEntity(bookType);
            TableMainBook table = entity.TableMainBook;

            // Placeholder {7} is the one @AID parameter used six times, once per account-like
            // column, so one parameter covers every OR term.
            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}={7} OR {2}={7} OR {3}={7} OR {4}={7} OR {5}={7} OR {6}={7}",
                table.TableName, table.colPilot1AccountID.ColumnName, table.colPilot2AccountID.ColumnName, 
                table.colWinchAccountID.ColumnName, table.colInstructorAccountID.ColumnName,
                table.colCarriedOutOrganizationID.ColumnName, table.colCreatedOrganizationID.ColumnName, AID_PARAM_NAME);

            return EvaluateCmd(accountId, sql, ctx);
        }

        /// <summary>
        /// Determines whether the account is used in the internal moves.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        public bool IsAccountUsedInInternalMoves(int accountId, DataContext ctx)
        {
            EntityInternalMove entity = new EntityInternalMove();

            // Both settlement tables are always queried; the second query is not skipped when
            // payers already match.
            bool payers = IsAccountUsedInSettlementTable(accountId, entity.TablePayers.TableName, ctx);
            bool recipients = IsAccountUsedInSettlementTable(accountId, entity.TableRecipients.TableName, ctx);

            return (payers || recipients);
        }

        /// <summary>
        /// Determines whether the account is used in a certain external move (bank, cash, imports).
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="moveKind">External move type.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        public bool IsAccountUsedInExternalMove(int accountId, ExternalMoveKind moveKind, DataContext ctx)
        {
            return IsAccountUsedInSettlementTable(accountId, moveKind.DbTableSettlements, ctx);
        }

        /// <summary>
        /// Determines whether the account is used in the stock movements.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        public bool IsAccountUsedInStockMovements(int accountId, DataContext ctx)
        {
            // The stock-issue kind is only used to get table and column names; the query has no
            // kind filter, so every movement kind in that table is matched.
            StockMovementTable table = new StockMovementTable(StockMovementKind.StockIssue);

            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}={4} OR {2}={4} OR {3}={4}",
                table.TableName, table.colCreditAccountID.ColumnName, 
                table.colDebitAccountID.ColumnName, table.colConsumptionAccountID.ColumnName, AID_PARAM_NAME);

            return EvaluateCmd(accountId, sql, ctx);
        }

        /// <summary>
        /// Determines whether the account is used in the invoice.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        public bool IsAccountUsedInInvoice(int accountId, DataContext ctx)
        {
            EntityInvoice entity = new EntityInvoice();

            // Invoice settlements are checked first, then each item table until one matches.
            bool result = IsAccountUsedInSettlementTable(accountId, "tblInvoiceSettlement", ctx);

            TableInvoiceItemBase[] tables = new TableInvoiceItemBase[5] {
                entity.TableCommonItems, entity.TableExternalMoves, entity.TableFlights, 
                entity.TableParaJumps, entity.TableStockMoves };

            bool itemChecker = false;
            foreach (TableInvoiceItemBase table in tables)
            {
                string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}={2}",
                    table.TableName, table.colAccountID.ColumnName, AID_PARAM_NAME);

                // The loop stops at the first item table that references the account, so later
                // tables are not queried.
                itemChecker = EvaluateCmd(accountId, sql, ctx);
                if (itemChecker)
                    break;                
            }

            return (result || itemChecker);
        }

        /// <summary>
        /// Determines whether the account is used in the certain settlement table.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="tableName">Settlement table name.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        private bool IsAccountUsedInSettlementTable(int accountId, string tableName, DataContext ctx)
        {
            // The table object is built only to get the account column name; the FROM clause uses
            // the name passed in.
            SettlementTable table = new SettlementTable(tableName);

            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}={2}",
                tableName, table.colAccountID.ColumnName, AID_PARAM_NAME);

            return EvaluateCmd(accountId, sql, ctx);
        }

        /// <summary>
        /// Determines whether the account is used in the work activities.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        private bool IsAccountUsedInWorkActivity(int accountId, DataContext ctx)
        {
            string sql = string.Format("SELECT COUNT(*) FROM tblWorkActivity WHERE AccountID={0} OR DebetAccountID={0}",
                AID_PARAM_NAME);

            return EvaluateCmd(accountId, sql, ctx);
        }

        /// <summary>
        /// Determines whether the account is used as the related account.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        private bool IsAccountUsedAsRelated(int accountId, DataContext ctx)
        {
            // Rows where the account relates to itself (MasterAccountID equal to AccountID) are
            // excluded, so only a link to another master counts as use.
            string sql = string.Format("SELECT COUNT(*) FROM tblAccountsRelated " +
                "WHERE MasterAccountID<>{0} AND AccountID={0}",
                AID_PARAM_NAME);

            bool result = EvaluateCmd(accountId, sql, ctx);
            return result;
        }

        /// <summary>
        /// Checks whether the account is used by executing the special select command.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="sql">Select command.</param>
        /// <param name="ctx">Database context.</param>
        /// <returns>True if the account is used. Otherwise returns False.</returns>
        private bool EvaluateCmd(int accountId, string sql, DataContext ctx)
        {
            var command = ctx.DB.GetSqlStringCommand(sql);

            ctx.DB.AddInParameter(command, AID_PARAM_NAME, DbType.Int32, accountId);

            ctx.SetCommand(ref command);
            // The cast assumes COUNT(*) comes back as a 32-bit int, which is what SQL Server
            // returns; a provider that returns a 64-bit count would make the cast throw.
            int source = (int)command.ExecuteScalar();

            return source > 0;
        }
    }
}
