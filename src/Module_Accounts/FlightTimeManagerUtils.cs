/*
 * Defines a DataTable of per-flight columns for time by airplane type, which carries the book name
 * it came from, and a set of extension methods that fold one pilot's flight-time record into an
 * aggregate row. Adding a record raises every hours and takeoff counter it touches and moves
 * LastStart forward to the flight date when that date is later. Subtracting lowers the same
 * counters but leaves LastStart as it was, so a caller that subtracts has to work out LastStart
 * again from the stored flights.
 */
using System.Data;
using FO.Module_MainBooks;
namespace FO.Module_Accounts {
    /// <summary>
    /// Holds six typed columns. The public readonly column fields let callers read cells through
    /// the column objects instead of by name.
    /// </summary>
    internal class FlightTimeByTypesRawTable : DataTable {
        public readonly DataColumn colATE = new DataColumn("ATE", typeof(int));
        public readonly DataColumn colIsMultipilot = new DataColumn("IsMultipilot", typeof(bool));
        public readonly DataColumn colPilotMode = new DataColumn("PilotMode", typeof(int));
        public readonly DataColumn colPilot1AccountID = new DataColumn("Pilot1AccountID", typeof(int));
        public readonly DataColumn colAirplaneTypeID = new DataColumn("AirplaneTypeID", typeof(int));
        public readonly DataColumn colAirplaneTypeName = new DataColumn("AirplaneTypeName", typeof(string));
        /// <summary>
        /// The columns are added in the order of the array, so a positional fill or read sees ATE
        /// first and AirplaneTypeName last. BookName keeps the source book name with the rows.
        /// </summary>
        public FlightTimeByTypesRawTable(string bookName) {
            DataColumn[] columns = new DataColumn[] { colATE, colIsMultipilot, colPilotMode, colPilot1AccountID, colAirplaneTypeID, colAirplaneTypeName };
            this.Columns.AddRange(columns);
            this.BookName = bookName;
        }
        public string BookName { get; private set; }
    }
}

namespace FO.Module_Accounts {
    internal static class FligtTimeRowsExtensions {
        /// <summary>
        /// Each counter pairs with a record field of the same meaning; CloudHours and MultiHours
        /// have no takeoff counterpart. LastStart is nullable here. An empty value takes the flight
        /// date, a later flight replaces it, and an earlier flight leaves it unchanged.
        /// </summary>
        public static void AddFlightRecordEx(this FlightTimeByKindRow row, PilotFlightTimeRecordEx rec) {
            row.SoloHours += rec.SoloTime;
            row.SoloTOs += rec.SoloTOs;
            row.DualHours += rec.DualTime;
            row.DualTOs += rec.DualTOs;
            row.InstructorHours += rec.InstructorTime;
            row.InstructorTOs += rec.InstructorTOs;
            row.InstrumentsHours += rec.InstrumentTime;
            row.InstrumentsTOs += rec.InstrumentTOs;
            row.CloudHours += rec.CloudTime;
            row.AcroHours += rec.AcroTime;
            row.AcroTOs += rec.AcroTOs;
            row.NightHours += rec.NightTime;
            row.NightTOs += rec.NightTOs;
            row.IFRHours += rec.IFRTime;
            row.IFRTOs += rec.IFRTOs;
            row.FOHours += rec.FoTime;
            row.FOTOs += rec.FoTOs;
            row.TowTOs += rec.TowTOs;
            row.WinchTOs += rec.WinchTOs;
            row.CarTOs += rec.CarTOs;
            row.BungeeTOs += rec.BungeeTOs;
            row.SelfTOs += rec.SelfTOs;
            row.Km += rec.Km;
            row.MultiHours += rec.MultiTime;
            if (!row.LastStart.HasValue || rec.FlightDate > row.LastStart) { row.LastStart = rec.FlightDate; }
        }

        /// <summary>
        /// This is the exact mirror of AddFlightRecordEx for every counter, but it does not touch
        /// LastStart. After subtracting, DiscardFlightTimeByKind either deletes the row or queries
        /// the last start again.
        /// </summary>
        public static void SubtrackFlightRecordEx(this FlightTimeByKindRow row, PilotFlightTimeRecordEx rec) {
            row.SoloHours -= rec.SoloTime;
            row.SoloTOs -= rec.SoloTOs;
            row.DualHours -= rec.DualTime;
            row.DualTOs -= rec.DualTOs;
            row.InstructorHours -= rec.InstructorTime;
            row.InstructorTOs -= rec.InstructorTOs;
            row.InstrumentsHours -= rec.InstrumentTime;
            row.InstrumentsTOs -= rec.InstrumentTOs;
            row.CloudHours -= rec.CloudTime;
            row.AcroHours -= rec.AcroTime;
            row.AcroTOs -= rec.AcroTOs;
            row.NightHours -= rec.NightTime;
            row.NightTOs -= rec.NightTOs;
            row.IFRHours -= rec.IFRTime;
            row.IFRTOs -= rec.IFRTOs;
            row.FOHours -= rec.FoTime;
            row.FOTOs -= rec.FoTOs;
            row.TowTOs -= rec.TowTOs;
            row.WinchTOs -= rec.WinchTOs;
            row.CarTOs -= rec.CarTOs;
            row.BungeeTOs -= rec.BungeeTOs;
            row.SelfTOs -= rec.SelfTOs;
            row.Km -= rec.Km;
            row.MultiHours -= rec.MultiTime;
        }

        /// <summary>
        /// Only the solo, dual and FO hours are kept per type, and this row stores no takeoff
        /// counts.
        /// </summary>
        public static void AddFlightRecord(this FlightTimeByTypeRow row, PilotFlightTimeRecord rec) {
            row.SoloHours += rec.SoloTime;
            row.DualHours += rec.DualTime;
            row.FOHours += rec.FoTime;
            // A null LastStart reads as DateTime.MinValue, so the first flight date fills it;
            // later flights only move it forward.
            if (rec.FlightDate > row.LastStart) { row.LastStart = rec.FlightDate; }
        }

        /// <summary>
        /// Like SubtrackFlightRecordEx, this leaves LastStart untouched and relies on the caller to
        /// query it again.
        /// </summary>
        public static void SubtrackFlightRecord(this FlightTimeByTypeRow row, PilotFlightTimeRecord rec) {
            row.SoloHours -= rec.SoloTime;
            row.DualHours -= rec.DualTime;
            row.FOHours -= rec.FoTime;
        }

        /// <summary>
        /// A summary row keeps one TotalTime that grows by the record's FlightTime, and LastStart
        /// only ever moves forward.
        /// </summary>
        public static void AddFlightRecord(this FlightTimeByTypeSummaryRow row, PilotFlightTimeRecord rec) {
            row.TotalTime += rec.FlightTime;
            if (rec.FlightDate > row.LastStart) { row.LastStart = rec.FlightDate; }
        }
    }
}
