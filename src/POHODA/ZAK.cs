/*
 * Reads contracts from sZAK, and gathers the external documents tied to a contract number: bank
 * and cash items plus two kinds of invoice records. The four queries are joined with UNION ALL,
 * and each one builds its select list through GetExtDocFields, so all of them return the same
 * columns in the same order. With a list of years, the query runs in each year's context and the
 * results are merged into the caller's table.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Serv;
using FO.Settings;
namespace FO.POHODA
{
	public static class ZAK
	{
        public static TablePohodaZak LoadContracts(string[] excludeNumbers)
        {
            string fields;
            TablePohodaZak tbl = new TablePohodaZak();
            // The select list comes from the table's own columns, so the filled table matches the
            // query's column names.
            fields = DataUtility.CreateFieldString(tbl, "", ", ", false, false, true, true, true);
            string sql = string.Format("SELECT {0} FROM sZAK", fields);
            if ((excludeNumbers != null) && (excludeNumbers.Length > 0))
            {
                // Excluded numbers are written into the SQL text: null becomes an empty string and
                // each quote is doubled.
                sql += string.Format(" WHERE NOT Cislo IN ('{0}')", string.Join("', '", excludeNumbers.Select(n => (n ?? "").Replace("'", "''"))));
            }

            PHDB.Current.RunInDataContext(delegate(DataContext ctx)
            {
                ctx.FillTable(sql, tbl, new CommandParam[] { });
            });

            return tbl;
        }

        public static void LoadExternalDocuments(TableServExternalDocuments tbl, string zakDocNumber, int servOrderID, int[] years = null)
        {
            // A bank document matches through its header contract or any item's contract. Items
            // with a RefPol are dropped, while headers with no items survive the LEFT JOIN with a
            // NULL RefPol. ISNULL takes the item's text and amount when an item row exists,
            // otherwise the header's text and its four-amount sum.
            string bankSql = string.Format(
@"SELECT {0} FROM BV " +
"LEFT JOIN BVpol ON BVPol.RefAg=BV.ID " +
@"WHERE BV.RelTpBV = 2 AND (BV.CisloZAK=@CZAK OR BVpol.CisloZAK=@CZAK) AND BVPol.RefPol IS NULL",
                GetExtDocFields(servOrderID.ToString(), "BV.ID", "BV.Cislo", PhDocType.Banka.TypeID.ToString(), "ISNULL(BVPol.SText, BV.SText)", "BV.Datum", "ISNULL(BVPol.Kc, BV.Kc0 + BV.Kc1 + BV.Kc2 + BV.Kc3)", "Firma"));
            string cashSql = string.Format(
@"SELECT {0} FROM HO " +
"LEFT JOIN HOpol ON HOPol.RefAg=HO.ID " +
@"WHERE HO.RelTpHO = 2 AND (HO.CisloZAK=@CZAK OR HOpol.CisloZAK=@CZAK) AND HOPol.RefPol IS NULL",
                GetExtDocFields(servOrderID.ToString(), "HO.ID", "HO.Cislo", PhDocType.Pokladna.TypeID.ToString(), "ISNULL(HOPol.SText, HO.SText)", "HO.Datum", "ISNULL(HOPol.Kc, HO.Kc0 + HO.Kc1 + HO.Kc2 + HO.Kc3)", "Firma"));
            // The third argument is written as the RelTpFak filter value.
            string faPrijSql = GetFASql(servOrderID, PhDocType.FakPrij, 11);
            string ostZavSql = GetFASql(servOrderID, PhDocType.OstZavazky, 15);

            string sql = string.Format("{0} UNION ALL {1} UNION ALL {2} UNION ALL {3}", bankSql, cashSql, faPrijSql, ostZavSql);
            if (years == null)
            {
                PHDB.Current.RunInDataContext(delegate(DataContext ctx)
                {
                    // The single @CZAK parameter serves every branch of the union.
                    ctx.FillTable(sql, tbl, CommandParam.String("@CZAK", zakDocNumber));
                });
            }
            else
            {
                PHDB.RunInDataContextYears(years, true, delegate(DataContext ctx, int y)
                {
                    // Each year fills a fresh table, and MergeDocuments then adds its rows to the
                    // caller's table.
                    TableServExternalDocuments tmp = new TableServExternalDocuments();
                    ctx.FillTable(sql, tmp, CommandParam.String("@CZAK", zakDocNumber));
                    tbl.MergeDocuments(tmp, null);
                });
            }
        }

        private static string GetExtDocFields(string servOrderID, string ID, string externalDocNumber, string docType, string subject, string date, string price, string addressName)
        {
            // The service order ID is written as a constant column, so every row carries it. The
            // positional order of the arguments fixes the column order that UNION ALL relies on.
            string fields = string.Format(
@"{0} AS ServOrderID, {1} AS ID, {2} AS ExternalDocNumber, {3} AS DocType, {4} AS Subject, {5} AS Date, {6} AS Price, {7} AS AddressName",
                servOrderID, ID, externalDocNumber, docType, subject, date, price, addressName);
            return fields;
        }

        private static string GetFASql(int servOrderID, PhDocType docType, int tpFak)
        {
            // An invoice item is included when the header's contract matches and the item has no
            // contract or the same one, or when the item's own contract matches. Example: header A
            // with an item for B is excluded when searching A, but included when searching B.
            string sql = string.Format(
@"SELECT {0} FROM FA " +
@"LEFT JOIN FApol ON FApol.RefAg=FA.ID " +
@"WHERE RelTpFak={1} AND " +
@"((FA.CisloZAK=@CZAK AND (FAPol.CisloZAK IS NULL OR FApol.CisloZAK = @CZAK)) OR FApol.CisloZAK=@CZAK)",
                GetExtDocFields(servOrderID.ToString(), "FA.ID", "FA.Cislo", docType.TypeID.ToString(), "ISNULL(FApol.SText, FA.SText)", "FA.Datum", "ISNULL(FApol.Kc, FA.Kc0 + FA.Kc1 + FA.Kc2 + FA.Kc3)", "Firma"),
                tpFak);
            return sql;
        }
    }
}
