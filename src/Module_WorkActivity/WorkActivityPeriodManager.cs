/*
 * Manages the sequence of work-activity periods stored through DataManagerWorkActivity and builds
 * internal money moves from their amounts. Every lookup reloads the whole period list from the
 * data layer, so results reflect the stored state at call time, and "last" means last in the order
 * that list comes back. The static constructor creates a first period when none is stored, and
 * DeletePeriod does the same after a deletion. CloseLastPeriod closes the last period and opens
 * its successor, which may fall in a new year. It then resets people's completed hours and
 * switches the current period, which raises CurrentPeriodChanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FO.Module_FinancialEvidence;
using FO.Module_Accounts;
using FO.Module_Accounts.Reports;
using FO.Data;
using System.Data;

namespace FO.Module_WorkActivity {
    public static class WorkActivityPeriodManager {

        /// <summary>
        /// Raised after SetCurrentPeriod stores a new current period, including the switch made at
        /// the end of CloseLastPeriod.
        /// </summary>
        public static event PeriodChanged CurrentPeriodChanged;

        /// <summary>
        /// Runs before the first use of any member, so the period list is not empty when the class
        /// is first used.
        /// </summary>
        static WorkActivityPeriodManager() {
            CheckAndCreateFirstPeriod();
        }

        public static WorkActivityPeriod GetCurrentPeriod() {

            IEnumerable<WorkActivityPeriod> periodList = LoadPeriodList();
            // First throws InvalidOperationException when no stored period is marked active; if
            // several are active, the first one found is returned.
            return (from per in periodList where per.IsActive == true select per).First();
        }

        public static WorkActivityPeriod GetLastPeriod(int year) {
            IEnumerable<WorkActivityPeriod> periodList = LoadPeriodList();
            // Returns null when the year has no period.
            return (from p in periodList where p.Year == year select p).LastOrDefault();
        }

        public static WorkActivityPeriod GetLastPeriod() {
            IEnumerable<WorkActivityPeriod> periodList = LoadPeriodList();
            // Throws InvalidOperationException on an empty list, unlike the year overload, which
            // returns null.
            return periodList.Last();
        }

        public static WorkActivityPeriod GetPeriod(int sequenceNum, int year) {
            IEnumerable<WorkActivityPeriod> periodList = LoadPeriodList();
            // Null when no period matches both the sequence and the year.
            return (from p in periodList where p.SequenceNumber == sequenceNum && p.Year == year select p).FirstOrDefault();
        }

        public static void SetCurrentPeriod(int sequenceNum, int year, bool isOpen) {
            DataManagerWorkActivity data = new DataManagerWorkActivity();
            data.SetCurrentPeriod(sequenceNum, year, isOpen);
            // The event fires only after the data layer call returns, so handlers see the stored
            // change.
            OnCurrentPeriodChanged();
        }

        public static void CheckAndCreateFirstPeriod() {
            IEnumerable<WorkActivityPeriod> periodList = LoadPeriodList();
            if (periodList.Count() == 0) {
                // The first period takes the year of the current economical period and is both
                // open and active, so GetCurrentPeriod can find it.
                WorkActivityPeriod period = WorkActivityPeriod.CreateNew(1, EconomicalPeriodManager.Current.Year);
                period.IsOpen = true;
                period.IsActive = true;
                period.Save();
            }
        }

        public static WorkActivityPeriod GetPeriodBySequence(int sequenceNum, int year) {
            IEnumerable<WorkActivityPeriod> periodList = LoadPeriodList();
            return (from per in periodList where per.SequenceNumber == sequenceNum && per.Year == year select per).FirstOrDefault();
        }

        public static ClosingPeriodResult CloseLastPeriod() {
            IEnumerable<WorkActivityPeriod> periodList = LoadPeriodList();
            WorkActivityPeriod lastPepriod = (from p in periodList select p).LastOrDefault();
            // An empty period list is treated as an error here rather than as a result.
            if (lastPepriod == null) {
                throw new InvalidOperationException("FO:WorkActivityPeriodManager.CloseLastPeriod - lastPepriod is null!");
            }

            // A closed last period means closing has already happened, and nothing else is
            // changed.
            if (lastPepriod.IsOpen == false) {
                return ClosingPeriodResult.PeriodAlreadyClosed;
            }

            // The old period is saved as closed before its successor exists, so an exception in a
            // later step leaves it closed with no new open period.
            lastPepriod.IsOpen = false; ;
            lastPepriod.Save();

            // Periods per year is 12 divided by PeriodLength, rounded up. A length of 3 gives 4,
            // and a length of 5 gives 12/5 = 2 plus 1 for the remainder, so 3. A length of zero
            // throws DivideByZeroException.
            int onePeriodCount = WorkActivityParam.Default.PeriodLength;
            int onePeriodResult = 12 / onePeriodCount;
            if ((12 % onePeriodCount) > 0) {
                onePeriodResult++;
            }

            int newYear = 0;
            int newPeriodSequence = 0;

            // With 3 periods per year, closing sequence 2 opens sequence 3 of the same year, and
            // closing sequence 3 opens sequence 1 of the next year.
            if (lastPepriod.SequenceNumber < onePeriodResult) {
                newYear = lastPepriod.Year;
                newPeriodSequence = lastPepriod.SequenceNumber + 1;

            } else {
                newYear = lastPepriod.Year + 1;
                newPeriodSequence = 1;

                // A year rollover also needs an economical period for the new year, which is
                // created only if missing.
                CheckAndCreateEconomicalPeriod(newYear);
            }


            WorkActivityPeriod newPeriod = WorkActivityPeriod.CreateNew(newPeriodSequence, newYear);
            newPeriod.IsOpen = true;
            newPeriod.Save();

            // Completed hours are reset for the new period's year on every close, not only on a
            // year rollover.
            DataManagerPeople people = new DataManagerPeople();
            people.WorkActivityResetCompletedHours(newPeriod.Year);

            // Makes the new period current and raises CurrentPeriodChanged.
            SetCurrentPeriod(newPeriod.SequenceNumber, newPeriod.Year, true);

            return ClosingPeriodResult.OK;
        }

        private static void CheckAndCreateEconomicalPeriod(int year) {
            if (!EconomicalPeriodManager.YearExists(year)) {
                EconomicalPeriodManager.CreateNewEconomicalPeriod(year, false);
            }
        }

        public static IList<WorkActivityPeriod> LoadPeriodList() {
            DataManagerWorkActivity data = new DataManagerWorkActivity();
            return data.LoadPeriodList();
        }

        public static EntityInternalMove CreateInternalMoveForDebts(int year) {
           
            // Builds an unsaved internal move. Its payers are the accounts with a positive
            // work-activity amount to debt in the given year, and its amount is their total.
            EntityInternalMove entity = new EntityInternalMove();
            entity.NewEntity();

            entity.TableInternalMove.colSubject.Value = string.Format(Resources.intMoveDebtSubject, year);

            ReportDatasetPeople ds = new ReportDatasetPeople();
            DataManagerPeople data = new DataManagerPeople();
            data.LoadReportPeopleDataset(ds, year, null);
            // The query is deferred and runs twice, once for the total and once for the payer
            // rows, both over the same loaded table, so the total equals the sum of the added
            // payer amounts.
            var query = from r in ds.TablePeople.AsEnumerable()
                        where  DataUtility.ConvertField<decimal>(r, ds.TablePeople.colWorkActivityAmountToDebt) > 0          
                        select new AccountAmount<int, decimal>(r.Field<int>(ds.TablePeople.colAccountID), DataUtility.ConvertField<decimal>(r, ds.TablePeople.colWorkActivityAmountToDebt));

            decimal total = query.Sum(i => i.Amount);

            entity.TableInternalMove.colAmount.Value = total;

            foreach (var row in query) {
                entity.ProxyPayers.AddSettlementAmount(row.AccountId, row.Amount, false);
            }

            return entity;
        }

        public static EntityInternalMove CreateInternalMoveForPeriod(int periodSequence, int year) {

            // Returns a new unsaved move; SetInternalMoveByPeriod fills in its amount, recipients
            // and payers.
            EntityInternalMove entity = new EntityInternalMove();
            entity.NewEntity();

            entity.TableInternalMove.colSubject.Value = string.Format(Resources.intMoveSubject, periodSequence, year);

            SetInternalMoveByPeriod(periodSequence, year, entity);

            return entity;
        }

        public static void DeletePeriod(int periodId) {
            DataManagerWorkActivity data = new DataManagerWorkActivity();
            data.DeletePeriod(periodId);
            // If the deleted period was the only one, a fresh first period is created so the list
            // is not left empty.
            CheckAndCreateFirstPeriod();
        }

        public static void RefreshInternalMoveForPeriod(WorkActivityPeriod period) {

            // Does nothing when the period has no linked document, when the document number
            // resolves to id 0, or when the entity fails to load.
            if (string.IsNullOrEmpty(period.InternalDocNumber)) {
                return;
            }

            DataManagerInternalMove data = new DataManagerInternalMove();
            int intMoveId = data.GetInternalMoveID(period.InternalDocNumber);

            if (intMoveId == 0) {
                return;
            }

            EntityInternalMove entity = new EntityInternalMove();
            entity.LoadEntity(intMoveId);

            if (!entity.IsLoaded) {
                return;
            }

            // Existing recipient and payer rows are deleted first, so the rebuild replaces the
            // settlement lines rather than adding to them.
            foreach (System.Data.DataRow row in entity.TableRecipients.Rows) {
                row.Delete();
            }

            foreach (System.Data.DataRow row in entity.TablePayers.Rows) {
                row.Delete();
            }

            SetInternalMoveByPeriod(period.SequenceNumber, period.Year, entity);

            // Saving persists both the deletions and the newly added rows.
            entity.SaveEntity();
        }

        public static bool AllowEditPeopleWorkDuty(int year) {

            IList<WorkActivityPeriod> periodList = LoadPeriodList();

            int periodCount = (from p in periodList where p.Year == year select p).Count();

            // Editing is allowed only while the year has 0 or 1 periods; a second period in that
            // year blocks it.
            return periodCount < 2;

        }

        public static int[] GetOpenedYears() {
            DataManagerWorkActivity data = new DataManagerWorkActivity();
            return data.LoadOpenedYears();
        }

        public static int[] GetClosedYears() {
            DataManagerWorkActivity data = new DataManagerWorkActivity();
            return data.LoadClosedYear();
        }

        public static bool HasAccountRecordsInYear(int accountId, int year) {
            DataManagerWorkActivity data = new DataManagerWorkActivity();
            return data.HasAccountRecordsInYear(accountId, year);
        }


        #region Privates
        private static void SetInternalMoveByPeriod(int periodSequence, int year, EntityInternalMove entityDS) {

            PaymentToAccountsTable tblToAccounts = new PaymentToAccountsTable();
            PaymentFromAccountsTable tblFromAccounts = new PaymentFromAccountsTable();

            // Both tables are loaded for the same period sequence and year.
            tblToAccounts.LoadData(periodSequence, year);
            tblFromAccounts.LoadData(periodSequence, year);

            decimal sumPeopleAmount = (from d in tblToAccounts.AsEnumerable() select DataUtility.ConvertField<decimal>(d, tblToAccounts.colAmountToPay)).Sum();

            decimal sumDebetAccountAmount = (from d in tblFromAccounts.AsEnumerable() select DataUtility.ConvertField<decimal>(d, tblFromAccounts.colAmountFromAccount)).Sum();

            // The move amount is the sum of all amounts to pay, including zero or negative rows,
            // while only positive rows become recipients below.
            entityDS.TableInternalMove.colAmount.Value = sumPeopleAmount;

            foreach (DataRow row in tblToAccounts.Rows) {

                int tccAccountId = DataUtility.ConvertField<int>(row, tblToAccounts.colAccountID);
                decimal amount = DataUtility.ConvertField<decimal>(row, tblToAccounts.colAmountToPay);

                if (amount > 0) {
                    entityDS.ProxyRecipients.AddSettlementAmount(tccAccountId, amount, false);
                }

            }


            // Payer rows are grouped by debit account, so each account appears once: rows of 100
            // and 50 for one account give a single payer line of 150. Groups totalling zero or
            // less are skipped.
            var query = from d in tblFromAccounts.AsEnumerable()
                            group d by d.Field<int>(tblFromAccounts.colDebetAccountID) into g
                            select new AccountAmount<int, decimal>(g.Key, g.Sum(r => DataUtility.ConvertField<decimal>(r, tblFromAccounts.colAmountFromAccount)));

            foreach (var row in query) {

                if (row.Amount > 0) {
                    entityDS.ProxyPayers.AddSettlementAmount(row.AccountId, row.Amount, false);
                }
            }
        }

        private static void OnCurrentPeriodChanged() {
            // The null check covers the case of no subscribers; handlers take no arguments.
            if (CurrentPeriodChanged != null) {
                CurrentPeriodChanged();
            }
        }

        #endregion
    }
}
