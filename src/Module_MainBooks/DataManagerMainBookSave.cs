using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;
using FO.Module_School;

namespace FO.Module_MainBooks
{
    /// <summary>
    /// Keeps logbook entries and training folder flight records in step: links them, copies times
    /// and landings, and reports where they differ.
    /// </summary>
    public static class DataManagerMainBookSave
    {
        /// <summary>
        /// Uloží záznam v knize letů, po úspěšném uložení také zaktualizuje zápis výcvik a tabulku FlightTasks v dsFolder - předpokládá se, že byl v tabulce FlighyTasks předtím nastaven příslušný úkol výcviku (poslední provedený úkol výcviku pro daného pilota)
        /// </summary>
        public static void Save(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder)
        {
            if (dsFolder != null)
            {
                // Links are set before the transaction, so the document number and task name are
                // in the rows that get saved below. Throws if the linked training flight record is
                // missing.
                ConnectTrainingToBook(dsBook, dsFolder); // před uložením jsou známy vzájemné vazby mezi daty (budou uloženy do odpovídajícícch sloupců v DB)
            }

            DataManagerMainBook dm = new DataManagerMainBook();
            // Folder and book are saved in one transaction, so a failure in either leaves neither
            // half-written.
            dm.RunInDataContextTransaction(
                ctx =>
                    {
                        #region Training Folder
                        if (dsFolder != null)
                        {
                            //ulož Folder
                            DataRow folderRowFlightRecord = dsFolder.TableFlightRecords.UndeletedRows().FirstOrDefault(r => r.Field<int>(dsFolder.TableFlightRecords.colTrainingFlightRecordID) == dsBook.TableMainBook.colTrainingFlightRecordID.GetValue<int>());
                            if (folderRowFlightRecord == null)
                            {
                                throw new ApplicationException("DataManagerMainBookSave:Save - 01");
                            }

                            // The logbook entry is treated as master: task completeness is
                            // recomputed from its task ID before the folder is saved.
                            dsFolder.UpdateFlightTaskCompletness(dsBook.TableMainBook.colTrainingTaskID.GetValue<int>()); //udržuj rowFlightRecord a FlighTasks konzistentní (mainbook je brán jako master - zde říkám fr: upravuj se podle mainbook  - potřebuju znát: colTrainingTaskID a colResults)
                            dsFolder.SaveEntity(ctx);
                            // The ID is read back after the folder save, because saving may
                            // replace a temporary ID with the one from the database. The book is
                            // saved after this line so it stores the final ID.
                            dsBook.TableMainBook.colTrainingFlightRecordID.Value = folderRowFlightRecord.Field<int>(dsFolder.TableFlightRecords.colTrainingFlightRecordID); //2013-06-28 uprav vazby mezi záznamy

                            // datamanager je static => chceme odpojit od ostatních záznamů stejné dokladové číslo, aby mohlo dojít k aktualizaci výcviku pro tuto zápisku
                            DataManagerTrainingFolder.DisconnectOtherFlightRecords(ctx, dsBook.TableMainBook.colNumber.GetValue<string>(), dsBook.TableMainBook.colTrainingFlightRecordID.GetValue<int>());
                        }
                        #endregion

                        #region MainBook
                        // Saved after the folder so the foreign key to the training flight record
                        // is already valid.
                        dsBook.SaveEntity(ctx);
                        #endregion

                        if (dsFolder != null)
                        {
                            //Refresh Folder - aby jsme měli aktualizovaná data v dsFolder - další věci pak refrshuje FormBook v RefreshDependentData)
                            dsFolder.LoadEntity(ctx, dsFolder.TableTrainingFolder.colTrainingFolderID.GetValue<int>());
                        }
                    });
        }

