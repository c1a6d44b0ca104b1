using FO.Module_MainBooks;
using DCFlight = FO.Module_MainBooks.DataCache.TechnicalLogBook.Flight;
using System.Data.Linq;
using DC = FO.Data.FODataContext;
using DS = FO.Module_MainBooks.Cache.Settings;

namespace FO.Module_MainBooks {
    /// <summary>
    /// Zero is Internal, so a record with no state set counts as internal and not downloaded.
    /// </summary>
    public enum TechnicalLogBookFooState {
        Internal = 0,
        Downloaded = 1,
        Processed = 2
    }
}
