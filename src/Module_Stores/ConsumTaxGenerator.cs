/*
 * Rebuilds the stored consumption-tax data from the engine and glider books and reads it back.
 * Generate deletes the stored tax records, movements and book rows. It then collects flights into
 * the shared _tblBook, saves that book, and builds and saves one tax entity per requested stock
 * supply from the same book. GenerateMoveRecords runs the same flight preparation for one supply
 * but returns the result without saving. The load methods read the stored tables back into an
 * EntityConsumTax.
 */
using FO.Data;
using FO.Module_MainBooks;
using FO.Properties;
using FO.Users;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

namespace FO.Module_Stores
{
    /// <summary>
    /// Třída pro generování spotřební daně z nového způsobu zápisu tankování ve strojové knize
    /// </summary>
    public class ConsumTaxGenerator : DataManager
    {
        /// <summary>
        /// Final per-supply flight rows, rebuilt by every PrepareFlightData call and then read by
        /// SaveConsumTaxBook and by each EntityConsumTax.BuildNew, so it must be filled before
        /// either runs.
        /// </summary>
        private ConsumTaxBookTable _tblBook = new ConsumTaxBookTable();
        /// <summary>
        /// Per-airplane coefficient rows; only computation type A fills it, and the rows are
        /// cleared again on the next preparation.
        /// </summary>
        private ConsumTaxAirplaneCoefTable _tblCoef = new ConsumTaxAirplaneCoefTable();

        /// <summary>
        /// Generuje spotřební daň
        /// </summary>
        /// <param name="prm">Parametry pro generování spotřební daně (Stejné defaulty (počty) mají metody Generate i GenerateMoveRecords. Metoda GenerateMoveRecords se používá v uživatelském rozhraní a proto je tam použit stejný default (počet))</param>
        public void Generate(ConsumTaxParam prm)
        {
            // Without edit rights on the consumption-tax payment the method returns silently,
            // leaving existing data untouched.
            if (!User.Current.HasPermission(PermissionObject.ConsumTaxPayment, PermissionLevel.Edit))
                return;

            //ZATÍM maž všechno...
            DeleteAllConsumTaxs();
            // Everything is deleted before regeneration, so records of supplies missing from
            // prm.StockSupplyIDs are lost too.
            DeleteConsumTaxBook();

            // The book must be prepared and saved once before the loop, because every supply
            // entity below is built from the same _tblBook.
            PrepareFlightData(prm);
            SaveConsumTaxBook(_tblBook);

            foreach (int supplyId in prm.StockSupplyIDs)
            {
                GenerateStockSupply(supplyId, prm);
            }
        }

        /// <summary>
        /// Generuje záznam o spotřební dani s pohyby. Metoda je určena pro uživatelské rozhraní, Generování fungovalo, ale nedoladěno rozhraní. Ale mohlo by být migrováno na Spotřební daň z paliv do tabulky tblStockConsumTax. Hodilo by se to, kdyby bylo potřeba čistě z těch dat předvídat celkovou spotřební daň
        /// </summary>
        /// <param name="prm">Parametry pro generování spotřební daně (Stejné defaulty (počty) mají metody Generate i GenerateMoveRecords. Metoda GenerateMoveRecords se používá v uživatelském rozhraní a proto je tam použit stejný default (počet))</param>
        /// <returns></returns>
        public EntityConsumTaxMoveRecords GenerateMoveRecords(ConsumTaxParamMoveRecords prm)
        {
            // Nothing here is written to the database; the flights and the built entity exist only
            // in memory.
            ConsumTaxParam p = prm.GetConsumTaxParam();
            PrepareFlightData(p);

            EntityConsumTax ds = new EntityConsumTax();
            // BuildNew still receives the whole book, not just this supply's rows.
            ds.BuildNew(prm.StockSupplyID, p, _tblBook);

            // Only the flights booked to this supply go into its ledger.
            ConsumTaxBookTable tblBook = new ConsumTaxBookTable();
            foreach (ConsumTaxBookRow r in _tblBook.Rows)
                if (r.StockSupplyID == prm.StockSupplyID)
                    tblBook.ImportRow(r);

            EntityConsumTaxMoveRecords ds2 = new EntityConsumTaxMoveRecords();
            ds2.FillRecords(ds.TableMovement, tblBook);
            ds2.Year = prm.Year;
            ds2.SupplyId = prm.StockSupplyID;
            // The starting balance comes from the built tax header, so the returned movement list
            // carries its opening amount.
            ds2.InitialAmount = ds.TableConsumTax.colInitialState.GetValue<decimal>();

            return ds2;
        }

