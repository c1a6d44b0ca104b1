/*
 * Keeps one shared flight tracker list manager and turns the rows of its table into tracker
 * identifier objects that carry a serial number and a code.
 */
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_MainBooks
{
    public class FlightTrackerManager
    {
        /// <summary>
        /// Static, so every caller works on the same manager and its table.
        /// </summary>
        public static ListManager<TableFlightTrackerList> FlightTrackerListManager = new ListManager<TableFlightTrackerList>();

        public static FlightTrackerIdentifier[] GetTrackerIdentifierList()
        {
            // Reads the columns by name, so those names must match TableFlightTrackerList's
            // columns. ToArray runs the query once, and later table changes leave the returned
            // array as it is.
            var result = from r in FlightTrackerListManager.TableList.AsEnumerable()
                         select new FlightTrackerIdentifier()
                         {
                             TrackerCode = DataUtility.ConvertField<string>(r, "TrackerCode"),
                             SerialNumber = DataUtility.ConvertField<string>(r, "SerialNumber")
                         };
            return result.ToArray();
        }
    }
}
