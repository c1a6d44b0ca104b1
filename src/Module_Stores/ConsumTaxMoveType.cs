/*
 * Assembly-internal source of a ConsumTax move: StockMove or Flight, with Unknown at 0.
 */
using System.Data.Linq;
using FO.Data;

namespace FO.Module_Stores {
    internal enum ConsumTaxMoveType {
        Unknown = 0,
        StockMove = 1,
        Flight = 2
    }
}
