/*
 * Reads stores, stock parts, stock serial numbers and issue slip data through PHDB.Current. Most
 * methods build SQL, fill a DataTable inside a data context and return a deferred projection of
 * its rows into info objects. GetIssueSlipsForContract instead appends rows to a caller's table,
 * skipping slips whose document number the table already holds, and can run once per year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Serv;
using FO.Settings;

namespace FO.POHODA
{
    public static class Store
    {
        public static IEnumerable<StoreInfo> GetStores()
        {
            DataTable tbl = new DataTable();
            string sql = "SELECT ID, IDS, SText FROM sSklad";
            // An empty store list in the settings means no filter, so every store is returned.
            if (PhSettings.Instance.Stores.Count > 0)
            {
                // Store codes are written into the SQL text: null becomes an empty string and each
                // quote is doubled, so O'B becomes 'O''B'.
                sql += string.Format(" WHERE IDS IN ('{0}')", string.Join("', '", PhSettings.Instance.Stores.Select(s => (s ?? "").Replace("'", "''"))));
            }
            PHDB.Current.RunInDataContext(delegate(DataContext ctx)
            {
                ctx.FillTable(sql, tbl);
            });
            // The projection is deferred; each enumeration maps the already filled table again.
            return tbl.AsEnumerable().Select(
                delegate(DataRow r)
                {
                    StoreInfo info = new StoreInfo()
                    {
                        ID = r.Field<int>("ID"),
                        IDS = r.ConvertField<string>("IDS"),
                        Description = r.ConvertField<string>("SText")
                    };
                    return info;
                });
        }
        
        public static IEnumerable<StockPartInfo> GetStockParts(int storeID, IEnumerable<int> allStoresIDs)
        {
            string sql = "SELECT SKz.ID, SKz.IDS, RelSkTyp, RefSklad, Nazev, SKz.SText, StavZ, MJ, ProdejKc, ObjNazev, RelSkzVC, sSklad.SText AS PlaceName FROM SKz LEFT JOIN sSklad ON sSklad.ID = SKz.RefSklad";
            // A storeID of 0 means no single store; the code then falls back to the ID list, and
            // with neither it returns parts from all stores.
            if (storeID != 0)
            {
                sql += string.Format(" WHERE RefSklad={0}", storeID);
            }
            else if ((allStoresIDs != null) && (allStoresIDs.Count() > 0))
            {
                // Integer IDs are joined directly: {1, 4} gives "WHERE RefSklad IN (1, 4)".
                sql += string.Format(" WHERE RefSklad IN ({0})", string.Join(", ", allStoresIDs));
            }
            DataTable tbl = new DataTable();
            PHDB.Current.RunInDataContext(delegate(DataContext ctx)
            {
                ctx.FillTable(sql, tbl, new CommandParam[] { });
            });
            return tbl.AsEnumerable().Select(
                delegate(DataRow r)
                    {
                        StockPartInfo info = new StockPartInfo()
                        {
                            ID = r.Field<int>("ID"),
                            IDS = r.ConvertField<string>("IDS"), 
                            Name = r.ConvertField<string>("Nazev"),
                            Description = r.ConvertField<string>("SText"),
                            Amount = r.ConvertField<decimal>("StavZ"),
                            Unit = r.ConvertField<string>("MJ"),
                            UnitPrice = r.ConvertField<decimal>("ProdejKc"),
                            StoreID = r.Field<int>("RefSklad"),
                            StockType = r.ConvertField<StockType>("RelSkTyp"),
                            StockSnType = r.ConvertField<StockSnType>("RelSkzVC"),
                            PlaceName = r.ConvertField<string>("PlaceName"),
                        };
                        return info;
                    });
        }

        public static IEnumerable<StockPartSnInfo> GetStockPartSNs(int stockPartID)
        {
            // Only serial numbers with a stock balance above zero are returned.
            string sql = "SELECT ID, VCislo, StavVC FROM SKzVC WHERE RefAg=@ID AND StavVC>0";
            DataTable tbl = new DataTable();
            PHDB.Current.RunInDataContext(delegate(DataContext ctx)
            {
                ctx.FillTable(sql, tbl, CommandParam.Int("@ID", stockPartID));
            });
            return tbl.AsEnumerable().Select(
                delegate(DataRow r)
                {
                    StockPartSnInfo info = new StockPartSnInfo()
                    {
                        ID = r.Field<int>("ID"),
                        SN = r.ConvertField<string>("VCislo"),
                        Amount = r.ConvertField<decimal>("StavVC")
                    };
                    return info;
                });
        }

        public static decimal GetIssueSlipTotalPrice(int ID)
        {
            // The price is the sum of the four amount columns; the integer ID is formatted into
            // the SQL text.
            string sql = string.Format("SELECT (Kc0 + Kc1 + Kc2 + Kc3) AS Price FROM SKPV WHERE ID={0}", ID);
            decimal price = PHDB.Current.RunInDataContextReturnValue<decimal>(delegate(DataContext ctx)
            {
                return ctx.RunSqlGetScalar<decimal>(sql);
            });
            return price;
        }

        public static void GetIssueSlipsForContract(TableServOrderParts tbl, string extContractNum, int[] years = null)
        {
            // Collects the external issue document numbers already held by undeleted rows, so
            // slips loaded earlier are not added again. The query is deferred, but both of its
            // evaluations below happen before FillTable adds rows.
            IEnumerable<string> ignore = tbl.UndeletedRows().Where(r => !string.IsNullOrEmpty(r.ConvertField<string>(tbl.colExtIssueDocNum))).Select(r => r.ConvertField<string>(tbl.colExtIssueDocNum));
            int agSKz = 20;
            int agVC = 88;

            // Each slip is paired with its first item by SKPVpol.ID among the items that reference
            // a stock part; because of CROSS APPLY, slips with no such item are left out. The slip
            // ID is negated for ServOrderPartID, and the column aliases name the target columns of
            // the caller's table.
            string sql = string.Format(
@"SELECT V.ID * (-1) AS ServOrderPartID, NULL AS ServOrderWorkItemID, NULL AS WorkerID, V.Datum AS UseTime, pol.SText AS Name, pol.KcJedn AS UnitPrice, pol.MJ AS Unit, pol.Mnozstvi AS Amount, (V.Kc0 + V.Kc1 + V.Kc2 + V.Kc3) AS TotalPrice, V.ID AS ExtID, pol.Kod AS ExtCode, V.Cislo AS ExtIssueDocNum, V.SText AS Note, 1 AS IsExternal, 1 AS ExternalImg, pol.VCislo AS SN, pol.VCID AS VCisloID, pol.RefSKz, pol.DdSkz, pol.DdVc " +
@"FROM SKPV V CROSS APPLY " +
@"(SELECT TOP 1 Kod, SText, Mnozstvi, MJ, KcJedn, KcCelkem, SKPVpol.VCislo, SKzVC, SKPVpol.RefSKz, SKZVc.ID AS VCID, DdSkz.Dir AS DdSkz, DdVc.Dir AS DdVc " +
@"FROM SKPVpol " +
@"LEFT JOIN SKzVC ON SKzVC.VCislo = SKPVpol.VCislo AND SKzVC.RelSKzVc = SKPVpol.SKzVC " +
@"LEFT JOIN DocDirs DdSkz ON DdSkz.RelAgID = @AGID_SKZ AND DdSkz.RelID = SKPVpol.RefSKz " +
@"LEFT JOIN DocDirs DdVc ON DdVc.RelAgID = @AGID_VC AND DdVC.RelID = SKzVC.ID " +                
@"WHERE SKPVpol.RefAg = V.ID AND (NOT RefSKz IS NULL OR NOT RefSKz0 IS NULL) ORDER BY SKPVpol.ID) pol " +
"WHERE CisloZAK = @ZN");
            if (ignore.Count() > 0)
            {
                // Known document numbers are written into the SQL text with each quote doubled.
                sql += string.Format(" AND Cislo NOT IN ('{0}')", string.Join("', '", ignore.Select(s => s.Replace("'", "''"))));
            }

            // The same parameter array serves both paths below.
            CommandParam[] prms = { CommandParam.String("@ZN", extContractNum), CommandParam.Int("@AGID_SKZ", agSKz), CommandParam.Int("@AGID_VC", agVC) };
            if (years == null)
            {
                PHDB.Current.RunInDataContext(delegate(DataContext ctx)
                {
                    ctx.FillTable(sql, tbl, prms);
                });
            }
            else
            {
                // Runs the same query and parameters in each year's context, and every year
                // appends its rows to the same table.
                PHDB.RunInDataContextYears(years, true, delegate(DataContext ctx, int y)
                {
                    ctx.FillTable(sql, tbl, prms);
                });
            }
        }
    }
}
