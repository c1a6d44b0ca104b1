using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FO.Data;

namespace FO.Module_MainBooks {

    /// <summary>
    /// Izpilda ārējo lidojumu datu nolasīšanu
    /// </summary>
    public static class ExternalFlightDataProcessor {

        /// <summary>
        /// Metode datu nolasīšanai
        /// </summary>
        /// <param name="connector">Konektors mērķsistēmas datiem</param>
        /// <param name="getAll">Nolasīt visus datus (ja false - tikai jaunos, ja true - visus)</param>
        /// <param name="param">Parametrs ko konektors izmanto globāli</param>
        /// <param name="wrk">Optional, ja ir backgroundworker - progresa ziņošanai</param>
        /// <returns></returns>
        public static int GetExternalData(IExternalFlightDataConnector connector, bool getAll, object param = null, BackgroundWorker wrk = null) {

            // ienesa visus iepriekš nolasītos external ierakstus no DB
            DataManagerExternalFlightData db = new DataManagerExternalFlightData();
            // Stays empty when getAll is true, which the connector sees as no known IDs per
            // device.
            Dictionary<string, int> lastExtIdsPerDevice = new Dictionary<string, int>();

            // Loaded in both modes, so duplicates are filtered even when everything is fetched
            // again.
            ExternalIdToDevice[] storedRowIds = db.GetExternalIds(connector.ExternalSystemKey);
            int[] storedIds = storedRowIds.Select(i => i.ExternalId).ToArray();

            // konektoram nodod pēdējo nolasīto ID katrai ierīcei, lai tas var nolasīt tikai jaunos datus
            if (!getAll) {
                if (storedRowIds.Length > 0) {
                    // grupē pēc ierīces un nosaka lielāko nolasīto ID
                    var externalIdGroups = storedRowIds.GroupBy(i => i.DeviceId);

                    foreach (var idGp in externalIdGroups) {
                        // Keeps the highest stored external ID per device, e.g. device X with IDs
                        // 5, 9, 7 sends 9.
                        lastExtIdsPerDevice[idGp.Key] = idGp.Max(t => t.ExternalId);
                    }
                }
            }

            // nolasa datus no ārējās sistēmas
            TableExternalFlightData tblExt = connector.GetExternalData(lastExtIdsPerDevice, param);

            if (tblExt == null) {
                // A null table from the connector means nothing was imported, and nothing is
                // saved.
                return 0;
            }

            // atrod tos ierakstus, kurus vēl nav nolasīti iepriekš
            TableExternalFlightData tblNewRecs = new TableExternalFlightData();

            db.RunInDataContext(ctx => {
                int dataPageCount = 0;

                foreach (System.Data.DataRow r in tblExt.Rows) {

                    // ja lietotājs atcēla darbību, pārtrauc nolasīšanu
                    if (wrk != null && wrk.CancellationPending) {
                        // Rows kept so far are still saved below, so a cancel imports a partial
                        // set.
                        break;
                    }

                    // Counter is incremented before the call, so the last row reports 100 percent.
                    ReportProgress(wrk, tblExt.Rows.Count, ++dataPageCount);

                    int extId = DataUtility.ConvertField<int>(r, "ExternalID");

                    // Duplicates are decided by external ID alone, across all devices of this
                    // external system.
                    if (!storedIds.Contains(extId)) {

                        // šis ir jauns ieraksts, pievieno to tabulai
                        System.Data.DataRow newRow = tblNewRecs.InsertNewRow(r, connector.ExternalSystemKey);

                        string headerDocNumber = DataManagerExternalFlightData.FindMainBookDocNumber(connector.ExternalSystemKey, DataUtility.ConvertField<int>(r, "ExternalID"), ctx);

                        if (!String.IsNullOrEmpty(headerDocNumber)) {
                            // ja atrasts galvenās grāmatas dokumenta numurs, to piesaista ierakstam
                            newRow[tblNewRecs.colDocNumber] = headerDocNumber;
                        }
                    }
                }
            });

            // First save must come before UpdateTowIdToInternal, which works on the saved rows.
            db.SaveTableExternalFlightData(tblNewRecs);

            tblNewRecs.UpdateTowIdToInternal();

            // Second save stores the tow relations found after the first save.
            db.SaveTableExternalFlightData(tblNewRecs);   // atkārtoti, lai saglabātu iepriekš atrastās relācijas

            return tblNewRecs.Rows.Count;
        }

        /// <summary>
        /// Nolasīšanas progresa izziņošana
        /// </summary>
        /// <param name="wrk">Fona darbinieks progresa ziņošanai</param>
        /// <param name="totalCount">Kopējais skaits</param>
        /// <param name="currCount">Pašreizējais skaits</param>
        private static void ReportProgress(BackgroundWorker wrk, int totalCount, int currCount) {
            if (wrk != null) {
                // Integer division, e.g. 3 of 8 rows gives 37; never runs with zero rows, since
                // the loop body is not entered.
                int percent = currCount * 100 / (totalCount);
                wrk.ReportProgress(percent, Resources.externalData_msg_dataProcessing); 
            }
        }
    }
}
