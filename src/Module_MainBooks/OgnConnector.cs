/*
 * Reads a comma-separated flight log into a TableExternalFlightData table, keeping only flights
 * whose registration matches a known airplane. GetExternalData checks the parameter and may
 * replace the external system key. It then maps the header line onto a ColumnMap and passes each
 * later line to ProcessLine. ProcessLine reads the takeoff and landing times, widens them by the
 * minute margins in CommonSettings, resolves both crew fields to account ids and fills one row,
 * including the computed flight time. The key and the Error and RecordCount values live on the
 * instance, so they carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using FO.Module_Lists;
using FO.Utility;
using FO.Settings;
using FO.Gen;

namespace FO.Module_MainBooks
{
    public class OgnConnector : IExternalFlightDataConnector
    {
        /// <summary>
        /// Starting value of _externalSystemKey. It stays in use until a parameter supplies a
        /// non-empty ExternalSystemKey.
        /// </summary>
        public const string EXTERNAL_SYSTEM_KEY = "OGN_CSV";
        /// <summary>
        /// The same separator is used for the header and for every data line, so the whole file has
        /// to be comma-separated.
        /// </summary>
        public const char COL_SEP = ',';

        /// <summary>
        /// Every row inserted by ProcessLine is tagged with this value when the row is created.
        /// </summary>
        public string ExternalSystemKey
        {
            get
            {
                return this._externalSystemKey;
            }
        }

        /// <summary>
        /// Only the invalid-parameter path sets this. No other path in this class clears it.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Set only after the whole file has been read. The early returns for an invalid parameter
        /// or an empty header leave the previous value in place.
        /// </summary>
        public int RecordCount { get; private set;}

        /// <summary>
        /// Returns an empty table when param is not an OgnConnectorParam or the file has no header
        /// line. Errors from opening the file, or from parsing a time inside ProcessLine, are not
        /// caught here and reach the caller.
        /// </summary>
        public TableExternalFlightData GetExternalData(Dictionary<string, int> lastIdMap, object param = null)
        {
            TableExternalFlightData result = new TableExternalFlightData();

            var connParam = param as OgnConnectorParam;

            if (connParam == null)
            {
                this.Error = "Invalid param, expecting OgnConnectorParam type";
                return result;
            }

            // Set external system key (can be overridden)
            if (!string.IsNullOrEmpty(connParam.ExternalSystemKey))
            {
                // The override is stored on the instance, so later calls that pass no key keep
                // using it rather than going back to the default.
                this._externalSystemKey = connParam.ExternalSystemKey;
            }

            using (FileStream fs = File.OpenRead(connParam.CsvFilePath))
            {
                StreamReader sr = new StreamReader(fs);
                string headerLine = sr.ReadLine();
                // No header means nothing can be mapped, so the empty table is returned.
                if (string.IsNullOrEmpty(headerLine))
                {
                    return result;
                }
                // Let's decide columns present in the input file
                ColumnMap colMap = new ColumnMap();
                // Resolves each CsvColumn's header name against this line, so ProcessLine finds
                // fields by header name and not by a fixed position.
                CsvHelper.GetColumnMap(headerLine, COL_SEP, colMap.Columns);

                string line = sr.ReadLine();
                // Every line up to the end of the stream goes through ProcessLine, blank lines
                // included.
                while (line != null)
                {
                    this.ProcessLine(line, colMap, result);
                    line = sr.ReadLine();
                }
            }
            this.RecordCount = result.Rows.Count;
            return result;
        }

        /// <summary>
        /// Appends at most one row per CSV line. Lines whose registration gives airplane id 0
        /// produce nothing, so RecordCount counts only flights of known aircraft.
        /// </summary>
        private void ProcessLine(string line, ColumnMap colMap, TableExternalFlightData tbl)
        {
            string[] fields = CsvHelper.ParseLine(line, COL_SEP).ToArray();

            // Skip unknown aircraft
            string registration = colMap.registration.GetString(fields);
            // Id 0 is read as "not in the airplane list". This check runs before InsertNewRow so
            // that no partial row is created for an unknown aircraft.
            if (GlobalLists.AirplaneLookupList.TableAirplanes.GetAirplaneIdByRegistration(registration) == 0)
            {
                return;
            }

            DataRow newRow = tbl.InsertNewRow(this.ExternalSystemKey);

            DateTime? atd = null;
            DateTime? ata = null;

            string atdStr = colMap.tkof_time.GetString(fields);
            string ataStr = colMap.ldg_time.GetString(fields);
            // The check is only on length. For example, "10:15" (5 characters) is treated as
            // missing, while "10:15:00" is parsed.
            if (this.IsValidTimeString(atdStr))
            {
                // DateTime.Parse uses the current culture and throws on text it cannot read. Such
                // an exception ends the whole import.
                atd = FlightTimeConsolidator.ConsolidateDateTime(DateTime.Parse(atdStr));
            }
            if (this.IsValidTimeString(ataStr))
            {
                ata = FlightTimeConsolidator.ConsolidateDateTime(DateTime.Parse(ataStr));
            }


            // The takeoff moves earlier by the configured minutes. For example, 10:00 with a
            // decrease of 5 becomes 09:55. Zero or negative settings are ignored.
            if (atd.HasValue && CommonSettings.Instance.FlightTrackATDDecrease > 0)
            {
                atd = atd.Value.AddMinutes(-1 * CommonSettings.Instance.FlightTrackATDDecrease);
            }

            // The landing moves later in the same way, for example 11:00 plus 5 gives 11:05.
            // Together with the takeoff margin, this makes the stored ATE 10 minutes longer than
            // the raw times give.
            if (ata.HasValue && CommonSettings.Instance.FlightTrackATAIncrese > 0)
            {
                ata = ata.Value.AddMinutes(CommonSettings.Instance.FlightTrackATAIncrese);
            }


            // The sequence number is read as a long and narrowed to int for the external id
            // column.
            newRow[tbl.colExternalID] = (int)colMap.seq_number.GetLong(fields);
            newRow[tbl.colDeviceID] = colMap.device_id.GetString(fields);
            newRow[tbl.colRegistration] = colMap.registration.GetString(fields);
            newRow[tbl.colFlightDate] = colMap.date.GetDateTime(fields);
            // Each crew field is resolved separately, so an empty CREW2 stores 0.
            newRow[tbl.colPilotID] = this.GetPilotAccountId(colMap.crew1, fields);
            newRow[tbl.colPilot2ID] = this.GetPilotAccountId(colMap.crew2, fields);
            newRow[tbl.colTakeoffPlace] = colMap.tkof_ap.GetAirport(fields);
            newRow[tbl.colLandingPlace] = colMap.ldg_ap.GetAirport(fields);

            // A nullable DateTime has to be boxed for the row. A missing time becomes DBNull
            // rather than null.
            newRow[tbl.colATD] = atd != null ? (object)atd : DBNull.Value;
            newRow[tbl.colATA] = ata != null ? (object)ata : DBNull.Value;
            // The flight time is computed from the widened times. If either end is missing, ATE is
            // stored as 0.
            if (atd.HasValue && ata.HasValue)
            {
                newRow[tbl.colATE] = FlightTimeManager.ComputeFlightTime(atd.Value, ata.Value);
            }
            else
            {
                newRow[tbl.colATE] = 0;
            }

            newRow[tbl.colTaskName] = colMap.task.GetString(fields, 50);
            newRow[tbl.colLaunchMethod] = colMap.launchMethod.GetString(fields, 50);
            newRow[tbl.colTowCallsign] = colMap.towCallsign.GetString(fields, 30);
            newRow[tbl.colTowId] = colMap.towId.GetInt(fields);
        }

        /// <summary>
        /// Accepts any non-empty string longer than five characters. It checks nothing about the
        /// format.
        /// </summary>
        private bool IsValidTimeString(string str)
        {
            return !string.IsNullOrEmpty(str) && str.Length > 5;
        }

        /// <summary>
        /// A numeric field is taken directly as the account id, for example "42" gives 42. Any
        /// other non-empty text is looked up as an email address. Empty text gives 0.
        /// </summary>
        private int GetPilotAccountId(CsvColumn col, string[] fields)
        {
            string s = col.GetString(fields);

            int id = 0;
            if (int.TryParse(s, out id))
            {
                return id;
            }

            if (!string.IsNullOrEmpty(s))
            {
                id = GlobalLists.PeopleList.TableList.GetAccountIdByEmail(s);
            }

            return id;
        }

        #region ColumnMap

        /// <summary>
        /// Holds one CsvColumn per expected header. Columns gathers all of them so GetColumnMap can
        /// resolve them in one pass.
        /// </summary>
        private class ColumnMap
        {
            public CsvColumn seq_number = new CsvColumn("SEQ_NR");
            public CsvColumn device_id = new CsvColumn("ID");
            public CsvColumn registration = new CsvColumn("CALLSIGN");
            public CsvColumn crew1 = new CsvColumn("CREW1");
            public CsvColumn crew2 = new CsvColumn("CREW2");

            public CsvColumn date = new CsvColumn("DATE");
            public CsvColumn tkof_time = new CsvColumn("TKOF_TIME");
            public CsvColumn ldg_time = new CsvColumn("LDG_TIME");
            public CsvColumn flight_time = new CsvColumn("FLIGHT_TIME");

            public CsvColumn tkof_ap = new CsvColumn("TKOF_AP");
            public CsvColumn ldg_ap = new CsvColumn("LDG_AP");

            public CsvColumn task = new CsvColumn("TASK");
            public CsvColumn launchMethod = new CsvColumn("LAUNCH_METHOD");
            public CsvColumn towId = new CsvColumn("TOW_ID");
            public CsvColumn towCallsign = new CsvColumn("TOW_CALLSIGN");

            /// <summary>
            /// Filled in the constructor from the field initializers, which have already run by
            /// then, so it never holds nulls.
            /// </summary>
            public readonly CsvColumn[] Columns;

            public ColumnMap()
            {
                this.Columns = new CsvColumn[] 
                {
                    this.seq_number,
                    this.device_id,
                    this.registration,
                    this.crew1,
                    this.crew2,
                    this.date,
                    this.tkof_time,
                    this.ldg_time,
                    this.flight_time,
                    this.tkof_ap,
                    this.ldg_ap,
                    this.task,
                    this.launchMethod,
                    this.towId,
                    this.towCallsign
                };
            }
        }

        #endregion

        /// <summary>
        /// Starts at the default key. GetExternalData may replace it.
        /// </summary>
        private string _externalSystemKey = EXTERNAL_SYSTEM_KEY;
    }
}
