/*
 * Holds one technical log book document: a header row with child leg and defect rows, linked by
 * TechnicalLogBookID relations. Loading, saving and deleting are delegated to
 * DataManagerTechnicalLogBook. Saving stamps audit columns, consolidates leg times, derives the
 * header FooState from the legs, stores everything and then reloads it. Legs refer to main book
 * records by book number. Several methods delete those records, for removed, added or all legs,
 * inside a DataContext that the caller supplies or the data manager opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Data;
using FO.Module_Accounts;
using System.Data.SqlClient;
using FO.Users;

namespace FO.Module_MainBooks
{
    public class EntityTechnicalLogBook : EntityDataSet
    {

        public TableTechnicalLogBook TableLogBook { get; private set; }
        public TableTechnicalLogBookLeg TableLegs { get; private set; }
        public TableTechnicalLogBookDefect TableDefects { get; private set; }
        /// <summary>
        /// Book numbers that NewEntity and LoadEntity clear. DeleteAddedLegsFlights deletes a main
        /// book record for each number listed here.
        /// </summary>
        public List<String> CreatedBookRecords { get; private set; }

        private DataManagerTechnicalLogBook _dm = new DataManagerTechnicalLogBook();
        public EntityTechnicalLogBook()
            : base()
        {
            this.TableLogBook = new TableTechnicalLogBook();
            this.Tables.Add(this.TableLogBook);

            this.TableLegs = new TableTechnicalLogBookLeg();
            this.Tables.Add(this.TableLegs);
            // These relations make legs and defects children of the header row. NewLeg and
            // NewChildRow are given the header's EntityRow to attach new rows to it.
            this.Relations.Add("LogBookToLegs", this.TableLogBook.colTechnicalLogBookID, this.TableLegs.colTechnicalLogBookID);

            this.TableDefects = new TableTechnicalLogBookDefect();
            this.Tables.Add(this.TableDefects);
            this.Relations.Add("LogBookToDefects", this.TableLogBook.colTechnicalLogBookID, this.TableDefects.colTechnicalLogBookID);

            this.CreatedBookRecords = new List<String>();
        }

        public Boolean IsPrimary
        {
            get { return this.TableLogBook.colIsPrimary.GetValue<Boolean>(); }
        }

        /// <summary>
        /// The parameterless variant always starts a primary document.
        /// </summary>
        public override void NewEntity()
        {
            this.CreatedBookRecords.Clear();
            this.Clear();
            this.TableLogBook.NewRecord(true);
        }

        public void NewEntity(Boolean isPrimary)
        {
            this.CreatedBookRecords.Clear();
            this.Clear();
            this.TableLogBook.NewRecord(isPrimary);
        }


        /// <summary>
        /// Only the header table is copied into a fresh primary document. Legs and defects of the
        /// copy stay empty.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityTechnicalLogBook res = new EntityTechnicalLogBook();
            res.NewEntity(true);

            res.TableLogBook.CopyFromEntityTable(this.TableLogBook);
            return res;
        }

        /// <summary>
        /// The tables are cleared first so that rows of a previously held document do not mix with
        /// the loaded one.
        /// </summary>
        public override void LoadEntity(Int32 id)
        {
            CreatedBookRecords.Clear();
            this.Clear();
            _dm.LoadEntity(this, id);
        }

        /// <summary>
        /// The order matters: leg times are consolidated before SetFooState reads the legs, and
        /// both happen before the data is stored. The final reload uses the header ID read after
        /// saving and also empties CreatedBookRecords.
        /// </summary>
        public override void SaveEntity()
        {
            TableLogBook.SetAuditColumns(User.Current.UserName);
            this.TableLegs.ConsolidateFlightDateTimes();
            this.SetFooState();
            this._dm.SaveEntity(this);
            this.LoadEntity(this.TableLogBook.colTechnicalLogBookID.GetValue<Int32>());
        }

        public override void DeleteEntity()
        {
            // The default variant keeps the related flights.
            _dm.DeleteEntity(this, false);
        }

        public void DeleteEntity(Boolean deleteRelatedFlights)
        {
            _dm.DeleteEntity(this, deleteRelatedFlights);
        }

        public DataRow AddLeg()
        {
            // The leg is added to the table before it is returned, so callers edit a row that is
            // already part of the document.
            DataRow leg = this.TableLegs.NewLeg(this.TableLogBook.EntityRow);
            this.TableLegs.Rows.Add(leg);
            return leg;
        }

        public DataRow AddLeg(EntityAirplane airplaneDS)
        {
            DataRow leg = AddLeg();
            if (airplaneDS != null)
            {
                // When no airplane is given, the result is the same as AddLeg().
                leg[TableLegs.colCRSMS] = airplaneDS.TableAirplane.colCRSMS.Value;
            }

            return leg;
        }

        public DataRow AddLegCopy(DataRow srcLeg)
        {
            DataRow leg = this.TableLegs.NewLeg(this.TableLogBook.EntityRow);
            this.TableLegs.Rows.Add(leg);
            // The whole source leg is copied first, then the departure fuel is overwritten with
            // the source's arrival fuel, so the new leg starts with the fuel the previous one
            // ended with.
            TableLegs.CopyEntityRow(srcLeg, leg);
            leg[TableLegs.colFuelDeparture] = srcLeg[TableLegs.colFuelArrival]; /*<- Velikost dotankování není na kmenovém listu osádek vůbec */
            return leg;
        }

        public void DeleteAllFlights(DataContext ctx)
        {   
            // Deleted legs are skipped here. DeleteRemovedLegsFlights handles them.
            foreach (DataRow leg in this.TableLegs.UndeletedRows())
            {
                String bookNumber = leg.ConvertField<String>(TableLegs.colBookNumber);
                this.DeleteFlight(ctx, bookNumber);
            }

        }

        public void DeleteRemovedLegsFlights(DataContext ctx)
        {
            var flightsToDelete = from r in this.TableLegs.AsEnumerable()
                                  where r.RowState == DataRowState.Deleted
                                  select r;

            foreach (DataRow l in flightsToDelete)
            {
                // A deleted DataRow throws when its current version is read, so the book number is
                // taken from the original version.
                String bookNumber = l.ConvertField<String>(TableLegs.colBookNumber, DataRowVersion.Original);
                this.DeleteFlight(ctx, bookNumber);
            }
        }

        public void DeleteAddedLegsFlights()
        {
            if (TableLegs.AreThereAddedLegs() || CreatedBookRecords.Count > 0) /* <- Je tu podmínka aby se nemusela zbytečně otevírat DB spojení*/
            {
                _dm.RunInDataContextTransaction(ctx =>
                {
                    DeleteAddedLegsFlights(ctx);
                });
            }
        }

        /// <summary>
        /// Smaže záznamy v kmenových knihách které původně byly uloženy v nedokončeném dokumentu TLB
        /// </summary>
        /// <param name="ctx"></param>
        public void DeleteAddedLegsFlights(DataContext ctx)
        {
            // Legs in the Added state have not been stored yet. Their book numbers and those in
            // CreatedBookRecords are all deleted within the same context.
            var flightsToDelete = from r in this.TableLegs.AsEnumerable()
                                  where r.RowState == DataRowState.Added
                                      select r;

            foreach (DataRow l in flightsToDelete)
            {
                String bookNumber = l.ConvertField<String>(TableLegs.colBookNumber);
                DeleteFlight(ctx, bookNumber);
            }

            foreach (String bookNumber in this.CreatedBookRecords)
            {
                DeleteFlight(ctx, bookNumber);
            }
        }

        public void DeleteFlight(DataContext ctx, String bookNumber)
        {
            // A number with no matching or unloaded record is skipped silently.
            EntityMainBookRecord entity = EntityMainBookRecord.GetMainRecordByDocNumber(bookNumber);
            if (entity != null && entity.IsLoaded)
            {
                entity.DeleteEntity(ctx);
            }
        }
        
        /// <summary>
        /// Opens its own context with RunInDataContext rather than the transaction variant used by
        /// DeleteAddedLegsFlights().
        /// </summary>
        public void DeleteFlight(String bookNumber)
        {
            _dm.RunInDataContext(ctx =>
            {
                DeleteFlight(ctx, bookNumber);
            });
        }

        public DataRow AddDefect(Boolean noDefect = false)
        {
            // The defect takes the header's airplane ID at the time it is created. Existing
            // defects are not updated if the header's airplane changes later.
            DataRow defect = this.TableDefects.NewChildRow(this.TableLogBook.EntityRow);
            defect[TableDefects.colNoDefect] = noDefect;
            defect[TableDefects.colAirplaneID] = this.TableLogBook.colAirplaneID.GetValue<Int32>();
            this.TableDefects.Rows.Add(defect);
            return defect;
        }

        public static DateTime ComputePreflightTime(DateTime takeoffTime)
        {
            // Example: a 08:30 takeoff gives a preflight time of 08:20.
            return takeoffTime.AddMinutes(-10);
        }

        /// <summary>
        /// Loads the whole document that owns the leg. rowLeg is null when no loaded leg has the
        /// legID returned by the data manager.
        /// </summary>
        public static EntityTechnicalLogBook GetTlbForBookRecord(String bookNumber, out DataRow rowLeg)
        {
            DataManagerTechnicalLogBook dm = new DataManagerTechnicalLogBook();
            Int32 legID = 0;
            Int32 tlbID = dm.GetTlbIdForBook(bookNumber, out legID);

            EntityTechnicalLogBook ds = new EntityTechnicalLogBook();
            ds.LoadEntity(tlbID);

            rowLeg = (from DataRow r in ds.TableLegs.AsEnumerable()
                      where r.ConvertField<Int32>(ds.TableLegs.colTechnicalLogBookLegID) == legID
                      select r).FirstOrDefault<DataRow>();
            return ds;
                
        }

        /// <summary>
        /// A non-empty mechanic licence takes precedence. Otherwise the piloting licence is
        /// returned, even if it is empty or null.
        /// </summary>
        public static String GetPreflightLicence(Int32 accountId)
        {
            String receptPilotingLicense = Module_Lists.GlobalLists.AccountLookupList.TableList.GetLicenseOfPilot(accountId);
            String receptMechanicLicense = Module_Lists.GlobalLists.AccountLookupList.TableList.GetLicenseOfMechanic(accountId);

            if (!String.IsNullOrEmpty(receptMechanicLicense))
            {
                return receptMechanicLicense;
            }
            else
            {
                return receptPilotingLicense;
            }
        }

        /// <summary>
        /// Derives the header state from the undeleted legs. It is 1 if any leg is 1, otherwise 2
        /// if every leg is 2; in any other case the header keeps its current value. Examples: legs
        /// [2, 1] give 1, legs [2, 2] give 2, legs [2, 0] leave the header unchanged. With no legs
        /// both counts are 0, so the result is 2.
        /// </summary>
        private void SetFooState()
        {
            Int32 legsCount = this.TableLegs.UndeletedRows().Count();
            Int32 completedLegCount = this.TableLegs.UndeletedRows().Where(r => r.ConvertField<Int32>(TableLegs.colFooState) == 1).Count();
            Int32 closedLegCount = this.TableLegs.UndeletedRows().Where(r => r.ConvertField<Int32>(TableLegs.colFooState) == 2).Count();
         
            if (completedLegCount > 0)
            {
                this.TableLogBook.colFooState.Value = 1;
            }//všechny lety v dokumentu jsou uzavřené
            else if (closedLegCount == legsCount)
            {
                this.TableLogBook.colFooState.Value = 2;
            }

        }

    }
}
