/*
 * Answers database questions about which airplanes use a maintenance-plan activity. Both methods
 * run SQL through the DataManager's data-context helpers, passing the activity ID as the @ID
 * parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using FO.Data;

namespace FO.Module_Lists
{
    public class AggregateActivityUsing : DataManager
    {
        // Metoda kontroluje, jestli je daná aktivita plánu údržby nejakým letadlem využívána.
        public bool IsActivityUsed(int activityId)
        {
            // Counts the airplane-to-aggregate link rows that reference the activity; any count
            // above zero means the activity is in use.
            int count = RunInDataContextReturnValue<int>(ctx =>
            {
                return ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblAirplaneToAggregate WHERE AggregateActivityID=@ID",
                    new CommandParam[] { CommandParam.Int("@ID", activityId) });
            });

            return count > 0;
        }

        // vrati seznam imatrikulaci, pro ktere je pouzita operace z planu udrzby. 
        public IEnumerable<string> GetRegistrations(int activityId)
        {
            // Yields one registration per link row, so an airplane linked to the activity more
            // than once appears more than once.
            string sql = @"SELECT A.Registration 
                    FROM tblAirplane A INNER JOIN tblAirplaneToAggregate AA ON AA.AirplaneID=A.AirplaneID
                    WHERE AA.AggregateActivityID=@ID";
            DataTable tbl = new DataTable();
            RunInDataContext(ctx =>
            {
                ctx.FillTable(sql, tbl, CommandParam.Int("@ID", activityId));
            });

            // The projection is deferred, so ConvertField runs for each row only when the caller
            // enumerates the result.
            return tbl.AsEnumerable()
                .Select(r => DataUtility.ConvertField<string>(r, "Registration"));
        }
    }
}