        /// <summary>
        /// Propojí záznam v knize s výcvikovým záznamem - zapíše do výcviku číslo dokladu z knihy a do knihy číslo úkolu výcviku
        /// </summary>
        private static void ConnectTrainingToBook(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder)
        {
            // Both IDs must already be set on the book row before this is called.
            int flightRecordId = dsBook.TableMainBook.colTrainingFlightRecordID.GetValue<int>();
            int taskId = dsBook.TableMainBook.colTrainingTaskID.GetValue<int>();

            DataRow rowFlightRecord = dsFolder.TableFlightRecords.UndeletedRows().Where(r => r.Field<int>(dsFolder.TableFlightRecords.colTrainingFlightRecordID) == flightRecordId).FirstOrDefault();
            if (rowFlightRecord == null)
            {
                throw new ApplicationException("MainBookSave:Save -  training flight not found!");
            }

            // Writes the book's document number into the training record, which is how the record
            // points back to the book.
            rowFlightRecord[dsFolder.TableFlightRecords.colMainBookDocNumber] = dsBook.TableMainBook.colNumber.GetValue<string>();
            // If no undeleted task matches, TaskName becomes null.
            dsBook.TableMainBook.colTaskName.Value = dsFolder.TableFlightTasks.UndeletedRows()
                .Where(r => r.Field<int>(dsFolder.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID) == taskId)
                .Select(r => r.ConvertField<string>(dsFolder.TableFlightTasks.colTaskNumber))
                .FirstOrDefault();
        }

        /// <summary>
        /// Zapíše do pole flight Record (FLD_TIME_DUAL, FLIGHT_TIME_SIM ...) čas letu, obdobně zaktualizuje LandingCount a také typ letu (IsDual, IsSolo ...)
        /// </summary>
        /// <param name="dsBook"></param>
        /// <param name="dsFolder"></param>
        /// <param name="rowFR"></param>
        public static void UpdateTrainingRecord(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder, DataRow rowFR)
        {
            DataColumn colTime_ToRecord = null;
            DataColumn colLands_ToRecord = null;
            int flightTime_FromBook = 0;

            // Flags are checked in the order Dual, Solo, IFR, Sim; the first true one wins. If
            // none is set, no time or landings are written after the reset.
            if (rowFR.Field<bool>(dsFolder.TableFlightRecords.colIsDual))
            {
                colTime_ToRecord = dsFolder.TableFlightRecords.colFlightTimeDual;
                colLands_ToRecord = dsFolder.TableFlightRecords.colLandingCountDual;
                flightTime_FromBook = GetTimeToTraining(dsBook, dsFolder);
            }
            else if (rowFR.Field<bool>(dsFolder.TableFlightRecords.colIsSolo))
            {
                colTime_ToRecord = dsFolder.TableFlightRecords.colFlightTimeSolo;
                colLands_ToRecord = dsFolder.TableFlightRecords.colLandingCountSolo;
                flightTime_FromBook = GetTimeToTraining(dsBook, dsFolder);

            }
            else if (rowFR.Field<bool>(dsFolder.TableFlightRecords.colIsIFR))
            {
                colTime_ToRecord = dsFolder.TableFlightRecords.colFlightTimeIFR;
                // IFR and Sim records carry no landing count, so colLands_ToRecord stays null.
                flightTime_FromBook = dsBook.TableMainBook.colIFRTime.GetValue<int>();
            }
            else if (rowFR.Field<bool>(dsFolder.TableFlightRecords.colIsSim))
            {
                colTime_ToRecord = dsFolder.TableFlightRecords.colFlightTimeSim;
                // Sim takes block or air time, as the copy method and the diff do.
                flightTime_FromBook = GetTimeToTraining(dsBook, dsFolder);
            }

            // Reset runs before the writes, so time and landings from a previous flight type do
            // not linger.
            dsFolder.TableFlightRecords.ResetRow(rowFR, false); //vynuluj sloupce pružného výcvikového typu

            //jen je nastav položku, která je mrtvě zadaná v bookTable 
            if (colTime_ToRecord != null)
            {
                rowFR[colTime_ToRecord] = flightTime_FromBook;
            }

            if (colLands_ToRecord != null)
            {
                rowFR[colLands_ToRecord] = dsBook.TableMainBook.colTakeoffCount.GetValue<int>();
            }
        }


