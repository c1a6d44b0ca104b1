/*
 * Configures the engine-book logic for a propeller by choosing which initial-state type IDs feed
 * the total and overhaul figures. The default constructor uses IDs 5 and 6, and the other
 * constructor takes them from the caller. Hours, cycles, tach and hobbs all share that one pair.
 * The watched initial state is picked only from rows marked for the propeller book.
 */
using System.Linq;
using FO.Data;

namespace FO.Module_Accounts
{
	public class AirplanePropellerBook : AirplaneEngineBook
	{
		/// <summary>
		/// The -1 initializers are always replaced, since both constructors assign these fields.
		/// </summary>
		int _initStateTotalID = -1;
		int _initStateOverhaulID = -1;

		public AirplanePropellerBook()
		{
			_initStateTotalID = 5;
			_initStateOverhaulID = 6;
		}

		public AirplanePropellerBook(int initStateTotalID, int initStateOverhaulID)
		{
			_initStateTotalID = initStateTotalID;
			_initStateOverhaulID = initStateOverhaulID;
		}

		protected override int InitStateTotalId
		{
			get
			{
				return _initStateTotalID;
			}
		}

		protected override int InitStateOverhaulId
		{
			get
			{
				return _initStateOverhaulID;
			}
		}

		/// <summary>
		/// Cycles, Tach and Hobbs use the same total and overhaul states as flight hours.
		/// </summary>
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

		/// <summary>
		/// Among undeleted initial states marked IsInPropellerbook with the given type, returns the
		/// one with the lowest Order, or null if none match. Ties keep table order, because OrderBy
		/// is stable.
		/// </summary>
		protected override AirplaneInitialStateRow OnGetWatchInitialState(int initStateTypeID)
		{
			return AirplaneDS.TableInitialStates.UndeletedRows()
				   .Cast<AirplaneInitialStateRow>()
					.Where(r => r.IsInPropellerbook && r.AirplaneInitialStateTypeID == initStateTypeID)
					.OrderBy(r => r.Order)
					.FirstOrDefault();
		}
	}
}
