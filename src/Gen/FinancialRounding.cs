/*
 * Rounding strategies for money: each one rounds an amount and reports the largest settlement
 * rounding difference it tolerates. One rounds to a set number of decimal places, the other to the
 * nearest half unit; both round midpoints away from zero.
 */
using System;

namespace FO.Gen
{
	public abstract class FinancialRounding
	{
		public abstract decimal Round(decimal amount);
		public abstract decimal MaxSettlementRoundingDiff { get;}
	}

	public class FinancialRoundingDecimals : FinancialRounding
	{
		public int Decimals
		{
			get;
			set;
		}

		public FinancialRoundingDecimals(int decimals)
		{
			Decimals = decimals;
		}

		public override decimal Round(decimal amount)
		{
			return decimal.Round(amount, Decimals, MidpointRounding.AwayFromZero);
		}

		public override decimal MaxSettlementRoundingDiff
		{
			get 
			{
				// Example: Decimals 2 gives 10^-2 = 0.01. The value is computed as a double, then
				// cast to decimal.
				decimal d = (decimal)Math.Pow(10.0, Decimals * -1.0);
				return d; 
			}
		}
	}

	/// <summary>
	/// zaokrouhli na 1/2
	/// </summary>
	public class FinancialRoundingToHalf : FinancialRounding
	{
		public override decimal Round(decimal amount)
		{
			// Doubles, rounds to a whole number, then halves: 3.3 → 6.6 → 7 → 3.5, and 3.25 → 6.5
			// → 7 → 3.5.
			return decimal.Round(amount * 2, 0, MidpointRounding.AwayFromZero) / 2;
		}

		public override decimal MaxSettlementRoundingDiff
		{
			get	{ return 0.5M; }
		}
	}
}