        /// <summary>
        /// Vrací čas letu pro zápis do výcviku
        /// </summary>
        public static int GetTimeToTraining(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder)
        {
            // The folder decides whether block time or air time counts toward training.
            if (dsFolder.TableTrainingFolder.colUseBlockTime.GetValue<bool>())
            {
                return dsBook.TableMainBook.colATEBlock.GetValue<int>();
            }

            return dsBook.TableMainBook.colATE.GetValue<int>();
        }

        /// <summary>
        /// Kopíruje do výcvikového záznamu  čas (nastaví ten sloupec na který ukazuje rowBook), aktuální timekind z rowBook a takeoffCount
        /// </summary>
        public static void CopyBookToTrainingRecord(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder, DataRow rowFlightRecord)
        {
            DataColumn colTrueMode;
            DataColumn colTime;
            DataColumn colLands;
            int flightTime;

            // Full reset first, so exactly one mode flag ends up true.
            dsFolder.TableFlightRecords.ResetRow(rowFlightRecord, true); //vynuluj paměť

            GetFlightRecordColumns(dsBook, dsFolder, out colTrueMode, out colTime, out colLands, out flightTime);

            //zde je duplicita kodu s GetTimeKind
            if (colTrueMode != null)
            {
                rowFlightRecord[colTrueMode.ColumnName] = true;
            }

            if (colTime != null)
            {
                rowFlightRecord[colTime.ColumnName] = flightTime;
            }

            if (colLands != null)
            {
                rowFlightRecord[colLands.ColumnName] = dsBook.TableMainBook.colTakeoffCount.GetValue<int>();
            }
        }

        /// <summary>
        /// Vytvoří nový záznam pro výcvik TrainingFolder - nakopíruje do něj data od aktivního Mainbook záznamu.
        /// </summary>
        public static DataRow CreateNewTrainingRecord(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder)
        {
            //najdi odpovídající syllabus task
            int trainingTaskId = dsBook.TableMainBook.colTrainingTaskID.GetValue<int>();
            DataRow rowSourceFlightTask = dsFolder.TableFlightTasks.UndeletedRows().Where(r => r.Field<int>(dsFolder.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID) == trainingTaskId).FirstOrDefault();
            if (rowSourceFlightTask == null)
            {
                throw new ApplicationException("MainBookSave:Save - task not found!");
            }

            //založ nový záznam
            DataRow rowFlightRecord = dsFolder.AddFlightRecord(rowSourceFlightTask);

            rowFlightRecord[dsFolder.TableFlightRecords.colFlightDate] = dsBook.TableMainBook.colFlightDate.GetValue<DateTime>();
            // A new document number is generated, independent of the book's number.
            rowFlightRecord[dsFolder.TableFlightRecords.colDocNumber] = dsFolder.TableFlightRecords.GetNewDocNumber();
            rowFlightRecord[dsFolder.TableFlightRecords.colAirplaneID] = dsBook.TableMainBook.colAirplaneID.GetValue<int>();
            rowFlightRecord[dsFolder.TableFlightRecords.colFolderTaskID] = dsBook.TableMainBook.colTrainingTaskID.GetValue<int>();
            // Takeoff method is copied only for glider books; GetFlightTrainingAndBookDiff also
            // compares it only there.
            if (dsBook.BookType == MainBookType.GliderBook)
            {
                rowFlightRecord[dsFolder.TableFlightRecords.colTakeoffMethod.ColumnName] = dsBook.TableMainBook.colTakeoffMethod.GetValue<string>(); // pokud je to i v kluzácíh knihách
            }

            //doplň staffId (pro použití mZadal v doplnkovych polickach)
            int staffId = GlobalLists.TrainingStaffList.TableList.GetStaffIDByAccountID(dsBook.TableMainBook.colPilot2AccountID.GetValue<int>());
            // 0 means the second pilot has no staff entry; the column is then left as it is.
            if (staffId != 0)
            {
                rowFlightRecord[dsFolder.TableFlightRecords.colStaffID] = staffId;
            }

            //dopl časy a IsDual ...
            CopyBookToTrainingRecord(dsBook, dsFolder, rowFlightRecord);

            // The row has been added to the folder but not saved; the caller persists it.
            return rowFlightRecord;

        }

