/*
 * Reads the rows of sCRady whose RelCrAg matches the given ID and maps each to a CRada holding its
 * IDS, Cislo and SText.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.POHODA
{
    public class CRada
    {
        public string IDS { get; set; }
        public string Cislo { get; set; }
        public string SText { get; set; }
    }

    public static class CRady
    {
        public const int AG_ZAK = 20;

        public static IEnumerable<CRada> GetRady(int agId)
        {
            string sql = "SELECT IDS, Cislo, SText FROM sCRady WHERE RelCrAg=@AG";
            DataTable tbl = new DataTable();
            PHDB.Current.RunInDataContext(delegate(DataContext ctx)
            {
                // The ID is passed as the @AG parameter, not formatted into the SQL text.
                ctx.FillTable(sql, tbl, CommandParam.Int("@AG", agId));
            });

            // The query has already run by now; Select is deferred, so each enumeration builds new
            // CRada objects from the filled table.
            return tbl.AsEnumerable().Select(delegate(DataRow r)
            {
                CRada rada = new CRada()
                {
                    IDS = r.ConvertField<string>("IDS"),
                    Cislo = r.ConvertField<string>("Cislo"),
                    SText = r.ConvertField<string>("SText")
                };
                return rada;
            });
        }
    }
}
