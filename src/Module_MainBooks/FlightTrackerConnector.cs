/*
 * Downloads flight records from a FlightTracker web gate for each registered tracker and turns the
 * semicolon-separated reply into rows of a TableExternalFlightData. GetExternalData walks the
 * tracker list and looks up the last downloaded id per serial number, so that only later flights
 * are asked for. DownloadData fetches the text, binds the header to ColumnMap and hands each
 * nonblank line to ProcessLine. Times arrive as seconds since midnight; they are turned into
 * date-times and widened by configured margins before the flight time is computed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using FO.Utility;
using FO.Data;
using FO.Online;
using FO.Gen;
using FO.Settings;

namespace FO.Module_MainBooks {
    /// <summary>
    /// Konektor pro FlightTracker
    /// </summary>
    public class FlightTrackerConnector : IExternalFlightDataConnector {
        public const string EXTERNAL_SYSTEM_KEY = "FlightTracker";
        public const char COL_SEP = ';';

        #region IExternalFlightDataConnector Members

        public string ExternalSystemKey {
            get { return EXTERNAL_SYSTEM_KEY; }
        }

        public TableExternalFlightData GetExternalData(Dictionary<string, int> lastIdMap, object param = null) {
            var tbl = new TableExternalFlightData();
            FlightTrackerIdentifier[] arrayId = FlightTrackerManager.GetTrackerIdentifierList();
            foreach (var tid in arrayId) {
                // A tracker missing from lastIdMap is asked for everything after id 0, because
                // TryGetValue leaves lastId at 0.
                int lastId = 0;
                lastIdMap.TryGetValue(tid.SerialNumber, out lastId);
                DownloadData(tbl, tid, lastId);
            }
            // Counts the rows gathered from all trackers in this call.
            RecordCount = tbl.Rows.Count;
            return tbl;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so Columns is built from the already
        /// created named columns and GetColumnMap receives all ten at once.
        /// </summary>
        private class ColumnMap {
            public readonly CsvColumn[] Columns;
            public CsvColumn flight_id = new CsvColumn("flight_id");
            public CsvColumn tracker_code = new CsvColumn("tracker_code");
            public CsvColumn flight_date = new CsvColumn("flight_date");
            public CsvColumn aircraft_reg = new CsvColumn("aircraft_reg");
            public CsvColumn pilot_id = new CsvColumn("pilot_id");
            public CsvColumn copilot_id = new CsvColumn("copilot_id");
            public CsvColumn time_takeoff = new CsvColumn("time_takeoff");
            public CsvColumn time_landing = new CsvColumn("time_landing");
            public CsvColumn place_takeoff = new CsvColumn("place_takeoff");
            public CsvColumn place_landing = new CsvColumn("place_landing");

            public ColumnMap() {
                Columns = new CsvColumn[] {
                    flight_id, tracker_code, flight_date, aircraft_reg
                    , pilot_id, copilot_id
                    , time_takeoff, time_landing, place_takeoff, place_landing
                }; ;
            }
        }


        /// <summary>
        /// Set when a reply's first line lacks ';'. Nothing here clears it, so it keeps the last
        /// such text across trackers and calls.
        /// </summary>
        public string Error { get; private set; }

        public int RecordCount { get; private set; }

        private void DownloadData(TableExternalFlightData tbl, FlightTrackerIdentifier trackerId, int lastId) {
            // The gate address comes from the FlightTrackerUrl app setting when present. The query
            // passes the tracker serial number, the last downloaded flight id and two keys taken
            // from the identifier.
            string url = (System.Configuration.ConfigurationManager.AppSettings["FlightTrackerUrl"] ?? "https://flight-track.eu/public/gate_fo.php") + "?foTID={0}&foFID={1}&foKey={2}&foKey2={3}";
            string targetUrl = String.Format(url
                , trackerId.SerialNumber
                , lastId
                , trackerId.TrackerCode
                , trackerId.GetFO2()
            );

            WebClient wc = ServiceCommunicator.CreateClient();
            string data = wc.DownloadString(targetUrl);

            // Lines are split on line feeds only; the Trim calls below drop a trailing carriage
            // return, so CRLF replies also parse.
            string[] lines = data.Split('\n');
            if (lines.Length == 0)
                return;
            // process the header (first line)
            string headers = lines[0].Trim();
            // A first line without ';' is treated as an error text rather than a header; it is
            // kept in Error, and this tracker adds no rows.
            if (!headers.Contains(';')) {
                Error = headers;
                return;
            }

            var colMap = new ColumnMap();
            CsvHelper.GetColumnMap(headers, ';', colMap.Columns);

            // Data starts at the second line. Blank lines, such as the one after a final line
            // feed, are skipped.
            for (int i = 1; i < lines.Length; i++) {
                string line = lines[i].Trim();
                if (line.Length == 0)
                    continue;
                ProcessLine(line, colMap, tbl);
            } ;
        }

        private void ProcessLine(string line, ColumnMap colMap, TableExternalFlightData tbl) {
            var fields = line.Split(';');
            var rec = tbl.InsertNewRow(ExternalSystemKey);

            DateTime atd = colMap.time_takeoff.GetFlightTime(fields);
            DateTime ata = colMap.time_landing.GetFlightTime(fields);

            var settings = CommonSettings.Instance;
            // The margins widen the flight. With takeoff at 10:00, landing at 11:00 and both
            // settings at 5, ATD becomes 09:55 and ATA becomes 11:05. Zero or negative settings
            // leave the times unchanged.
            if (settings.FlightTrackATDDecrease > 0)
                atd = atd.AddMinutes(-1 * settings.FlightTrackATDDecrease);
            if (settings.FlightTrackATAIncrese > 0)
                ata = ata.AddMinutes(settings.FlightTrackATAIncrese);

            rec[tbl.colExternalID] = colMap.flight_id.GetInt(fields);
            rec[tbl.colDeviceID] = colMap.tracker_code.GetString(fields);
            rec[tbl.colRegistration] = colMap.aircraft_reg.GetString(fields);
            rec[tbl.colFlightDate] = colMap.flight_date.GetDateTime(fields);
            rec[tbl.colPilotID] = colMap.pilot_id.GetInt(fields);
            rec[tbl.colPilot2ID] = colMap.copilot_id.GetInt(fields);
            rec[tbl.colTakeoffPlace] = colMap.place_takeoff.GetAirport(fields);
            rec[tbl.colLandingPlace] = colMap.place_landing.GetAirport(fields);
            rec[tbl.colATD] = atd;
            rec[tbl.colATA] = ata;
            // ATE is derived from the widened ATD and ATA, so it includes both margins.
            rec[tbl.colATE] = FlightTimeManager.ComputeFlightTime(atd, ata);

            int ate = rec.Field<int>(tbl.colATE);


            int computedATE = FlightTracekCsvExtensions.ComputeATE(colMap.time_takeoff, colMap.time_landing, fields);
        }

        #endregion

    }


    static class FlightTracekCsvExtensions {
        /// <summary>
        /// The field holds seconds since midnight. Example: 37230 gives 10 hours and a remainder of
        /// 1230, which is 20 minutes and 30 seconds. FlightTimeConsolidator then builds the
        /// DateTime from these parts.
        /// </summary>
        public static DateTime GetFlightTime(this CsvColumn col, string[] fields) {
            int secondsSinceMidnight = col.GetInt(fields);

            int timeHour = secondsSinceMidnight / (60 * 60);

            int remainingSeconds = secondsSinceMidnight % (60 * 60);
            int timeMinute = remainingSeconds / 60;
            int timeSeconds = remainingSeconds % 60;

            return FlightTimeConsolidator.ConsolidateDateTime(timeHour, timeMinute, timeSeconds);
        }

        /// <summary>
        /// Keeps only the text before the first space, so "LKPR North" yields "LKPR". A value with
        /// no space is returned unchanged.
        /// </summary>
        public static string GetAirport(this CsvColumn col, string[] fields) {
            var icao = col.GetString(fields);
            string[] parts = icao.Split(' ');
            if (parts.Length > 1) {
                icao = parts[0];
            }
            return icao;
        }

        /// <summary>
        /// Works on the raw seconds and applies no margins. Example: takeoff 36000 and landing
        /// 41430 give 5430 seconds, or 90.5 minutes, which Math.Round's default to-even rounding
        /// makes 90. A landing value below the takeoff value gives a negative result.
        /// </summary>
        public static int ComputeATE(CsvColumn colATD, CsvColumn colATA, string[] fields) {
            int time_takeof = colATD.GetInt(fields);
            int time_landing = colATA.GetInt(fields);

            int seconds = time_landing - time_takeof;
            double minutes = seconds / 60.0;

            int time_ate = (int)Math.Round(minutes, 0);
            return time_ate;
        }
    }

}