        /// <summary>
        /// Dopíše do rowFR info z dsFolder a dsBook (přepíše relevantní data)
        /// </summary>
        public static void InitNewTrainingRecord(DataRow rowFR, EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder)
        {
            //najdi odpovídající syllabus task
            int trainingTaskId = dsBook.TableMainBook.colTrainingTaskID.GetValue<int>();
            DataRow rowSourceFlightTask = dsFolder.TableFlightTasks.UndeletedRows().Where(r => r.Field<int>(dsFolder.TableFlightTasks.colTrainingFolderFlightSyllabusTaskID) == trainingTaskId).FirstOrDefault();
            if (rowSourceFlightTask == null)
            {
                throw new ApplicationException("MainBookSave:Save - task not found!");
            }

            //založ nový záznam
            rowFR[dsFolder.TableFlightRecords.colFlightDate.ColumnName] = dsBook.TableMainBook.colFlightDate.GetValue<DateTime>();
            // Overwrites the existing row's document number with a new one.
            rowFR[dsFolder.TableFlightRecords.colDocNumber.ColumnName] = dsFolder.TableFlightRecords.GetNewDocNumber();
            rowFR[dsFolder.TableFlightRecords.colAirplaneID.ColumnName] = dsBook.TableMainBook.colAirplaneID.GetValue<int>();
            rowFR[dsFolder.TableFlightRecords.colFolderTaskID.ColumnName] = dsBook.TableMainBook.colTrainingTaskID.GetValue<int>();
            if (dsBook.BookType == MainBookType.GliderBook)
            {
                rowFR[dsFolder.TableFlightRecords.colTakeoffMethod.ColumnName] = dsBook.TableMainBook.colTakeoffMethod.GetValue<string>(); // pokud je to i v kluzácíh knihách
            }

            //doplň staffId (pro použití mZadal v doplnkovych polickach)
            int staffId = GlobalLists.TrainingStaffList.TableList.GetStaffIDByAccountID(dsBook.TableMainBook.colPilot2AccountID.GetValue<int>());
            if (staffId != 0)
            {
                rowFR[dsFolder.TableFlightRecords.colStaffID.ColumnName] = staffId;
            }

            //dopl IsDual, Airplane, Time, Landings
            CopyBookToTrainingRecord(dsBook, dsFolder, rowFR);
        }



        #region Components
        /// <summary>
        /// Precedence: a simulator aircraft wins over the IFR flag, and the IFR flag wins over
        /// pilot mode. This must stay in step with GetTimeKind, which makes the same choice.
        /// </summary>
        static void GetFlightRecordColumns(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder, out DataColumn colTrueMode, out DataColumn colTime, out DataColumn colLands, out int flightTime)
        {
            colTrueMode = null;
            colTime = null;
            colLands = null;

            int airplaneKind = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(dsBook.TableMainBook.colAirplaneID.GetValue<int>());
            AirplaneKindRow airplaneKindRow = GlobalLists.AirplaneKindList.TableList.FindKind(airplaneKind);
            bool byIFR = dsBook.TableMainBook.colIsIFR.GetValue<bool>();

            // An unknown aircraft kind (null row) is treated as a non-simulator.
            if (airplaneKindRow != null && airplaneKindRow.IsSimulator)
            {
                colTrueMode = dsFolder.TableFlightRecords.colIsSim;
                colTime = dsFolder.TableFlightRecords.colFlightTimeSim;
                flightTime = GetTimeToTraining(dsBook, dsFolder);
            }
            else if (byIFR)
            {
                colTrueMode = dsFolder.TableFlightRecords.colIsIFR;
                colTime = dsFolder.TableFlightRecords.colFlightTimeIFR;
                // IFR takes IFR time, not block or air time, and sets no landings column.
                flightTime = dsBook.TableMainBook.colIFRTime.GetValue<int>();
            }
            else
            {
                //DUAL vs. SOLO
                int pilotMode = dsBook.TableMainBook.colPilotMode.GetValue<int>();
                // Examiner flights count as solo; every other pilot mode, including unknown ones,
                // counts as dual.
                int[] pilotModesSolo = new int[] { PilotModes.Solo.PilotModeId, PilotModes.SoloAndMulti.PilotModeId, PilotModes.WithExaminator.PilotModeId };
                if (pilotModesSolo.Contains(pilotMode))
                {
                    colTrueMode = dsFolder.TableFlightRecords.colIsSolo;
                    colTime = dsFolder.TableFlightRecords.colFlightTimeSolo;
                    colLands = dsFolder.TableFlightRecords.colLandingCountSolo;
                }
                else
                {
                    colTrueMode = dsFolder.TableFlightRecords.colIsDual;
                    colTime = dsFolder.TableFlightRecords.colFlightTimeDual;
                    colLands = dsFolder.TableFlightRecords.colLandingCountDual;
                }

                flightTime = GetTimeToTraining(dsBook, dsFolder);
            }
        }

