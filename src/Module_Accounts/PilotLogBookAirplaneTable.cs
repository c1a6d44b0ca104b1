/*
 * Builds the powered-aircraft logbook table. On top of the shared columns it adds places, PIC
 * name, day and night takeoffs, night and IFR time, PIC, first-officer, dual and multi-pilot time,
 * and single- and multi-engine flags. ProcessLogBookRow fills one row from a raw flight row and
 * its PilotLogBookRecord. CumulateRows extends the base merging so these figures add up when
 * consecutive flights are folded into one line.
 */
using System;
using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    
    /// <summary>
    /// Component for LogBookAirplane
    /// To work with data PilotLogBookAirplane table
    /// </summary> 
    public class PilotLogBookAirplaneTable : PilotLogBookTableBase
    {
        public const string TABLE_NAME = "PilotLogBookEngineTable";

        //data colums specific for airplane log, compatible with PilotLogBookGlider
        public readonly DataColumn colTakeoffPlace = new DataColumn("TakeoffPlace", typeof (string));
        public readonly DataColumn colLandingPlace = new DataColumn("LandingPlace", typeof(string));
        public readonly DataColumn colPICName = new DataColumn("PICName", typeof (string));
        public readonly DataColumn colTOsDay = new DataColumn("TOsDay", typeof(System.Int32));
        public readonly DataColumn colTOsNight = new DataColumn("TOsNight", typeof(System.Int32));
        public readonly DataColumn colNightTime = new DataColumn("NightTime", typeof(System.Int32));
        public readonly DataColumn colIFRTime = new DataColumn("IFRTime", typeof(System.Int32));
        public readonly DataColumn colPICTime = new DataColumn("PICTime", typeof(System.Int32));
        public readonly DataColumn colFOTime = new DataColumn("FOTime", typeof(System.Int32));
        public readonly DataColumn colDualTime = new DataColumn("DualTime", typeof(System.Int32));
        public readonly DataColumn colMultiTime = new DataColumn("MultiTime", typeof(System.Int32));
        public readonly DataColumn colIsSE = new DataColumn("IsSE", typeof (bool)) {DefaultValue = false};
        public readonly DataColumn colIsME = new DataColumn("IsME", typeof (bool)) {DefaultValue = false};

        /// <summary>
        /// The airplane columns are appended after the shared columns that the base constructor has
        /// already added.
        /// </summary>
        public PilotLogBookAirplaneTable()
        {           
            DataColumn[] columns = new DataColumn[] {
                colTakeoffPlace, colLandingPlace, colPICName, colTOsDay, colTOsNight, colNightTime, colIFRTime, colPICTime, colFOTime, colDualTime, 
                colMultiTime, colIsSE, colIsME
                };
            Columns.AddRange(columns);

            TableName = TABLE_NAME;
        }

       
        internal override DataRow ProcessLogBookRow(DataRow rawRow, PilotLogBookRecord record)
        {
            DataRow resultRow = base.ProcessLogBookRow(rawRow, record);

            resultRow[colTakeoffPlace] = rawRow["TakeoffPlace"];
            resultRow[colLandingPlace] = rawRow["LandingPlace"];
            resultRow[colPICName] = record.PICName;
            //Airplane specific
            resultRow[colPICTime] = record.SoloTime.ZerroToDBNull();
            resultRow[colFOTime] = record.FoTime.ZerroToDBNull();                        
            resultRow[colDualTime] = record.DualTime.ZerroToDBNull();
            resultRow[colIFRTime] = record.IFRTime.ZerroToDBNull();
            resultRow[colMultiTime] = record.MultiTime.ZerroToDBNull();

            // Night flights split their takeoffs: TakeoffCount 5 and TakeoffCountNight 2 give
            // TOsDay 3. Day flights put every takeoff in TOsDay and leave the night columns null.
            bool isNight = rawRow.Field<bool>("IsNight");
            if (isNight)
            {
                resultRow[colTOsNight] = rawRow["TakeoffCountNight"];
                resultRow[colNightTime] = rawRow["NightTime"];
                resultRow[colTOsDay] = DataUtility.ConvertField<int>(rawRow, "TakeoffCount") - DataUtility.ConvertField<int>(rawRow, "TakeoffCountNight");
            }
            else
            {
                resultRow[colTOsDay] = rawRow["TakeoffCount"];
            }

            // Engine flags are only set for single-pilot flights; multi-pilot rows keep both at
            // their false default. The type id comes from the base row, and an engine count of 0
            // leaves both flags false.
            if (!record.IsMultiPilot)
            {
                int typeId = resultRow.Field<int>(colAirplaneTypeID);
                int engineCount = GlobalLists.AirplaneTypeList.TableList.GetAirplaneTypeEngineCount(typeId);
                resultRow[colIsSE] = engineCount == 1;
                resultRow[colIsME] = engineCount > 1;
            }

            // The note column joins task name, note and a PICUS marker through the base helper.
            resultRow[colNote] = GetNoteAndTaskName(rawRow);
            return resultRow;
        }

        /// <summary>
        /// Runs the base merge first (ATE, ATA, instructor time), then adds this table's takeoff
        /// counts and times from newRow into lastRow.
        /// </summary>
        protected override void CumulateRows(DataRow newRow, DataRow lastRow)
        {
            base.CumulateRows(newRow, lastRow);

            DataUtility.AddInt(lastRow, colTOsDay, DataUtility.ConvertField<int>(newRow, colTOsDay), false);
            DataUtility.AddInt(lastRow, colTOsNight, DataUtility.ConvertField<int>(newRow, colTOsNight), false);
            DataUtility.AddInt(lastRow, colNightTime, DataUtility.ConvertField<int>(newRow, colNightTime), true);
            DataUtility.AddInt(lastRow, colIFRTime, DataUtility.ConvertField<int>(newRow, colIFRTime), true);            
            DataUtility.AddInt(lastRow, colPICTime, DataUtility.ConvertField<int>(newRow, colPICTime), true);
            DataUtility.AddInt(lastRow, colFOTime, DataUtility.ConvertField<int>(newRow, colFOTime), true);
            DataUtility.AddInt(lastRow, colDualTime, DataUtility.ConvertField<int>(newRow, colDualTime), true);
            DataUtility.AddInt(lastRow, colMultiTime, DataUtility.ConvertField<int>(newRow, colMultiTime), true);
        }       
    }
}
