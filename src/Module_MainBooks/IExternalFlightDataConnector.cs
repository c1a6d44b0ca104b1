/*
 * Contract for an external flight data source: GetExternalData takes a string-to-int map of last
 * IDs and an optional parameter and returns a table.
 */
using System.Collections.Generic;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Calendar;
using FO.Module_FinancialEvidence;
using FO.Module_Stores;
using System.Data.Linq;

namespace FO.Module_MainBooks {
  public interface IExternalFlightDataConnector {
    string ExternalSystemKey { get; }
    string Error { get; }
    int RecordCount { get; }

    TableExternalFlightData GetExternalData(
        Dictionary<string, int> lastIdMap, object param = null);
      }
}
