/*
 * Holds one calendar event as a dataset: a calendar table with the event row and a table of linked
 * account rows, joined by the relation CalendarToAccount. New events start from NewEntity, which
 * clears everything and creates a fresh row, and the typed creators then set defaults on that row.
 * Loading, saving and deleting go through the DataManagerCalendar instance. SaveEntity fills
 * derived fields and audit columns, saves, links any flight order named on the event, and then
 * reloads. The check methods read the event row and write flags back onto it. CheckConflicts sets
 * the three conflict properties.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using FO.Gen;
using FO.Data;
using FO.Users;
using FO.Settings;

using FO.Module_Lists;
using FO.Module_Accounts;

using DevExpress.XtraScheduler;
using FO.Module_MainBooks;
using FlightBalance.Utility;

namespace FO.Module_Calendar
{
    public class EntityCalendarEvent : EntityDataSet 
    {
        public EntityCalendarEvent()
        {
            this.Tables.Add(_tblCalendar);
            this.Tables.Add(_tblAccounts);

            // The relation can only be added once both tables belong to this dataset, so it must
            // come after the two Tables.Add calls. AddAccount creates its rows against a parent
            // calendar row through this link.
            this.Relations.Add("CalendarToAccount", _tblCalendar.colCalendarID, _tblAccounts.colCalendarID);
        }

        #region tables
        private TableCalendar _tblCalendar = new TableCalendar();
        private TableCalendarToAccount _tblAccounts = new TableCalendarToAccount();//v2.0.0.440

        public TableCalendar TableCalendar
        {
            get
            {
                return _tblCalendar;
            }
        }
        public TableCalendarToAccount TableAccounts
        {
            get
            {
                return _tblAccounts;
            }
        }
        #endregion

        /// <summary>
        /// Each instance has its own data manager, and all database reads and writes for the event
        /// go through it.
        /// </summary>
        private DataManagerCalendar _dm = new DataManagerCalendar(); 

        public const int LabelIdGenericEvent = 0;
        public const int LabelIdAirplaneReservation = 2;

        public const int LabelIdFlightOrder = 3;
        public const int LabelIdFlightOffer = 5;
        public const int LabelIdAggregate = 11;
        public const int LabelIdDefect = 12;

        public const Int32 StatusIdConfirmed = 2;
        public const Int32 TypeIdNormal = 0;

        #region entity handling

        /// <summary>
        /// Clear empties both tables, including the account links, before the calendar table
        /// creates its new record, so nothing from an earlier event survives.
        /// </summary>
        public override void NewEntity()
        {
            this.Clear();

            _tblCalendar.NewRecord();
        }
        /// <summary>
        /// NewEntity runs first so the defaults below land on the fresh row. A reservation starts
        /// with one takeoff and the publicity level taken from common settings.
        /// </summary>
        public void NewAirplaneReservation()
        {
            NewEntity();

            _tblCalendar.EntityTypedRow.Label = CalendarEventTypeInfo.AirplaneReservation.LabelId;
            _tblCalendar.EntityTypedRow.TakeoffCount = 1;

            _tblCalendar.EntityTypedRow.PublicityLevel = CommonSettings.Instance.CalendarReservationDefaultPublicityLevel;
        }
        public void NewGenericEvent()
        {
            NewEntity();

            _tblCalendar.EntityTypedRow.Label = CalendarEventTypeInfo.Generic.LabelId;
            _tblCalendar.EntityTypedRow.IsConfirmed = true; //u nas uz neexistuje nepotvrdeny

            _tblCalendar.EntityTypedRow.PublicityLevel = CommonSettings.Instance.CalendarGenericEventDefaulPublicityLevel;
        }
        //-----------------------------
        //v2.0.0.440 nove metody pro pridavani
        public CalendarToAccountRow AddAccount(int accountId)
        {
            // A calendar ID of 0 makes the other overload attach the account to the current entity
            // row.
            return AddAccount(accountId, 0);
        }

        /// <summary>
        /// Rejects duplicates by returning null. With a nonzero calendarId only that account and
        /// calendar pair is checked. With 0, the account counts as present if it appears anywhere
        /// in the table.
        /// </summary>
        public CalendarToAccountRow AddAccount(int accountId, int calendarId)
        {
            if (calendarId != 0)
            {
                if (_tblAccounts.ContainsAccount(accountId, calendarId) == true)
                    return null;
            }
            else
                if (_tblAccounts.ContainsAccount(accountId) == true)
                    return null;

            var parentRow = _tblCalendar.EntityRow;

            // For example, AddAccount(5, 42) searches the calendar rows for CalendarID 42 and uses
            // that row as the parent. With a calendarId of 0 the entity row is used, and that row
            // is null if no entity was created or loaded.
            if (calendarId != 0)
            {
                //zkusime najit
                parentRow = _tblCalendar.AsEnumerable().Where(r => r.Field<int>(_tblCalendar.colCalendarID) == calendarId).FirstOrDefault();
            }

            // Both a missing calendar ID and a missing entity row end up here and throw.
            if (parentRow == null)
                throw new ApplicationException("FO:CalendarID not found!");

            // The child row is created against the parent, and AccountID is set before Rows.Add so
            // the row is never in the table without it.
            CalendarToAccountRow row = _tblAccounts.NewChildRow(parentRow) as CalendarToAccountRow;

            row.AccountID = accountId;

            _tblAccounts.Rows.Add(row);

            return row;//vracime, aby se pripadne doplnily defualt values

        }

        /// <summary>
        /// Every account goes to the current entity row. IDs that are already linked, or repeated
        /// in the input, are skipped without notice because AddAccount returns null for them.
        /// </summary>
        public void AddAccounts(IEnumerable<int> accountIds)
        {
            foreach (var accountId in accountIds)
            {
                AddAccount(accountId);
            }
        }


        /// <summary>
        /// Finds the link row for the source's account ID, creating one under the current entity
        /// row if it is missing, and then copies the source row's values into it. An existing link
        /// is updated rather than duplicated.
        /// </summary>
        public void MergeAccount(CalendarToAccountRow srcAccountRow)
        {
            var dest = this.TableAccounts.FindAccountRow(srcAccountRow.AccountID);//muze byt null

            if (dest == null)
                dest = this.AddAccount(srcAccountRow.AccountID);

            this.TableAccounts.CopyEntityRow(srcAccountRow, dest);
        }

        public void MergeAccounts(EntityCalendarEvent srcDS, int calendarId)
        {
            // Takes only the source rows that belong to the given calendar ID. ToList materializes
            // them before each one is merged into this dataset.
            var srcAccounts = srcDS.TableAccounts.FindAccountRows(calendarId);
            srcAccounts.ToList().ForEach(a => MergeAccount(a));

        }

        //-----------------------------


        public override EntityDataSet CopyEntity()
        {
            // The copy first creates its own event row with NewEntity, then takes the event
            // values, then re-parents every account row under its own entity row rather than the
            // original one.
            EntityCalendarEvent eventCopy = new EntityCalendarEvent();
            eventCopy.NewEntity();

            eventCopy.TableCalendar.CopyFromEntityTable(_tblCalendar);
            eventCopy.TableAccounts.CopyAllRows(_tblAccounts, eventCopy.TableCalendar.EntityRow);

            return eventCopy;
        }


        public override void LoadEntity(int id)
        {
            // Clearing first keeps rows from the previously held event from mixing with the loaded
            // one.
            this.Clear();
            _dm.LoadEvent(id, this);       
        }
        public void LoadEntityByFooId(int fooId)
        {
            this.Clear();
            // Same reset-then-load pattern as LoadEntity, but it looks the event up by a different
            // key.
            _dm.LoadEventByFooID(fooId, this);
        }

        //v2.0.0.444 - je nevhodne plnit calendar komponentu [full reload na DB] kdyz se potvrdi jedna nebo par udalosti
        public void LoadEvents(params int[] ids)
        {
            // Several events are loaded into this one dataset at once, so the calendar table can
            // hold more than one row after this call.
            this.Clear();
            _dm.LoadEvents(this, ids);
        }


        //v2.0.0.440, pokud je true -> pak se neprovadi nektere zalezitosti ja schvaleni udalosti nebo kopirovani z jiny DS
        public bool IsImport { get; set; }


        #endregion

        #region save, delete etc...

        /// <summary>
        /// The steps run in a fixed order. ResourceIDs and the audit columns are filled before the
        /// save so that they are stored. Confirm and refuse stamping is skipped when IsImport is
        /// true. ConnectOrder runs after the save and reads the CalendarID held by the row at that
        /// point. The final reload clears the dataset and refetches it by that ID. IsImport is a
        /// property, so Clear does not reset it.
        /// </summary>
        public override void SaveEntity()
        {
            //doplnit vypocitavane na entitni urovni
            FillXmlFields();

            //pokud je prazdne tak updatime jen updatedat/by
            EntityDataTableStdColumns.SetAuditColumns(this.TableCalendar, User.Current.UserName);

            //v2.0.0.440 pokud je true -> pak se neprovadi nektere zalezitosti ja schvaleni udalosti nebo kopirovani z jiny DS
            if (IsImport == false)
            {

            //jen pokud je potvrzene
            this.TableCalendar.SetConfirm(User.Current.UserName);
            //jen pokud je odmitnute
            this.TableCalendar.SetRefuse(User.Current.UserName);

            }

            //provest
            _dm.SaveEvent(this);

            //3.12.2010
            ConnectOrder();

            // Reloads by the saved CalendarID, so the dataset reflects the stored record and any
            // unsaved rows are dropped.
            LoadEntity(_tblCalendar.EntityTypedRow.CalendarID);

        }

        /// <summary>
        /// Does nothing when the event has no order number or no order is found for it. Example:
        /// event 10 names an order that currently points at calendar 7. The data manager first
        /// disconnects calendar 7, then the order is pointed at 10 and set to Reserved. It then
        /// gets the start date, the consolidated start time and the event's ETE, and is saved. If
        /// the order pointed at 0 or already at 10, nothing is disconnected.
        /// </summary>
        private void ConnectOrder()
        {
            string orderNum = _tblCalendar.colFlightOrderNumber.GetValue<string>();
            if (string.IsNullOrEmpty(orderNum)) return;

            //vyhledame zadnou objednavku
            EntityFlightOrder order = new EntityFlightOrder();
            order.LoadEntityByDocNum(orderNum);
            if (!order.IsLoaded) return;

            //pred nastavenim do objednavku se podivame, zda by se objednavka prave neprevadela na jiny zaznam kalendare
            int origOrderCalendarId = order.TableOrder.colCalendarID.GetValue<int>();
            if (origOrderCalendarId != 0 && origOrderCalendarId != this.TableCalendar.colCalendarID.GetValue<int>())
            {
                //v tom pripade uplne odpojime starou udalost
                _dm.DisconnectOrder(origOrderCalendarId);
            }


            //objednavku prevazeme
            order.TableOrder.colCalendarID.Value = this.TableCalendar.colCalendarID.GetValue<int>();//v2.0.0.363-povaha zmenena

            order.TableOrder.colOrderState.Value = (int)FlightOrderState.Reserved;
            DateTime startDate = this.TableCalendar.EntityTypedRow.StartDate;
            // Keeps only the date part of the start, so a start of 14:35 gives a required date at
            // midnight of that day.
            order.TableOrder.colRequiredDate.Value = new DateTime(startDate.Year, startDate.Month, startDate.Day);
            order.TableOrder.colRequiredATD.Value = FlightTimeConsolidator.ConsolidateDateTime(startDate);
            order.TableOrder.colETE.Value = this.TableCalendar.colETE.GetValue<int>();


            order.SaveEntity();
        }

        /// <summary>
        /// Unlinks the order from any calendar event. An order that is Reserved drops back to
        /// Recieved; orders in any other state keep their state.
        /// </summary>
        private void DisconnectOrder(string orderNum)
        {
            if (string.IsNullOrEmpty(orderNum)) return;

            //vyhledame zadnou objednavku
            EntityFlightOrder order = new EntityFlightOrder();
            order.LoadEntityByDocNum(orderNum);
            if (!order.IsLoaded) return;

            //objednavku odpojime
            order.TableOrder.colCalendarID.Value = DBNull.Value;

            FlightOrderState orderState = order.TableOrder.colOrderState.GetValue<FlightOrderState>();
            if (orderState == FlightOrderState.Reserved)
                order.TableOrder.colOrderState.Value = FlightOrderState.Recieved;


            order.SaveEntity();
        }


        /// <summary>
        /// The order number is read before the data manager call, so it comes from the row as it
        /// stands before deletion. The order is detached only after the delete call returns.
        /// </summary>
        public override void DeleteEntity()
        {
            //zjistit, zda zadna z udalosti nema navazanou rezervaci na objednavku
            string orderNum = _tblCalendar.colFlightOrderNumber.GetValue<string>();

            //v2.0.0.170 - zmena logiky - NEMAZE se na serveru, ale dela se puvodni operaci pro nastaveni priznaku IsDeleted
            _dm.DeleteEvent(this);
            DisconnectOrder(orderNum);
        }

        /// <summary>
        /// Returns only link rows that are not deleted and that belong to the given calendar ID.
        /// This matters when LoadEvents has put several events into the table.
        /// </summary>
        public IEnumerable<CalendarToAccountRow> GetAccountsToCalendar(int calendarId)
        {
            return _tblAccounts.AsEnumerable().UndeletedRows().Cast<CalendarToAccountRow>().Where(r => r.CalendarID == calendarId);
        }


        /// <summary>
        /// Base validation runs first, then the calendar table checks its own rows.
        /// </summary>
        public override void Validate()
        {
            base.Validate();//v2.0.0.440

            TableCalendar.Validate();
        }


        /// <summary>
        /// Builds ResourceIDs XML from the airplane's account, the pilot accounts and every linked
        /// account that is not deleted; an empty list stores null.
        /// </summary>
        public void FillXmlFields()
        {
            //pracujeme pouze s jednoprvkovym polem, ale takto budeme moci rozsirovat

            List<int> accountIds = new List<int>();

            int airplaneAccountId;
            // IDs are collected in a fixed order: the airplane's account, pilot, second pilot,
            // then the linked accounts. Duplicates are not removed, so a pilot with account 7 who
            // is also linked as account 7 appears twice.
            if (this.TableCalendar.EntityTypedRow.AirplaneID != 0)
            {
                // The airplane ID is first mapped to its account ID, so the airplane is stored as
                // a resource in the same way as a person.
                airplaneAccountId = GlobalLists.AirplaneLookupList.TableAirplanes.GetAccountIdByAirplaneId(this.TableCalendar.EntityTypedRow.AirplaneID);
                accountIds.Add(airplaneAccountId);
            }
            if (this.TableCalendar.EntityTypedRow.PilotAccountID != 0)
            {
                accountIds.Add(this.TableCalendar.EntityTypedRow.PilotAccountID);
            }
            if (this.TableCalendar.EntityTypedRow.Pilot2AccountID != 0)
            {
                accountIds.Add(this.TableCalendar.EntityTypedRow.Pilot2AccountID);
            }

            //v2.0.0.440
            var linkedAccounts = this.TableAccounts.AsEnumerable().Cast<CalendarToAccountRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => r.AccountID);
            if (linkedAccounts.Count() > 0)
            {
                accountIds.AddRange(linkedAccounts);

            }

            if (accountIds.Count > 0)
            {
                this.TableCalendar.EntityTypedRow.ResourceIDs = CalendarHelper.GetResourcesXml(accountIds);
            }
            else
                this.TableCalendar.EntityTypedRow.ResourceIDs = null;
        }

        /// <summary>
        /// The cache is static, so all instances share it. It is keyed by airplane account ID, and
        /// nothing shown ever removes an entry.
        /// </summary>
        private static Dictionary<int, EntityAirplane> _airplaneCache = new Dictionary<int, EntityAirplane>();

        /// <summary>
        /// The first call for an account loads the airplane with its account, acro, initial state
        /// and aggregate data and stores it. Later calls return that same object without reloading.
        /// </summary>
        private EntityAirplane GetAirplaneFromCache(int airplaneAccountId)
        {
            if (_airplaneCache.ContainsKey(airplaneAccountId))
                return _airplaneCache[airplaneAccountId];

            EntityAirplane airplaneDS = new EntityAirplane();

            airplaneDS.LoadEntity(airplaneAccountId, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.Acro | AirplaneLoadingComplexity.InitialStates | AirplaneLoadingComplexity.Aggregates);
            _airplaneCache[airplaneAccountId] = airplaneDS;

            return airplaneDS;
        }

        /// <summary>
        /// Does nothing unless an event is loaded and has an airplane. The data manager call
        /// receives the AirplaneID, while the checker receives the airplane's account ID.
        /// </summary>
        public void CheckAirplaneLimits()
        {
            if (!_tblCalendar.IsLoaded) return;

            if (_tblCalendar.EntityTypedRow.AirplaneID == 0) return;
            int airplaneAccountId = GlobalLists.AirplaneLookupList.TableAirplanes.GetAccountIdByAirplaneId(_tblCalendar.EntityTypedRow.AirplaneID);

            //pocet minut, pocet vzletu, ktere jsou naplanovane PRED timto letem  [Until start date!!!]
            int minutesBefore;
            int takeoffsBefore;
            // The data manager totals the minutes and takeoffs already planned before this event's
            // start date and also receives this event's CalendarID.
            _dm.GetAirplaneAllReservationLimits(_tblCalendar.EntityTypedRow.AirplaneID, out minutesBefore, out takeoffsBefore, false, _tblCalendar.EntityTypedRow.StartDate, _tblCalendar.EntityTypedRow.CalendarID);
            //pocet minut a vzletu tohoto letu
            minutesBefore += _tblCalendar.EntityTypedRow.ETE;
            // Adds this flight to the totals. For example, 120 minutes and 3 takeoffs planned
            // before, plus an ETE of 45 and a TakeoffCount of 1, gives 165 minutes and 4 takeoffs
            // for the check.
            takeoffsBefore += this.TableCalendar.EntityTypedRow.TakeoffCount;

            AggregateChecker checker = new AggregateChecker(airplaneAccountId);

            //! Volat rovnou pred validaci !
            checker.UseAggregateDaysBefore = false;
            checker.UseAggregateHoursBefore = false;
            checker.UseAggregateTakeoffsBefore = false;
            checker.UseAggregateCyclesBefore = false;
            checker.UseAggregatePeriodsBefore = false;

            checker.ReferenceDate = _tblCalendar.EntityTypedRow.StartDate;

            AggregateCheckerParam param = new AggregateCheckerParam();
            param.MinutesBefore = minutesBefore;
            param.TakeoffsBefore = takeoffsBefore;

            checker.RunCheck(param, false, true);

            // The flag is set when any aggregate or any defect of the checked airplane ends up
            // expired.
            _tblCalendar.EntityTypedRow.ExceedLimitsAirplane =
                (checker.AirplaneDS.TableAggregates.IsAnyAggregateExpired || 
                 checker.AirplaneDS.TableDefects.IsAnyDefectExpired);

        }

        /// <summary>
        /// Skips the check when no event is loaded, or when the pilot or airplane is missing.
        /// Non-person pilot accounts are also skipped. Otherwise the flag is true when the account
        /// check for this flight's airplane, ETE, takeoffs and start date fails.
        /// </summary>
        public void CheckPilotAccount()
        {
            if (!_tblCalendar.IsLoaded) return;

            if (_tblCalendar.EntityTypedRow.PilotAccountID == 0) return;

            if (_tblCalendar.EntityTypedRow.AirplaneID == 0) return;

            //pokud je pilot objekt != AccountTypes.People, pak se nekontroluje
            string accountTypeId = GlobalLists.AccountLookupList.TableList.GetAccountTypeId(_tblCalendar.EntityTypedRow.PilotAccountID);
            if (accountTypeId != AccountTypes.People.ID) return;


            _tblCalendar.EntityTypedRow.ExceedLimitsAccount = (AccountsHelper.CheckAccountStateForFlight(_tblCalendar.EntityTypedRow.PilotAccountID, _tblCalendar.EntityTypedRow.AirplaneID, _tblCalendar.EntityTypedRow.ETE, _tblCalendar.EntityTypedRow.TakeoffCount, _tblCalendar.EntityTypedRow.StartDate) == false);
        }

        /// <summary>
        /// Unlike the account check, this one needs no airplane. It also skips an unset start date
        /// (DateTime.MinValue), since qualifications are judged as of that date.
        /// </summary>
        public void CheckPilotQualifications()
        {
            if (!_tblCalendar.IsLoaded) return;

            if (_tblCalendar.EntityTypedRow.PilotAccountID == 0) return;

            //pokud je pilot objekt != AccountTypes.People, pak se nekontroluje
            string accountTypeId = GlobalLists.AccountLookupList.TableList.GetAccountTypeId(_tblCalendar.EntityTypedRow.PilotAccountID);
            if (accountTypeId != AccountTypes.People.ID) return;

            DateTime refDate = _tblCalendar.EntityTypedRow.StartDate;
            if (refDate == DateTime.MinValue) return;

            _tblCalendar.EntityTypedRow.ExceedLimitsLicence = (AccountsHelper.CheckPilotQualifications(_tblCalendar.EntityTypedRow.PilotAccountID, refDate) == false);
         }

        #endregion

        /// <summary>
        /// The conflict flags are written only by CheckConflicts, and only for IDs that are
        /// nonzero, so a flag from an earlier call stays when that ID is 0.
        /// </summary>
        public bool PilotConflict { get; set; }
        public bool Pilot2Conflict { get; set; }

        public bool AirplaneConflict { get; set; }

        /// <summary>
        /// Checks the first pilot, the second pilot and the airplane's account in turn against the
        /// event's start and end range, passing the event's own CalendarID with each query.
        /// </summary>
        public void CheckConflicts()
        {
            int calendarId = _tblCalendar.EntityTypedRow.CalendarID;

            int account1Id = _tblCalendar.EntityTypedRow.PilotAccountID;
            int account2Id = _tblCalendar.EntityTypedRow.Pilot2AccountID;
            int accountAirplId = GlobalLists.AirplaneLookupList.TableAirplanes.GetAccountIdByAirplaneId(_tblCalendar.EntityTypedRow.AirplaneID);


            var dtFrom = _tblCalendar.EntityTypedRow.StartDate;//sta datum jehoz cast je tazena ze start a end date
            var dtTo = _tblCalendar.EntityTypedRow.EndDate;


            //pokud ucastnik nema prirazen ucet, pak nekontrolujeme
            if (account1Id != 0)
            {
                PilotConflict = CalendarDataStorage.Instance.HasAccountConflict(account1Id, dtFrom, dtTo, calendarId);            
            }

            if (account2Id != 0)
            {
                Pilot2Conflict = CalendarDataStorage.Instance.HasAccountConflict(account2Id, dtFrom, dtTo, calendarId);
            }

            if (accountAirplId != 0)
            {
                AirplaneConflict = CalendarDataStorage.Instance.HasAccountConflict(accountAirplId, dtFrom, dtTo, calendarId);            
            }

        }

        /// <summary>
        /// Weight and balance data is stored as XML in the BalanceDef column of the entity row. The
        /// getter parses it, or returns null when the column converts to null. The setter writes
        /// the XML, or DBNull for a null value. Both need an entity row to exist.
        /// </summary>
        public Aircraft WeightAndBalance
        {
            get
            {
                string xml = _tblCalendar.EntityRow.ConvertField<string>(_tblCalendar.colBalanceDef);

                if (xml != null)
                {
                    return Aircraft.LoadFomXml(xml);
                }
                return null;
            }
            set
            {
                if (value != null)
                    _tblCalendar.EntityRow[_tblCalendar.colBalanceDef] = value.GetXml();
                else
                    _tblCalendar.EntityRow[_tblCalendar.colBalanceDef] = DBNull.Value;
            }
        }


	
    }
}
