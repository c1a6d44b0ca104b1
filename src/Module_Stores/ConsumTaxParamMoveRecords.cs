/*
 * Per-user, year-based settings that GetConsumTaxParam turns into a ConsumTaxParam covering one
 * calendar year. Default reads the settings from the current user's profile on every access. When
 * they are absent, it creates them with Year taken from the current economical period and stores
 * them back in the profile.
 */
using System;
using System.Collections.Generic;
using FO.Data;


namespace FO.Module_Stores
{
	/// <summary>
	/// Parametr Stores cash balance
	/// </summary>
	public class ConsumTaxParamMoveRecords
	{
		public ConsumTaxParamMoveRecords()
		{		
		}

		static ConsumTaxParamMoveRecords _default = null;
		static public ConsumTaxParamMoveRecords Default
		{
			get
			{
				_default = Users.User.Current.Profile.ConsumTaxParamMoveRecords;
				if (_default == null)
				{
					_default = new ConsumTaxParamMoveRecords();
					_default.Year = EconomicalPeriodManager.Current.Year;
					Users.User.Current.Profile.ConsumTaxParamMoveRecords = _default;
				}

				return _default;
			}
		}

		// for nonaerial flights
		List<string> _nonAerialWorkFlightTypes = new List<string>();
		public List<string> NonAerialWorkFlightTypes { get { return _nonAerialWorkFlightTypes; } }


		// include movements without invoice
		public bool IncludeRecordOnlyMovements { get; set; }

		public int Year { get; set; }

		public int StockSupplyID { get; set; }
		public int StockSupplyIDForFlightComputation { get; set; }

		public ConsumTaxParam GetConsumTaxParam ()
		{
			ConsumTaxParam prm = new ConsumTaxParam ();
			// Year Y gives 1 January to 31 December of Y at midnight; Year must lie between 1 and
			// 9999, or the DateTime constructor throws.
			prm.DateFrom = new DateTime(Year, 1, 1);
			prm.DateTo = new DateTime(Year, 12, 31);
			// Exactly one supply ID is passed; StockSupplyIDNegation and ComputationType keep
			// their defaults.
			prm.StockSupplyIDs.Add(StockSupplyID);
			// Items are copied one by one, so later edits to either list do not affect the other.
			_nonAerialWorkFlightTypes.ForEach(t => { prm.NonAerialWorkFlightTypes.Add(t); });
			prm.StockSupplyIDForFlightComputation = StockSupplyIDForFlightComputation;
			prm.IncludeRecordOnlyMovements = IncludeRecordOnlyMovements;

			return prm;
		}
	}

}
