using System;
using System.Collections.Generic;
using System.Data;

using FO.Data;

namespace FO.Module_Accounts
{
	/// <summary>
	/// Vypocet aggregatnich udaju letadla.
	/// Udaje jsou vztazene k tomu konkretni vlastnimu letadlu (ne k typu letadla).
	/// Jsou zde pouzity vsechny pocatecni stavy letadla, ktere se tykaji pocitani motohodin.
	/// Vychozi datum predstavuje nejnizsi datum z letoveho denniku (nejsou tezene start/stop casy)
	/// </summary>
	public class AggregateTotals
	{
		/// <summary>
		/// Flight data is loaded once and reused by every Get method, so later changes to the
		/// flights are not seen by this instance.
		/// </summary>
		private EntityAirplane _airplaneDS;
		private AggregateBookTableBase _tblFlightData;
		private DateTime _toDate;

		/// <summary>
		/// With no end date, all flights up to DateTime.MaxValue are counted.
		/// </summary>
		public AggregateTotals(EntityAirplane airplaneDS) : this(airplaneDS, DateTime.MaxValue) { }

		/// <summary>
		/// Cache keyed by counter name and starting state ID. Each total is computed once per
		/// instance, and the Correction properties are added outside the cache.
		/// </summary>
		Dictionary<Tuple<string, int>, int> _initStatesData = new Dictionary<Tuple<string, int>, int>();

		Dictionary<Tuple<string, int>, decimal> _initStatesDataDecimal = new Dictionary<Tuple<string, int>, decimal>();

		public AggregateTotals(EntityAirplane airplaneDS, DateTime toDate)
		{
			_airplaneDS = airplaneDS;
			_toDate = toDate;
		}

		/// <summary>
		/// Opravu aplikuje na vsechy counters, ktere jsou
		/// sectene pocatecnim stavem.
		/// </summary>
		public int CorrectionHours { get; set; }
		
		/// <summary>
		/// Opravu aplikuje na vsechy counters, ktere jsou
		/// sectene pocatecnim stavem
		/// </summary>
		public int CorrectionTOs { get; set; }

		public int CorrectionCycles { get; set; }
		public decimal CorrectionTach { get; set; }
		public decimal CorrectionHobbs { get; set; }
		public decimal CorrectionRin { get; set; }
		public decimal CorrectionPtc { get; set; }

		/// <summary>
		/// Zavola vychozi pocatecni stav a nastavi hodnoty
		/// v aggregatnim radku.
		/// </summary>
		public void SetAggregateTotals(AirplaneAggregateRow agg)
		{
			// A starting state ID of zero means the counter has no starting state, so the
			// aggregate field is left untouched. A non-zero ID that is not found throws.
			if (agg.HoursInitStateID != 0)
				agg.TotalHours = GetTotalHours(agg.HoursInitStateID) + CorrectionHours;

			if (agg.TakeoffsInitStateID != 0)
				agg.TotalTakeoffs = GetTotalTOs(agg.TakeoffsInitStateID) + CorrectionTOs;

			if (agg.CyclesInitialStateID != 0)
				agg.CyclesTotal = GetTotalCycles(agg.CyclesInitialStateID) + CorrectionCycles;

			if (agg.TachInitialStateID != 0)
				agg.TachTotal = GetTotalTach(agg.TachInitialStateID) + CorrectionTach;

			if (agg.HobbsInitialStateID != 0)
				agg.HobbsTotal = GetTotalHobbs(agg.HobbsInitialStateID) + CorrectionHobbs;

			if (agg.RinInitialStateID != 0)
				agg.RinTotal = GetTotalRin(agg.RinInitialStateID) + CorrectionRin;

			if (agg.PtcInitialStateID != 0)
				agg.PtcTotal = GetTotalPtc(agg.PtcInitialStateID) + CorrectionPtc;
		}

		/// <summary>
		/// V letovem denniku jsou doby letu pro ruzne piloty.
		/// V knize letadla je pouze jedna doba letu - ktera je nejdelsi z letoveho
		/// denniku. Tedy neni soucetem dob druhych pilotu.
		/// </summary>
		public int GetTotalHoursLogBook()
		{
			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialStateForLogBook_Hours();
			if (initState != null)
				return GetTotalHours(initState.AirplaneInitialStateID);

			return 0;
		}

