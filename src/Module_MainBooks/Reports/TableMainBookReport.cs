/*
 * Main book report table with two computed columns, Crew and AirplaneType. LoadData either loads
 * rows straight into this table, or loads them into a temporary table and merges consecutive rows
 * into this one through MainBookReportCumulator. Every resulting row is then passed through
 * ProcessRow, which fills the computed columns and clears zero night and IFR times.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FO.Data;
using FO.Module_Lists;
using System.Data;
using FO.Properties;

namespace FO.Module_MainBooks.Reports
{
    using Resources = FO.Properties.Resources;
    public class TableMainBookReport : FO.Module_MainBooks.TableMainBook
    {
        /// <summary>
        /// Marked as computed. ProcessRow fills them after loading.
        /// </summary>
        public readonly EntityDataColumn colCrew = new EntityDataColumn("Crew", typeof(String)) { IsComputed = true };
        public readonly EntityDataColumn colAirplaneType = new EntityDataColumn("AirplaneType", typeof(String)) { IsComputed = true };
        public TableMainBookReport(MainBookParam param)
            : base(param)
        {
            DataColumn[] cols = new DataColumn[] {colCrew, colAirplaneType};
            this.Columns.AddRange(cols);
        }

        public void LoadData(IEnumerable<int> ids, Boolean cumulate)
        {
            DataManagerMainBook dm = new DataManagerMainBook();
            // Cleared first so that repeated loads do not append to earlier results.
            this.Clear();
            if (!cumulate)
            {
                dm.LoadMainBookReportData(this, this.BookParam, ids);
            }
            else
            {
                // The temporary table is built with the same parameter, so its columns match the
                // rows the cumulator copies into this table.
                TableMainBookReport tmpTable = new TableMainBookReport(this.BookParam);
                dm.LoadMainBookReportData(tmpTable, tmpTable.BookParam, ids);
                Cumulate(tmpTable);
            }
            // Runs after cumulation, so Crew is built from the merged Pilot1Name and Pilot2Name
            // lists. This replaces the Crew text the cumulator assembled.
            foreach (DataRow row in this.Rows)
            {
                ProcessRow(row);
            }
        }

        void Cumulate(TableMainBookReport tmpTable)
        {
            MainBookReportCumulator cumulator = new MainBookReportCumulator();
            foreach (DataRow row in tmpTable.Rows)
            {
                cumulator.Cumulate(row, this);
            }
            // Flushes the last group, which the cumulator would otherwise never add.
            cumulator.InsertCumulRowToTable(this);
        }


        void ProcessRow(DataRow row)
        {
            String pilot1Abr = row.ConvertField<String>(colPilot1Name);
            String pilot2Abr = row.ConvertField<String>(colPilot2Name);
            String pilotModeAbb = String.Empty;
            // Field<Int32> throws on DBNull, so every row needs a PilotMode value.
            Int32 pilotModeId = row.Field<Int32>(colPilotMode);

            StringBuilder sb = new StringBuilder(pilot1Abr);

            // Example: pilot1 "AB", pilot2 "CD" and the instructor mode give "AB, CD - " followed
            // by the instructor abbreviation. An empty pilot2 is left out, and modes not listed
            // here add no suffix.
            if (PilotModes.WithInstructor.PilotModeId == pilotModeId)
            {
                pilotModeAbb = Resources.instructorAbb;
            }
            else if (PilotModes.WithExaminator.PilotModeId == pilotModeId 
                || PilotModes.WithExaminatorDual.PilotModeId == pilotModeId)
            {
                pilotModeAbb = Resources.examinatorAbb;
            }
            else if (PilotModes.MultiPilot.PilotModeId == pilotModeId)
            {
                pilotModeAbb = Resources.firstOfficierAbb;
            }
            if(!String.IsNullOrWhiteSpace(pilot2Abr))
            {
                    sb.AppendFormat(", {0}", pilot2Abr);
            }

            if (!String.IsNullOrWhiteSpace(pilotModeAbb))
            {
                sb.AppendFormat(" - {0}", pilotModeAbb);
            }

            row.SetField<String>(colCrew, sb.ToString());

            Int32 airplaneId = row.Field<Int32>("AirplaneID");

            String typeName = GlobalLists.AirplaneLookupList.TableAirplanes.GetTypeName(airplaneId);
            row.SetField<String>(colAirplaneType, typeName);
            // Zero night and IFR times become DBNull.
            row.ZerroIntToDBNull(colNightTime);
            row.ZerroIntToDBNull(colIFRTime);
        }

        
    }
}
