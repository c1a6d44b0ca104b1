/*
 * Holds the Czech and British English cultures, with Czech as the default, and the list of
 * supported currency symbols. The UI helpers switch Thread.CurrentThread.CurrentUICulture either
 * for good or around one action. The currency helpers apply the symbol stored in CommonSettings to
 * the formatting culture. They build a fresh culture from the thread's LCID, override its currency
 * symbol and assign it to the calling thread only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using FO.Settings;

namespace FO.Globalization
{
    /// <summary>
    /// Globalization class for manipulation of textonly
    /// </summary>
    public static class GlobalizationManager
    {
        /// <summary>
        /// The LCID for czech culture
        /// </summary>
        public const int LCID_CZECH = 1029;

        /// <summary>
        /// The LCID for english culture
        /// </summary>
        public const int LCID_EN_GB = 2057;

        /// <summary>
        /// Czech culture info
        /// </summary>
        public static readonly CultureInfo CultureCzech;

        /// <summary>
        /// English culture info
        /// </summary>
        public static readonly CultureInfo CultureEN;

        /// <summary>
        /// The default lCID
        /// </summary>
        public const int DEFAULT_LCID = LCID_CZECH;

        /// <summary>
        /// The default culture
        /// </summary>
        public static readonly CultureInfo CultureDefault;

        /// <summary>
        /// Runs once before first use, so SupportedCurrencySymbols and the culture fields are
        /// always set by the time any member is read.
        /// </summary>
        static GlobalizationManager()
        {
            _supportedCurrencySymbols = new [] { "Kč", "€" };

            CultureCzech = CultureInfo.GetCultureInfo(LCID_CZECH);
            CultureEN = CultureInfo.GetCultureInfo(LCID_EN_GB);

            // Default culture is czech culture
            CultureDefault = CultureCzech;
        }

        /// <summary>
        /// All supported currency symbols
        /// </summary>
        public static IEnumerable<string> SupportedCurrencySymbols
        {
            get { return _supportedCurrencySymbols; }
        }
        static readonly string[] _supportedCurrencySymbols;
        
        public static CultureInfo CurrentUICulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        public static bool IsEnglish
        {
            // Only the LCID is compared, so English cultures other than en-GB (2057) count as not
            // English.
            get { return CurrentUICulture.LCID == LCID_EN_GB; }
        }

        /// <summary>
        /// Sets the UI culture for the current thread
        /// </summary>
        /// <param name="lcid">specific culture</param>
        public static void SetUICulture(int lcid)
        {
            // An unknown LCID makes GetCultureInfo throw, which leaves the thread's UI culture
            // unchanged.
            var cInfo = CultureInfo.GetCultureInfo(lcid);
            if (cInfo != null)
            {
                Thread.CurrentThread.CurrentUICulture = cInfo;
            }
        }

        /// <summary>
        /// Executes a delegate under a specific UI culture
        /// </summary>
        /// <param name="lcid">new UICulture</param>
        /// <param name="proc">action to perform</param>
        public static void SetUICultureForAction(int lcid, Action proc)
        {
            var origCultInfo = Thread.CurrentThread.CurrentUICulture;
            // The original culture is restored only after proc returns normally; if proc throws,
            // the restore line is not reached and the new culture stays on the thread.
            SetUICulture(lcid);
            if (proc != null)
                proc();
            if (origCultInfo != null)
                Thread.CurrentThread.CurrentUICulture = origCultInfo;
        }

        /// <summary>
        /// Nastavi pres vsechna vlakna predvolenou menu
        /// </summary>
        public static void SetCurrencySymbol()
        {
            // Returns early when no symbol is stored, and also when the thread already shows the
            // same symbol, so no new culture is built needlessly.
            if (string.IsNullOrEmpty(CommonSettings.Instance.CurrencySymbol)) return;
            
            // Je symbol uz nastavenej a je stejnej?
            if (CommonSettings.Instance.CurrencySymbol == Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencySymbol)
            {
                return;
            }

            // A CultureInfo constructed from an LCID is writable, which is why its NumberFormat
            // can be changed here, whereas instances from GetCultureInfo are read-only.
            var culture = GetCultureWithCurrencySymbol(CommonSettings.Instance.CurrencySymbol);
            culture.NumberFormat.CurrencySymbol = CommonSettings.Instance.CurrencySymbol;
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Returns the culture info with specified currency symbols
        /// </summary>
        /// <param name="currencySymbol">The currency symbol.</param>
        public static CultureInfo GetCultureWithCurrencySymbol(string currencySymbol)
        {
            // Building by LCID takes the system culture with user overrides and drops earlier
            // per-thread formatting changes; an empty symbol keeps the culture's own currency.
            var info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID);

            if (!string.IsNullOrEmpty(currencySymbol))
            {
                info.NumberFormat.CurrencySymbol = currencySymbol;
            }

            return info;
        }
    }
}
