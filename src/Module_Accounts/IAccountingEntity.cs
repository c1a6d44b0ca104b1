using System.Collections.Generic;

namespace FO.Module_Accounts {
    /// <summary>
    /// IAccountingEntity - entity providing accounting entries
    /// </summary>
    public interface IAccountingEntity {
        /// <summary>
        /// GetEntries - method for getting the list of entries
        /// </summary>
        /// <returns>List of entries</returns>
        IEnumerable<AccountingEntry> GetEntries();
    }
}
