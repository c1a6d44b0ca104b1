/*
 * Holds the current and previous values of one account's amount, engine and glider flight times,
 * and voluntary hours, read from a DataRow's Foo-prefixed columns. The Is…Changed properties
 * compare each current/previous pair, and IsAnyChange combines all four pairs.
 */
using System;
using FO.Data;
using System.Data;

namespace FO.Module_Accounts
{
    public class AccountFooChange
    {
        public int AccountId
        {
            get;
            set;
        }

        public string AccountType
        {
            get;
            set;
        }

        public decimal? CurrentAmount
        {
            get;
            set;
        }

        public int? CurrentFlightTimeEng
        {
            get;
            set;
        }

        public int? CurrentFlightTimeGld
        {
            get;
            set;
        }

        public decimal? CurrentVoluntaryHours
        {
            get;
            set;
        }

        public decimal? PrevAmount
        {
            get;
            set;
        }

        public int? PrevFlightTimeEng
        {
            get;
            set;
        }

        public int? PrevFlightTimeGld
        {
            get;
            set;
        }

        public decimal? PrevVoluntaryHours
        {
            get;
            set;
        }

        public AccountFooChange()
        {
        }

        /// <summary>
        /// Populates every property at once from the row; see LoadFromRow for the column names.
        /// </summary>
        public AccountFooChange(DataRow row)
        {
            LoadFromRow(row);
        }

        public void LoadFromRow(DataRow row)
        {
            // AccountID and AccountType are read as non-nullable, while all the Foo columns are
            // read as nullable so that a missing value can stay null.
            AccountId = row.ConvertField<int>("AccountID");
            AccountType = row.ConvertField<string>("AccountType");
            CurrentAmount = row.ConvertField<decimal?>("FooCurrentAmount");
            CurrentFlightTimeEng = row.ConvertField<int?>("FooCurrentFlightTimeEng");
            CurrentFlightTimeGld = row.ConvertField<int?>("FooCurrentFlightTimeGld");
            CurrentVoluntaryHours = row.ConvertField<decimal?>("FooCurrentVoluntaryHours");
            PrevAmount = row.ConvertField<decimal?>("FooPrevAmount");
            PrevFlightTimeEng = row.ConvertField<int?>("FooPrevFlightTimeEng");
            PrevFlightTimeGld = row.ConvertField<int?>("FooPrevFlightTimeGld");
            PrevVoluntaryHours = row.ConvertField<decimal?>("FooPrevVoluntaryHours");
        }


        /// <summary>
        /// True as soon as any one of the four pairs differs. A pair where either side is null
        /// never counts.
        /// </summary>
        public bool IsAnyChange
        {
            get
            {
                return IsAmountChanged ||
                    IsFlightTimeEngChanged ||
                    IsFlightTimeGldChanged ||
                    IsVoluntaryHoursChanged;
            }
        }

        public bool IsAmountChanged
        {
            get
            {
                return IsChanged<decimal>(CurrentAmount, PrevAmount);
            }
        }

        public bool IsFlightTimeEngChanged
        {
            get
            {
                return IsChanged<int>(CurrentFlightTimeEng, PrevFlightTimeEng);
            }
        }

        public bool IsFlightTimeGldChanged
        {
            get
            {
                return IsChanged<int>(CurrentFlightTimeGld, PrevFlightTimeGld);
            }
        }

        public bool IsVoluntaryHoursChanged
        {
            get
            {
                return IsChanged<decimal>(CurrentVoluntaryHours, PrevVoluntaryHours);
            }
        }


        /// <summary>
        /// A pair counts as changed only when both sides have values and those values differ. For
        /// example, current 5 and previous 3 give true. Current 5 and previous null give false, so
        /// a value that appears or disappears is not reported. Nullable Equals compares the
        /// underlying values.
        /// </summary>
        private bool IsChanged<T>(T? valA, T? valB) where T : struct
        {
            if (!valA.HasValue || !valB.HasValue)
            {
                return false;
            }

            return !valA.Equals(valB);
        }
    }
}
