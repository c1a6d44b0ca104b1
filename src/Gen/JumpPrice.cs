/*
 * Computes a jump's flight price and total price, either from a parachute price list by drop
 * height or from a flight tariff, as chosen by UseParaPriceList. Callers set the inputs, call
 * Compute, then read FlightPrice and TotalPrice. On both paths the total is the flight price plus
 * PerParaDrop. Reset zeroes the numeric inputs and both results, but leaves UseParaPriceList and
 * PriceListItems as they are.
 */
using System;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Lists;
using System.Data;

namespace FO.Gen
{
	public class JumpPrice
	{
		#region Properties

		public bool UseParaPriceList
		{
			get; set;
		}

		#region Airplane paraprice list

		public AirplaneParaPriceListItemRow[] PriceListItems
		{
			get; set;
		}

		public int DropHeight
		{
			get; set;
		}
		#endregion

		#region Flight tariff

		public decimal TimeShare
		{
			get; set;
		}

		public decimal TimeShareEngineHours
		{
			get;
			set;
		}

		public int StartCount
		{
			get;
			set;
		}

		public decimal PerHour
		{
			get; set;
		}

		public decimal PerStart
		{
			get; set;
		}

		public decimal PerEngineHour
		{
			get;
			set;
		}

		public decimal PerParaDrop
		{
			get;
			set;
		}

		#endregion

		private decimal _flightPrice;
		public decimal FlightPrice
		{
			get { return _flightPrice; }
		}

		private decimal _totalPrice;
		public decimal TotalPrice
		{
			get { return _totalPrice; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// inicializuj interni vstupni hodnoty
		/// </summary>
		public void Reset()
		{
			TimeShare = 0;
			TimeShareEngineHours = 0;
			StartCount = 0;
			PerHour = 0;
			PerEngineHour = 0;
			PerStart = 0;
			PerParaDrop = 0;
			DropHeight = 0;
			_flightPrice = 0;
			_totalPrice = 0;
		}

		public void Compute()
		{
			if (UseParaPriceList)
			{
				ComputeByParaPriceList();
			}
			else
			{
				ComputeByFlightTariff();
			}
		}

		public void ComputeByFlightTariff()
		{
			// Hands the tariff math to FlightPriceComputer. TimeShare becomes its flight time and
			// TimeShareEngineHours its engine hours.
			FlightPriceComputer computer = new FlightPriceComputer();
			computer.PerStart = PerStart;
			computer.PerHour = PerHour;
			computer.PerEngineHour = PerEngineHour;
			computer.StartCount = StartCount;
			computer.FlightTime = TimeShare;
			computer.EngineHours = TimeShareEngineHours;
			computer.Compute();

			_flightPrice = computer.TotalPrice;
			_totalPrice = computer.TotalPrice + PerParaDrop;
		}

		public void ComputeByParaPriceList()
		{
			// With no price list the total is zeroed and PerParaDrop is not added.
			if (PriceListItems == null)
			{
				_totalPrice = 0;
				return;
			}

			_totalPrice = TariffByHeight(DropHeight);
			_flightPrice = _totalPrice;
			_totalPrice = _totalPrice + PerParaDrop;
		}

		private decimal TariffByHeight(int height)
		{
			decimal resAmount = 0;
			if (PriceListItems != null)
			{
				// Takes the lowest tier at or above the drop height. With tiers at 1000 and 3000,
				// a drop of 2000 gets the 3000 tier's amount.
				var itms = (from r in PriceListItems.Cast<AirplaneParaPriceListItemRow>()
							where r.Height >= height
							orderby r.Height
							select r);
				if (itms.Count() > 0)
				{
					resAmount = itms.First().Amount;
				}
				else
				{
					// When the drop is above every tier, the highest tier is used, so a 4000 drop
					// with the same tiers also gets the 3000 amount. An empty list leaves the
					// result at 0.
					var itmsByHeight = (from r in PriceListItems.Cast<AirplaneParaPriceListItemRow>()
										orderby r.Height descending
										select r);
					if (itmsByHeight.Count() > 0)
					{
						resAmount = itmsByHeight.First().Amount;
					}
				}
			}

			return resAmount;
		}

		#endregion
	}
}