		/// <summary>
		/// Celkove hodiny letadla od zacatku jeho zivota.
		/// </summary>
		public int GetTotalHours(int initStateID)
		{
			int result = 0;

			// cache                       
			if (_initStatesData.TryGetValue(Tuple.Create("Hours", initStateID), out result))
				return result;

			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialState(initStateID);
			if (initState == null)
				throw new InvalidOperationException("FO:AggregateTotals:GetTotalHours - initial state not found");
			// The total starts from the state's corrected count and adds only Normal flights on or
			// after the state's start date.
			result = initState.HoursCountWithCorrection;

			AggregateBookTableBase tbl = GetFlightData();
			foreach (DataRow r in tbl.Rows)
			{
				if ((AggregateBookRowKind)r[tbl.colKind] == AggregateBookRowKind.Normal)
				{
					int flightTime = DataUtility.ConvertField<int>(r, tbl.colFlightTime);
					int acroTime = DataUtility.ConvertField<int>(r, tbl.colAcroTime);

					// chceme pocitat pouze od daneho data pocatecniho stavu
					// predchozi pocatecni stavy jsolu pred tim.
					if (CheckInitStateDateRestriction(initState, r, tbl))
					{
						// nektere pocatecni stavy neukladaji pripocitany koeficient
						// akro casu. Musi se tedy vypocitat.
						bool isAcro = Convert.ToBoolean(r[tbl.colIsAcro]);
						// For acro flights, the time added is what ComputeAcroTime returns in
						// place of the plain flight time.
						if (isAcro)
							flightTime = Gen.AcroTimeComputer.ComputeAcroTime(flightTime,
																			  acroTime,
																			  Convert.ToDateTime(r[tbl.colDate]),
																			  initState,
																			  _airplaneDS);
						result += flightTime;
					}
				}
			}

			// The cached value excludes CorrectionHours, which SetAggregateTotals adds on each
			// call.
			_initStatesData[Tuple.Create("Hours", initStateID)] = result;
			return result;
		}

		public decimal GetTotalTach(int initStateID)
		{
			decimal result = 0;

			// cache                       
			if (_initStatesDataDecimal.TryGetValue(Tuple.Create("Tach", initStateID), out result))
				return result;

			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialState(initStateID);
			if (initState == null)
				throw new InvalidOperationException("FO:AggregateTotals:GetTotalTach - initial state not found");
			result = initState.TachCountWithCorrection;

			AggregateBookTableBase tbl = GetFlightData();
			foreach (DataRow r in tbl.Rows)
			{
				if ((AggregateBookRowKind)r[tbl.colKind] == AggregateBookRowKind.Normal)
				{
					decimal value = DataUtility.ConvertField<decimal>(r, tbl.colTACH);

					// chceme pocitat pouze od daneho data pocatecniho stavu
					// predchozi pocatecni stavy jsolu pred tim.
					if (CheckInitStateDateRestriction(initState, r, tbl))
						result += value;
				}
			}

			_initStatesDataDecimal[Tuple.Create("Tach", initStateID)] = result;
			return result;
		}

		public decimal GetTotalHobbs(int initStateID)
		{
			decimal result = 0;

			// cache                       
			if (_initStatesDataDecimal.TryGetValue(Tuple.Create("Hobbs", initStateID), out result))
				return result;

			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialState(initStateID);
			if (initState == null)
				throw new InvalidOperationException("FO:AggregateTotals:GetTotalHobbs - initial state not found");
			result = initState.HobbsCountWithCorrection;

			AggregateBookTableBase tbl = GetFlightData();
			foreach (DataRow r in tbl.Rows)
			{
				if ((AggregateBookRowKind)r[tbl.colKind] == AggregateBookRowKind.Normal)
				{
					decimal value = DataUtility.ConvertField<decimal>(r, tbl.colHOBBS);

					// chceme pocitat pouze od daneho data pocatecniho stavu
					// predchozi pocatecni stavy jsolu pred tim.
					if (CheckInitStateDateRestriction(initState, r, tbl))
						result += value;
				}
			}

			_initStatesDataDecimal[Tuple.Create("Hobbs", initStateID)] = result;
			return result;
		}
		/// <summary>
		/// V letovem denniku jsou TOs pro ruzne piloty.
		/// V knize letadla je pouze jedno TOs - ktere je nejdelsi z letoveho
		/// denniku. Tedy neni soucetem dob druhych pilotu.
		/// </summary>
		public int GetTotalTOsLogBook()
		{
			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialStateForLogBook_TO();
			if (initState != null)
				return GetTotalTOs(initState.AirplaneInitialStateID);

			return 0;
		}

		/// <summary>
		/// Celkove TOs letadla od zacatku jeho zivota.
		/// </summary>
		public int GetTotalTOs(int initStateID)
		{
			int result = 0;

			// cache                       
			if (_initStatesData.TryGetValue(Tuple.Create("TOs", initStateID), out result))
				return result;

			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialState(initStateID);
			if (initState == null)
				throw new InvalidOperationException("FO:AggregateTotals:GetTotalTOs - initial state not found");
			result = initState.TakeoffCountWithCorrection;

			AggregateBookTableBase tbl = GetFlightData();
			foreach (DataRow r in tbl.Rows)
			{
				if ((AggregateBookRowKind)r[tbl.colKind] == AggregateBookRowKind.Normal)
				{
					int takeoffs = DataUtility.ConvertField<int>(r, tbl.colTOs);
					// chceme pocitat pouze od daneho data pocatecniho stavu
					// predchozi pocatecni stavy jsolu pred tim.
					if (CheckInitStateDateRestriction(initState, r, tbl))
						result += takeoffs;
				}
			}

			_initStatesData[Tuple.Create("TOs", initStateID)] = result;
			return result;
		}