        /// <summary>
        /// Načte souhrnný seznam spotřebních daní
        /// </summary>
        /// <returns></returns>
        public ConsumTaxTable GetConsumTaxList()
        {
            ConsumTaxTable tbl = new ConsumTaxTable();
            // Builds the column list from the typed table's own columns so the SELECT matches the
            // table schema.
            string cols = DataUtility.CreateFieldString(tbl, string.Empty, ", ", false, false, true, true, true);
            string sql = string.Format("SELECT {0} FROM {1}", cols, tbl.TableName);

            RunInDataContext(ctx =>
            {
                ctx.FillTable(sql, tbl);
            });
            return tbl;
        }

        /// <summary>
        /// Načte spotřební daň a pohyby. Načte všechny spotřebního daně nebo jen na jeden doklad dle recordId
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="recordId">Jestli je nula načítají se všechny, jinak se načítá jen na jednom dokladu</param>
        public void LoadConsumTax(EntityConsumTax ds, int recordId)
        {
            // Any value of zero or below, not only zero, loads every record.
            if (recordId > 0)
                LoadConsumTaxForSupply(ds, recordId);
            else
                LoadAllConsumTax(ds);
        }

        /// <summary>
        /// Načte spotřební daň a pohyby pro určitý doklad
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="recordId"></param>
        public void LoadConsumTaxForSupply(EntityConsumTax ds, int recordId)
        {
            // The header is loaded by its record ID first, and the related tables are keyed by
            // that header's stock supply, not by the record ID.
            RunLoadEntityTables(ds.TableConsumTax, ds.TableConsumTax.colRecordID, recordId, (db, conn, adp) =>
            {
                // When no header row matches the ID, the movements and book stay empty.
                if (!ds.TableConsumTax.IsLoaded)
                    return;

                int stockSupplyId = DataUtility.ConvertField<int>(ds.TableConsumTax.EntityRow, ds.TableConsumTax.colStockSupplyID);
                LoadRelatedTable(db, conn, adp, stockSupplyId, ds, ds.TableMovement, ds.TableMovement.colStockSupplyID);

                //Zamez automatickému počítání v jednotlivých tabulkách, když je načteno více tabulek, například s-doklady a jejich pohyby.
                //Je potřeba výpočty dělat až na konci všech načtení.
                ds.TableBook.SetComputedCols(false);
                LoadRelatedTable(db, conn, adp, stockSupplyId, ds, ds.TableBook, ds.TableBook.colStockSupplyID);
                ds.TableBook.SetComputedCols(true);
            });
        }

        /// <summary>
        /// Načte všechny spotřební daně a pohyby pro ně
        /// </summary>
        /// <param name="ds"></param>
        public void LoadAllConsumTax(EntityConsumTax ds)
        {
            // All three tables are read unfiltered in one data context.
            string sqlConsumTax = string.Format("SELECT * FROM {0}", ds.TableConsumTax);
            string sqlMoves = string.Format("SELECT * FROM {0}", ds.TableMovement.TableName);
            string sqlBook= string.Format("SELECT * FROM {0}", ds.TableBook.TableName);
            RunInDataContext(ctx =>
            {
                ctx.FillTable(sqlConsumTax, ds.TableConsumTax);
                ctx.FillTable(sqlMoves, ds.TableMovement);
                ctx.FillTable(sqlBook, ds.TableBook);
            });
        }

        #region Metody pro generování spotřební daně

        /// <summary>
        /// Builds the tax entity for one supply from the shared book and saves it in its own
        /// transaction, so a failure for one supply leaves earlier ones saved.
        /// </summary>
        private void GenerateStockSupply(int supplyId, ConsumTaxParam prm)
        {
            EntityConsumTax ds = new EntityConsumTax();
            ds.BuildNew(supplyId, prm, _tblBook);
            SaveConsumTax(ds);
        }

        private void SaveConsumTaxBook(ConsumTaxBookTable tbl) //bez pohybů
        {
            try
            {
                // Computed columns are off only while the rows are written; finally turns them
                // back on even when the save throws.
                tbl.SetComputedCols(false);
                RunInDataContextTransaction(ctx =>
                {
                    UpdateEntityTable(tbl, tbl.colCTRecordID, ctx.Conn,ctx.Trans, false);
                });
            }
            finally
            { tbl.SetComputedCols(true); }
        }

