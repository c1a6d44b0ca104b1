/*
 * Turns one raw flight row into per-pilot logbook figures for the account whose logbook is being
 * built. PilotFlightTimeRecord chooses block or plain flight time, splits takeoffs by launch
 * method, and puts time into PIC, dual, first-officer or instructor buckets. The bucket depends on
 * whether the account is pilot 1 and on the pilot mode. PilotFlightTimeRecordEx adds acro, night,
 * IFR, instrument and cloud figures on top of that, and PilotLogBookRecord then works out who the
 * PIC is and builds a display name. Each constructor runs its own class's Fill after the base
 * steps, so later steps read values such as IsPIC and TakeoffCount set by earlier ones.
 */
using System;
using System.Data;
using FO.Data;
using FO.Module_Lists;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Pilot flight time records
    /// </summary>
    internal class PilotFlightTimeRecord
    {
        public bool IsPIC { get; set; }
        public bool IsMultiPilot { get; set; }
        public bool UseBlockTime { get; set; }
        public DateTime FlightDate { get; set; }

        public int FlightTime { get; set; }
        public int SoloTime { get; set; }
        public int DualTime { get; set; }
        public int FoTime { get; set; }
        public int MultiTime { get; set; }
        public int InstructorTime { get; set; }

        public int TakeoffCount { get; set; }
        public int SoloTOs { get; set; }
        public int DualTOs { get; set; }
        public int FoTOs { get; set; }
        public int InstructorTOs { get; set; }
        public int TowTOs { get; set; }
        public int WinchTOs { get; set; }
        public int CarTOs { get; set; }
        public int BungeeTOs { get; set; }
        public int SelfTOs { get; set; }
        public int Km { get; set; }


        public PilotFlightTimeRecord()
        {
        }
                
        /// <summary>
        /// UseBlockTime must be set before Fill, because Fill reads it to choose between the
        /// ATEBlock and ATE columns.
        /// </summary>
        public PilotFlightTimeRecord(DataRow row, int pilotAccountID, bool useBlockTime = true)
        {
            UseBlockTime = useBlockTime;
            Fill(row, pilotAccountID);
        }

        /// <summary>
        /// Fill starts from Reset so a reused record carries nothing over; the method is not
        /// virtual, so subclasses that declare their own Fill hide it and must call it explicitly.
        /// </summary>
        public void Fill(DataRow row, int accountID)
        {
            Reset();
          
            // Block time is used only when the row is marked as block time and the record was also
            // asked for it; otherwise ATE is read.
            bool isBlockTime = row.Field<bool>("IsBlockTime") && UseBlockTime;
            int pilot1 = DataUtility.ConvertField<int>(row, "Pilot1AccountID");
            int pilotMode = DataUtility.ConvertField<int>(row, "PilotMode");
            bool isMultiPilot= DataUtility.ConvertField<bool>(row, "IsMultiPilot");
            
            FlightDate = DataUtility.ConvertField<DateTime>(row, "FlightDate");
            FlightTime = isBlockTime ? DataUtility.ConvertField<int>(row, "ATEBlock") : DataUtility.ConvertField<int>(row, "ATE");
            TakeoffCount = DataUtility.ConvertField<int>(row, "TakeoffCount");
            Km = DataUtility.ConvertField<int>(row, "Km");
            
            //Poznámka: TMG se nezapočítává mezi Gln
            string takeOffMethod = DataUtility.ConvertField<string>(row, "TakeoffMethod");
            // One launch-method counter receives the whole TakeoffCount; an empty or unrecognised
            // code leaves all five counters at zero.
            if (!string.IsNullOrEmpty(takeOffMethod))
            {
                if (takeOffMethod == "A")
                {
                    TowTOs = TakeoffCount;
                }
                else if (takeOffMethod == "N")
                {
                    WinchTOs = TakeoffCount;
                }
                else if (takeOffMethod == "C")
                {
                    CarTOs = TakeoffCount;
                }
                else if (takeOffMethod == "B")
                {
                    BungeeTOs = TakeoffCount;
                }
                else if (takeOffMethod == "S")
                {
                    SelfTOs = TakeoffCount;
                }                
            }
            
            // The owner flew as pilot 1. Example: mode Solo, ATE 45 and TakeoffCount 1 give IsPIC
            // true, SoloTime 45 and SoloTOs 1. A mode not listed in either branch leaves every
            // time bucket at zero and IsPIC false.
            if (pilot1 == accountID)
            {
                if (pilotMode == PilotModes.Solo.PilotModeId || pilotMode == PilotModes.MultiPilot.PilotModeId || pilotMode == PilotModes.WithExaminator.PilotModeId || pilotMode == PilotModes.SoloAndMulti.PilotModeId || pilotMode == PilotModes.PICUS.PilotModeId)
                {
                    IsPIC = true;
                    SoloTime = FlightTime;
                    SoloTOs = TakeoffCount;
                }
                else if (pilotMode == PilotModes.WithInstructor.PilotModeId || pilotMode == PilotModes.WithExaminatorDual.PilotModeId)
                {
                    DualTime = FlightTime;
                    DualTOs = TakeoffCount;
                }
            }
            else
            {
                // The owner is in the second seat. In Solo mode FlightTime and TakeoffCount are
                // zeroed, so MultiTime and the takeoff counts copied later from TakeoffCount are
                // zero as well.
                if (pilotMode == PilotModes.Solo.PilotModeId) //just logging underguidness, it does not it has any sense
                {
                   FlightTime = 0;
                   TakeoffCount = 0;

                }
                else if (pilotMode == PilotModes.WithInstructor.PilotModeId || pilotMode == PilotModes.WithExaminator.PilotModeId || pilotMode == PilotModes.WithExaminatorDual.PilotModeId)
                {
                    // In an instructor or examiner mode, the second seat counts as instructor.
                    // With ATE 60 the record gets SoloTime 60 and InstructorTime 60, both takeoff
                    // counters equal TakeoffCount, and IsPIC is true.
                    IsPIC = true;
                    SoloTime = FlightTime;
                    InstructorTime = FlightTime;
                    SoloTOs = TakeoffCount;
                    InstructorTOs = TakeoffCount;
                }
                else if (pilotMode == PilotModes.MultiPilot.PilotModeId) 
                {
                    // The second seat in a multi-pilot flight is logged as first-officer time.
                    FoTime = FlightTime;
                    FoTOs = TakeoffCount;
                }
                else if (pilotMode == PilotModes.SoloAndMulti.PilotModeId) 
                {
                    // In SoloAndMulti mode the second seat gets dual time rather than PIC time.
                    DualTime = FlightTime;
                    DualTOs = TakeoffCount;
                }
                else if (pilotMode == PilotModes.PICUS.PilotModeId)
                {
                    // Under PICUS the second seat is also marked PIC, as pilot 1 is in the branch
                    // above.
                    IsPIC = true;
                    SoloTime = FlightTime;
                    SoloTOs = TakeoffCount;
                }
            }

            // MultiTime copies the final FlightTime, so it follows any zeroing done above.
            if (isMultiPilot)
            {
                MultiTime = FlightTime;
            }

            IsMultiPilot = isMultiPilot;
        }

        /// <summary>
        /// Clears every derived figure so Fill only has to assign the buckets that apply to the
        /// current row.
        /// </summary>
        protected void Reset()
        {
            // UseBlockTime and TakeoffCount are not cleared here; Fill sets TakeoffCount
            // again on each call.
            FlightTime = SoloTime = DualTime = FoTime = MultiTime = InstructorTime = SoloTOs = DualTOs = FoTOs = InstructorTOs = TowTOs = WinchTOs = CarTOs = BungeeTOs = SelfTOs = Km = MultiTime = 0;
            IsMultiPilot = false;
            IsPIC = false;
            FlightDate = DateTime.MinValue; 
        }
        
    }

    /// <summary>
    /// Adds Extended timing to PilotFlightTimeRecord
    /// </summary>
    internal class PilotFlightTimeRecordEx : PilotFlightTimeRecord
    {

        public int AcroTime { get; set; }
        public int AcroTOs { get; set; }

        public int NightTime { get; set; }
        public int NightTOs { get; set; }

        public int IFRTime { get; set; }
        public int IFRTOs { get; set; }

        public int InstrumentTime { get; set; }
        public int InstrumentTOs { get; set; }

        public int CloudTime { get; set; }

        
        public PilotFlightTimeRecordEx()
        {
        }

        /// <summary>
        /// UseBlockTime is set before Fill for the same reason as in the base constructor; the Fill
        /// called here is the extended one, which runs the base Fill first.
        /// </summary>
        public PilotFlightTimeRecordEx(DataRow row, int accountId, bool useBlockTime = true)
        {
            UseBlockTime = useBlockTime;
            Fill(row, accountId);
        }

        /// <summary>
        /// Hides the base Fill. It must call base.Fill first because AcroTOs, IFRTOs and
        /// InstrumentTOs copy the TakeoffCount that the base step sets.
        /// </summary>
        public void Fill(DataRow row, int accountID)
        {
            base.Fill(row, accountID);
            // CloudTime and NightTOs are not cleared here because they are assigned
            // unconditionally below.
            AcroTime = AcroTOs = NightTime = IFRTime = IFRTOs = InstrumentTime = InstrumentTOs = 0;

            if (row.Field<bool>("IsAcro"))
            {
                AcroTime = DataUtility.ConvertField<int>(row, "AcroTime");
                AcroTOs = TakeoffCount;
            }

            if (row.Field<bool>("IsNight"))
            {
                NightTime = DataUtility.ConvertField<int>(row, "NightTime");
            }

            // Night takeoffs are read from the row whether or not IsNight is set, while NightTime
            // is only taken for night flights.
            NightTOs = DataUtility.ConvertField<int>(row, "TakeoffCountNight");

            if (row.Field<bool>("IsIFR"))
            {
                IFRTime = DataUtility.ConvertField<int>(row, "IFRTime");
                IFRTOs = TakeoffCount;
            }

            if (row.Field<bool>("IsInstrument"))
            {
                InstrumentTime = DataUtility.ConvertField<int>(row, "InstrumentTime");
                InstrumentTOs = TakeoffCount;
            }
            CloudTime = DataUtility.ConvertField<int>(row, "CloudTime");
        }
    }

    /// <summary>
    /// Pilot Logbook Record
    /// </summary>
    internal class PilotLogBookRecord : PilotFlightTimeRecordEx
    {
        public int PICAccountID { get; set; }
        public string PICName { get; private set; }

        public PilotLogBookRecord()
        {
        }

        /// <summary>
        /// The base constructor runs the extended Fill, so IsPIC is already known when this class's
        /// Fill runs.
        /// </summary>
        public PilotLogBookRecord(DataRow row, int accountId, bool useBlockTime = true)
            : base(row, accountId, useBlockTime)
        {
            Fill(row, accountId);
        }

        /// <summary>
        /// Works out the PIC for the owner's entry and only reads IsPIC; it does not refill the
        /// flight figures, so it must follow the extended Fill on the same row and account.
        /// </summary>
        public void Fill(DataRow row, int accountId)
        {
            int pilot1 = DataUtility.ConvertField<int>(row, "Pilot1AccountId");
            int pilot2 = DataUtility.ConvertField<int>(row, "Pilot2AccountId");
            int pilotMode = DataUtility.ConvertField<int>(row, "PilotMode");

            // Example: owner 7 is pilot 1, pilot 2 is 9, mode WithInstructor. IsPIC is false and 7
            // equals pilot 1, so PICAccountID becomes 9.
            if (IsPIC)
            {
                 if (pilotMode == PilotModes.PICUS.PilotModeId)
                    PICAccountID = pilot2; //if PICUS pilot2 is PIC
                else
                    PICAccountID = accountId;
            }
            else
            {
                PICAccountID = (accountId == pilot1) ? pilot2 : pilot1;
            }

            // PICName is the PIC's name followed by the other seat's name in parentheses.
            // Continuing the example, PIC 9 is not pilot 1, so the name of account 7 is appended.
            // A zero for the other seat adds nothing.
            PICName = GlobalLists.AccountLookupList.TableList.GetAccountName(PICAccountID);
            if (PICAccountID == pilot1)
            {
                if (pilot2 != 0)
                {
                    PICName += string.Format(" ({0})", GlobalLists.AccountLookupList.TableList.GetAccountName(pilot2));
                }
            }
            else
            {
                if (pilot1 != 0)
                {
                    PICName += string.Format(" ({0})", GlobalLists.AccountLookupList.TableList.GetAccountName(pilot1));
                }
            }
        }
        
    }

    internal static class PilotLogBookExtensions
    {
        /// <summary>
        /// Maps zero to DBNull so empty figures are stored as null cells instead of 0; any other
        /// value, negatives included, is returned boxed.
        /// </summary>
        public static object ZerroToDBNull(this int val)
        {
            if (val == 0) return global::System.DBNull.Value;
            return val;
        }
    }
}
