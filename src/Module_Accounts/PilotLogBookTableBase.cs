/*
 * Serves as the shared DataTable for pilot logbooks, defining the columns every logbook has and
 * the steps that fill them. A caller builds a detached row with ProcessLogBookRow, which
 * subclasses extend. It then passes that row to AddRowWithCumulativeOption together with the row
 * returned by the previous call. That call either appends the new row or merges it into the
 * previous one when the flights follow each other closely. Adding a row triggers OnRowChanged to
 * fill the owner name, and DeconsolidateTimes can afterwards rebuild ATD and ATA with each row's
 * flight date.
 */
using System;
using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.Module_MainBooks;
using FO.Gen;

namespace FO.Module_Accounts
{
    public class PilotLogBookTableBase : DataTable
    {
        //data column for base log
        public readonly DataColumn colRecordID = new DataColumn("RecordID", typeof(int));
        public readonly DataColumn colDocNumber = new DataColumn("DocNumber", typeof (string));
        public readonly DataColumn colOwnerAccountID = new DataColumn("OwnerAccountID", typeof (int));     
        public readonly DataColumn colOwnerAccountName = new DataColumn("OwnerAccountName", typeof (string));     
        public readonly DataColumn colFlightDate = new DataColumn("FlightDate", typeof (DateTime));
        public readonly DataColumn colAirplaneTypeID = new DataColumn("AirplaneTypeID", typeof (int));
        public readonly DataColumn colAirplaneKindID = new DataColumn("AirplaneKindID", typeof (int));
        public readonly DataColumn colRegistration = new DataColumn("Registration", typeof (string));
        public readonly DataColumn colPilot1AccountID = new DataColumn("Pilot1AccountID", typeof (int));
        public readonly DataColumn colPilot2AccountID = new DataColumn("Pilot2AccountID", typeof (int));
        public readonly DataColumn colATD = new DataColumn("ATD", typeof (DateTime));
        public readonly DataColumn colATA = new DataColumn("ATA", typeof (DateTime));
        public readonly DataColumn colATE = new DataColumn("ATE", typeof (int));        
        public readonly DataColumn colTaskName = new DataColumn("TaskName", typeof (string));
        public readonly DataColumn colInstructorTime = new DataColumn("InstructorTime", typeof (int));
        public readonly DataColumn colNote = new DataColumn("Note", typeof (string));
        public readonly DataColumn colIsSimulator = new DataColumn("IsSimulator", typeof (bool)) { DefaultValue = false };

        public PilotLogBookTableBase()
        {

            DataColumn[] columns = new DataColumn[] { 
                colRecordID, colDocNumber, colOwnerAccountID, colOwnerAccountName, colFlightDate, colAirplaneTypeID, colAirplaneKindID, colRegistration,
                colPilot1AccountID, colPilot2AccountID,  colATD, colATA, colATE,
                colTaskName, colInstructorTime, colNote, colIsSimulator};
            Columns.AddRange(columns);
        }

        /// <summary>
        /// Selects the block-time columns for ATD, ATA and ATE. The PilotLogBookRecord passed in
        /// computes its figures from its own UseBlockTime, so both flags need the same value for
        /// the row's times to match the record's.
        /// </summary>
        public bool UseBlockTimes
        {
            get; set;
        }
      

        /// <summary>
        /// Returns a new row that is not yet in the table; adding it is left to
        /// AddRowWithCumulativeOption.
        /// </summary>
        internal virtual DataRow ProcessLogBookRow(DataRow rawRow, PilotLogBookRecord record)
        {
            DataRow resultRow = NewRow();

            resultRow[colRecordID] = rawRow["RecordID"];
            resultRow[colDocNumber] = rawRow["DocNumber"];
            resultRow[colOwnerAccountID] = rawRow["OwnerAccountID"];
            resultRow[colFlightDate] = rawRow["FlightDate"];
            resultRow[colRegistration] = rawRow["Registration"];
            resultRow[colPilot1AccountID] = rawRow["Pilot1AccountId"];
            resultRow[colPilot2AccountID] = rawRow["Pilot2AccountId"];            
            resultRow[colIsSimulator] = rawRow["IsSimulator"];

            // Block times are used only when the flight has them and the table asks for them.
            bool isBlockTime = rawRow.Field<bool>("IsBlockTime") && UseBlockTimes;
                       
            if (isBlockTime)
            {
                resultRow[colATD] = rawRow["ATDBlock"];
                resultRow[colATA] = rawRow["ATABlock"];
                resultRow[colATE] = rawRow["ATEBlock"];
            }
            else
            {
                resultRow[colATD] = rawRow["ATD"];
                resultRow[colATA] = rawRow["ATA"];
                resultRow[colATE] = rawRow["ATE"];
            }
            resultRow[colTaskName] = rawRow["TaskName"];            
            resultRow[colInstructorTime] = record.InstructorTime.ZerroToDBNull();

            // Type and kind come from the aircraft lookup list rather than the raw row; subclasses
            // read the type id later, for example to get the engine count.
            int airplaneID = rawRow.Field<int>("AirplaneID");
            resultRow[colAirplaneTypeID] = GlobalLists.AirplaneLookupList.TableAirplanes.GetTypeId(airplaneID);
            resultRow[colAirplaneKindID] = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(airplaneID); 
            return resultRow;
        }