        private void SaveConsumTax(EntityConsumTax ds) //do obou tabulek
        {
            RunInDataContextTransaction(ctx =>
            {
                // Audit columns are stamped with the current user before both tables are written
                // in one transaction, header first, then movements.
                EntityDataTableStdColumns.SetAuditColumns(ds.TableConsumTax, User.Current.UserName);
                EntityDataTableStdColumns.SetAuditColumns(ds.TableMovement, User.Current.UserName);
                UpdateEntityTable(ds.TableConsumTax, ds.TableConsumTax.colRecordID, ctx.Conn,ctx.Trans, false);
                UpdateEntityTable(ds.TableMovement, ds.TableMovement.colStockMovementID,ctx.Conn, ctx.Trans, false);
            });
        }

        private void DeleteConsumTaxBook()
        {
            string sql = string.Format("DELETE FROM {0}", "tblStockConsumTaxBook");
            RunInDataContext(ctx =>
            {
                ctx.RunSql(sql);
            });
        }

        private void DeleteAllConsumTaxs()
        {
            // Both tables are cleared in one context without a transaction, so a failure on the
            // second delete leaves the first already done.
            string sqlConsumTax = string.Format("DELETE FROM {0}", "tblStockConsumTax");
            string sqlMovements = string.Format("DELETE FROM {0}", "tblStockConsumTaxMovement");

            RunInDataContext(ctx =>
            {
                ctx.RunSql(sqlConsumTax);
                ctx.RunSql(sqlMovements);
            });
        }


        private void PrepareFlightData(ConsumTaxParam prm)
        {
            // Both shared tables are emptied so a repeated call never stacks flights from an
            // earlier run.
            _tblBook.Clear();
            _tblCoef.Clear();

            ConsumTaxBookTable tblBookTmp = new ConsumTaxBookTable();

            RunInDataContext(ctx =>
            {
                // Type A keeps only listed non-aerial flight types and spreads them by
                // coefficient; any other type takes flights marked as foreign and picks the supply
                // per flight.
                if (prm.ComputationType == ConsumTaxComputationType.A)
                {
                    // The last argument becomes the WA column, telling which book each flight row
                    // came from.
                    LoadFlights_A(tblBookTmp, prm, EntityMainBookRecord.EngineBookParam.DbTable, "engineBook", ctx);
                    LoadFlights_A(tblBookTmp, prm, EntityMainBookRecord.GliderBookParam.DbTable, "gliderBook", ctx);
                    tblBookTmp.FixNullValues();
                    LoadFuelCoefs_FixSupply(_tblCoef, tblBookTmp, prm);
                    FillFinalFlightTable(tblBookTmp, _tblCoef); //Přípravu každýho letu
                }
                else
                {
                    LoadFlights_B(tblBookTmp, prm, EntityMainBookRecord.EngineBookParam.DbTable, "engineBook", ctx);
                    LoadFlights_B(tblBookTmp, prm, EntityMainBookRecord.GliderBookParam.DbTable, "gliderBook", ctx);
                    tblBookTmp.FixNullValues();
                    FillFinalFlightTable_B(tblBookTmp, prm);
                }
            });
        }

        private void LoadFlights_A(ConsumTaxBookTable tbl, ConsumTaxParam prm, string book, string wa, DataContext ctx)
        {
            // With no flight types the query is never run, so type A then yields an empty book.
            if (prm.NonAerialWorkFlightTypes.Count == 0)
                return;

            FromToDataFilter f = new FromToDataFilter(tbl.colFlightDate.ColumnName);
            f.From = prm.DateFrom;
            f.To = prm.DateTo;

            //Druhy letů
            List<CommandParam> prms = new List<CommandParam>();
            List<string> bulder = new List<string>();
            int i = 0;
            foreach (string s in prm.NonAerialWorkFlightTypes)
            {
                // Each type gets its own numbered parameter; for two types the clause becomes IN
                // (@FT0, @FT1).
                string name = "@FT" + i++;
                bulder.Add(name);
                prms.Add(CommandParam.String(name, s));
            }
            string flightTypes = string.Join(", ", bulder);

            string fields = DataUtility.CreateFieldString(tbl, book, ", ", true, true, true, true, true);

            //BASE
            string sql = string.Format("SELECT {0}, tblAirplane.AccountID AS AirplaneAccountID, tblAirplane.FuelConsumption AS AvgFuelConsumption, '{4}' AS WA " +
                                       "FROM {1} INNER JOIN tblAirplane ON tblAirplane.AirplaneID={1}.AirplaneID " +
                                       "WHERE {2} IN ({3})", fields, book, tbl.colFlightType.ColumnName, flightTypes, wa);
                        
            // The date range is appended only when the filter reports itself active; its
            // parameters are added either way.
            if (f.IsFilter)
                sql += f.Sql;

            prms.AddRange(f.GetParams());

            ctx.FillTable(sql, tbl, prms.ToArray());
        }

