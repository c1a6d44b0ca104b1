using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Gen;
using FO.Module_Lists;

namespace FO.Module_Accounts
{
    #region AggregateBookBase

    /// <summary>
    /// This is a DataSet that holds the one book table. It derives running totals, since new and
    /// since overhaul, from the initial states of the airplane loaded by LoadBook.
    /// </summary>
    public abstract class AggregateBookBase : DataSet
    {
        #region Fields

        /// <summary>
        /// Letovy denik - tabulka
        /// </summary>
        private AggregateBookTableBase _tblBook;

        private AirplaneInitialStateRow _initStateTotalHours;
        private AirplaneInitialStateRow _initStateTotalTOs;
        private AirplaneInitialStateRow _initStateTotalCycles;
        private AirplaneInitialStateRow _initStateOverhaulHours;
        private AirplaneInitialStateRow _initStateOverhaulTOs;
        private AirplaneInitialStateRow _initStateOverhaulCycles;
        private AirplaneInitialStateRow _initStateAcro;
        private AirplaneInitialStateRow _initStateTotalTach;
        private AirplaneInitialStateRow _initStateOverhaulTach;
        private AirplaneInitialStateRow _initStateTotalHobbs;
        private AirplaneInitialStateRow _initStateOverhaulHobbs;

        /// <summary>
        /// Mezisoucty
        /// </summary>
        private int _timeTotal;
        private int _timeOverhaul;
        private int _tosTotal;
        private int _tosOverhaul;
        private int _cyclesTotal;
        private int _cyclesOverhaul;
        private decimal _hobbsTotal;
        private decimal _hobbsOverhaul;
        private decimal _tachTotal;
        private decimal _tachOverhaul;

        #endregion

        #region Constructors

