using FO.Module_FinancialEvidence;
using FO.Data;
using System.Data.Linq;

namespace FO.POHODA {
    #region TpBv Partial
    /// <summary>
    /// Static class akceptující konstanty pro správné plnìní XML nodù POHODA XML
    /// </summary>
    public static class TpBv {
        /// <summary>
        /// Both constants are 1, so they give the same value in XML.
        /// </summary>
        public const int PRIJEM = 1;
        public const int VYDEJ = 1;
    }
    #endregion
}
