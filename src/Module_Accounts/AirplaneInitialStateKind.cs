/*
 * Names the counter an airplane initial state records, from Hours and Takeoffs to TACH, HOBBS, RIN
 * and PTC; 0 is Unknown.
 */
using FO.Data;
using System.Data.Linq.Mapping;

namespace FO.Module_Accounts {
    public enum AirplaneInitialStateKind {
        Unknown = 0,
        Hours = 1,
        Takeoffs = 2,
        Cycles = 3,
        TACH = 4,
        HOBBS = 5,
        RIN = 6,
        PTC = 7
    }
}