		public int GetTotalCycles(int initStateID)
		{
			int result = 0;

			// cache                       
			if (_initStatesData.TryGetValue(Tuple.Create("Cycles", initStateID), out result))
				return result;

			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialState(initStateID);
			if (initState == null)
				throw new InvalidOperationException("FO:AggregateTotals:GetTotalCycles - initial state not found");
			result = initState.CyclesCountWithCorrection;

			AggregateBookTableBase tbl = GetFlightData();
			foreach (DataRow r in tbl.Rows)
			{
				if ((AggregateBookRowKind)r[tbl.colKind] == AggregateBookRowKind.Normal)
				{
					int value = DataUtility.ConvertField<int>(r, tbl.colCycles);
					// chceme pocitat pouze od daneho data pocatecniho stavu
					// predchozi pocatecni stavy jsolu pred tim.
					if (CheckInitStateDateRestriction(initState, r, tbl))
						result += value;
				}
			}

			_initStatesData[Tuple.Create("Cycles", initStateID)] = result;
			return result;
		}

		public decimal GetTotalRin(int initStateID)
		{
			decimal result = 0;

			// cache                       
			if (_initStatesDataDecimal.TryGetValue(Tuple.Create("Rin", initStateID), out result))
				return result;

			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialState(initStateID);
			if (initState == null)
				throw new InvalidOperationException("FO:AggregateTotals:GetTotalRin - initial state not found");
			result = initState.RinCountWithCorrection;

			AggregateBookTableBase tbl = GetFlightData();
			foreach (DataRow r in tbl.Rows)
			{
				if ((AggregateBookRowKind)r[tbl.colKind] == AggregateBookRowKind.Normal)
				{
					decimal value = DataUtility.ConvertField<decimal>(r, tbl.colRIN);
					// chceme pocitat pouze od daneho data pocatecniho stavu
					// predchozi pocatecni stavy jsolu pred tim.
					if (CheckInitStateDateRestriction(initState, r, tbl))
						result += value;
				}
			}

			_initStatesDataDecimal[Tuple.Create("Rin", initStateID)] = result;
			return result;
		}

		public decimal GetTotalPtc(int initStateID)
		{
			decimal result = 0;

			// cache                       
			if (_initStatesDataDecimal.TryGetValue(Tuple.Create("Ptc", initStateID), out result))
				return result;

			AirplaneInitialStateRow initState = _airplaneDS.TableInitialStates.GetInitialState(initStateID);
			if (initState == null)
				throw new InvalidOperationException("FO:AggregateTotals:GetTotalPtc - initial state not found");
			result = initState.PtcCountWithCorretion;

			AggregateBookTableBase tbl = GetFlightData();
			foreach (DataRow r in tbl.Rows)
			{
				if ((AggregateBookRowKind)r[tbl.colKind] == AggregateBookRowKind.Normal)
				{
					decimal value = DataUtility.ConvertField<decimal>(r, tbl.colPTC);
					// chceme pocitat pouze od daneho data pocatecniho stavu
					// predchozi pocatecni stavy jsolu pred tim.
					if (CheckInitStateDateRestriction(initState, r, tbl))
						result += value;
				}
			}

			_initStatesDataDecimal[Tuple.Create("Ptc", initStateID)] = result;
			return result;
		}

		/// <summary>
		/// Loads only flights of this airplane up to _toDate from the main book table, on first
		/// use.
		/// </summary>
		private AggregateBookTableBase GetFlightData()
		{
			if (_tblFlightData == null)
			{
				_tblFlightData = new AggregateBookTableBase();

				DataManagerAirplane mgr = new DataManagerAirplane();
				mgr.LoadAggreagateBookData(_airplaneDS.TableAirplane.colAirplaneID.GetValue<int>(), _tblFlightData, _airplaneDS.MainBook.MainBookParam.DbTable, _toDate);
			}

			return _tblFlightData;
		}

		/// <summary>
		/// Hodnotu v pocatecnim stavu si claim pro urcite datum.
		/// Je tedy nutne koukat nejen na dobu, TOs atd ale taky na datum
		/// posledniho letu. Druhy PS se pocita od data nasledujiciho letu.
		/// </summary>
		private bool CheckInitStateDateRestriction(AirplaneInitialStateRow initState, DataRow row, AggregateBookTableBase table)
		{
			// A null state lets every row through. The public methods throw before they could pass
			// a null.
			if (initState == null)
				return true;

			DateTime rowDate = Convert.ToDateTime(row[table.colDate]);

			// check pocatku
			if (initState.StartDate > DateTime.MinValue)
			{
				if (rowDate < initState.StartDate)
				{
					return false;
				}
			}

			return true;
		}
	}
}