        #endregion

        #region IsTrainingFlight, Diff

        /// <summary>
        /// Vrací typ zápisu v knize RIS - zda je určit výcvikový, jakého typu je to výcvik, a zda se navzájem s knihou shodují.
        /// </summary>
        public static TrainingTimeKind GetTimeKind(this EntityMainBookRecord dsBook)
        {
            // Same precedence as GetFlightRecordColumns; if the two drift apart, the Kind diff
            // reports differences that do not exist.
            TrainingTimeKind timeKind = TrainingTimeKind.Dual;

            bool isIFR = dsBook.TableMainBook.colIsIFR.GetValue<bool>();
            int airplaneKind = GlobalLists.AirplaneLookupList.TableAirplanes.GetKindId(dsBook.TableMainBook.colAirplaneID.GetValue<int>());
            AirplaneKindRow airplaneKindRow = GlobalLists.AirplaneKindList.TableList.FindKind(airplaneKind);

            if (airplaneKindRow != null && airplaneKindRow.IsSimulator)
            {
                timeKind = TrainingTimeKind.Sim;
            }
            else if (isIFR)
            {
                timeKind = TrainingTimeKind.IFR;
            }
            else
            {
                int pilotMode = dsBook.TableMainBook.colPilotMode.GetValue<int>();
                //DUAL vs. SOLO
                int[] pilotModesSolo = new int[] { PilotModes.Solo.PilotModeId, PilotModes.SoloAndMulti.PilotModeId, PilotModes.WithExaminator.PilotModeId };
                if (pilotModesSolo.Contains(pilotMode))
                {
                    timeKind = TrainingTimeKind.Solo;
                }
                else
                {
                    timeKind = TrainingTimeKind.Dual;
                }
            }

            return timeKind;
        }

