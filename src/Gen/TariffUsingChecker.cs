/*
 * Reports where a tariff code is still referenced by counting matching rows in several database
 * tables. Each public method runs its checks inside one data context and collects a tag such as
 * "ws_people" for each table that holds the code. A tag is added only once, even when several
 * tables map to it. CheckTariffUsing does the per-table count that all three methods share.
 */
using FO.Data;
using System.Collections.Generic;

namespace FO.Gen {
    public class TariffUsingChecker : DataManager {

        public string[] FlightTariffUsing(string tariffCode) {
            List<string> l = new List<string>();
            RunInDataContext(ctx => {
                // These three checks all map to "ws_people", so AddIfNoContains keeps a single
                // entry however many of them match.
                if (CheckTariffUsing(ctx, tariffCode, "tblPeople")) l.AddIfNoContains("ws_people");
                if (CheckTariffUsing(ctx, tariffCode, "tblPeopleToTariff")) l.AddIfNoContains("ws_people");
                if (CheckTariffUsing(ctx, tariffCode, "tblPeople", "ParaTariffCode")) l.AddIfNoContains("ws_people");
                if (CheckTariffUsing(ctx, tariffCode, "tblAirplaneToTariff")) l.AddIfNoContains("ws_airplanes");
                if (CheckTariffUsing(ctx, tariffCode, "tblEngineBook")) l.AddIfNoContains("ws_engineBook");
                if (CheckTariffUsing(ctx, tariffCode, "tblGliderBook")) l.AddIfNoContains("ws_gliderBook");
            });

            // The array is empty when no checked table holds the code, and its tags keep the order
            // in which their checks first matched.
            return l.ToArray();
        }

        public string[] MemberTariffUsing(string tariffCode) {
            List<string> l = new List<string>();
            RunInDataContext(ctx => {
                if (CheckTariffUsing(ctx, tariffCode, "tblPeople", "MemberTariffCode")) l.AddIfNoContains("ws_people");
            });

            return l.ToArray();
        }

        public string[] ParaPriceListUsing(string tariffCode) {
            List<string> l = new List<string>();
            RunInDataContext(ctx => {
                if (CheckTariffUsing(ctx, tariffCode, "tblAirplaneToParaPriceList")) l.AddIfNoContains("ws_airplanes");
                if (CheckTariffUsing(ctx, tariffCode, "tblParaBookJump","ParaPriceListTariffCode")) l.AddIfNoContains("ws_paraBook");
                if (CheckTariffUsing(ctx, tariffCode, "tblPeople", "ParaPriceListTariffCode")) l.AddIfNoContains("ws_people");
            });

            return l.ToArray();
        }

        private bool CheckTariffUsing(DataContext ctx, string tariffCode, string table, string field="TariffCode") {
            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1}=@TCODE", table, field);
            var count = ctx.RunSqlGetScalar<int>(sql, CommandParam.String("@TCODE", tariffCode));
            return count > 0;
        }
    }

    static class ListExtensions {
        /// <summary>
        /// Contains is a linear search with default equality, which is enough for the few string
        /// tags collected here.
        /// </summary>
        public static void AddIfNoContains<T>(this List<T> list,T item) { if (!list.Contains(item)) list.Add(item); }
    }
}
