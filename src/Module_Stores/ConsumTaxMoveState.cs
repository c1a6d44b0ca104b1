/*
 * State of a ConsumTax move, visible only inside this assembly: OK or Warning.
 */
namespace FO.Module_Stores {
    internal enum ConsumTaxMoveState {
        OK = 0,
        Warning = 1
    }


}
