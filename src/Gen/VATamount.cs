/*
 * Splits a VAT-inclusive total into base and VAT using a rate read from the settings at
 * construction. Setting PriceTotal triggers Compute, but changing VATRate does not, so a new rate
 * must be set before PriceTotal or followed by an explicit Compute call.
 */
using System;

namespace FO.Gen
{
	/// <summary>
	/// Pomocná třída pro základ a DPH z koncové ceny
	/// </summary>
	public class VATamount
	{
		public VATamount()
		{
            VATRate = (Decimal)(double)FO.Settings.CommonSettings.Instance.VAT;
		}

		/// <summary>
		/// Koncová celková cena
		/// </summary>
		public Decimal PriceTotal
		{
			get { return this._priceTotal; }
			set 
            { 
                this._priceTotal = value;
                Compute();
            }
		}

		private Decimal _priceTotal;

		/// <summary>
		/// Základ DPH
		/// </summary>
		public Decimal PriceBase
		{
			get { return this._priceBase; }
		}

		private Decimal _priceBase;

		/// <summary>
		/// DPH
		/// </summary>
		public Decimal VAT
		{
			get { return this._vat; }
		}

		private Decimal _vat;

        public Decimal VATRate { get; set; }

        private const Int32 vatCoefDecimals=8;

        /// <summary>
        /// Výsledky
        /// </summary>
        public void Compute()
        {
            // A rate of 21 gives 21/121 rounded to 0.17355372, and a total of 121 then yields
            // 21.00000012 before the configured rounding; the base is the remainder, so base plus
            // VAT always equals the total.
            Decimal coef = this.VATRate / (100.0M + this.VATRate);
            coef = Decimal.Round(coef, vatCoefDecimals, MidpointRounding.AwayFromZero);

            this._vat = coef * this.PriceTotal;
            this._vat = RoundVAT(this._vat);
            this._priceBase = this._priceTotal - this._vat;
        }


        public static Decimal RoundVAT(Decimal amount)
        {
            return Settings.CommonSettings.Instance.VATroundingKind.Rounding.Round(amount);
        }
    }
}
