/*
 * Multiplies an amount by a unit price and rounds the product with a FinancialRoundingDecimals
 * built from 0.
 */
using FO.Gen;

namespace FO.Module_Serv
{
    public static class ServPartPriceComputer
    {
        public static decimal ComputePartPrice(decimal amount, decimal unitPrice)
        {
            decimal price = amount * unitPrice;
            FinancialRoundingDecimals frDec = new FinancialRoundingDecimals(0);
            return frDec.Round(price);
        }
    }
}