        public AggregateBookBase ()
        {
            _tblBook = CreateBookTable ();
            Tables.Add (_tblBook);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// This is called from the base constructor, before the derived constructor body runs, so
        /// an override must not rely on derived fields being set.
        /// </summary>
        protected virtual AggregateBookTableBase CreateBookTable ()
        {
            return new AggregateBookTableBase ();
        }

        public string Registration
        {
            get
            {
                // An empty string is returned until an airplane has been loaded.
                return _airplaneDS.IsLoaded ? _airplaneDS.TableAirplane.colRegistration.GetValue<string> () : string.Empty;
            }
        }

        /// <summary>
        /// Letovy denik - tabulka
        /// </summary>
        public AggregateBookTableBase TableBook
        {
            get
            {
                return _tblBook;
            }
        }

        /// <summary>
        /// Celkove Hodiny - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateTotalHours
        {
            get
            {
                return _initStateTotalHours;
            }
        }

        /// <summary>
        /// Celkove Vzlety a Pristani - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateTotalTOs
        {
            get
            {
                return _initStateTotalTOs;
            }
        }

        /// <summary>
        /// Celkove cykly (CSA-II) - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateTotalCycles
        {
            get
            {
                return _initStateTotalCycles;
            }
        }

        /// <summary>
        /// Hodiny po generalce - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateOverhaulHours
        {
            get
            {
                return _initStateOverhaulHours;
            }
        }

        /// <summary>
        /// Vzlety a Pristani po generalce - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateOverhaulTOs
        {
            get
            {
                return _initStateOverhaulTOs;
            }
        }

        /// <summary>
        /// Cykly (CSA-II) po generalce - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateOverhaulCycles
        {
            get
            {
                return _initStateOverhaulCycles;
            }
        }

        /// <summary>
        /// Akrobacie - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateAcro
        {
            get
            {
                return _initStateAcro;
            }
        }

        /// <summary>
        /// Celkove TACH - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateTotalTach
        {
            get
            {
                return _initStateTotalTach;
            }
        }

        /// <summary>
        /// TACH po generalce - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateOverhaulTach
        {
            get
            {
                return _initStateOverhaulTach;
            }
        }

        /// <summary>
        /// Celkove HOBBS - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateTotalHobbs
        {
            get
            {
                return _initStateTotalHobbs;
            }
        }

        /// <summary>
        /// HOBBS po generalce - pocatecni navazovaci stav
        /// </summary>
        protected AirplaneInitialStateRow InitStateOverhaulHobbs
        {
            get
            {
                return _initStateOverhaulHobbs;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Nactu a pripravim letovy denik z databaze
        /// </summary>
        /// <param name="airplaneAccountId">Account letadla</param>
        public void LoadBook (int airplaneAccountId)
        {
            // Clearing first drops every row from an earlier load. Without it, a second LoadBook
            // would append to the previous book and add the initial-state row again.
            Clear ();

            _airplaneDS.LoadEntity (airplaneAccountId, AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.Acro | AirplaneLoadingComplexity.InitialStates);

            // If the airplane is not found, the book stays empty and no initial states are read.
            if (!_airplaneDS.IsLoaded)
            {
                return;
            }

            int airplaneId = _airplaneDS.TableAirplane.colAirplaneID.GetValue<int> ();
            AirplaneKindMainBook kindBook = _airplaneDS.MainBook;

            // The order matters here. The initial states must be loaded before the initial-state
            // row copies them, and that row must be added before the flight data so it comes first
            // in the table. The totals are computed last, over all rows.
            LoadInitStates ();
            InsertInitStateRow ();
            LoadData (airplaneId, _tblBook, kindBook);
            ComputeTotals ();
        }

        #endregion

        #region Virtual methods + properties

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav" pro vypocet Hodin, TOs a CSA|II-Cycles
        /// </summary>
        protected abstract int InitStateTotalId { get; }

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav po generalce" pro vypocet Hodin, TOs a CSA|II-Cycles
        /// </summary>
        protected abstract int InitStateOverhaulId { get; }

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav" pro vypocet CSA|II-Cycles
        /// </summary>
        protected virtual int InitStateIdCyclesTotal
        {
            get { return 3; }
        }

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav po generalce" pro vypocet CSA|II-Cycles
        /// </summary>
        protected virtual int InitStateIdCyclesOverhaul
        {
            get { return 4; }
        }

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav" pro vypocet Tachu
        /// </summary>
        protected virtual int InitStateIdTachTotal
        {
            get { return 3; }
        }

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav po generalce" pro vypocet Tachu
        /// </summary>
        protected virtual int InitStateIdTachOverhaul
        {
            get { return 4; }
        }

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav" pro vypocet Hobbs
        /// </summary>
        protected virtual int InitStateIdHobbsTotal
        {
            get { return 3; }
        }

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav po generalce" pro vypocet Hobbs
        /// </summary>
        protected virtual int InitStateIdHobbsOverhaul
        {
            get { return 4; }
        }

        /// <summary>
        /// Ma brat v uvahu datum (od kterého) z pocatecniho stavu.
        /// </summary>
        protected virtual bool HasInitStatesStartTime
        {
            // When this is true, flights dated before an initial state's StartDate are excluded
            // from that state's total.
            get { return true; }
        }

        /// <summary>
        /// Prepocitavat cas letu, pokud je to akro let s nastavenou akrobacni zvlastni nasobici konstantou?
        /// </summary>
        protected virtual bool MultipleFlightTimeWithAcroCoef
        {
            // When this is true, flight times are recomputed through AcroTimeComputer, both for
            // the row's own FlightTime and for the hour totals of acro flights.
            get { return true; }
        }

        #endregion

        #region EntityAirplane

        /// <summary>
        /// Entita letadlo
        /// </summary>
        private EntityAirplane _airplaneDS = new EntityAirplane ();

        public EntityAirplane AirplaneDS
        {
            get
            {
                return _airplaneDS;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Vytvorim polozky letoveho denniku
        /// </summary>
        protected virtual void LoadData (int airplaneId, AggregateBookTableBase table, AirplaneKindMainBook kindBook)
        {
            DataManagerAirplane manager = new DataManagerAirplane ();
            manager.LoadAggreagateBookData (airplaneId, table, kindBook.MainBookParam.DbTable);
        }

        /// <summary>
        /// Vlozim do tabulky "Letovy denik" radak se stavem navazujicim na predchozi.
        /// </summary>
        protected virtual void InsertInitStateRow ()
        {
            // The row is added to the table before its cells are filled, so OnInsertInitStateRow
            // receives a row that already belongs to _tblBook.
            DataRow row = _tblBook.NewRow ();
            _tblBook.Rows.Add (row);

            row[_tblBook.colKind] = AggregateBookRowKind.InitStates;
            // The per-flight counts are zeroed so this row carries only the starting totals.
            row[_tblBook.colFlightTime] = 0;
            row[_tblBook.colTOs] = 0;
            row[_tblBook.colCycles] = 0;

            // A cell whose initial state is missing is left at its default value. The flight rows
            // that follow also leave that column unset, because the increment methods write only
            // when an initial state exists.
            if (_initStateTotalHours != null)
            {
                row[_tblBook.colTotalHours] = _initStateTotalHours.HoursCountWithCorrection;
            }

            if (_initStateOverhaulHours != null)
            {
                row[_tblBook.colOverhaulHours] = _initStateOverhaulHours.HoursCountWithCorrection;
            }

            if (_initStateTotalTOs != null)
            {
                row[_tblBook.colTotalTOs] = _initStateTotalTOs.TakeoffCountWithCorrection;
            }

            if (_initStateOverhaulTOs != null)
            {
                row[_tblBook.colOverhaulTOs] = _initStateOverhaulTOs.TakeoffCountWithCorrection;
            }

            if (_initStateTotalCycles != null)
            {
                row[_tblBook.colTotalCycles] = _initStateTotalCycles.CyclesCountWithCorrection;
            }

            if (_initStateOverhaulCycles != null)
            {
                row[_tblBook.colOverhaulCycles] = _initStateOverhaulCycles.CyclesCountWithCorrection;
            }

            if (_initStateTotalTach != null)
            {
                row[_tblBook.colTotalTACH] = _initStateTotalTach.TachCountWithCorrection;
            }

            if (_initStateOverhaulTach != null)
            {
                row[_tblBook.colOverhaulTACH] = _initStateOverhaulTach.TachCountWithCorrection;
            }

            if (_initStateTotalHobbs != null)
            {
                row[_tblBook.colTotalHOBBS] = _initStateTotalHobbs.HobbsCountWithCorrection;
            }

            if (_initStateOverhaulHobbs != null)
            {
                row[_tblBook.colOverhaulHOBBS] = _initStateOverhaulHobbs.HobbsCountWithCorrection;
            }

            OnInsertInitStateRow (row);
        }

        /// <summary>
        /// Po tom, co je vlozen radek s pocatecnim navazovacim stavem (InsertInitStateRow()). Implementace bude doplnovat poznamku u daneho stavu.
        /// </summary>
        /// <param name="row">Radek s pocatecnim stavem</param>
        protected virtual void OnInsertInitStateRow (DataRow row)
        {
        }

        /// <summary>
        /// Nactu pocatecni navazovaci stavy
        /// </summary>
        protected virtual void LoadInitStates ()
        {
            // Hours and takeoffs use InitStateTotalId/InitStateOverhaulId, while cycles, TACH and
            // HOBBS use their own virtual IDs. By default those are 3 (total) and 4 (overhaul).
            // Each lookup may return null, and null disables writing that column.
            _initStateTotalHours = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.Hours, InitStateTotalId);
            _initStateTotalTOs = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.Takeoffs, InitStateTotalId);
            _initStateTotalCycles = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.Cycles, InitStateIdCyclesTotal);

            _initStateOverhaulHours = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.Hours, InitStateOverhaulId);
            _initStateOverhaulTOs = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.Takeoffs, InitStateOverhaulId);
            _initStateOverhaulCycles = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.Cycles, InitStateIdCyclesOverhaul);

