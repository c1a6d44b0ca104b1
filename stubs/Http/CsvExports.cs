// Stand-in for two outside flight-data exports that FO.Module_MainBooks downloads as CSV, serving files of
// the folder given to the stand-in:
// - the flight-tracker gate (FlightTrackerConnector): GET ...?foTID={serial}&foFID={lastId}&foKey={code}&foKey2={daily hash}
//   answers flighttracker-{SERIAL in upper case}.csv (';' separated, header with flight_id, ...), only the rows whose
//   flight_id is above foFID; an error text (a line without ';') when the keys do not match or the tracker is unknown.
// - the Smirak export (SmirakConnector): GET ...?apiKey={key}&...&timeTOFrom={unix}&timeTOTo={unix}
//   answers smirak-{apiKey}.csv (',' separated, OGN columns), only the rows whose DATE and TKOF_TIME
//   fall in [timeTOFrom, timeTOTo); 403 for an unknown apiKey.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Stubs.Http
{
    internal sealed class CsvExports
    {
        readonly string _folder;

        public CsvExports(string folder)
        {
            _folder = folder;
        }

        public Reply FlightTracker(NameValueCollection query)
        {
            string serial = query["foTID"] ?? string.Empty;
            int.TryParse(query["foFID"], out int lastId);
            string path = Path.Combine(_folder, "flighttracker-" + serial.ToUpperInvariant() + ".csv");
            if (serial.Length == 0 || serial.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || string.IsNullOrEmpty(query["foKey"]) || query["foKey2"] != DailyKey(serial))
                return Reply.Text(200, "ERROR: access denied");
            if (!File.Exists(path))
                return Reply.Text(200, "ERROR: unknown tracker " + serial);

            string[] lines = File.ReadAllLines(path);
            int ixId = Array.FindIndex(lines[0].Split(';'), h => h.Trim().Equals("flight_id", StringComparison.OrdinalIgnoreCase));
            var rows = lines.Skip(1).Where(l => l.Trim().Length > 0
                && int.TryParse(l.Split(';').ElementAtOrDefault(ixId), out int id) && id > lastId);
            return Reply.Text(200, string.Join("\n", new[] { lines[0] }.Concat(rows)) + "\n");
        }

        /// <summary>
        /// The gate's daily key for a tracker: MD5 of the upper-case serial followed by year + month + day, as hex.
        /// </summary>
        static string DailyKey(string serial)
        {
            DateTime d = DateTime.Today;
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(serial.ToUpper() + (d.Year + d.Month + d.Day)));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        public Reply Smirak(NameValueCollection query)
        {
            string apiKey = query["apiKey"] ?? string.Empty;
            string path = Path.Combine(_folder, "smirak-" + apiKey + ".csv");
            if (apiKey.Length == 0 || apiKey.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(path))
                return Reply.Text(403, "unknown apiKey");
            if (!long.TryParse(query["timeTOFrom"], out long from) || !long.TryParse(query["timeTOTo"], out long to))
                return Reply.Text(400, "timeTOFrom and timeTOTo must be unix times");
            DateTime dtFrom = DateTimeOffset.FromUnixTimeSeconds(from).LocalDateTime;
            DateTime dtTo = DateTimeOffset.FromUnixTimeSeconds(to).LocalDateTime;

            string[] lines = File.ReadAllLines(path);
            var header = Fields(lines[0]);
            int ixDate = header.FindIndex(h => h.Equals("DATE", StringComparison.OrdinalIgnoreCase));
            int ixTime = header.FindIndex(h => h.Equals("TKOF_TIME", StringComparison.OrdinalIgnoreCase));
            var rows = lines.Skip(1).Where(l =>
            {
                var f = Fields(l);
                if (!DateTime.TryParse(f.ElementAtOrDefault(ixDate), out DateTime takeoff))
                    return false;
                if (DateTime.TryParse(f.ElementAtOrDefault(ixTime), out DateTime time))
                    takeoff = takeoff.Date + time.TimeOfDay;
                return takeoff >= dtFrom && takeoff < dtTo;
            });
            return Reply.Text(200, string.Join("\n", new[] { lines[0] }.Concat(rows)) + "\n");
        }

        /// <summary>
        /// The fields of a ',' separated line; a separator inside double quotes stays in its field.
        /// </summary>
        static List<string> Fields(string line)
        {
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"')
                    quoted = !quoted;
                else if (c == ',' && !quoted)
                {
                    fields.Add(sb.ToString());
                    sb.Clear();
                }
                else
                    sb.Append(c);
            }
            fields.Add(sb.ToString());
            return fields;
        }
    }
}
