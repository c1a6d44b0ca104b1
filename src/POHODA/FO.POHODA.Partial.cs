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
        /// Each constant has its own value, so they give distinct values in XML.
        /// </summary>
        public const int PRIJEM = 1;
        public const int VYDEJ = 2;
    }
    #endregion
}
