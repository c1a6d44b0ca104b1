using System.Data.Linq;
using FO.Base;
using FO.Data;
using DS = FO.Module_Stores.Cache.Settings;
using DC = FO.Data.FODataContext;

namespace FO.Module_Stores {
    /// <summary>
    /// Zero stays Unknown; only stock moves and flights are real sources.
    /// </summary>
    internal enum ConsumTaxMoveType {
        Unknown = 0,
        StockMove = 1,
        Flight = 2
    }
}
