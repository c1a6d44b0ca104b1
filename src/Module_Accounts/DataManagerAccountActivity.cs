/*
 * Builds a per-account activity report by running a series of SQL queries and appending their rows
 * to the tables of an EntityAccountActivity. LoadAccountActivity clears the entity, reads the
 * account header, and then fills financial, flying and stock activity. Most fill helpers format
 * one SELECT template several times and reuse one data adapter and one command. That command's
 * @AID parameter holds the account id, and only its CommandText changes between fills. Every query
 * returns a WA column naming its source and a MoveType column, so rows from different books can
 * share one table.
 */
using System;
using System.Data.Common;
using FO.Data;
using System.Data;
using FO.Module_FinancialEvidence;
using FO.Module_MainBooks;
using FO.Utility;
using FO.Settings;
using AccountMoveType = FO.Module_FinancialEvidence.ExternalMoveType;

namespace FO.Module_Accounts
{
    public class DataManagerAccountActivity : DataManager
    {
        #region Public methods

        /// <summary>
        /// Opens a data context through RunInDataContext and loads within it. Use the overload that
        /// takes a DataContext to work inside an existing one.
        /// </summary>
        public void LoadAccountActivity(EntityAccountActivity ds)
        {
            RunInDataContext(ctx =>
            {
                LoadAccountActivity(ds, ctx);
            });
        }

