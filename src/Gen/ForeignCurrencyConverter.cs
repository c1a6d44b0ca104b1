/*
 * Converts a home-currency amount to foreign currency as amountHome * converseBase / converseRate,
 * with optional rounding. For example, 100 with base 1 and rate 25 gives 4. A zero rate throws
 * DivideByZeroException.
 */
using System;

namespace FO.Gen
{
    public static class ForeignCurrencyConverter
    {
        public static decimal Convert(decimal amountHome, decimal converseRate, decimal converseBase, FinancialRounding rounding)
        {
            decimal amountForeign = Convert(amountHome, converseRate, converseBase);
            return rounding.Round(amountForeign);
        }

        public static decimal Convert(decimal amountHome, decimal converseRate, decimal converseBase)
        {
            //amount(cur) = amount(hom) * converseBase / converseRate
            decimal amountForeign = amountHome * converseBase / converseRate;
            return amountForeign;
        }
    }
}
