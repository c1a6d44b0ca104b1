/*
 * Defines the schema of the external flight data table. It holds an auto-increment internal ID,
 * the key of the source system and that system's own ID, the aircraft, pilots, times, places,
 * document number, and launch and tow details, followed by audit columns. Rows are inserted with a
 * system key, either empty or copied from another row. UpdateTowIdToInternal converts tow
 * references that use external IDs into internal IDs of rows in the same table.
 */
using FO.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FO.Module_MainBooks
{
    public class TableExternalFlightData : EntityDataTable
    {
        public const string TABLE_NAME = "tblExternalFlightData";

        /// <summary>
        /// colExternalFlightDataID is the internal key. colExternalID is the ID the source system
        /// uses. colTowId refers to a flight by that external ID, and colTowIdInternal holds the
        /// matching internal key.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colExternalFlightDataID = new EntityDataColumnAutoIncrement("ExternalFlightDataID");
        public readonly EntityDataColumn colExternalSystemKey = new EntityDataColumn("ExternalSystemKey", typeof(string));
        public readonly EntityDataColumn colExternalID = new EntityDataColumn("ExternalID", typeof(int));
        public readonly EntityDataColumn colDeviceID = new EntityDataColumn("DeviceID", typeof(string));
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
        public readonly EntityDataColumn colPilotID = new EntityDataColumn("PilotID", typeof(int));
        public readonly EntityDataColumn colPilot2ID = new EntityDataColumn("Pilot2ID", typeof(int));
        public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime));
        public readonly EntityDataColumn colATD = new EntityDataColumn("ATD", typeof(DateTime));
        public readonly EntityDataColumn colATA = new EntityDataColumn("ATA", typeof(DateTime));
        public readonly EntityDataColumn colATE = new EntityDataColumn("ATE", typeof(int));
        public readonly EntityDataColumn colTakeoffPlace = new EntityDataColumn("TakeoffPlace", typeof(string));
        public readonly EntityDataColumn colLandingPlace = new EntityDataColumn("LandingPlace", typeof(string));
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
        public readonly EntityDataColumn colTaskName = new EntityDataColumn("TaskName", typeof(string));
        public readonly EntityDataColumn colLaunchMethod = new EntityDataColumn("LaunchMethod", typeof(string));
        public readonly EntityDataColumn colTowId = new EntityDataColumn("TowId", typeof(int));
        public readonly EntityDataColumn colTowIdInternal = new EntityDataColumn("TowIdInternal", typeof(int));
        public readonly EntityDataColumn colTowCallsign = new EntityDataColumn("TowCallsign", typeof(string));

        public TableExternalFlightData() : base()
        {
            Columns.AddRange(
                new DataColumn[] {
                    colExternalFlightDataID,
                    colExternalSystemKey,
                    colExternalID,
                    colDeviceID,
                    colRegistration,
                    colPilotID,
                    colPilot2ID,
                    colFlightDate,
                    colATD,
                    colATA,
                    colATE,
                    colTakeoffPlace,
                    colLandingPlace,
                    colDocNumber,
                    colTaskName,
                    colLaunchMethod,
                    colTowId,
                    colTowIdInternal,
                    colTowCallsign
                }
            );

            // The audit columns come after the domain columns. EntityExternalFlightData fills them
            // through SetAuditColumns before each save.
            this.AddAuditColumns();
            TableName = TABLE_NAME;
        }

        /// <summary>
        /// The row is added to Rows at once, so it is already part of the table when the caller
        /// fills in its other fields.
        /// </summary>
        public DataRow InsertNewRow(string externalSystemKey)
        {
            var row = NewRow();
            row[colExternalSystemKey] = externalSystemKey;
            Rows.Add(row);
            return row;
        }

        /// <summary>
        /// The system key is set first. The source row's values are then copied into the new row by
        /// DataUtility.CopyDataRow.
        /// </summary>
        public DataRow InsertNewRow(DataRow row, string externalSystemKey)
        {
            DataRow newRow = InsertNewRow(externalSystemKey);
            DataUtility.CopyDataRow(row, newRow, this);
            return newRow;
        }

        /// <summary>
        /// Handles each undeleted row whose TowId is not 0 by looking for an undeleted row whose
        /// ExternalID equals that TowId. When one is found, that row's ExternalFlightDataID is
        /// written to TowIdInternal. For example, if row A has TowId 57 and row B has ExternalID 57
        /// and ExternalFlightDataID 12, then A's TowIdInternal becomes 12. When no row matches,
        /// TowIdInternal is left as it was.
        /// </summary>
        public void UpdateTowIdToInternal()
        {
            var rowsWithTow = this.UndeletedRows().Where(r => DataUtility.ConvertField<int>(r, colTowId) != 0);
            foreach(var row in rowsWithTow)
            {
                var towIdExt = DataUtility.ConvertField<int>(row, colTowId);

                // The whole table is scanned again for each towed row. If more than one row has
                // the same ExternalID, the first in row order is used.
                DataRow towRow = this.UndeletedRows().Where(r => DataUtility.ConvertField<int>(r, colExternalID) == towIdExt).FirstOrDefault();
                if (towRow != null)
                    row[colTowIdInternal] = towRow.Field<int>(colExternalFlightDataID);
            }
        }
    }
}