        /// <summary>
        /// Every fill below appends rows to the entity's tables, so Clear comes first. The helpers
        /// read ds.AccountId after Clear, so the id must be set before the call and must still be
        /// there afterwards.
        /// </summary>
        public void LoadAccountActivity(EntityAccountActivity ds, DataContext ctx)
        {
            ds.Clear();

            LoadAccountDetails(ds, ctx);
            FillFinancialMovements(ds, ctx);
            FillFlyingActivities(ds, ctx);
            FillStockActivities(ds, ctx);
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Reads the account row through DataManagerAccount on the same context. When the account
        /// is not loaded (IsLoaded false), Index, AccountName and both amounts are left as they
        /// are.
        /// </summary>
        private void LoadAccountDetails(EntityAccountActivity ds, DataContext ctx)
        {

            DataManagerAccount dma = new DataManagerAccount();
            TableAccount tAcc = dma.LoadAccountTable(ds.AccountId, ctx);
            if (tAcc.IsLoaded == true)
            {
                ds.Index = tAcc.colIndx.GetValue<String>();
                ds.AccountName = tAcc.colName.GetValue<String>();
                ds.AmountInitial = tAcc.colAmountInitial.GetValue<Decimal>();
                ds.AmountActual = tAcc.colAmountActual.GetValue<Decimal>();   
            }
            
        }

        private void FillStockActivities(EntityAccountActivity ds, DataContext ctx)
        {
            var filter = new FromToDataFilter("DocDate")
            {
                From = ds.From,
                To = ds.To
            };

            string sql = string.Empty;

            string baseSql = "SELECT StockMovementID AS RecordID, 'stockMovements' AS WA, MovementKindCode, DocNumber, DocDate AS [Date], {0} AS MoveType, TotalPrice, StockSupplyID, Amount, UnitPrice, IsInvoiceSubject, InvoiceID, InvoiceNumber, InvoiceItemID FROM tblStockMovement WHERE {1}=@AID";
            sql = string.Format(baseSql,
                incomeMoveType,  //0
                "CreditAccountID"  //1
                );
            var da = ctx.DB.GetDataAdapter();
            var cmd = GetPreparedCmd(ctx, sql, ds.AccountId, filter);

            da.SelectCommand = cmd;
            da.Fill(ds.TableStockActivities);

            // Only the SQL text changes here. The command keeps its @AID parameter and is still
            // the adapter's SelectCommand, so the second Fill appends to the same table.
            sql = string.Format(baseSql,
                outgoingMoveType,  //0
                "DebitAccountID"  //1
                );
            cmd.CommandText = sql;
            da.Fill(ds.TableStockActivities);
        }
        
        /// <summary>
        /// Para-book rows go to TableParaActivities, and engine and glider book rows go to
        /// TableFlyingActivities. The waKey strings passed here become the WA value that tells
        /// which book each flying row came from.
        /// </summary>
        private void FillFlyingActivities(EntityAccountActivity ds, DataContext ctx)
        {
            FillParaOutgoings(ds, ctx);
            FillParaIncomes(ds, ctx);
            FillFlyingOutgoings(ds, ctx, EntityMainBookRecord.EngineBookParam, "engineBook");
            FillFlyingOutgoings(ds, ctx, EntityMainBookRecord.GliderBookParam, "gliderBook");
            FillFlyingIncomes(ds, ctx, EntityMainBookRecord.EngineBookParam, "engineBook");
            FillFlyingIncomes(ds, ctx, EntityMainBookRecord.GliderBookParam, "gliderBook");
        }

        /// <summary>
        /// Joins the para book with its airplane, its jumps and the jump settlements, so each
        /// settlement line of a jump gives one row, with Percent and the invoice columns taken from
        /// the settlement. In the template, {0} is the TotalPrice expression, {1} is the WHERE
        /// condition and {2} is a resource description placed inside single quotes.
        /// </summary>
        private void FillParaOutgoings(EntityAccountActivity ds, DataContext ctx)
        {
            var filter = new FromToDataFilter("FlightDate")
            {
                From = ds.From,
                To = ds.To
            };

            string sql = string.Empty;

            string baseSql = 
                "SELECT RecordID, 'paraBook' AS WA, DocNumber, FlightDate AS [Date], " + outgoingMoveType + " AS MoveType, Registration, ParaBookJumpID, DropHeight, TimeShare, TariffCode, ParaPriceListTariffCode, TariffPerHour, TariffPerStart, TariffPerEngineHour, TariffPerParaDrop, " + 
                "tblParaBookJumpToSettlement.[Percent] AS [Percent], {0} AS TotalPrice, '{2}' AS Description, " +
                "tblParaBookJumpToSettlement.IsInvoiceSubject, tblParaBookJumpToSettlement.InvoiceID, tblParaBookJumpToSettlement.InvoiceNumber, tblParaBookJumpToSettlement.InvoiceItemID " +
                "FROM ((tblParaBook INNER JOIN tblAirplane ON tblParaBook.AirplaneID = tblAirplane.AirplaneID) INNER JOIN tblParaBookJump ON tblParaBook.RecordID = tblParaBookJump.ParaBookRecordID) " +
                "INNER JOIN tblParaBookJumpToSettlement ON tblParaBookJump.ParaBookJumpID = tblParaBookJumpToSettlement.MasterID " +
                "WHERE {1}";
            // First case: the account is the jump's para settlement account. Its price adds the
            // per-drop tariff to the settlement amount, so Amount 300 with TariffPerParaDrop 50
            // gives TotalPrice 350.
            sql = string.Format(baseSql,
                "(Amount + TariffPerParaDrop)",  //0
                " SettParaAccountID = @AID AND tblParaBookJumpToSettlement.AccountID = @AID",  //1
                descParaOutgoing //2
                );
            var da = ctx.DB.GetDataAdapter();
            var cmd = GetPreparedCmd(ctx, sql, ds.AccountId, filter);

            da.SelectCommand = cmd;
            da.Fill(ds.TableParaActivities);

            ///
            /// Přidání pilota do zaúčtování jako plnoprávný pilot seskoku
            ///
            
            sql = string.Format(baseSql,
                "Amount",  //0
                "SettPilotAccountID = @AID AND tblParaBookJumpToSettlement.AccountID = @AID",  //1
                descParaPilotOutgoing //2
                );
            // Appended after the formatted condition, so it narrows the WHERE clause and drops
            // pilot shares with a zero amount.
            sql += " AND Amount <> 0";
            cmd.CommandText = sql;
            da.Fill(ds.TableParaActivities);
            
            ///
            /// Pilot si strhl doklad za svůj seskok (ne pilot ale zřejmě skokan)
            ///
            
            sql = string.Format(baseSql,
                "Amount",  //0
                "(SettParaAccountID <> @AID AND SettPilotAccountID <> @AID) AND tblParaBookJumpToSettlement.AccountID = @AID",  //1
                descParaOutgoing //2
                );
            // This condition excludes the para and pilot settlement accounts and catches the
            // account's other own settlement lines. A line whose account is both SettParaAccountID
            // and SettPilotAccountID is returned by the first query and, when its Amount is
            // non-zero, by the second as well.
            sql += " AND Amount <> 0";
            cmd.CommandText = sql;
            da.Fill(ds.TableParaActivities);
        }

        /// <summary>
        /// Income side of the para book: one row per jump, with Percent fixed at 100. The first
        /// pass credits the account when it is the AirplanePayAccountID, using FlightPrice. The
        /// second credits it when it is the PerDropAccountID, using TariffPerParaDrop.
        /// </summary>
        private void FillParaIncomes(EntityAccountActivity ds, DataContext ctx)
        {
            var filter = new FromToDataFilter("FlightDate")
            {
                From = ds.From,
                To = ds.To
            };
            string sql = string.Empty;

            String baseSql =
                "SELECT RecordID, 'paraBook' AS WA, DocNumber, FlightDate AS [Date], " + incomeMoveType + " AS MoveType, Registration, ParaBookJumpID, " + 
                "DropHeight, TimeShare, TariffCode, ParaPriceListTariffCode, TariffPerHour, TariffPerStart, TariffPerEngineHour, TariffPerParaDrop, 100 AS [Percent], {0} AS TotalPrice, '{1}' AS Description " + 
                "FROM (tblParaBook INNER JOIN tblParaBookJump ON tblParaBookJump.ParaBookRecordID = tblParaBook.RecordID) " + 
                "INNER JOIN tblAirplane ON tblAirplane.AirplaneID = tblParaBook.AirplaneID WHERE {2}=@AID";
            sql = string.Format(baseSql, 
                "FlightPrice", //0
                descParaAirplaneIncome, //1
                "AirplanePayAccountID"  //2
                );
            var da = ctx.DB.GetDataAdapter();
            var cmd = GetPreparedCmd(ctx, sql, ds.AccountId, filter);

            da.SelectCommand = cmd;
            da.Fill(ds.TableParaActivities);

            // The template puts the account column in {2} and compares it with @AID, so changing
            // the column name, the price and the description is all that turns the airplane query
            // into the per-drop one.
            sql = string.Format(baseSql,
                "TariffPerParaDrop",  //0
                descParaPerDropIncome, //1
                "PerDropAccountID"  //2
                );

            cmd.CommandText = sql;
            da.Fill(ds.TableParaActivities);
        }

        /// <summary>
        /// Reads the account's settlement lines from the book's settlement table, joined to the
        /// book record on MasterID = RecordID. TotalPrice is the settlement Amount and Percent
        /// comes from the data. bookParam supplies both table names, so the same SQL serves the
        /// engine and glider books.
        /// </summary>
        private void FillFlyingOutgoings(EntityAccountActivity ds, DataContext ctx, MainBookParam bookParam, string waKey)
        {
            var filter = new FromToDataFilter("FlightDate")
            {
                From = ds.From,
                To = ds.To
            };
            /*
             * ParaDocument IS NULL skips pilot shares for free parachutists
             */
            string sql = "SELECT RecordID, '{0}' AS WA, DocNumber, FlightDate AS [Date], {1} AS MoveType, Registration, ATE AS FlightTime, " +
                "TakeoffCount, TariffCode, TariffPerHour, TariffPerStart, TariffPerInstructorHour, TariffPerInstructorStart, TariffPerExaminatorFlight, " +
                "TariffParaDropRewardPerStart, TariffTowRewardPerStart,TariffPerEngineHour, TariffPerHOBBS, TariffPerWinch, " +
                "ATEBlock, IsBlockPrice, OperationalFeePrice, " +
                "TariffPerPilotHour, TariffPerPilotStart, TariffPerPilot2Hour, TariffPerPilot2Start, " +
                "TariffFuelChargePerHour, [Percent], " +
                "Amount AS TotalPrice, '" + descFlightOutgoing + "' AS Description, " +
                "{3}.IsInvoiceSubject, {3}.InvoiceID, {3}.InvoiceNumber, {3}.InvoiceItemID " + 
                "FROM {2} INNER JOIN {3} ON {3}.MasterID={2}.RecordID WHERE ParaDocument IS NULL AND {3}.AccountID=@AID";
            sql = string.Format(sql,
                waKey,  //0
                outgoingMoveType,   //1
                bookParam.DbTable,  //2
                bookParam.DbTableSettlements  //3
                );
            var da = ctx.DB.GetDataAdapter();
            var cmd = GetPreparedCmd(ctx, sql, ds.AccountId, filter);

            da.SelectCommand = cmd;
            da.Fill(ds.TableFlyingActivities);

            // Called after the Fill so it sees the rows just appended; FillFlyingIncomes calls it
            // again after its own fills.
            ds.TableFlyingActivities.SetBlockTimes();
        }

        private void FillFlyingIncomes(EntityAccountActivity ds, DataContext ctx, MainBookParam bookParam, string waKey)
        {
            var filter = new FromToDataFilter("FlightDate")
            {
                From = ds.From,
                To = ds.To
            };
            string sql = string.Empty;

            string baseSql = "SELECT RecordID, '" + waKey + "' as WA, DocNumber, FlightDate AS [Date], " + incomeMoveType + 
                " AS MoveType, Registration, ATE AS FlightTime, TakeoffCount, TariffCode, TariffPerHour, TariffPerStart, TariffPerInstructorHour, TariffPerInstructorStart, TariffPerExaminatorFlight, TariffParaDropRewardPerStart, TariffTowRewardPerStart,TariffPerPilotHour, TariffPerPilotStart, TariffPerPilot2Hour, TariffPerPilot2Start, TariffFuelChargePerHour, TariffPerEngineHour, TariffPerHOBBS, TariffPerWinch, ATEBlock, IsBlockPrice, OperationalFeePrice, 100 AS [Percent], {0} AS TotalPrice, '{1}' AS Description " +
                "FROM {2} WHERE ParaDocument IS NULL AND {3}=@AID";
            sql = string.Format(
                baseSql,
                "FlightPrice", //0
                descAirplaneIncome, //1
                bookParam.DbTable, //2
                "AirplanePayAccountID" //3
                );
            var da = ctx.DB.GetDataAdapter();
            var cmd = GetPreparedCmd(ctx, sql, ds.AccountId, filter);
            da.SelectCommand = cmd;
            da.Fill(ds.TableFlyingActivities);

            // A record where the account holds several roles, for example both
            // AirplanePayAccountID and WinchAccountID, matches several passes and gives one row
            // per role.
            sql = string.Format(
                baseSql,
                "WinchPrice", //0
                descWinchIncome, //1
                bookParam.DbTable, //2
                "WinchAccountID" //3
                );
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);

            sql = string.Format(
                baseSql,
                "PilotPriceShare", //0
                descPilotIncome, //1
                bookParam.DbTable, //2
                "PilotRewardAccountID" //3
                );
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);