        private void LoadFlights_B(ConsumTaxBookTable tbl, ConsumTaxParam prm, string book, string wa, DataContext ctx)
        {
            FromToDataFilter f = new FromToDataFilter(tbl.colFlightDate.ColumnName);
            f.From = prm.DateFrom;
            f.To = prm.DateTo;

            string fields = DataUtility.CreateFieldString(tbl, book, ", ", true, true, true, true, true);

            //BASE
            string sql = string.Format("SELECT {0}, tblAirplane.AccountID AS AirplaneAccountID, tblAirplane.FuelConsumption AS AvgFuelConsumption, tblAirplane.FuelStockSupplyID AS AirplaneStockSupplyID, '{2}' AS WA " +
                                       "FROM {1} INNER JOIN tblAirplane ON tblAirplane.AirplaneID={1}.AirplaneID " +
                                       "WHERE IsForeign=@TRUE", fields, book, wa);

            if (f.IsFilter)
                sql += f.Sql;

            List<CommandParam> prms = new List<CommandParam>();
            prms.Add(CommandParam.Bool("@TRUE", true));
            prms.AddRange(f.GetParams());
            
            ctx.FillTable(sql, tbl, prms.ToArray());
        }

        private void LoadFuelCoefs_FixSupply(ConsumTaxAirplaneCoefTable tbl, ConsumTaxBookTable tblBook, ConsumTaxParam prm)
        {
            // One group per distinct airplane account, so each airplane gets a single coefficient
            // row no matter how many flights it has.
            IEnumerable<int> airplaneIds = tblBook.AsEnumerable().Cast<ConsumTaxBookRow>().GroupBy(r => r.AirplaneAccountID).Select(grp => grp.Key);

            if (airplaneIds.Count() == 0)
                return;

            foreach (int id in airplaneIds)
            {
                ConsumTaxAirplaneCoefRow r = tbl.NewRow() as ConsumTaxAirplaneCoefRow;
                tbl.Rows.Add(r);

                r.AirplaneAccountID = id;
                // Every airplane gets coefficient 1.0 and the same supply from the parameters, so
                // each flight maps to one supply at full consumption.
                r.Coef = 1.0m;
                r.StockSupplyID = prm.StockSupplyIDForFlightComputation;
            }
        }

        private void FillFinalFlightTable(ConsumTaxBookTable tblTmpFlights, ConsumTaxAirplaneCoefTable tblCoefs)
        {
            foreach (ConsumTaxBookRow r in tblTmpFlights.Rows)
            {
                // A flight produces one final row per coefficient of its airplane; with the single
                // row built above, each flight is copied once.
                var airplaneCoefs = tblCoefs.GetAirplaneCoefs(r.AirplaneAccountID);

                foreach (ConsumTaxAirplaneCoefRow coef in airplaneCoefs)
                {
                    ConsumTaxBookRow fr = _tblBook.NewRow() as ConsumTaxBookRow;
                    _tblBook.Rows.Add(fr);

                    DataUtility.CopyDataRow(r, fr, tblTmpFlights);

                    fr.StockSupplyID = coef.StockSupplyID;
                    // The coefficient scales the computed consumption for the supply the copy is
                    // booked to.
                    fr.ComputeFuelConsumption(coef.Coef);
                }
            }
        }

        private void FillFinalFlightTable_B(ConsumTaxBookTable tblTmpFlights, ConsumTaxParam prm)
        {
            foreach (ConsumTaxBookRow r in tblTmpFlights.Rows)
            {
                ConsumTaxBookRow fr = _tblBook.NewRow() as ConsumTaxBookRow;
                _tblBook.Rows.Add(fr);

                DataUtility.CopyDataRow(r, fr, tblTmpFlights);

                // Supply is chosen in order: the flight's own, then the airplane's, then the
                // parameter; a flight with 0 and airplane with 7 gets 7, and with both 0 and
                // parameter 3 gets 3.
                int fssId = r.FuelStockSupplyID;
                if (fssId == 0) fssId = r.AirplaneStockSupplyID;
                if (fssId == 0) fssId = prm.StockSupplyIDForFlightComputation;

                fr.StockSupplyID = fssId;
                fr.ComputeFuelConsumption(1.0m);
            }
        }


        #endregion 
    }
}
