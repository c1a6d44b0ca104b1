/*
 * Kinds of aggregate book row; InitStates jumps to 10 after Normal.
 */
using FO.Data;
using System.Data.Linq;

namespace FO.Module_Accounts {
    public enum AggregateBookRowKind {
        Unknown = 0,
        Normal = 1,
        InitStates = 10

    }
}
