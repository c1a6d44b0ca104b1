/*
 * Parameter set for the consumption-tax computation, kept per user in the current profile. Default
 * reads it from the profile on every access and, when it is absent, creates an empty one and
 * stores it there. The list properties return the same list instances, so callers fill them in
 * place.
 */
using System;
using System.Collections.Generic;
using FO.Data;



namespace FO.Module_Stores
{
	/// <summary>
	/// Parametr Stores cash balance
	/// </summary>
	public class ConsumTaxParam
	{
		static private ConsumTaxParam _default = null;
		static public ConsumTaxParam Default
		{
			get
			{
				// _default is overwritten on every read, so it mirrors the profile rather than
				// caching a value.
				_default = Users.User.Current.Profile.ConsumTaxParam;
				if (_default == null)
				{
					_default = new ConsumTaxParam();
					Users.User.Current.Profile.ConsumTaxParam = _default;
				}

				return _default;
			}
		}

		// for nonaerial flights
		List<string> _nonAerialWorkFlightTypes = new List<string>();
		public List<string> NonAerialWorkFlightTypes { get { return _nonAerialWorkFlightTypes; } }

		// for stockmovements
		List<int> _stockSupplyIDs = new List<int>();
		public List<int> StockSupplyIDs { get { return _stockSupplyIDs; } }

		
		// include movements without invoice
		
		public bool IncludeRecordOnlyMovements { get; set; }

		// filter
		public DateTime DateFrom { get; set; }
		public DateTime DateTo { get; set; }

		/// <summary>
		/// ConsumTaxParamMoveRecords copies its own value into this property.
		/// </summary>
		public int StockSupplyIDForFlightComputation { get; set; }

		// StockSupplyIDNegation = true => NOT IN (StockSupplyIDs)
		public bool StockSupplyIDNegation { get; set; }


		public ConsumTaxComputationType ComputationType { get; set; }

	}

}
