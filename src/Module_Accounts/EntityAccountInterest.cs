/*
 * Holds one interest calculation as a header row plus per-account item rows, linked by the
 * InterestToItems relation on AccountInterestID. Loading, saving and deleting go through
 * DataManagerAccountInterest, and loading then fills each item's account index and name from the
 * global account lookup. ComputeAccountInterests walks day by day over the header's date range. It
 * accrues interest on the part of the balance above CreditLimit or below DebitLimit, then writes
 * the rounded totals into that account's item row. Saving reloads everything so the rows show what
 * the save produced.
 */
using System;
using System.Data;

using FO.Settings;
using FO.Data;
using FO.Users;
using FO.Module_Lists;


namespace FO.Module_Accounts
{
    public class EntityAccountInterest : EntityDataSet
    {
        #region Vlastnosti a Metody

        #region Formula/Intrest

        /// <summary>
        /// Decimal places kept on the daily rate derived from a yearly rate and on each day's
        /// interest before it is summed.
        /// </summary>
        private const int DAILY_RATE_DECIMALS = 8;
        private const int INTEREST_DECIMALS_DAILY = 8;
        private const int INTEREST_DECIMALS_TOTAL = 2;

        #endregion Formula/Intrest

        private AccountInterestTable _tblInterest = new AccountInterestTable();
        private AccountInterestItemTable _tblItems = new AccountInterestItemTable();
        private DataManagerAccountInterest _dm = new DataManagerAccountInterest();

        
        public EntityAccountInterest()
        {
            Tables.Add(_tblInterest);
            Tables.Add(_tblItems);
            Relations.Add("InterestToItems", _tblInterest.colAccountInterestID, _tblItems.colAccountInterestID);
        }

        /// <summary>
        /// Starts a fresh header with no items; both yearly rates default to 24, which GetDailyRate
        /// turns into 0.06575342 per day.
        /// </summary>
        public override void NewEntity()
        {
            _tblItems.Clear();

            _tblInterest.NewRecord();
            _tblInterest.EntityTypedRow.CreditYearRate = 24M;
            _tblInterest.EntityTypedRow.DebitYearRate = 24M;
        }
        /// <summary>
        /// Builds the item row from the header row through NewChildRow and adds it; callers fill in
        /// the account fields.
        /// </summary>
        public AccountInterestItemRow InsertNewItem()
        {
            AccountInterestItemRow row = _tblItems.NewChildRow(_tblInterest.EntityRow) as AccountInterestItemRow;
            _tblItems.Rows.Add(row);
            return row;
        }
        /// <summary>
        /// Only header values are copied; the copy has no item rows because NewEntity clears them.
        /// </summary>
        public override EntityDataSet CopyEntity()
        {
            EntityAccountInterest entityNew = new EntityAccountInterest();
            entityNew.NewEntity();

            entityNew.TableInterest.CopyFromEntityTable(_tblInterest);
            return entityNew; // ne root record DataSet
        }

        /// <summary>
        /// Clearing first keeps rows of a previously loaded calculation from mixing with the new
        /// ones.
        /// </summary>
        public override void LoadEntity(int accountInterestId)
        {
            Clear();
            _dm.LoadAccountInterest(this, accountInterestId);
        	LoadAccountsInfo();
        }

		/// <summary>
		/// AccountIndx and AccountName come from the lookup list, not from the data manager, so
		/// this must follow every load.
		/// </summary>
		public void LoadAccountsInfo()
		{
            // chache account info
            AccountListTable alist = GlobalLists.AccountLookupList.TableList;
			foreach (AccountInterestItemRow row in _tblItems.Rows)
			{
                // Deleted rows are skipped because reading a deleted DataRow's current values
                // throws.
                if (row.RowState != DataRowState.Deleted)
                {
                    row.AccountIndx = alist.GetAccountIndex(row.AccountID);
                    row.AccountName = alist.GetAccountName(row.AccountID);
                }
			}
		}

        /// <summary>
        /// The reload clears and refills both tables, so row objects a caller held before saving no
        /// longer belong to this entity.
        /// </summary>
        public override void SaveEntity()
        {
            // vyplni audit info
            _tblInterest.SetAuditColumns(User.Current.UserName);

            // ulozi zaznam
            _dm.SaveAccountInterest(this);

            // bylo possible provest nejake prepocty!!! Proto je nutne vse nacist znovu...
            LoadEntity(_tblInterest.EntityTypedRow.AccountInterestID);
        }

        public override void DeleteEntity()
        {
            _dm.DeleteAccountInterest(this);
        }

        public override void Validate()
        {
            _tblInterest.Validate();
        }

