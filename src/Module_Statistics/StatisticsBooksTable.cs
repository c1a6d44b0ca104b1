/*
 * Holds one row per flight from the main books for statistics, with both pilots, actual and block
 * times, places and landing counts. ID and WAKey are computed columns that sit alongside the
 * loaded data. AdaptForGroupingByPilot adds a row for each flight with a second pilot, carrying
 * that pilot in the first-pilot columns. Grouping by Pilot1 then covers both crew members.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Statistics
{
    public class StatisticsBooksTable : DataListTable
    {
        public readonly EntityDataColumn colRecordID = new EntityDataColumn("RecordID", typeof(int));
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
        public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime));
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
        public readonly EntityDataColumn colPilot1AccountID = new EntityDataColumn("Pilot1AccountID", typeof(int));
        public readonly EntityDataColumn colPilot2AccountID = new EntityDataColumn("Pilot2AccountID", typeof(int));
        public readonly EntityDataColumn colPilot1Name = new EntityDataColumn("Pilot1Name", typeof(string));
        public readonly EntityDataColumn colPilot2Name = new EntityDataColumn("Pilot2Name", typeof(string));
        public readonly EntityDataColumn colATD = new EntityDataColumn("ATD", typeof(DateTime));
        public readonly EntityDataColumn colATA = new EntityDataColumn("ATA", typeof(DateTime));
        public readonly EntityDataColumn colATE = new EntityDataColumn("ATE", typeof(int));
        public readonly EntityDataColumn colATDBlock = new EntityDataColumn("ATDBlock", typeof(DateTime));
        public readonly EntityDataColumn colATABlock = new EntityDataColumn("ATABlock", typeof(DateTime));
        public readonly EntityDataColumn colATEBlock = new EntityDataColumn("ATEBlock", typeof(int));
        public readonly EntityDataColumn colTakeoffCount = new EntityDataColumn("TakeoffCount", typeof(int));
        public readonly EntityDataColumn colTakeoffPlace = new EntityDataColumn("TakeoffPlace", typeof(string));
        public readonly EntityDataColumn colLandingPlace = new EntityDataColumn("LandingPlace", typeof(string));
        public readonly EntityDataColumn colFullStopCount = new EntityDataColumn("FullStopCount", typeof(int));
        public readonly EntityDataColumn colLowPassCount = new EntityDataColumn("LowPassCount", typeof(int));
        public readonly EntityDataColumn colTouchAndGoCount = new EntityDataColumn("TouchAndGoCount", typeof(int));

        /// <summary>
        /// Auto-incremented locally, so each row gets its own ID, including rows added by
        /// AdaptForGroupingByPilot.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colID = new EntityDataColumnAutoIncrement("ID") { IsComputed = true };
        public readonly EntityDataColumn colWAKey = new EntityDataColumn("WAKey", typeof(string)) { IsComputed = true };

        public StatisticsBooksTable()
        {
            // ID and WAKey come first, followed by the loaded data columns.
            DataColumn[] cols =
            {
                colID, colWAKey,

                colRecordID, 
                colDocNumber, 
                colFlightDate, 
                colAirplaneID, 
                colRegistration, 
                colPilot1AccountID,
                colPilot2AccountID, 
                colPilot1Name,
                colPilot2Name,
                colATD,
                colATA,
                colATE,
                colATDBlock,
                colATABlock,
                colATEBlock,
                colTakeoffCount, 
                colTakeoffPlace, 
                colLandingPlace, 
                colFullStopCount, 
                colLowPassCount, 
                colTouchAndGoCount,
            };
            Columns.AddRange(cols);
        }


        /// <summary>
        /// Each call appends new copies, so calling it twice duplicates the two-pilot flights
        /// again. For example, a flight with pilot 1 A and pilot 2 B stays as it is, and a second
        /// row with B in the pilot 1 columns is added.
        /// </summary>
        public void AdaptForGroupingByPilot()
        {
            // Takes a snapshot before adding rows, so the loop does not visit the new rows.
            // Deleted rows are skipped because their values cannot be read.
            var rRef = this.AsEnumerable().Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToArray();

            foreach (var r in rRef)
            {
                int pilot2AccountId = r.ConvertField<int>(colPilot2AccountID);
                String pilot2Name = r.ConvertField<String>(colPilot2Name);

                // A second pilot counts if either an account id or a free-text name is present,
                // which covers pilots without an account.
                if (pilot2AccountId != 0 || !string.IsNullOrEmpty(pilot2Name))
                {
                    DataRow newRow = this.NewRow();

                    // Only the pilot 1 columns are overwritten afterwards. The new row keeps the
                    // flight data supplied by CopyDataRow.
                    r.CopyDataRow(newRow, this);
                    newRow[colPilot1AccountID] = r[colPilot2AccountID];
                    newRow[colPilot1Name] = r[colPilot2Name];

                    this.Rows.Add(newRow);
                }
            }
        }
    }
}
