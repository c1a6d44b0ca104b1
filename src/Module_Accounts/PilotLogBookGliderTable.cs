/*
 * Builds the glider logbook table, which lists both pilots by name, route and distance. It keeps
 * glider and touring-motor-glider time and takeoffs in separate columns, with one takeoff column
 * per launch method. ProcessLogBookRow decides from the raw TakeoffMethod whether a flight counts
 * as TMG or glider, and routes the record's PIC time, dual time and takeoff count to match.
 * CumulateRows sums the same columns when the base table merges consecutive flights.
 */
using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Component for LogBookGlider
    /// To work with data PilotLogBookGlider table
    /// </summary> 
    public class PilotLogBookGliderTable : PilotLogBookTableBase
    {
        public const string TABLE_NAME = "PilotLogBookGliderTable";

        //data colums specific for glider log
        public readonly DataColumn colPilot1Name = new DataColumn("Pilot1Name", typeof(string));
        public readonly DataColumn colPilot2Name = new DataColumn("Pilot2Name", typeof(string));
        public readonly DataColumn colPilot2Func = new DataColumn("Pilot2Func", typeof(string));        
        public readonly DataColumn colRoute = new DataColumn("Route", typeof(string));
        public readonly DataColumn colKM = new DataColumn("KM", typeof(System.Int32));
        public readonly DataColumn colGldPICTime = new DataColumn("GldPICTime", typeof(System.Int32));
        public readonly DataColumn colGldDualTime = new DataColumn("GldDualTime", typeof(System.Int32));
        public readonly DataColumn colTMGPICTime = new DataColumn("TMGPICTime", typeof(System.Int32));
        public readonly DataColumn colTMGDualTime = new DataColumn("TMGDualTime", typeof(System.Int32));
        /// <summary>
        /// Takeoff columns default to 0, so a new row shows zero for every launch method it did not
        /// use, while time columns stay null until set.
        /// </summary>
        public readonly DataColumn colTOsWinch = new DataColumn("TOsWinch", typeof(System.Int32)) { DefaultValue = 0 };
        public readonly DataColumn colTOsTow = new DataColumn("TOsTow", typeof(System.Int32)) { DefaultValue = 0 };
        public readonly DataColumn colTOsTMG = new DataColumn("TOsTMG", typeof(System.Int32)) { DefaultValue = 0 };
        public readonly DataColumn colTOsCar = new DataColumn("TOsCar", typeof(System.Int32)) { DefaultValue = 0 };
        public readonly DataColumn colTOsBungee = new DataColumn("TOsBungee", typeof(System.Int32)) { DefaultValue = 0 };
        public readonly DataColumn colTOsSelf = new DataColumn("TOsSelf", typeof(System.Int32)) { DefaultValue = 0 };
        public readonly DataColumn colInstrumentTime = new DataColumn("InstrumentTime", typeof(System.Int32));
        public readonly DataColumn colCloudTime = new DataColumn("CloudTime", typeof(System.Int32));
        public readonly DataColumn colTakeoffPlace = new DataColumn("TakeoffPlace", typeof(string));
        public readonly DataColumn colLandingPlace = new DataColumn("LandingPlace", typeof(string));
        public readonly DataColumn colPICName = new DataColumn("PICName", typeof(string));       

        /// <summary>
        /// The field initialiser creates _takeoffMethodToColumn before this body runs, so the map
        /// can be filled here. Code M has no entry; ProcessLogBookRow handles it separately as TMG.
        /// </summary>
        public PilotLogBookGliderTable()
        {
            DataColumn[] columns = new DataColumn[] {
                colPilot1Name, colPilot2Name, colPilot2Func, colRoute, colKM, 
                colGldPICTime, colGldDualTime, colTMGPICTime, colTMGDualTime, colTOsWinch, colTOsTow, colTOsTMG, colTOsCar, colTOsBungee, colTOsSelf, 
                colInstrumentTime, colCloudTime, colTakeoffPlace, colLandingPlace, colPICName};
            Columns.AddRange(columns);

            TableName = TABLE_NAME;

            _takeoffMethodToColumn["A"] = colTOsTow.ColumnName;
            _takeoffMethodToColumn["N"] = colTOsWinch.ColumnName;
            _takeoffMethodToColumn["C"] = colTOsCar.ColumnName;
            _takeoffMethodToColumn["B"] = colTOsBungee.ColumnName;
            _takeoffMethodToColumn["S"] = colTOsSelf.ColumnName;
        }

        /// <summary>
        /// After the base merge, distance, time and takeoff columns are added from newRow into
        /// lastRow, so a merged line shows totals for the whole chain of flights.
        /// </summary>
        protected override void CumulateRows(DataRow newRow, DataRow lastRow)
        {
            base.CumulateRows(newRow, lastRow);
            DataUtility.AddInt(lastRow, colKM, newRow, false);
            DataUtility.AddInt(lastRow, colGldPICTime, newRow, true);
            DataUtility.AddInt(lastRow, colGldDualTime, newRow, true);
            DataUtility.AddInt(lastRow, colTMGPICTime, newRow, true);
            DataUtility.AddInt(lastRow, colTMGDualTime, newRow, true);
            DataUtility.AddInt(lastRow, colTOsTMG, newRow, false);
            DataUtility.AddInt(lastRow, colTOsTow, newRow, false);
            DataUtility.AddInt(lastRow, colTOsWinch, newRow, false);
            DataUtility.AddInt(lastRow, colTOsCar, newRow, false);
            DataUtility.AddInt(lastRow, colTOsBungee, newRow, false);
            DataUtility.AddInt(lastRow, colTOsSelf, newRow, false);
            DataUtility.AddInt(lastRow, colInstrumentTime, newRow, true);
            DataUtility.AddInt(lastRow, colCloudTime, newRow, true);
        }

        /// <summary>
        /// Builds on the shared row from the base table; the pilot ids read below come from that
        /// row, not from the raw one.
        /// </summary>
        internal override DataRow ProcessLogBookRow(DataRow rawRow, PilotLogBookRecord record)
        {
            DataRow resultRow = base.ProcessLogBookRow(rawRow, record);

            string takeOffMethod = DataUtility.ConvertField<string>(rawRow, "TakeoffMethod");
            // A missing launch method is treated as M, so a flight with no method lands in the TMG
            // columns.
            if (string.IsNullOrEmpty(takeOffMethod)) takeOffMethod = "M";

            resultRow[colTakeoffPlace] = rawRow["TakeoffPlace"];
            resultRow[colLandingPlace] = rawRow["LandingPlace"];
            resultRow[colPICName] = record.PICName;

            int pilot1Account = DataUtility.ConvertField<int>(resultRow, colPilot1AccountID);
            int pilot2Account = DataUtility.ConvertField<int>(resultRow, colPilot2AccountID);
            int pilotMode = rawRow.Field<int>("PilotMode");

            //NOTE it's even possible that no pilot is set for example for CAJ purposes                
            if (pilot1Account != 0) resultRow[colPilot1Name] = GlobalLists.AccountLookupList.TableList.GetAccountName(pilot1Account);
            // Names are only looked up for non-zero accounts; otherwise the name columns stay
            // null. Pilot 2 gets a function suffix only in instructor or examiner modes.
            if (pilot2Account != 0)
            {
                resultRow[colPilot2Name] = GlobalLists.AccountLookupList.TableList.GetAccountName(pilot2Account);

                if (pilotMode == PilotModes.WithInstructor.PilotModeId)
                {
                    resultRow[colPilot2Func] = " - instr.";                    
                }
                else if (pilotMode == PilotModes.WithExaminator.PilotModeId || pilotMode == PilotModes.WithExaminatorDual.PilotModeId)
                {
                    resultRow[colPilot2Func] = " - exam.";
                }
            }

            resultRow[colRoute] = rawRow["Route"];
            resultRow[colKM] = rawRow["Km"];

            // TMG flights put the record's SoloTime and DualTime in the TMG columns and the full
            // takeoff count in TOsTMG, leaving the glider time columns null.
            if (takeOffMethod == "M")
            {
                resultRow[colTMGPICTime] = record.SoloTime.ZerroToDBNull();
                resultRow[colTMGDualTime] = record.DualTime.ZerroToDBNull();
                resultRow[colTOsTMG] = record.TakeoffCount;
            }
            else
            {
                resultRow[colGldPICTime] = record.SoloTime.ZerroToDBNull();
                resultRow[colGldDualTime] = record.DualTime.ZerroToDBNull();

                string colName;
                // A code without a map entry falls back to the tow column. Example: method N with
                // 3 takeoffs sets TOsWinch to 3, and every other takeoff column keeps its 0
                // default.
                if (!_takeoffMethodToColumn.TryGetValue(takeOffMethod, out colName)) colName = colTOsTow.ColumnName;
                resultRow[colName] = record.TakeoffCount;
            }

            // Instrument and cloud time come from the extended record; zero becomes null.
            resultRow[colInstrumentTime] = record.InstrumentTime.ZerroToDBNull();
            resultRow[colCloudTime] = record.CloudTime.ZerroToDBNull();
            resultRow[colNote] = GetNoteAndTaskName(rawRow);

            return resultRow;
        }
                
        /// <summary>
        /// Maps a launch-method code to the name of its takeoff column; filled in the constructor.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _takeoffMethodToColumn = new System.Collections.Generic.Dictionary<string, string>();
    }
}
