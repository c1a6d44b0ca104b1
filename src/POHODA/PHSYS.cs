/*
 * Maps an accounting year to a database name. On the first lookup it reads the rows of the Firma
 * table whose ICO matches the configured one and caches them as PhDatabase records. Every later
 * lookup reads only that cache.
 */
using FO.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FO.POHODA
{
    public static class PHSYS
    {
        private static List<PhDatabase> _databases = null;

        public static string GetDbName(int year)
        {
            // The cache loads only on the first call, and nothing in this class clears it, so rows
            // added later are not seen.
            if (_databases == null)
                LoadDatabases();

            // Returns null when no row has that year; if several rows share a year, the first one
            // in query order wins.
            return _databases.Where(i => i.Year == year).Select(i => i.DbName).FirstOrDefault();
        }

        public static string GetSysDbName()
        {
            // A prefix of "ABC" gives "ABC_sys".
            return string.Format("{0}_sys", PhSettings.Instance.SqlDbPrefix);
        }

        private static void LoadDatabases()
        {
            string sysDb = GetSysDbName();

            DataTable tbl = new DataTable();

            PHDB.RunInDataContextSys((ctx) =>
            {
                ctx.FillTable("SELECT ID, Rok, Firma, Soubor FROM Firma WHERE ICO=@ICO ORDER BY Rok", tbl,
                CommandParam.String("@ICO", PhSettings.Instance.Ico));
            });

            _databases = new List<PhDatabase>();
            _databases.AddRange(tbl.AsEnumerable().Select(r => new PhDatabase()
            {
                ID = r.Field<int>("ID"),
                Year = r.Field<int>("Rok"),
                Name = r.ConvertField<string>("Firma"),
                DbName = r.ConvertField<string>("Soubor"),
            }));
        }
    }

    public class PhDatabase
    {
        public int ID { get; set; }

        public int Year { get; set; }

        public string Name { get; set; }

        public string DbName { get; set; }
    }
}
