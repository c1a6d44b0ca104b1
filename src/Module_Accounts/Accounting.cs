/*
 * AccountingEntry pairs an account with a signed amount and a note, and AccountingEntriesList
 * collects such entries so that each account can appear once with a summed amount. Add appends
 * without merging, while the AddAggregate methods look up an entry with the same AccountId and add
 * the amount into the first one found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Windows.Forms;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Accounting entry (entry id and amount for settlement record to be created).
    /// </summary>
    public class AccountingEntry
    {
        public int AccountId { get; set; }
        public decimal Amount { get; set; }
        public string Note { get; set; }

        public void Invert()
        {
            // Flips the sign in place, so 150 becomes -150.
            Amount *= -1;
        }
    }

    public class AccountingEntriesList : IEnumerable<AccountingEntry>
    {
        private List<AccountingEntry> _list = new List<AccountingEntry>();

        public void Add(AccountingEntry entry)
        {
            _list.Add(entry);
        }

        /// <summary>
        /// Keeps the passed instance itself when the account is new, so later merges change the
        /// caller's object. On a merge, the incoming Note is dropped.
        /// </summary>
        public void AddAggregate(AccountingEntry entry)
        {
            var e = from i in _list where i.AccountId == entry.AccountId select i;
            if (e.Count() == 0)
            {
                _list.Add(entry);
                return;
            }

            e.First().Amount += entry.Amount;
        }

        /// <summary>
        /// The sign is flipped before the lookup, so it also applies when merging: an existing 100
        /// plus (30, invert) gives 70.
        /// </summary>
        public void AddAggregate(int accountId, decimal amount, bool invert = false, string note = "")
        {
            var e = from i in _list where i.AccountId == accountId select i;
            if(invert)
                amount *= -1;

            // The note is only used when a new entry is created; merging keeps the existing
            // entry's note.
            if (e.Count() == 0)
            {
                AccountingEntry entry = new AccountingEntry { AccountId = accountId, Amount = amount, Note = note };
                _list.Add(entry);
                return;
            }

            e.First().Amount += amount;
        }

        public void AddAggregateRange(IEnumerable<AccountingEntry> entries)
        {
            foreach (AccountingEntry entry in entries)
                AddAggregate(entry);
        }

        /// <summary>
        /// AccountingEntry does not override Equals, so this removes only that exact instance, not
        /// another entry for the same account.
        /// </summary>
        public void Remove(AccountingEntry entry)
        {
            _list.Remove(entry);
        }


        #region IEnumerable<AccountingEntry> Members

        public IEnumerator<AccountingEntry> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion
    }

}