        /// <summary>
        /// Vrací kombinace zjištěných rozdílů v časech - Pozn: mělo by být mrtě zajištěno, že je rowFlighRecord aktuálním nebo výchozím záznamem pro danou knihu jízd (vazba v bookrow->colTrainingFlightRecordID a flightRecord row->colTrainingFlightRecordID)
        /// </summary>
        /// <param name="dsBook"></param>
        /// <param name="dsFolder"></param>
        public static TrainingFlightRecordAndBookDiff GetFlightTrainingAndBookDiff(EntityMainBookRecord dsBook, EntityTrainingFolder dsFolder)
        {
            // Flags are combined with OR, so several differences can be reported at once.
            TrainingFlightRecordAndBookDiff diff = TrainingFlightRecordAndBookDiff.None;



            #region Connection
            int recordId = dsBook.TableMainBook.colTrainingFlightRecordID.GetValue<int>();
            // 0 means the entry is not linked to a training record: no differences are reported.
            if (recordId == 0)
            {
                return diff; //není propojen s výcvikovým záznamem - diff = 0
            }

            DataRow rowFlightRecord = dsFolder.TableFlightRecords.UndeletedRows().Where(r => r.Field<int>(dsFolder.TableFlightRecords.colTrainingFlightRecordID) == recordId).FirstOrDefault();
            if (rowFlightRecord == null)
            {
                // A link to a missing or deleted record is treated as a data error, not as "no
                // difference".
                throw new ApplicationException("DataManagerMainBookSave:GetFlightTrainingAndBookDiff");
            }
            #endregion


            #region Date
            DateTime valueBook_Date = dsBook.TableMainBook.colFlightDate.GetValue<DateTime>();
            DateTime valueFt_Date = rowFlightRecord.ConvertField<DateTime>(dsFolder.TableFlightRecords.colFlightDate);

            // Exact DateTime comparison, so a difference in the time part also counts.
            if (valueBook_Date != valueFt_Date)
            {
                diff |= TrainingFlightRecordAndBookDiff.Date;
            }
            #endregion


            #region Airplane
            int valueBook_Airplane = dsBook.TableMainBook.colAirplaneID.GetValue<int>();
            int valueFt_Airplane = rowFlightRecord.ConvertField<int>(dsFolder.TableFlightRecords.colAirplaneID);
            if (valueBook_Airplane != valueFt_Airplane)
            {
                diff |= TrainingFlightRecordAndBookDiff.Airplane;
            }
            #endregion


            #region Instructor
            bool valueFt_IsSolo = rowFlightRecord.Field<bool>(dsFolder.TableFlightRecords.colIsSolo);
            int valueBook_Instructor = dsBook.TableMainBook.colPilot2AccountID.GetValue<int>();
            int valueFt_Instructor = GlobalLists.TrainingStaffList.TableList.GetAccountIDByStaffID(rowFlightRecord.ConvertField<int>(dsFolder.TableFlightRecords.colStaffID));

            // The instructor is not compared on solo records.
            if (!valueFt_IsSolo && (valueBook_Instructor != valueFt_Instructor))
            {
                diff |= TrainingFlightRecordAndBookDiff.Instructor;
            }
            #endregion


            #region Kind
            TrainingTimeKind valueBook_Kind = GetTimeKind(dsBook);
            TrainingTimeKind valueFt_Kind = dsFolder.TableFlightRecords.GetTimeKind(rowFlightRecord);
            if (valueBook_Kind != valueFt_Kind)
            {
                diff |= TrainingFlightRecordAndBookDiff.Kind;
            }
            #endregion


            #region Time
            int valueBook_Time = GetTimeToTraining(dsBook, dsFolder);
            int valueFt_Time = dsFolder.TableFlightRecords.GetFlightTime(rowFlightRecord);

            // An IFR book entry is compared on IFR time, matching what the copy methods write.
            if (valueBook_Kind == TrainingTimeKind.IFR)
            {
                valueBook_Time = dsBook.TableMainBook.colIFRTime.GetValue<int>();
            }

            if (valueBook_Time != valueFt_Time)
            {
                diff |= TrainingFlightRecordAndBookDiff.Time;
            }

            #endregion


            #region Lands
            // Landings are compared only for dual and solo, since IFR and Sim records store none.
            if (valueBook_Kind == TrainingTimeKind.Dual || valueBook_Kind == TrainingTimeKind.Solo)
            {
                int valueBook_Lands = dsBook.TableMainBook.colTakeoffCount.GetValue<int>();
                int valueFt_Lands = dsFolder.TableFlightRecords.GetLandingCount(rowFlightRecord);
                if (valueBook_Lands != valueFt_Lands)
                {
                    diff |= TrainingFlightRecordAndBookDiff.LandingCount;
                }
            }
            #endregion

            #region GliderTakeOffMethod
            if (dsBook.BookType == MainBookType.GliderBook) //v motorkách pilot vyplňuje typ vzletu v některé položce, my zatím NEumíme dohledat "odkud" je to brát, nehlídáme to
            {
                string valueBook_TakeOffMethod = dsBook.TableMainBook.colTakeoffMethod.GetValue<string>();
                string valueFr_TakeOffMethod = rowFlightRecord.ConvertField<string>(dsFolder.TableFlightRecords.colTakeoffMethod);
                // Ordinal string comparison: null and empty string count as different.
                if (valueBook_TakeOffMethod != valueFr_TakeOffMethod)
                {
                    diff |= TrainingFlightRecordAndBookDiff.TakeoffMethod;
                }
            }
            #endregion

            return diff;
        }

        #endregion
    }

}
