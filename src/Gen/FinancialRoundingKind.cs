/*
 * A closed set of rounding choices, built once in the static constructor. Each one pairs a
 * resource key with a FinancialRounding strategy. Text looks up the display string for the key.
 * List exposes the shared array, and GetRounding finds an entry by its key.
 */
using System.Collections.Generic;
using System.Linq;
using FO.Utility;

namespace FO.Gen
{
	public class FinancialRoundingKind
	{
		public string Key { get; private set; }
		public FinancialRounding Rounding { get; private set; }

		public string Text
		{
			get
			{
				return ResourcesUtility.GetGlobalString(Key);
			}
		}

		private FinancialRoundingKind()
		{
		}

		static FinancialRoundingKind()
		{
			EntireCurrency = new FinancialRoundingKind()
			{
				Key = "rounding_entireCurrency",
				Rounding = new FinancialRoundingDecimals(0)
			};

			OneDecimal = new FinancialRoundingKind()
			{
				Key = "rounding_oneDecimal",
				Rounding = new FinancialRoundingDecimals(1)
			};

			TwoDecimals = new FinancialRoundingKind()
			{
				Key = "rounding_twoDecimals",
				Rounding = new FinancialRoundingDecimals(2)
			};

			HalfCurrency = new FinancialRoundingKind()
			{
				Key = "rounding_halfCurrency",
				Rounding = new FinancialRoundingToHalf()
			};

			//do not rely on ordering for the members so far defined
			_array = null;
			// The order of this array is the order List returns, which is not the order of
			// declaration. HalfCurrency comes second, after EntireCurrency.
			_array = new[] { EntireCurrency, HalfCurrency, OneDecimal, TwoDecimals };
		}

		public static readonly FinancialRoundingKind EntireCurrency;
		public static readonly FinancialRoundingKind OneDecimal;
		public static readonly FinancialRoundingKind TwoDecimals;
		public static readonly FinancialRoundingKind HalfCurrency;
        public static readonly FinancialRoundingKind[] _array;

		public static IList<FinancialRoundingKind> List
		{
			get
			{
				return _array;
			}
		}

        public static FinancialRoundingKind GetRounding(string key)
        {
            // Returns null when no entry has the given key, and also when the key is null.
            return _array.Where(r => r.Key == key).FirstOrDefault();
        }
	}
}
