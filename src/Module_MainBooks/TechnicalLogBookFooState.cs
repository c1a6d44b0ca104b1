/*
 * States Internal, Downloaded and Processed for a technical log book, stored as 0 to 2.
 */
using FO.Module_MainBooks;
using System.Data.Linq;

namespace FO.Module_MainBooks {
    public enum TechnicalLogBookFooState {
        Internal = 0,
        Downloaded = 1,
        Processed = 2
    }
}
