/*
 * Defines the row layouts for a maintenance requirement document: one header table plus tables of
 * performed items and future items, each item row pointing to a header through a
 * MaintenanceRequirementID column. The header is filled in two steps. NewRecord starts a single
 * fresh row with a document number, issue date and user. LoadAirplane then copies the aircraft's
 * details and reads the latest airframe, engine and propeller hours from the account books.
 * LoadAirplane relies on ResetFlightTimes running before the book reads, so any figure a book does
 * not supply stays at zero. ImportItems fills the future-item table from selected rows of an
 * aggregates report.
 */
using System.Data;
using FO.Data;

namespace FO.Module_Camo
{
    /// <summary>
    /// Document header; column objects are public readonly fields, and the methods below read and
    /// write cells through them.
    /// </summary>
    public class TableMaintenanceRequirement : EntityDataTable
    {
        /// <summary>
        /// Assigned to TableName in the constructor; each item table uses its own constant.
        /// </summary>
        public const string TABLE_NAME = "tblMaintenanceRequirement";
        /// <summary>
        /// Auto-increment key of the header; both item tables carry a plain int
        /// MaintenanceRequirementID column that refers to it, flagged Copy = false there.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colMaintenanceRequirementID = new EntityDataColumnAutoIncrement("MaintenanceRequirementID");
        /// <summary>
        /// DocNumber, ProgramNumber and UserName are flagged Copy = false, unlike the other header
        /// columns; DocNumber and UserName are set by NewRecord, and ProgramNumber by LoadAirplane.
        /// </summary>
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colProgramNumber = new EntityDataColumn("ProgramNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colDateIssue = new EntityDataColumn("DateIssue", typeof(System.DateTime));
        public readonly EntityDataColumn colUserName = new EntityDataColumn("UserName", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
        public readonly EntityDataColumn colAirplaneTypeSpec = new EntityDataColumn("AirplaneTypeSpec", typeof(string));
        public readonly EntityDataColumn colSNAirframe = new EntityDataColumn("SNAirframe", typeof(string));
        /// <summary>
        /// The ten counters from AirframeTotalHours to RPropellerOverhaulHours are set to 0 by
        /// ResetFlightTimes and then overwritten by the book reads in LoadAirframe and
        /// LoadEngineAndPropeller.
        /// </summary>
        public readonly EntityDataColumn colAirframeTotalHours = new EntityDataColumn("AirframeTotalHours", typeof(int));
        public readonly EntityDataColumn colAirframeTotalTOs = new EntityDataColumn("AirframeTotalTOs", typeof(int));
        public readonly EntityDataColumn colEngineTotalHours = new EntityDataColumn("EngineTotalHours", typeof(int));
        public readonly EntityDataColumn colEngineOverhaulHours = new EntityDataColumn("EngineOverhaulHours", typeof(int));
        /// <summary>
        /// The R-prefixed engine and propeller counters are filled only on the branch taken when
        /// the engine count is not 1; for a single-engine type they keep the 0 set by
        /// ResetFlightTimes.
        /// </summary>
        public readonly EntityDataColumn colREngineTotalHours = new EntityDataColumn("REngineTotalHours", typeof(int));
        public readonly EntityDataColumn colREngineOverhaulHours = new EntityDataColumn("REngineOverhaulHours", typeof(int));
        public readonly EntityDataColumn colPropellerTotalHours = new EntityDataColumn("PropellerTotalHours", typeof(int));
        public readonly EntityDataColumn colPropellerOverhaulHours = new EntityDataColumn("PropellerOverhaulHours", typeof(int));
        public readonly EntityDataColumn colRPropellerTotalHours = new EntityDataColumn("RPropellerTotalHours", typeof(int));
        public readonly EntityDataColumn colRPropellerOverhaulHours = new EntityDataColumn("RPropellerOverhaulHours", typeof(int));
        /// <summary>
        /// LastStart stays DBNull unless GetLastFlightDate returns something other than
        /// DateTime.MinValue.
        /// </summary>
        public readonly EntityDataColumn colLastStart = new EntityDataColumn("LastStart", typeof(System.DateTime));
        public readonly EntityDataColumn colWarning = new EntityDataColumn("Warning", typeof(string));
        /// <summary>
        /// The type, year, note and serial columns from here down are copied one to one from
        /// same-named columns of the airplane table in LoadAirplane.
        /// </summary>
        public readonly EntityDataColumn colEngine1Type = new EntityDataColumn("Engine1Type", typeof(string));
        public readonly EntityDataColumn colEngine2Type = new EntityDataColumn("Engine2Type", typeof(string));
        public readonly EntityDataColumn colProp1Type = new EntityDataColumn("Prop1Type", typeof(string));
        public readonly EntityDataColumn colProp2Type = new EntityDataColumn("Prop2Type", typeof(string));
        public readonly EntityDataColumn colEngine1Year = new EntityDataColumn("Engine1Year", typeof(int));
        public readonly EntityDataColumn colEngine2Year = new EntityDataColumn("Engine2Year", typeof(int));
        public readonly EntityDataColumn colProp1Year = new EntityDataColumn("Prop1Year", typeof(int));
        public readonly EntityDataColumn colProp2Year = new EntityDataColumn("Prop2Year", typeof(int));
        public readonly EntityDataColumn colEngine1Note = new EntityDataColumn("Engine1Note", typeof(string));
        public readonly EntityDataColumn colEngine2Note = new EntityDataColumn("Engine2Note", typeof(string));
        public readonly EntityDataColumn colProp1Note = new EntityDataColumn("Prop1Note", typeof(string));
        public readonly EntityDataColumn colProp2Note = new EntityDataColumn("Prop2Note", typeof(string));
        public readonly EntityDataColumn colSNengine1 = new EntityDataColumn("SNengine1", typeof(string));
        public readonly EntityDataColumn colSNpropeller1 = new EntityDataColumn("SNpropeller1", typeof(string));
        public readonly EntityDataColumn colSNengine2 = new EntityDataColumn("SNengine2", typeof(string));
        public readonly EntityDataColumn colSNpropeller2 = new EntityDataColumn("SNpropeller2", typeof(string));
        public readonly EntityDataColumn colSNNote = new EntityDataColumn("SNNote", typeof(string));
        
        public TableMaintenanceRequirement()
        {
            TableName = TABLE_NAME;
            // Column order in the table follows this array, not the field order above; for
            // example, the serial columns go engine1, engine2, propeller1, propeller2 here.
            Columns.AddRange(new EntityDataColumn[] {
              colMaintenanceRequirementID, colDocNumber , colProgramNumber, colDateIssue, colUserName , colAirplaneID, 
              colRegistration,  colAirplaneTypeSpec, colSNAirframe, colAirframeTotalHours, colAirframeTotalTOs, 
              colEngineTotalHours, colEngineOverhaulHours, colREngineTotalHours, colREngineOverhaulHours,
              colPropellerTotalHours, colPropellerOverhaulHours, colRPropellerTotalHours, colRPropellerOverhaulHours,
              colLastStart, colWarning,
              colEngine1Type, colEngine2Type, colProp1Type, colProp2Type,
              colEngine1Year, colEngine2Year, colProp1Year, colProp2Year,
              colEngine1Note, colEngine2Note, colProp1Note, colProp2Note,
              colSNengine1, colSNengine2, colSNpropeller1, colSNpropeller2,  colSNNote
            });

            // Only the header table calls AddAuditColumns; neither item table constructor does.
            this.AddAuditColumns();
        }

        public void NewRecord()
        {
            // Clear removes any earlier row first, so after this call the table holds exactly the
            // one new row, which is attached to Rows before its fields are set.
            Clear();
            var row = NewRow();
            Rows.Add(row);
            // The number is drawn for the year of the current economic period, not for the year of
            // the issue date set below.
            row[colDocNumber] = Gen.DocNumberLineManagers.MaintenanceRequirement
                                .GetNextDocNumber(EconomicalPeriodManager.Current.Year);
            // DateTime.Now gives the local clock time at creation, including the time of day.
            row[colDateIssue] = System.DateTime.Now;
            // Records the user logged in when the record is created; LoadAirplane never changes
            // this or the two fields above, so they survive a reload.
            row[colUserName] = Users.User.Current.UserName;
        }

        public void LoadAirplane(Module_Accounts.EntityAirplane airplaneDS)
        {
            // Identity, program and component data are written through each column's Value, with
            // every source value passed through NullToDbNull first.
            this.colAirplaneID.Value = airplaneDS.TableAirplane.colAirplaneID.Value.NullToDbNull();
            this.colRegistration.Value = airplaneDS.TableAirplane.colRegistration.Value.NullToDbNull();
            this.colAirplaneTypeSpec.Value = airplaneDS.TableAirplane.colAirplaneTypeSpec.Value.NullToDbNull();
            this.colSNAirframe.Value = airplaneDS.TableAirplane.colSNairframe.Value.NullToDbNull();
            
            //--- program
            this.colProgramNumber.Value = airplaneDS.TableAirplane.colMaintenanceProgramNumber.Value.NullToDbNull();

            //--- engine and propeller declared
            this.colEngine1Type.Value = airplaneDS.TableAirplane.colEngine1Type.Value.NullToDbNull();
            this.colEngine2Type.Value = airplaneDS.TableAirplane.colEngine2Type.Value.NullToDbNull();
            this.colProp1Type.Value = airplaneDS.TableAirplane.colProp1Type.Value.NullToDbNull();
            this.colProp2Type.Value = airplaneDS.TableAirplane.colProp2Type.Value.NullToDbNull();
                                                
            this.colEngine1Year.Value = airplaneDS.TableAirplane.colEngine1Year.Value.NullToDbNull();
            this.colEngine2Year.Value = airplaneDS.TableAirplane.colEngine2Year.Value.NullToDbNull();
            this.colProp1Year.Value = airplaneDS.TableAirplane.colProp1Year.Value.NullToDbNull();
            this.colProp2Year.Value = airplaneDS.TableAirplane.colProp2Year.Value.NullToDbNull();
                                                
            this.colEngine1Note.Value = airplaneDS.TableAirplane.colEngine1Note.Value.NullToDbNull();
            this.colEngine2Note.Value = airplaneDS.TableAirplane.colEngine2Note.Value.NullToDbNull();
            this.colProp1Note.Value = airplaneDS.TableAirplane.colProp1Note.Value.NullToDbNull();
            this.colProp2Note.Value = airplaneDS.TableAirplane.colProp2Note.Value.NullToDbNull();
                                                
            this.colSNengine1.Value = airplaneDS.TableAirplane.colSNengine1.Value.NullToDbNull();
            this.colSNpropeller1.Value = airplaneDS.TableAirplane.colSNpropeller1.Value.NullToDbNull();
            this.colSNengine2.Value = airplaneDS.TableAirplane.colSNengine2.Value.NullToDbNull();
            this.colSNpropeller2.Value = airplaneDS.TableAirplane.colSNpropeller2.Value.NullToDbNull();
            this.colSNNote.Value = airplaneDS.TableAirplane.colSNNote.Value.NullToDbNull();

            
            //--- flight times
            ResetFlightTimes();
            // ResetFlightTimes on the line above must run first: if the airplane type is not
            // found, LoadEngineAndPropeller returns early, and the engine and propeller counters
            // should show 0 rather than figures from an airplane loaded earlier.
            LoadFlightTimes(airplaneDS);

            //--- last flight date
            var flightLogDM = new Module_Accounts.DataManagerAirplane();
            // The lookup uses the airplane's ID; the DataManagerAirplane instance is created here
            // only for this one call.
            var lastFlightDate = flightLogDM.GetLastFlightDate(airplaneDS.TableAirplane.colAirplaneID.GetValue<int>());
            // DateTime.MinValue is treated as "no flight found"; in that case LastStart keeps the
            // DBNull set by ResetFlightTimes, otherwise it takes the returned date.
            if (lastFlightDate != System.DateTime.MinValue)
            {
                this.colLastStart.Value = lastFlightDate;
            }

        }

        /// <summary>
        /// Returns every counter to 0 and LastStart to DBNull, so a second LoadAirplane call for
        /// another aircraft leaves no figures from the first.
        /// </summary>
        private void ResetFlightTimes()
        {
            this.colAirframeTotalHours.Value = 0;
            this.colAirframeTotalTOs.Value = 0;

            this.colEngineTotalHours.Value = 0;
            this.colEngineOverhaulHours.Value = 0;

            this.colREngineTotalHours.Value = 0;
            this.colREngineOverhaulHours.Value = 0;

            this.colPropellerTotalHours.Value = 0;
            this.colPropellerOverhaulHours.Value = 0;

            this.colRPropellerTotalHours.Value = 0;
            this.colRPropellerOverhaulHours.Value = 0;

            this.colLastStart.Value = System.DBNull.Value;
        }

        private void LoadFlightTimes(Module_Accounts.EntityAirplane airplaneDS)
        {
            // The airframe is read first, so its totals are kept even when the engine step returns
            // early for an unknown type.
            LoadAirframe(airplaneDS);
            LoadEngineAndPropeller(airplaneDS);
        }

        private void LoadAirframe(Module_Accounts.EntityAirplane airplaneDS)
        {
            var bookDM = new Module_Accounts.AirframeBook();
            // The book is loaded by the airplane's AccountID, not its AirplaneID.
            bookDM.LoadBook(airplaneDS.TableAirplane.colAccountID.GetValue<int>());

            // Total hours and take-offs each come from the book's last row via LastRowValue.
            this.colAirframeTotalHours.Value = bookDM.TableAirframeBook.LastRowValue<int>(bookDM.TableAirframeBook.colTotalHours);
            this.colAirframeTotalTOs.Value = bookDM.TableAirframeBook.LastRowValue<int>(bookDM.TableAirframeBook.colTotalTOs);
        }

        private void LoadEngineAndPropeller(Module_Accounts.EntityAirplane airplaneDS)
        {
            // Read once and shared by every book load below, on both branches.
            var accID = airplaneDS.TableAirplane.colAccountID.GetValue<int>();
            // The type is looked up in the global airplane type list by AirplaneTypeID; its
            // EngineCount picks the branch below.
            var airplaneType = Module_Lists.GlobalLists.AirplaneTypeList.TableList.GetAirplaneType(airplaneDS.TableAirplane.colAirplaneTypeID.GetValue<int>());
            if (airplaneType == null)
            {
                // With no matching type no engine or propeller book is read, so all eight of those
                // counters stay 0.
                return;
            }

            // Only an EngineCount of exactly 1 takes the single-engine path; any other count, 0
            // included, takes the twin path, which fills both the plain and the R-prefixed
            // columns.
            if (airplaneType.EngineCount == 1)
            {
                //--- engine
                var engineBookDM = new Module_Accounts.AirplaneEngineBook();
                // The single-engine path builds the books with their parameterless constructors;
                // total and overhaul hours both come from the last row of the loaded book.
                engineBookDM.LoadBook(accID);
                this.colEngineTotalHours.Value = engineBookDM.TableBook.LastRowValue<int>(engineBookDM.TableBook.colTotalHours);
                this.colEngineOverhaulHours.Value = engineBookDM.TableBook.LastRowValue<int>(engineBookDM.TableBook.colOverhaulHours);

                //--- propeller
                var propBookDM = new Module_Accounts.AirplanePropellerBook();
                propBookDM.LoadBook(accID);
                this.colPropellerTotalHours.Value = propBookDM.TableBook.LastRowValue<int>(propBookDM.TableBook.colTotalHours);
                this.colPropellerOverhaulHours.Value = propBookDM.TableBook.LastRowValue<int>(propBookDM.TableBook.colOverhaulHours);
            }
            else
            {
                //--- left engine
                var engineBookDM = new Module_Accounts.AirplaneEngineBook(7, 8);
                // In the twin case each book is built with its own pair of constructor arguments,
                // and the left engine and propeller write to the same columns the single-engine
                // path uses.
                engineBookDM.LoadBook(accID);
                this.colEngineTotalHours.Value = engineBookDM.TableBook.LastRowValue<int>(engineBookDM.TableBook.colTotalHours);
                this.colEngineOverhaulHours.Value = engineBookDM.TableBook.LastRowValue<int>(engineBookDM.TableBook.colOverhaulHours);

                //--- left propeller
                var propBookDM = new Module_Accounts.AirplanePropellerBook(11, 12);
                propBookDM.LoadBook(accID);
                this.colPropellerTotalHours.Value = propBookDM.TableBook.LastRowValue<int>(propBookDM.TableBook.colTotalHours);
                this.colPropellerOverhaulHours.Value = propBookDM.TableBook.LastRowValue<int>(propBookDM.TableBook.colOverhaulHours);

                //--- right engine
                engineBookDM = new Module_Accounts.AirplaneEngineBook(9, 10);
                // The engineBookDM variable is reassigned to a new instance for the right side, so
                // the left engine's book is not read after this point.
                engineBookDM.LoadBook(accID);
                this.colREngineTotalHours.Value = engineBookDM.TableBook.LastRowValue<int>(engineBookDM.TableBook.colTotalHours);
                this.colREngineOverhaulHours.Value = engineBookDM.TableBook.LastRowValue<int>(engineBookDM.TableBook.colOverhaulHours);

                //--- right propeller
                propBookDM = new Module_Accounts.AirplanePropellerBook(13, 14);
                // Four separate book loads in all are made for a twin, each with the same account
                // ID; the right propeller fills the RPropeller columns.
                propBookDM.LoadBook(accID);
                this.colRPropellerTotalHours.Value = propBookDM.TableBook.LastRowValue<int>(propBookDM.TableBook.colTotalHours);
                this.colRPropellerOverhaulHours.Value = propBookDM.TableBook.LastRowValue<int>(propBookDM.TableBook.colOverhaulHours);
            }
        }

        //-------------------------------------
        public override void Validate()
        {
            // Base validation runs first, and then the airplane check adds its own error.
            base.Validate();

            // An AirplaneID of 0 is rejected; the error is set on the column itself as the key
            // string "err_airplaneID".
            if (colAirplaneID.GetValue<int>() == 0)
            {
                colAirplaneID.Error = "err_airplaneID";
            }
        }
    }

    /// <summary>
    /// Rows for performed items; the class has only a constructor and adds no audit columns.
    /// </summary>
    public class TableMaintenanceRequirementItem : EntityDataTable
    {
        public const string TABLE_NAME = "tblMaintenanceRequirementItem";
        public readonly EntityDataColumnAutoIncrement colMaintenanceRequirementItemID = new EntityDataColumnAutoIncrement("MaintenanceRequirementItemID");
        /// <summary>
        /// Refers to the header's auto-increment key and is flagged Copy = false.
        /// </summary>
        public readonly EntityDataColumn colMaintenanceRequirementID = new EntityDataColumn("MaintenanceRequirementID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colAirplaneToAggregateID = new EntityDataColumn("AirplaneToAggregateID", typeof(int));
        public readonly EntityDataColumn colAggregateActivityID = new EntityDataColumn("AggregateActivityID", typeof(int));
        public readonly EntityDataColumn colAggregateKindID = new EntityDataColumn("AggregateKindID", typeof(int));
        public readonly EntityDataColumn colBasedOnDocument = new EntityDataColumn("BasedOnDocument", typeof(string));
        public readonly EntityDataColumn colOrderedByDocument = new EntityDataColumn("OrderedByDocument", typeof(string));
        public readonly EntityDataColumn colExecutedBy = new EntityDataColumn("ExecutedBy", typeof(string));
        public readonly EntityDataColumn colInspectBy = new EntityDataColumn("InspectBy", typeof(string));
        public readonly EntityDataColumn colJobCardID = new EntityDataColumn("JobCardID", typeof(int));
        /// <summary>
        /// DefaultValue false means a row added without setting IsCritical reads as not critical.
        /// </summary>
        public readonly EntityDataColumn colIsCritical = new EntityDataColumn("IsCritical", typeof(bool)) { DefaultValue = false };

        public TableMaintenanceRequirementItem()
        {
            TableName = TABLE_NAME;

            // This array puts ExecutedBy and InspectBy ahead of BasedOnDocument and
            // OrderedByDocument, so the table's column order differs from the field order above.
            Columns.AddRange(new EntityDataColumn[] {
                colMaintenanceRequirementItemID, colMaintenanceRequirementID, colOrderNumber, colName,
                colAirplaneToAggregateID, colAggregateActivityID, colAggregateKindID, 
                colExecutedBy, colInspectBy, colBasedOnDocument, colOrderedByDocument, colJobCardID,
                colIsCritical
            });
        }
    }

    /// <summary>
    /// Rows for future items; each holds restriction limits, current totals and differences taken
    /// from an aggregates report by ImportItems.
    /// </summary>
    public class TableMaintenanceRequirementFutureItem : EntityDataTable
    {
        public const string TABLE_NAME = "tblMaintenanceRequirementFutureItem";
        public readonly EntityDataColumnAutoIncrement colMaintenanceRequirementFutureItemID = new EntityDataColumnAutoIncrement("MaintenanceRequirementFutureItemID");
        public readonly EntityDataColumn colMaintenanceRequirementID = new EntityDataColumn("MaintenanceRequirementID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colOrderNumber = new EntityDataColumn("OrderNumber", typeof(int));
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));

        public readonly EntityDataColumn colAirplaneToAggregateID = new EntityDataColumn("AirplaneToAggregateID", typeof(int));
        public readonly EntityDataColumn colAggregateActivityID = new EntityDataColumn("AggregateActivityID", typeof(int));
        public readonly EntityDataColumn colAggregateKindID = new EntityDataColumn("AggregateKindID", typeof(int));

        /// <summary>
        /// The limit, total and Diff columns store whatever the report row held; nothing in this
        /// class computes them.
        /// </summary>
        public readonly EntityDataColumn colRestrictionDate = new EntityDataColumn("RestrictionDate", typeof(System.DateTime));
        public readonly EntityDataColumn colRestrictionHours = new EntityDataColumn("RestrictionHours", typeof(int));
        public readonly EntityDataColumn colTotalHours = new EntityDataColumn("TotalHours", typeof(int));
        public readonly EntityDataColumn colRestrictionTakeoffs = new EntityDataColumn("RestrictionTakeoffs", typeof(int));
        public readonly EntityDataColumn colTotalTakeoffs = new EntityDataColumn("TotalTakeoffs", typeof(int));
        public readonly EntityDataColumn colCyclesRestriction = new EntityDataColumn("CyclesRestriction", typeof(int));
        public readonly EntityDataColumn colCyclesTotal = new EntityDataColumn("CyclesTotal", typeof(int));
        public readonly EntityDataColumn colHoursDiff = new EntityDataColumn("HoursDiff", typeof(int));
        public readonly EntityDataColumn colTOsDiff = new EntityDataColumn("TOsDiff", typeof(int));
        public readonly EntityDataColumn colDaysDiff = new EntityDataColumn("DaysDiff", typeof(int));
        public readonly EntityDataColumn colCyclesDiff = new EntityDataColumn("CyclesDiff", typeof(int));
        public readonly EntityDataColumn colBasedOnDocument = new EntityDataColumn("BasedOnDocument", typeof(string));
        public readonly EntityDataColumn colOrderedByDocument = new EntityDataColumn("OrderedByDocument", typeof(string));
        /// <summary>
        /// ImportItems overwrites this false default with the report's IsCritical value.
        /// </summary>
        public readonly EntityDataColumn colIsCritical = new EntityDataColumn("IsCritical", typeof(bool)) { DefaultValue = false };

        public TableMaintenanceRequirementFutureItem()
        {
            TableName = TABLE_NAME;

            Columns.AddRange(new EntityDataColumn[] {
                colMaintenanceRequirementFutureItemID, colMaintenanceRequirementID, colOrderNumber, colName,
                colAirplaneToAggregateID, colAggregateActivityID, colAggregateKindID,
                colRestrictionDate, colRestrictionHours, colTotalHours, colRestrictionTakeoffs, colTotalTakeoffs,
                colCyclesRestriction, colCyclesTotal, colHoursDiff, colTOsDiff, colDaysDiff, colCyclesDiff,
                colBasedOnDocument, colOrderedByDocument, colIsCritical
            });
        }

        /// <summary>
        /// Copies each selected, undeleted report row of parentRow's aircraft into a new child row of parentRow.
        /// OrderNumber restarts at 1 on every call, so a second import under the same parent
        /// repeats 1, 2, 3 after the existing rows instead of continuing. Rows are added before
        /// their fields are set, so each row is already in the table while filled.
        /// </summary>
        public void ImportItems(FO.Module_Accounts.TableAggregatesReport tbl, System.Data.DataRow parentRow)
        {
            // The counter is local to the call and advances only for rows that pass the filter;
            // for example, matching report rows at positions 2, 5 and 6 are numbered 1, 2 and 3.
            var seqNum = 1;
            // A report row qualifies when it is not deleted, its IsSelected is true and its
            // AirplaneID equals the parent's, which is read by column name. Field<bool> and
            // Field<int> throw on DBNull in these columns instead of skipping the row.
            foreach (var r in tbl.UndeletedRows().Where(r => r.Field<bool>(tbl.colIsSelected) && r.Field<int>(tbl.colAirplaneID) == parentRow.Field<int>("AirplaneID")))
            {
                // NewChildRow is given parentRow for each qualifying report row; rows for other
                // aircraft never reach this point.
                var newRow = NewChildRow(parentRow);
                this.Rows.Add(newRow);

                newRow[this.colOrderNumber] = seqNum++;
                // Name comes from the report's RestrictionName, and AggregateKindID from its
                // AirplaneAggregateKindID; every other field maps between same-named columns.
                newRow[this.colName] = r[tbl.colRestrictionName];
                newRow[this.colAirplaneToAggregateID] = r[tbl.colAirplaneToAggregateID];
                newRow[this.colAggregateActivityID] = r[tbl.colAggregateActivityID];
                newRow[this.colAggregateKindID] = r[tbl.colAirplaneAggregateKindID];
                // Values are copied as raw objects, so a DBNull in the report stays DBNull here.
                newRow[this.colRestrictionDate] = r[tbl.colRestrictionDate];
                newRow[this.colRestrictionHours] = r[tbl.colRestrictionHours];
                newRow[this.colTotalHours] = r[tbl.colTotalHours];
                newRow[this.colRestrictionTakeoffs] = r[tbl.colRestrictionTakeoffs];
                newRow[this.colTotalTakeoffs] = r[tbl.colTotalTakeoffs];
                newRow[this.colCyclesRestriction] = r[tbl.colCyclesRestriction];
                newRow[this.colCyclesTotal] = r[tbl.colCyclesTotal];
                // The four Diff values are taken as the report computed them, not recalculated
                // from the limit and total columns copied above.
                newRow[this.colHoursDiff] = r[tbl.colHoursDiff];
                newRow[this.colTOsDiff] = r[tbl.colTOsDiff];
                newRow[this.colDaysDiff] = r[tbl.colDaysDiff];
                newRow[this.colCyclesDiff] = r[tbl.colCyclesDiff];
                newRow[this.colBasedOnDocument] = r[tbl.colBasedOnDocument];
                newRow[this.colOrderedByDocument] = r[tbl.colOrderedByDocument];
                newRow[this.colIsCritical]= r[tbl.colIsCritical];

            }
        }
    }

}
