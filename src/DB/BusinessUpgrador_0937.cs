/*
 * Upgrade step for database version 937 that fills the MultiHours column of
 * tblAccountToFlightTimeByKind from engine-book data. Upgrade runs GenerateMultiTimeValues, which
 * totals ATEBlock of multi-pilot entries per pilot account, airplane kind and year. Each total is
 * passed to UpdateMultiTimeByKind, which writes it into the matching existing record.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Data.DbUpgrade;

namespace FO.DB {
    public class BusinessUpgrador_0937: BusinessDbUpgrader {

        public BusinessUpgrador_0937()
            : base() {
            // Marks the schema version this upgrader brings the database to.
            Version.DbVersion = 937;
        }

        public override void Upgrade(DataContext ctx) {
            GenerateMultiTimeValues(ctx);
        }

        private void GenerateMultiTimeValues(DataContext ctx) {
            // Each multi-pilot entry is counted once for its Pilot1 account and once for its
            // Pilot2 account, so both crew members get the block time; UNION ALL keeps both rows.
            // Example: an entry with ATEBlock 90, kind 3, in 2020, with pilots A and B, adds 90 to
            // group (A, 3, 2020) and 90 to group (B, 3, 2020).
            string sql =
@"SELECT PilotAccountID, AirplaneKindID, Y, SUM(ATEBlock) AS ATE FROM (
SELECT Pilot1AccountID AS PilotAccountID, ATEBlock, AirplaneKindID, Year(FlightDate) AS Y 
FROM (tblEngineBook INNER JOIN tblAirplane ON tblEngineBook.AirplaneID = tblAirplane.AirplaneID) INNER JOIN tblAirplaneType ON tblAirplane.AirplaneTypeID = tblAirplaneType.AirplaneTypeID
WHERE Pilot1AccountID IS NOT NULL AND tblEngineBook.IsMultiPilot = @T
UNION ALL
SELECT Pilot2AccountID AS PilotAccountID, ATEBlock, AirplaneKindID, Year(FlightDate) AS Y
FROM (tblEngineBook INNER JOIN tblAirplane ON tblEngineBook.AirplaneID = tblAirplane.AirplaneID) INNER JOIN tblAirplaneType ON tblAirplane.AirplaneTypeID = tblAirplaneType.AirplaneTypeID
WHERE Pilot2AccountID IS NOT NULL AND tblEngineBook.IsMultiPilot = @T
)
GROUP BY PilotAccountID, AirplaneKindID, Y";

            var tbl = new System.Data.DataTable();
            // @T is bound to true, so both halves of the query keep only entries flagged
            // IsMultiPilot.
            ctx.FillTable(sql, tbl, CommandParam.Bool("@T", true));

            int accountId, kindId, year, multiTime;
            foreach (var row in tbl.AsEnumerable()) {
                accountId = row.ConvertField<int>("PilotAccountID");
                kindId = row.ConvertField<int>("AirplaneKindID");
                year = row.ConvertField<int>("Y");
                multiTime = row.ConvertField<int>("ATE");
                UpdateMultiTimeByKind(ctx, accountId, kindId, year, multiTime);
            } ;
        }

        private void UpdateMultiTimeByKind(DataContext ctx, int accountId, int kindId, int year, int multiTime) {
            int recId = ctx. RunSqlGetScalar<int>("SELECT RecordID FROM tblAccountToFlightTimeByKind WHERE AccountID=@AID AND AirplaneKindID=@KID AND YEAR=@Y"
                , CommandParam.Int("@AID", accountId)
                , CommandParam.Int("@KID", kindId)
                , CommandParam.Int("@Y", year));
            // A RecordID of 0 is taken to mean no matching record. Such groups are skipped, and no
            // new record is inserted for them.
            if (recId != 0) {
                ctx.RunSql("UPDATE tblAccountToFlightTimeByKind SET MultiHours=@T WHERE RecordID=@RID"
                    , CommandParam.Int("@T", multiTime), CommandParam.Int("@RID", recId)
                    );
            }
        }

    }
}