        /// <summary>
        /// Returns the row that now carries the data. After a merge that is lastRow, and newRow is
        /// never added to the table; otherwise newRow is appended and returned. The caller passes
        /// the returned row as lastRow next time, and a null lastRow or cumulative false always
        /// appends.
        /// </summary>
        public virtual DataRow AddRowWithCumulativeOption(DataRow newRow, DataRow lastRow, bool cumulative)
        {
            if (cumulative && lastRow != null && CanBeCumulated(newRow, lastRow))
            {
               CumulateRows(newRow, lastRow);
               return lastRow;
            }
            else
            {
                Rows.Add(newRow);
                return newRow;
            }
        }

        /// <summary>
        /// Merges only flights with the same two pilots, the same date and the same aircraft type.
        /// </summary>
        protected virtual bool CanBeCumulated(DataRow newRow, DataRow lastRow)
        {
            if (DataUtility.ConvertField<int>(newRow, colPilot1AccountID) != DataUtility.ConvertField<int>(lastRow, colPilot1AccountID)) return false;
            if (DataUtility.ConvertField<int>(newRow, colPilot2AccountID) != DataUtility.ConvertField<int>(lastRow, colPilot2AccountID)) return false;  
            if (newRow.Field<DateTime>(colFlightDate) != lastRow.Field<DateTime>(colFlightDate)) return false;
            if (DataUtility.ConvertField<int>(newRow, colAirplaneTypeID) != DataUtility.ConvertField<int>(lastRow, colAirplaneTypeID)) return false;
            
            DateTime lastRowATA = DataUtility.ConvertField<DateTime>(lastRow, colATA);
            DateTime nowRowATD = DataUtility.ConvertField<DateTime>(newRow, colATD);
            // A DateTime.MinValue in either time blocks merging.
            if (lastRowATA == DateTime.MinValue || nowRowATD == DateTime.MinValue) return false; 
            // Example: last ATA 10:20 and new ATD 10:45 give 25 minutes and merge, while ATD 10:51
            // gives 31 and starts a new row. A new ATD earlier than the last ATA gives a negative
            // gap, which also merges.
            if ((nowRowATD - lastRowATA).TotalMinutes > 30) return false;
            
            return true;
        }

        /// <summary>
        /// ATE and instructor time are summed and ATA moves to the new flight's arrival, so the
        /// merged line runs from the first departure to the last arrival; ATD stays that of the
        /// first flight.
        /// </summary>
        protected virtual void CumulateRows(DataRow newRow, DataRow lastRow)
        {
            DataUtility.AddInt(lastRow, colATE, newRow, true);
            lastRow[colATA] = newRow[colATA];            
            DataUtility.AddInt(lastRow, colInstructorTime, newRow, true);
        }

        /// <summary>
        /// Walks only undeleted rows, passing each row's flight date with its ATD and ATA to
        /// FlightTimeConsolidator.JoinDateAndTime and storing the results back.
        /// </summary>
        public void DeconsolidateTimes()
        {
            foreach (DataRow row in this.UndeletedRows())
            {
                DateTime date = DataUtility.ConvertField<DateTime>(row, colFlightDate);
                row[colATD] = FO.Gen.FlightTimeConsolidator.JoinDateAndTime(date,
                    DataUtility.ConvertField<DateTime>(row, colATD));
                row[colATA] = FO.Gen.FlightTimeConsolidator.JoinDateAndTime(date,
                    DataUtility.ConvertField<DateTime>(row, colATA));
            }
        }

        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);
            // The owner name is filled only when a row is added, using the owner id already set by
            // ProcessLogBookRow. Merged rows raise no Add, but lastRow got its name when it was
            // added.
            if (e.Action == DataRowAction.Add)
            {
                e.Row[colOwnerAccountName] = GlobalLists.AccountLookupList.TableList.GetAccountName(e.Row.Field<int>(colOwnerAccountID));
            }
        }

        /// <summary>
        /// Builds the note column text. Example: task "Circuit" and note " extra " give "Circuit -
        /// extra". A note starting with '-' is appended without the separator, and a PICUS flight
        /// owned by pilot 1 ends with " [PIC(US)]".
        /// </summary>
        protected string GetNoteAndTaskName(DataRow row)
        {
            int pilotMode = DataUtility.ConvertField<int>(row, "PilotMode");
            int pilot1Account = DataUtility.ConvertField<int>(row, "Pilot1AccountId");
            int ownerAccount = DataUtility.ConvertField<int>(row, "OwnerAccountID");
            string note = DataUtility.ConvertField<string>(row, "Note");
            string taskName = DataUtility.ConvertField<string>(row, "TaskName");

            string result = taskName ?? string.Empty;
            if (!string.IsNullOrEmpty(note))
            {
                note = note.Trim();
                if (result.Length > 0 && note.Length > 0 && note[0] != '-')
                {
                    result += " - ";
                }
                result += note;
            }

            // The PICUS marker appears only in the logbook of the pilot in seat 1.
            if (pilotMode == PilotModes.PICUS.PilotModeId && ownerAccount == pilot1Account)
            {
                if (result.Length > 0)
                {
                    result += " ";
                }
                result += "[PIC(US)]";
            }
            return result;
        }
       
    }
}