        #region Properties

        public AccountInterestTable TableInterest { get { return _tblInterest; } }
        public AccountInterestItemTable TableItems { get { return _tblItems; } }

        #endregion Properties,

        #region Compute

        /// <summary>
        /// Calling this again for the same account overwrites that account's existing item row
        /// instead of adding a second one.
        /// </summary>
        public void ComputeAccountInterests(int accountId, DataContext ctx)
        {
            // nacist historii transakci, raily sumy aktivit
            EntityAccountActivity ent = new EntityAccountActivity();
            ent.AccountId = accountId;
            ent.From      = _tblInterest.EntityTypedRow.DateFrom;
            ent.To        = _tblInterest.EntityTypedRow.DateTo;
            ent.LoadActivity(ctx);

            // prepocita kalkulaci
            DateTime date     = _tblInterest.EntityTypedRow.DateFrom;
            DateTime dateTo   = _tblInterest.EntityTypedRow.DateTo;
            decimal rateCreditDaily = GetDailyRate(_tblInterest.EntityTypedRow.CreditYearRate);
            decimal rateDebitDaily  = GetDailyRate(_tblInterest.EntityTypedRow.DebitYearRate);
            decimal interestCreditTotal = 0M;
            decimal interestDebitTotal = 0M;
            decimal interestDailyTemp  = 0M;
            decimal balance = 0M;


            // An unset DateTo (DateTime.MinValue) becomes DateTime.MaxValue, leaving the range
            // without an upper bound.
            if (dateTo == DateTime.MinValue)
            {
                dateTo = DateTime.MaxValue;
            }

            while (date <= dateTo)
            {
                // vypocita velikost uroku za den, prictevhu si
                balance = ent.GetAmountToDate(date);
                // With both limits 0 and a daily rate of 0.06575342, a balance of 1000 adds
                // 0.6575342 to the credit total and -500 adds -0.3287671 to the debit total, so
                // debit interest is negative; a balance between the limits adds nothing.
                if (balance > _tblInterest.EntityTypedRow.CreditLimit)
                {
                    // Only the excess over the limit accrues, e.g. balance 1500 with CreditLimit
                    // 500 accrues on 1000.
                    balance = balance - _tblInterest.EntityTypedRow.CreditLimit;
                    interestDailyTemp = GetInterest(balance, rateCreditDaily);
                    interestCreditTotal += interestDailyTemp;
                }
                else if (balance < _tblInterest.EntityTypedRow.DebitLimit)
                {
                    balance = balance - _tblInterest.EntityTypedRow.DebitLimit;
                    interestDailyTemp = GetInterest(balance, rateDebitDaily);
                    interestDebitTotal += interestDailyTemp;
                }

                date = date.AddDays(1);
            }

            // Rounding to the configured AccountInterestsRounding happens once on each total,
            // after the loop.
            interestCreditTotal = CommonSettings.Instance.AccountInterestsRounding.Rounding.Round(interestCreditTotal);
            interestDebitTotal = CommonSettings.Instance.AccountInterestsRounding.Rounding.Round(interestDebitTotal);

            // pridat (prepocitat) radek o aktivite uctu
            AccountInterestItemRow row = _tblItems.FindAccountRow(accountId);
            if (row == null)
            {
                row = InsertNewItem();
            }

			row.AccountID = accountId;
            row.AccountIndx = GlobalLists.AccountLookupList.TableList.GetAccountIndex(accountId);
            row.AccountName = GlobalLists.AccountLookupList.TableList.GetAccountName(accountId);

            row.InterestCredit = interestCreditTotal;
            row.InterestDebit = interestDebitTotal;
            // A plain sum, so a negative debit part lowers the total.
            row.InterestTotal = interestCreditTotal + interestDebitTotal;

            
        }

        /// <summary>
        /// Always divides by 365 and rounds half away from zero, e.g. 24/365 = 0.065753424... gives
        /// 0.06575342.
        /// </summary>
        private decimal GetDailyRate(decimal yearRate)
        {
            decimal interestDaily = yearRate/365.0M; // denni uroveni
            return Decimal.Round(interestDaily, DAILY_RATE_DECIMALS, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// dailyRate is a percentage, hence the division by 100.
        /// </summary>
        private decimal GetInterest(decimal amount, decimal dailyRate)
        {
            decimal interest = amount*dailyRate/100.0M; // denni uroveni
            return Decimal.Round(interest, INTEREST_DECIMALS_DAILY, MidpointRounding.AwayFromZero);
        }

        #endregion Compute
        #endregion Vlastnosti a Metody

     
    }
}