            sql = string.Format(
                baseSql,
                "Pilot2PriceShare", //0
                descPilot2Income, //1
                bookParam.DbTable, //2
                "Pilot2RewardAccountID" //3
                );
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);

            sql = string.Format(
                baseSql,
                "InstructorPriceShare", //0
                descInstructorIncome, //1
                bookParam.DbTable, //2
                "InstructorAccountID" //3
                );
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);

            sql = string.Format(
                baseSql,
                "TowPriceShare", //0
                descTowPilotIncome, //1
                bookParam.DbTable, //2
                "TowAccountID" //3
                );
            // From this pass on, each pass adds a non-zero condition. Here it tests TowPrice while
            // TowPriceShare is what becomes TotalPrice. The airplane, winch, pilot, pilot 2 and
            // instructor passes have no such condition, so they can return rows with a zero
            // TotalPrice.
            sql += " AND TowPrice <> 0";
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);

            sql = string.Format(
                baseSql,
                "ParaDropPriceShare", //0
                descParaPerDropIncome, //1
                bookParam.DbTable, //2
                "ParaDropAccountID" //3
                );
            // The condition tests ParaDropPrice, while ParaDropPriceShare is what becomes
            // TotalPrice.
            sql += " AND ParaDropPrice <> 0";
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);

            /*
             * operational fee
             */
            sql = string.Format(
                baseSql,
                "OperationalFeePrice", //0
                descOperationalFeeIncome, //1
                bookParam.DbTable, //2
                "OperationalFeeAccountID" //3
                );
            sql += " AND OperationalFeePrice <> 0";
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);


            /*
             * rest pilot reward
             */

            sql = string.Format(
                baseSql,
                "PilotRewardRest", //0
                descPilotRewardRest, //1
                bookParam.DbTable, //2
                "PilotRewardRestAccountID" //3
                );
            // Unlike the tow and para drop passes, this condition tests the same column that
            // becomes TotalPrice.
            sql += " AND PilotRewardRest <> 0";
            cmd.CommandText = sql;
            da.Fill(ds.TableFlyingActivities);

            ds.TableFlyingActivities.SetBlockTimes();
        }

        /// <summary>
        /// Fills TableFinancialActivities from four sources in turn: internal moves, bank moves,
        /// cash moves and invoice settlements.
        /// </summary>
        private void FillFinancialMovements(EntityAccountActivity ds, DataContext ctx)
        {
            FillInternalMovements(ds, ctx);

            // The entity created with ExternalMoveKind.Bank supplies the table and key names for
            // the rows tagged "bankMovements", and the Cash one supplies them for "cashMovements".
            // Only names are read from these two objects below.
            EntityExternalMove byCash = EntityExternalMove.CreateExternalMove(ExternalMoveKind.Bank);
            EntityExternalMove byBank = EntityExternalMove.CreateExternalMove(ExternalMoveKind.Cash);

            FillFromSettlementTable(
                byCash.TableSettlements.TableName,
                byCash.TableMove.TableName,
                byCash.TableMove.colMoveID.ColumnName,
                "bankMovements",
                ds, ctx);

            FillFromSettlementTable(
                byBank.TableSettlements.TableName,
                byBank.TableMove.TableName,
                byBank.TableMove.colMoveID.ColumnName,
                "cashMovements",
                ds, ctx);

            FillInvoiceSettlements(ds,ctx);
        }

        private void FillInternalMovements(EntityAccountActivity ds, DataContext ctx)
        {
            var it = new EntityInternalMove();

            FromToDataFilter filter = new FromToDataFilter(it.TableInternalMove.colDocDate.ColumnName)
            {
                From = ds.From,
                To = ds.To
            };
            string sql = string.Empty;

            String sqlBase =
                "SELECT {11} AS RecordID, {12} AS WA, {0} AS [Date], {1}, {2} AS MoveType, {3} AS Description, {6}.{4} AS TotalPrice, {5} AS IsRecordOnly, {6}.IsInvoiceSubject, {6}.InvoiceID, {6}.InvoiceNumber, {6}.InvoiceItemID " + 
                "FROM {6} INNER JOIN {7} ON {6}.{8}={7}.{9} WHERE {10}=@AID";
            /* receipt */
            sql = string.Format(
                sqlBase,
                it.TableInternalMove.colDocDate.ColumnName, //0
                it.TableInternalMove.colDocNumber.ColumnName,   //1
                incomeMoveType,  //2
                it.TableInternalMove.colSubject.ColumnName, //3
                it.TableRecipients.colAmount.ColumnName,    //4
                it.TableInternalMove.colNoVAT,  //5
                it.TableRecipients.TableName,   //6
                it.TableInternalMove.TableName, //7
                it.TableRecipients.colMasterID.ColumnName,  //8
                it.TableInternalMove.colInternalMoveID.ColumnName,  //9
                it.TableRecipients.colAccountID.ColumnName, //10
                it.TableInternalMove.colInternalMoveID.ColumnName,  //11
                "'internalMovements'"   //12
                );
            var da = ctx.DB.GetDataAdapter();
            var cmd = GetPreparedCmd(ctx, sql, ds.AccountId, filter);

            da.SelectCommand = cmd;
            da.Fill(ds.TableFinancialActivities);

            sql = string.Format(
                sqlBase,
                it.TableInternalMove.colDocDate.ColumnName, //0
                it.TableInternalMove.colDocNumber.ColumnName,   //1
                outgoingMoveType,  //2
                it.TableInternalMove.colSubject.ColumnName, //3
                it.TablePayers.colAmount.ColumnName,    //4
                it.TableInternalMove.colNoVAT,  //5
                it.TablePayers.TableName,   //6
                it.TableInternalMove.TableName, //7
                it.TablePayers.colMasterID.ColumnName,  //8
                it.TableInternalMove.colInternalMoveID.ColumnName,  //9
                it.TablePayers.colAccountID.ColumnName, //10
                it.TableInternalMove.colInternalMoveID.ColumnName,  //11
                "'internalMovements'"   //12
                );
            cmd.CommandText = sql;
            da.Fill(ds.TableFinancialActivities);
        }

        /// <summary>
        /// Shared query for the settlement lines of an external move. {0} is the WA tag, {1} the
        /// settlement table, {2} the master move table and {3} its key, joined on key = MasterID.
        /// MoveType is read from the data rather than set by the caller. IsForAdvance and
        /// AdvanceAmount are selected only here, so the other fills' queries supply no values for
        /// them.
        /// </summary>
        private void FillFromSettlementTable(string settlementTableName, string masterTableName, string masterTableKeyName, string wa, EntityAccountActivity ds, DataContext ctx)
        {

            var filter = new FromToDataFilter("DocDate")
            {
                From = ds.From,
                To = ds.To
            };

            string sql = string.Empty;
            string baseSql = "SELECT MoveID AS RecordID, '{0}' AS WA, DocDate AS [Date], DocNumber, MoveType, Subject AS Description, {1}.Amount AS TotalPrice, NoVAT AS IsRecordOnly, {1}.IsInvoiceSubject, {1}.InvoiceID, {1}.InvoiceNumber, {1}.InvoiceItemID, {1}.IsForAdvance, {1}.AdvanceAmount FROM {1} INNER JOIN {2} ON {2}.{3}={1}.MasterID WHERE AccountID=@AID";
            sql = string.Format(baseSql, wa, settlementTableName, masterTableName, masterTableKeyName);
            var da = ctx.DB.GetDataAdapter();
            var cmd = GetPreparedCmd(ctx, sql, ds.AccountId, filter);
            da.SelectCommand = cmd;
            da.Fill(ds.TableFinancialActivities);
        }


        private void FillInvoiceSettlements(EntityAccountActivity ds, DataContext ctx)
        {
            string sql = string.Empty;
            FromToDataFilter filter = new FromToDataFilter("DocDate");
            filter.From = ds.From;
            filter.To = ds.To;

            string baseSql = "SELECT I.InvoiceID AS RecordID, 'invoicing' AS WA, I.DateIssue AS [Date], I.DocNumber, 1 AS MoveType, I.Subject AS Description, I.SumResultPrice AS TotalPrice, 0 AS IsRecordOnly, S.IsInvoiceSubject, I.InvoiceID, S.InvoiceNumber, S.InvoiceItemID " +
                "FROM tblInvoiceSettlement S INNER JOIN tblInvoice I ON I.InvoiceID=S.MasterID " +
                "WHERE S.AccountID=@AID";

            sql = baseSql;

            ctx.FillTable(sql, ds.TableFinancialActivities, CommandParam.Int("@AID", ds.AccountId)); 
        }
        
        private DbCommand GetPreparedCmd(DataContext ctx, string sql, int accountId, FromToDataFilter ftf)
        {
            DbCommand cmd = ctx.DB.GetSqlStringCommand(sql);
            ctx.SetCommand(ref cmd);
            ctx.DB.AddInParameter(cmd, "@AID", DbType.Int32, accountId);
            
            return cmd;
        }
        
        #endregion

        #region Construction

        /// <summary>
        /// Reads each description resource string once, when the type is first used. Each string is
        /// later placed between single quotes in SQL as the Description value.
        /// </summary>
        static DataManagerAccountActivity()
        {
            descInstructorIncome = ResourcesUtility.GetGlobalString("descInstructorIncome");
            descWinchIncome = ResourcesUtility.GetGlobalString("descWinchIncome");
            descAirplaneIncome = ResourcesUtility.GetGlobalString("descAirplaneIncome");
            descFlightOutgoing = ResourcesUtility.GetGlobalString("descFlightOutgoing");
            descParaOutgoing = ResourcesUtility.GetGlobalString("descParaOutgoing");
            descParaPilotOutgoing = ResourcesUtility.GetGlobalString("descParaPilotOutgoing");
            descParaAirplaneIncome = ResourcesUtility.GetGlobalString("descParaAirplaneIncome");
            descParaPerDropIncome = ResourcesUtility.GetGlobalString("descParaPerDropIncome");
            descTowPilotIncome = ResourcesUtility.GetGlobalString("descTowPilotIncome");
            descOperationalFeeIncome = ResourcesUtility.GetGlobalString("descOperationalFeeIncome");
            descPilotIncome = ResourcesUtility.GetGlobalString("descPilotIncome");
            descPilot2Income = ResourcesUtility.GetGlobalString("descPilot2Income");
            descPilotRewardRest = ResourcesUtility.GetGlobalString("descPilotRewardRest");
        }

        #endregion
        #region Private data
        
        /// <summary>
        /// The enum's integer values as text, inserted into SQL as numeric literals in the MoveType
        /// column.
        /// </summary>
        private readonly static string outgoingMoveType = ((int)AccountMoveType.Outgoing).ToString();
        private readonly static string incomeMoveType = ((int)AccountMoveType.Income).ToString();

        private readonly static string descInstructorIncome;
        private readonly static string descWinchIncome;
        private readonly static string descAirplaneIncome;
        private readonly static string descFlightOutgoing;
        private readonly static string descParaOutgoing;
        private readonly static string descParaPilotOutgoing;
        private readonly static string descParaAirplaneIncome;
        private readonly static string descParaPerDropIncome;
        private readonly static string descTowPilotIncome;
        private readonly static string descOperationalFeeIncome;
        private readonly static string descPilotIncome;
        private readonly static string descPilot2Income;
        private readonly static string descPilotRewardRest;

        #endregion
    }
}
