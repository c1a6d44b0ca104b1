/*
 * Fetches a flight export from a web service for a date range and saves the response to a
 * temporary CSV file. Parsing is handed to OgnConnector, which is given this connector's system
 * key. Error and RecordCount hold the results of the last call. The temporary file is deleted
 * whether the call succeeds or fails.
 */
using FO.Data;
using FO.Online;
using FO.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FO.Module_MainBooks
{
    public class SmirakConnector : IExternalFlightDataConnector
    {
        public const string EXTERNAL_SYSTEM_KEY = "SMIRAK_ONLINE";

        public string ExternalSystemKey => EXTERNAL_SYSTEM_KEY;

        public string Error { get; private set; }

        public int RecordCount { get; private set; }

        /// <summary>
        /// Returns an empty table and sets Error when param is not a SmirakConnectorParam, or when
        /// the download gives no file path. An exception thrown during the download or the parse
        /// passes to the caller after the finally block runs.
        /// </summary>
        public TableExternalFlightData GetExternalData(Dictionary<string, int> lastIdMap, object param = null)
        {
            var resultTable = new TableExternalFlightData();
            var downloadedDataFilePath = string.Empty;
            var prm = param as SmirakConnectorParam;

            if(prm == null)
            {
                Error = $"FO:{nameof(SmirakConnector)}.{nameof(GetExternalData)} - invalid param, expecting {nameof(SmirakConnectorParam)} type";
                return resultTable;
            }
            try
            {
                downloadedDataFilePath = DownloadCsv(prm);
                if (string.IsNullOrEmpty(downloadedDataFilePath))
                {
                    Error = $"FO:{nameof(SmirakConnector)}.{nameof(GetExternalData)} - cannot download data";
                    return resultTable;
                }

                var connector = new OgnConnector();
                var p = new OgnConnectorParam() { CsvFilePath = downloadedDataFilePath, ExternalSystemKey = EXTERNAL_SYSTEM_KEY };
                resultTable = connector.GetExternalData(null, p);
                RecordCount = resultTable.Rows.Count;
                return resultTable;
            }
            finally
            {
                // When no file was written, the path is still the empty string, File.Exists
                // returns false, and no delete is attempted.
                if (File.Exists(downloadedDataFilePath))
                    File.Delete(downloadedDataFilePath);
            }
        }

        private string DownloadCsv(SmirakConnectorParam prm)
        {
            string url = GetDownloadUrl(prm);
            string newTempFile = string.Empty;

            var client = ServiceCommunicator.CreateClient();
            var response = client.DownloadString(url);

            // The GUID name gives each call its own file in the temp folder. The response is
            // written as UTF-8, overwriting any existing file.
            newTempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".csv");
            using (var sw = new StreamWriter(newTempFile, false, Encoding.UTF8))
            {
                sw.Write(response);
            }

            return newTempFile;
        }

        /// <summary>
        /// The AppSettings key SmirakExportUrl replaces the default base address. In the format
        /// string, {0} is the API key, {1} and {2} are the query field names from TimeFieldFrom and
        /// TimeFieldTo, and {3} and {4} are the ToUnix values of the two dates.
        /// </summary>
        public string GetDownloadUrl(SmirakConnectorParam prm)
        {
            string baseUrl = (System.Configuration.ConfigurationManager.AppSettings["SmirakExportUrl"] ?? "https://smirakonline.cz/api/flight/export") + "?apiKey={0}&callerName=FlightOffice&exportType=flightoffice&{1}={3}&{2}={4}";
            var tsFrom = prm.DateFrom.ToUnix();
            // One day is added to DateTo. If DateTo is midnight of a given day, the upper bound
            // becomes midnight of the next day, so the whole end day falls within the range.
            var tsTo = prm.DateTo.AddDays(1).ToUnix();
            var url = string.Format(baseUrl,
                FO.Settings.CommonSettings.Instance.SmirakApiKey,
                prm.TimeFieldFrom,
                prm.TimeFieldTo,
                tsFrom,
                tsTo);
            return url;
        }
    }

    public class SmirakConnectorParam
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string TimeFieldFrom { get; set; }
        public string TimeFieldTo { get; set; }

        /// <summary>
        /// These defaults are the query field names used when the caller does not set them.
        /// </summary>
        public SmirakConnectorParam()
        {
            TimeFieldFrom = "timeTOFrom";
            TimeFieldTo = "timeTOTo";
        }
    }
}