            // The acro initial state is held for derived classes. The flight-time recomputation
            // here looks up its own state through FindImplicitAcroInitState.
            _initStateAcro = _airplaneDS.TableInitialStates.GetInitialStateForAcro_Hours ();

            _initStateTotalTach = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.TACH, InitStateIdTachTotal);
            _initStateOverhaulTach = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.TACH, InitStateIdTachOverhaul);

            _initStateTotalHobbs = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.HOBBS, InitStateIdHobbsTotal);
            _initStateOverhaulHobbs = _airplaneDS.TableInitialStates.FindInitialState (AirplaneInitialStateKind.HOBBS, InitStateIdHobbsOverhaul);
        }

        /// <summary>
        /// Vypocitam celkovy stav ve "Letovem deniku".
        /// </summary>
        protected virtual void ComputeTotals ()
        {
            // The start hook runs before the totals are reset and seeded, so an override cannot
            // see the seeded values here.
            OnComputeTotalsStart ();
            // The totals are zeroed before seeding, so a missing initial state starts its sum at 0
            // instead of keeping a value from an earlier computation.
            ResetTotals ();

            if (_initStateTotalHours != null)
            {
                // The running totals start from count plus correction. The same sum is shown in
                // the initial-state row through the CountWithCorrection properties, so each
                // flight's figure continues from that row.
                _timeTotal = _initStateTotalHours.HoursCount + _initStateTotalHours.HoursCountCorrection;
            }

            if (_initStateOverhaulHours != null)
            {
                _timeOverhaul = _initStateOverhaulHours.HoursCount + _initStateOverhaulHours.HoursCountCorrection;
            }

            if (_initStateTotalTOs != null)
            {
                _tosTotal = _initStateTotalTOs.TakeoffCount + _initStateTotalTOs.TakeoffCountCorrection;
            }

            if (_initStateOverhaulTOs != null)
            {
                _tosOverhaul = _initStateOverhaulTOs.TakeoffCount + _initStateOverhaulTOs.TakeoffCountCorrection;
            }

            if (_initStateTotalCycles != null)
            {
                _cyclesTotal = _initStateTotalCycles.CyclesCount + _initStateTotalCycles.CyclesCountCorrection;
            }

            if (_initStateOverhaulCycles != null)
            {
                _cyclesOverhaul = _initStateOverhaulCycles.CyclesCount + _initStateOverhaulCycles.CyclesCountCorrection;
            }

            if (_initStateTotalTach != null)
            {
                _tachTotal = _initStateTotalTach.TachCount + _initStateTotalTach.TachCountCorrection;
            }

            if (_initStateOverhaulTach != null)
            {
                _tachOverhaul = _initStateOverhaulTach.TachCount + _initStateOverhaulTach.TachCountCorrection;
            }

            if (_initStateTotalHobbs != null)
            {
                _hobbsTotal = _initStateTotalHobbs.HobbsCount + _initStateTotalHobbs.HobbsCountCorrection;
            }

            if (_initStateOverhaulHobbs != null)
            {
                _hobbsOverhaul = _initStateOverhaulHobbs.HobbsCount + _initStateOverhaulHobbs.HobbsCountCorrection;
            }

            int time;
            int tos;
            int tosAcro;
            int cycles;
            decimal tach;
            decimal hobbs;
            foreach (DataRow row in _tblBook.Rows)
            {
                // Only Normal rows are accumulated. The initial-state row added by
                // InsertInitStateRow has Kind InitStates, so its values are never counted twice.
                if ((AggregateBookRowKind)row[_tblBook.colKind] == AggregateBookRowKind.Normal)
                {
                    // The raw flight time is captured here, before the acro recomputation below
                    // overwrites the FlightTime cell, so the running totals and the hooks all
                    // receive the value as loaded and apply their own acro handling.
                    time = Convert.ToInt32 (row[_tblBook.colFlightTime]);
                    tos = row.ConvertField<int> (_tblBook.colTOs);
                    tosAcro = row.ConvertField<int> (_tblBook.colAcroTime);
                    cycles = row.ConvertField<int> (_tblBook.colCycles);
                    tach = row.ConvertField<decimal> (_tblBook.colTACH);
                    hobbs = row.ConvertField<decimal> (_tblBook.colHOBBS);

                    if (MultipleFlightTimeWithAcroCoef)
                    {
                        // This rewrites only the row's own FlightTime cell, using the implicit
                        // acro initial state with the lowest Order. The hour totals are computed
                        // separately from the original time and the matching initial state.
                        row[_tblBook.colFlightTime] = RecomputeFlightTimeWithAcro (time, tosAcro, Convert.ToDateTime (row[_tblBook.colDate]));
                    }

                    OnComputeTotalRow (row, time, tos, tosAcro, cycles, tach, hobbs);

                    // Every total goes through the same date filter. A row dated before an initial
                    // state's StartDate leaves that total and its cell untouched, so the total and
                    // overhaul sums can diverge for the same flight.
                    SetTotalTimeIncrement (row, time, tosAcro);
                    SetOverhaulTimeIncrement (row, time, tosAcro);

                    SetTotalTOsIncrement (row, tos);
                    SetOverhaulTOsIncrement (row, tos);

                    SetTotalCyclesIncrement (row, cycles);
                    SetOverhaulCyclesIncrement (row, cycles);

                    SetTotalTachIncrement (row, tach);
                    SetOverhaulTachIncrement (row, tach);

                    SetTotalHobbsIncrement (row, hobbs);
                    SetOverhaulHobbsIncrement (row, hobbs);

                    OnSetNote (row, time, tos, tosAcro);

                    OnComputeTotalRowEnd (row);
                }
            }
        }

        /// <summary>
        /// Zacatek cyklu pro vypocet stavu v denniku
        /// </summary>
        protected virtual void OnComputeTotalsStart ()
        {
        }

        /// <summary>
        /// Konec cyklu pro jeden radek a vypocet stavu
        /// </summary>
        /// <param name="row"></param>
        protected virtual void OnComputeTotalRowEnd (DataRow row)
        {
        }

        /// <summary>
        /// Virtualni metoda pro vypocet stavu v letovem deniku.
        /// </summary>
        /// <param name="row">Radek ktery se pocita.</param>
        /// <param name="time">Cas letu pro radek.</param>
        /// <param name="tos">TOs pro radek.</param>
        /// <param name="acro">Akro doba letu pro radek.</param>
        /// <param name="cycles">CSA||CSA-IV cykly pro radek</param>
        /// <param name="tach">Tachometr pro radek</param>
        /// <param name="hobbs">Hobbs pro radek</param>
        protected virtual void OnComputeTotalRow (DataRow row, int time, int tos, int acro, int cycles, decimal tach, decimal hobbs)
        {
        }

        protected virtual string OnSetNote (DataRow row, int time, int tos, int acro)
        {
            string note = string.Empty;

            // A note is written only for rows with acro minutes. For example, acro = 75 gives
            // "<abbr>: 1:15", because the minutes are zero-padded to two digits. Otherwise the
            // existing note is left alone and an empty string is returned.
            if (acro > 0)
            {
                string acroText = Resources.acroAbbrevitation;
                note = string.Format ("{0}: {1}:{2:0#}", acroText, acro / 60, acro % 60);
                row[_tblBook.colNote] = note;
            }

            return note;
        }

        /// <summary>
        /// Reinicializace mezisoucetu
        /// </summary>
        private void ResetTotals ()
        {
            _timeTotal = 0;
            _timeOverhaul = 0;
            _tosTotal = 0;
            _tosOverhaul = 0;
            _tachTotal = 0;
            _tachOverhaul = 0;
            _hobbsTotal = 0;
            _hobbsOverhaul = 0;
            _cyclesTotal = 0;
            _cyclesOverhaul = 0;
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro hodiny
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="time">Cas letu v minutach</param>
        /// <param name="acroTime">Cas akrobaticky v minutach</param>
        protected void SetTotalTimeIncrement (DataRow row, int time, int acroTime)
        {
            // colMinutes is passed as null. SetTimeIncrement writes only colHours, as an
            // accumulated number of minutes.
            this.SetTimeIncrement (row, ref _timeTotal, time, acroTime, _initStateTotalHours, _tblBook.colTotalHours, null);
        }

        /// <summary>
        /// Vypocet stavu pri generalce pro hodiny
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="time">Cas letu v minutach</param>
        /// <param name="acroTime">Cas akrobaticky v minutach</param>
        protected void SetOverhaulTimeIncrement (DataRow row, int time, int acroTime)
        {
            this.SetTimeIncrement (row, ref _timeOverhaul, time, acroTime, _initStateOverhaulHours, _tblBook.colOverhaulHours, null);
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro TOs
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="tos">Pocet vzletu a pristani v radku</param>
        protected void SetTotalTOsIncrement (DataRow row, int tos)
        {
            this.SetTOsIncrement (row, ref _tosTotal, tos, _initStateTotalTOs, _tblBook.colTotalTOs);
        }

        /// <summary>
        /// Vypocet stavu pri generalce pro TOs
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="tos">Pocet vzletu a pristani v radku</param>
        protected void SetOverhaulTOsIncrement (DataRow row, int tos)
        {
            this.SetTOsIncrement (row, ref _tosOverhaul, tos, _initStateOverhaulTOs, _tblBook.colOverhaulTOs);
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro CSA-II cykly
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="cycles">CSA-II - cykly v radku</param>
        protected void SetTotalCyclesIncrement (DataRow row, int cycles)
        {
            this.SetCyclesIncrement (row, ref _cyclesTotal, cycles, _initStateTotalCycles, _tblBook.colTotalCycles);
        }

        /// <summary>
        /// Vypocet stavu pri generalce pro CSA-II cykly
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="cycles">CSA-II - cykly v radku</param>
        protected void SetOverhaulCyclesIncrement (DataRow row, int cycles)
        {
            this.SetCyclesIncrement (row, ref _cyclesOverhaul, cycles, _initStateOverhaulCycles, _tblBook.colOverhaulCycles);
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro tachometr
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="tach">Tachometr</param>
        protected void SetTotalTachIncrement (DataRow row, decimal tach)
        {
            this.SetCountIncrement (row, ref _tachTotal, tach, _initStateTotalTach, _tblBook.colTotalTACH);
        }

        /// <summary>
        /// Vypocet stavu pri generalce pro tachometr
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="tach">Tachometr</param>
        protected void SetOverhaulTachIncrement (DataRow row, decimal tach)
        {
            this.SetCountIncrement (row, ref _tachOverhaul, tach, _initStateOverhaulTach, _tblBook.colOverhaulTACH);
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro HOBBS a PTC
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="hobbs">HOBBS a PTC</param>
        protected void SetTotalHobbsIncrement (DataRow row, decimal hobbs)
        {
            this.SetCountIncrement (row, ref _hobbsTotal, hobbs, _initStateTotalHobbs, _tblBook.colTotalHOBBS);
        }

        /// <summary>
        /// Vypocet stavu pri generalce pro HOBBS a PTC
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="hobbs">HOBBS a PTC</param>
        protected void SetOverhaulHobbsIncrement (DataRow row, decimal hobbs)
        {
            this.SetCountIncrement (row, ref _hobbsOverhaul, hobbs, _initStateOverhaulHobbs, _tblBook.colOverhaulHOBBS);
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro Hodiny za dany tip.
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="timeTotal">Mezisoucet</param>
        /// <param name="time">Cas letu v minutach</param>
        /// <param name="acroTime">Cas akrobaticky v minutach</param>
        /// <param name="colHours">Bunka - hodiny</param>
        /// <param name="colMinutes">Bunka - minuty</param>
        protected void SetTimeIncrement (DataRow row, ref int timeTotal, int time, int acroTime, AirplaneInitialStateRow initState, DataColumn colHours, DataColumn colMinutes)
        {
            // Filtrace datumem pocatecniho stavu
            if (!this.CheckInitStateDateRestriction (initState, row))
            {
                return;
            }

            bool isAcro = Convert.ToBoolean (row[_tblBook.colIsAcro]);
            // When the flight is marked acro, the minutes are recomputed against the initial state
            // of this particular total. The same flight can therefore add a different amount to
            // the total and overhaul hours.
            if (isAcro && MultipleFlightTimeWithAcroCoef)
            {
                time = RecomputeAggregateFlightTimeWithAcro (time, acroTime, Convert.ToDateTime (row[_tblBook.colDate]), initState);
            }

            // The minutes are added even when initState is null, but then no cell is written, so
            // the sum is only kept internally.
            timeTotal += time;
            if (initState != null)
            {
                row[colHours] = timeTotal;
            }
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro TOs za dany tip.
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="tosTotal">Mezisoucet</param>
        /// <param name="tos">Pocet vzletu a pristani v radku</param>
        /// <param name="col">Column</param>
        private void SetTOsIncrement (DataRow row, ref int tosTotal, int tos, AirplaneInitialStateRow initState, DataColumn col)
        {
            // Filtrace datumem pocatecniho stavu
            if (!this.CheckInitStateDateRestriction (initState, row))
            {
                return;
            }

            tosTotal += tos;
            if (initState != null)
            {
                row[col] = tosTotal;
            }
        }

        /// <summary>
        /// Vypocet celkoveho stavu pro CSA-II cykly za dany tip
        /// </summary>
        /// <param name="row">Radek</param>
        /// <param name="cyclesTotal">Mezisoucet</param>
        /// <param name="cycles">CSA-II cykly v radku</param>
        /// <param name="initState">Pocatecni stav</param>
        private void SetCyclesIncrement (DataRow row, ref int cyclesTotal, int cycles, AirplaneInitialStateRow initState, DataColumn col)
        {
            // Filtrace datumem pocatecniho stavu
            if (!this.CheckInitStateDateRestriction (initState, row))
            {
                return;
            }

            cyclesTotal += cycles;
            if (initState != null)
            {
                row[col] = cyclesTotal;
            }
        }

        private void SetCountIncrement (DataRow row, ref decimal total, decimal count, AirplaneInitialStateRow initState, DataColumn col)
        {
            // Filtrace datumem pocatecniho stavu
            if (!this.CheckInitStateDateRestriction (initState, row))
            {
                return;
            }

            total += count;
            if (initState != null)
            {
                row[col] = total;
            }
        }

        /// <summary>
        /// Kontroluje, jestli radek ma datum vacsi, nez datum z pocatecniho navazovaciho stavu - v pripade, ze ma nastavene omezeni na datum
        /// </summary>
        /// <param name="initState">Pocatecni navazovaci stav</param>
        /// <returns>True - ano, kontroluji dale. False - nikoliv, odpovidajici radek preskakuji, tzn. do celkoveho denniku se do sekce navazovanych ho nemusim zarazovat.</returns>
        private bool CheckInitStateDateRestriction (AirplaneInitialStateRow initState, DataRow row)
        {
            // With no initial state there is no date to filter by, so every row counts.
            if (initState == null)
            {
                return true;
            }

            DateTime flightDate = Convert.ToDateTime (row[_tblBook.colDate]);
            // A StartDate of DateTime.MinValue means no restriction. Flights on the start date
            // itself are included, and only strictly earlier dates are skipped.
            if (HasInitStatesStartTime && initState.StartDate > DateTime.MinValue && flightDate < initState.StartDate)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepocita cas akrobaticky dle nastaveni na danem letadle.
        /// </summary>
        /// <param name="time">Cas letu</param>
        /// <param name="acroTime">Cas akrobaticky</param>
        /// <returns>Pocet akrobatickych minut k vypoctu.</returns>
        protected int RecomputeFlightTimeWithAcro (int time, int acroTime, DateTime flightDate)
        {
            AirplaneInitialStateRow initState = this.FindImplicitAcroInitState ();
            return AcroTimeComputer.ComputeAcroTime (time, acroTime, flightDate, initState, _airplaneDS);
        }

        /// <summary>
        /// Prepocita cas akrobaticky dle nastaveni na danem letadle.
        /// </summary>
        /// <param name="time">Cas letu</param>
        /// <param name="acroTime">Cas akrobaticky</param>
        /// <returns>Pocet akrobatickych minut k vypoctu.</returns>
        protected int RecomputeAggregateFlightTimeWithAcro (int time, int acroTime, DateTime flightDate, AirplaneInitialStateRow initState)
        {
            return AcroTimeComputer.ComputeAcroTime (time, acroTime, flightDate, initState, _airplaneDS);
        }

        /// <summary>
        /// Najde navazny stav typu AirplaneInitialStateRow, ktery nastavuje implicitni akrobaticky koeficient pro akrobatik.
        /// </summary>
        /// <returns>Navazovaci stav kterym nastavuju hdodnotu implicitniho akrobaticekho stavu</returns>
        protected AirplaneInitialStateRow FindImplicitAcroInitState ()
        {
            // Only states flagged IsComputedFromAcro are considered, and the lowest Order wins.
            // The result is null when none exists, and that null is passed on to ComputeAcroTime.
            System.Data.OrderedEnumerableRowCollection<AirplaneInitialStateRow> rowsWithAcroCoefImplicit = _airplaneDS.TableInitialStates
                .AsEnumerable ()
                .Cast<AirplaneInitialStateRow> ()
                .Where (r => r.IsComputedFromAcro)
                .OrderBy (r => r.Order);

            return rowsWithAcroCoefImplicit.FirstOrDefault ();
        }

        #endregion
    }

    #endregion

    #region AirplaneEngineBook

    /// <summary>
    /// This is the engine view of the aggregate book. Every ID for cycles, TACH and HOBBS is mapped
    /// to the same total/overhaul pair, and after each row is computed, values are copied from the
    /// chosen source columns.
    /// </summary>
    public class AirplaneEngineBook : AggregateBookBase
    {
        #region Ctor

        /// <summary>
        /// The defaults 3 and 4 match the base defaults for cycles, TACH and HOBBS.
        /// </summary>
        public AirplaneEngineBook ()
        {
            // The base constructor has already created the table by this point. These IDs are read
            // only later, when LoadBook runs.
            this._initStateTotalID = 3;
            this._initStateOverhaulID = 4;
        }

        public AirplaneEngineBook (int initStateTotalID, int initStateOverhaulID)
        {
            this._initStateTotalID = initStateTotalID;
            this._initStateOverhaulID = initStateOverhaulID;
        }

        #endregion

        #region Protected methods

        protected override AggregateBookTableBase CreateBookTable ()
        {
            return new AirplaneEngineBookTable ();
        }

        protected override void LoadInitStates ()
        {
            base.LoadInitStates ();
            // The source columns depend on the initial states, so they must be chosen after the
            // base has loaded them and before any row is processed.
            this.SetSrcColumns ();
        }

        protected override void OnInsertInitStateRow (DataRow row)
        {
            base.OnInsertInitStateRow (row);
            // The initial-state row is copied as well, so the engine columns start from the seeded
            // totals.
            this.ProcessRow (row);
        }

        protected override void OnComputeTotalRowEnd (DataRow row)
        {
            base.OnComputeTotalRowEnd (row);
            // This runs after all totals for the row have been written, so the copy sees the final
            // values.
            this.ProcessRow (row);
        }

        /// <summary>
        /// Prevede letovy denik na denik motoru.
        /// </summary>
        public AirplaneEngineBookTable TableEngineBook
        {
            get
            {
                // This is null if CreateBookTable is overridden to return another table type.
                return TableBook as AirplaneEngineBookTable;
            }
        }

        #endregion

        #region Virtual methods + properties

        protected override int InitStateTotalId
        {
            get { return _initStateTotalID; }
        }

        protected override int InitStateOverhaulId
        {
            get { return _initStateOverhaulID; }
        }

        protected override int InitStateIdCyclesTotal
        {
            get
            {
                return _initStateTotalID;
            }
        }

        protected override int InitStateIdCyclesOverhaul
        {
            get
            {
                return _initStateOverhaulID;
            }
        }

        protected override int InitStateIdTachTotal
        {
            get
            {
                return _initStateTotalID;
            }
        }

        protected override int InitStateIdTachOverhaul
        {
            get
            {
                return _initStateOverhaulID;
            }
        }

        protected override int InitStateIdHobbsTotal
        {
            get
            {
                return _initStateTotalID;
            }
        }

        protected override int InitStateIdHobbsOverhaul
        {
            get
            {
                return _initStateOverhaulID;
            }
        }

        protected override bool HasInitStatesStartTime
        {
            get
            {
                return true;
            }
        }

        protected override bool MultipleFlightTimeWithAcroCoef
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav"
        /// </summary>
        private int _initStateTotalID = -1;
        /// <summary>
        /// ID pocatecniho stavu "celkovy pocatecni stav po generalce"
        /// </summary>
        private int _initStateOverhaulID = -1;

        protected FO.Data.EntityDataColumn colSrcTime;
        protected FO.Data.EntityDataColumn colSrcTimeTotal;
        protected FO.Data.EntityDataColumn colSrcTimeOverhaul;
        #endregion

        #region Private methods

        /// <summary>
        /// Nastavim zdrojove sloupce podle navazovaciho stavu
        /// </summary>
        protected void SetSrcColumns ()
        {
            // The flight-time and hour columns are the fallback when no engine-book state exists
            // or its kind has no column set.
            colSrcTime = TableBook.colFlightTime;
            colSrcTimeTotal = TableBook.colTotalHours;
            colSrcTimeOverhaul = TableBook.colOverhaulHours;

            // The watch state is searched by InitStateTotalId as a type ID, and the first
            // undeleted IsInEnginebook row by Order is used.
            AirplaneInitialStateRow rowWatch = this.OnGetWatchInitialState (InitStateTotalId);
            if (rowWatch != null)
            {
                // rowWatch je navazovaci stav ktery jde zobrazovat v enginebooku.

                AggregateSrcColumnSet set = TableEngineBook.GetSrcColumnSet ((AirplaneInitialStateKind)rowWatch.AirplaneInitialStateKindID);
                if (set != null)
                {
                    // Podle z typu navazovaciho stavu vyberu vhodne sloupce.
                    colSrcTime = set.ColTime;
                    colSrcTimeTotal = set.ColTimeTotal;
                    colSrcTimeOverhaul = set.ColTimeOverhaul;
                }
            }
        }

        /// <summary>
        /// Najde navazovaci stav pro engine book.
        /// </summary>
        /// <param name="initStateTypeID">ID Typu navazovaciho stavu (pro jakou kategorii navazovaciho stavu letoveho deniku se ma hledat)</param>
        /// <returns>Navazovaci stav (nebo null - pokud neni nalezen).</returns>
        protected virtual AirplaneInitialStateRow OnGetWatchInitialState (int initStateTypeID)
        {
            // Undeleted rows are used here, unlike FindImplicitAcroInitState, which enumerates
            // every row.
            return AirplaneDS.TableInitialStates
                .UndeletedRows ()
                .Cast<AirplaneInitialStateRow> ()
                .Where (r => r.IsInEnginebook && r.AirplaneInitialStateTypeID == initStateTypeID)
                .OrderBy (r => r.Order).FirstOrDefault ();
        }

        protected void ProcessRow (DataRow row)
        {
            // This copies from the current source columns chosen by SetSrcColumns into the
            // engine-book columns of the same row.
            TableEngineBook.CopyValuesForAggregate (row, colSrcTime, colSrcTimeTotal, colSrcTimeOverhaul);
        }

        #endregion
    }

    #endregion

    #region AggregateBookTableBase

    /// <summary>
    /// This is the flat table for the book. Per-flight columns are read from the data, and
    /// total/overhaul columns are written by the running sums. Time values are in minutes.
    /// </summary>
    public class AggregateBookTableBase : EntityDataTable
    {
        public const string TABLE_NAME = "AggregateBookTableBase";

        #region Columns

        /// <summary>
        /// Druh polozky
        /// </summary>
        public readonly EntityDataColumn colKind = new EntityDataColumn ("Kind", typeof(AggregateBookRowKind)) { DefaultValue = AggregateBookRowKind.Normal };
        
        /// <summary>
        /// Datum letu
        /// </summary>
        public readonly EntityDataColumn colDate = new EntityDataColumn ("Date", typeof(DateTime));

        /// <summary>
        /// Pocet TOs v dane polozce letoveho denniku
        /// </summary>
        public readonly EntityDataColumn colTOs = new EntityDataColumn ("TOs", typeof(int));

        /// <summary>
        /// Pocet Cyklu za danou polozku
        /// </summary>
        public readonly EntityDataColumn colCycles = new EntityDataColumn ("Cycles", typeof(int));

        /// <summary>
        /// Hodnota tachometru
        /// </summary>
        public readonly EntityDataColumn colTACH = new EntityDataColumn ("TACH", typeof(decimal));

        /// <summary>
        /// Hodnota HOBBS a PTC
        /// </summary>
        public readonly EntityDataColumn colHOBBS = new EntityDataColumn ("HOBBS", typeof(decimal));

        /// <summary>
        /// Hodnota RIN
        /// </summary>
        public readonly EntityDataColumn colRIN = new EntityDataColumn ("RIN", typeof(decimal));

        /// <summary>
        /// Hodnota PTC
        /// </summary>
        public readonly EntityDataColumn colPTC = new EntityDataColumn ("PTC", typeof(decimal));

        /// <summary>
        /// Cas letu ktery byl realizovan v dane polozce letoveho denniku.
        /// </summary>
        public readonly EntityDataColumn colFlightTime = new EntityDataColumn ("FlightTime", typeof(int));

        /// <summary>
        /// Cas letu akrobaticky
        /// </summary>
        public readonly EntityDataColumn colAcroTime = new EntityDataColumn ("AcroTime", typeof(int));

        /// <summary>
        /// Znacka akrobatickeho letu
        /// </summary>
        public readonly EntityDataColumn colIsAcro = new EntityDataColumn ("IsAcro", typeof(bool)) { DefaultValue = false };

        /// <summary>
        /// Celkoovy pocet TOs 
        /// </summary>
        public readonly EntityDataColumn colTotalTOs = new EntityDataColumn ("TotalTOs", typeof(int));

        /// <summary>
        /// Celkovy pocet odletanych hodin
        /// </summary>
        public readonly EntityDataColumn colTotalHours = new EntityDataColumn ("TotalHours", typeof(int));

        /// <summary>
        /// Polozka pro vypocet celkoveho poctu cyklu
        /// </summary>
        public readonly EntityDataColumn colTotalCycles = new EntityDataColumn ("TotalCycles", typeof(int));

        /// <summary>
        /// Celkovy TACH
        /// </summary>
        public readonly EntityDataColumn colTotalTACH = new EntityDataColumn ("TotalTACH", typeof(decimal));

        /// <summary>
        /// Hodnota celkoveho HOBBS a PTC
        /// </summary>
        public readonly EntityDataColumn colTotalHOBBS = new EntityDataColumn ("TotalHOBBS", typeof(decimal));

        /// <summary>
        /// Hodnota celkoveho RIN
        /// </summary>
        public readonly EntityDataColumn colTotalRIN = new EntityDataColumn ("TotalRIN", typeof(decimal));

        /// <summary>
        /// Hodnota celkoveho PTC
        /// </summary>
        public readonly EntityDataColumn colTotalPTC = new EntityDataColumn ("TotalPTC", typeof(decimal));

        /// <summary>
        /// Pocet TOs od poslepdni generalni opravy
        /// </summary>
        public readonly EntityDataColumn colOverhaulTOs = new EntityDataColumn ("OverhaulTOs", typeof(int));

        public readonly EntityDataColumn colOverhaulHours = new EntityDataColumn ("OverhaulHours", typeof(int));

        /// <summary>
        /// Polozka pro vypocet cyklu od poslednio generalni opravy
        /// </summary>
        public readonly EntityDataColumn colOverhaulCycles = new EntityDataColumn ("OverhaulCycles", typeof(int));

        /// <summary>
        /// TACH od posledni generalni opravy
        /// </summary>
        public readonly EntityDataColumn colOverhaulTACH = new EntityDataColumn ("OverhaulTACH", typeof(decimal));

        /// <summary>
        /// Hodnota HOBBS a PTC od posledni generalni opravy
        /// </summary>
        public readonly EntityDataColumn colOverhaulHOBBS = new EntityDataColumn ("OverhaulHOBBS", typeof(decimal));

        /// <summary>
        /// Hodnota RIN od posledni generalni opravy
        /// </summary>
        public readonly EntityDataColumn colOverhaulRIN = new EntityDataColumn ("OverhaulRIN", typeof(decimal));

        /// <summary>
        /// Hodnota PTC od posledni generalni opravy
        /// </summary>
        public readonly EntityDataColumn colOverhaulPTC = new EntityDataColumn ("OverhaulPTC", typeof(decimal));

        /// <summary>
        /// Poznamka k dane operaci
        /// </summary>
        public readonly EntityDataColumn colNote = new EntityDataColumn ("Note", typeof (string));

        #endregion
        #region Constructors

        public AggregateBookTableBase ()
		{
            DataColumn[] columns = new DataColumn[]
            {
                this.colKind,
                colDate,
                colTOs,
                colCycles,
                colTACH,
                colHOBBS,
                colRIN,
                colPTC,
				colFlightTime,
                colAcroTime,
                colIsAcro,
                colTotalTOs,
                colTotalHours,
                colTotalCycles,
                colOverhaulTOs,
                colTotalTACH,
                colTotalHOBBS,
                colTotalRIN,
                colTotalPTC,
                colOverhaulHours,
                colOverhaulCycles,
                colOverhaulTACH,
                colOverhaulHOBBS,
                colOverhaulRIN,
                colOverhaulPTC,
                colNote
            };
			// The columns are added in this order, so positional access follows this array and not
			// the order of the field declarations.
			Columns.AddRange (columns);

			TableName = TABLE_NAME;
		}

		#endregion
    }

    #endregion
}
