/*
 * Computes each account's work activity result for a period of a year. Hours worked are compared
 * with the cumulative voluntary duty to split them into hours counted toward duty and work to be
 * paid, in points or in hours. The paid amount is rounded, the result is saved, and the person's
 * yearly totals and debt are refreshed. Callers pass a DataContext so many computations share one
 * context; the overload without one creates its own through RunInDataContextTransaction.
 * Per-account recomputation runs forward from a start period to the year's last period.
 */
using System;
using System.Data;
using FO.Data;
using FO.Module_Accounts;
using FO.Settings;

namespace FO.Module_WorkActivity
{
    public static class WorkActivityResultManager
    {
        public static void ComputeAllPeriodResults(DataContext ctx, int periodSequence, int year)
        {
            DataTable tblAccountres = DataManagerWorkActivity.GetAccountsListInPeriod(ctx, periodSequence, year);
            foreach (DataRow r in tblAccountres.Rows)
            {
                // Each account returned for the period is computed separately, in the same
                // context.
                ComputeAccountPeriodResults(ctx, r.Field<int>("AccountID"), periodSequence, year);
            }
        }

        public static void ComputeAllPeriodResults(int periodSequence, int year)
        {
            DataManager dmWA = new DataManager();
            dmWA.RunInDataContextTransaction(delegate(DataContext ctx)
            {
                // Delegates to the context overload, so all accounts are processed inside the
                // single context this wrapper supplies.
                ComputeAllPeriodResults(ctx, periodSequence, year);
            });
        }

        public static void ComputeAccountResultsFromPeriod(DataContext ctx, int accountId, int startPeriodSequence, int year)
        {
            WorkActivityPeriod endPeriod = WorkActivityPeriodManager.GetLastPeriod(year);
            // Both ends are inclusive: start 3 with last period 12 computes periods 3 through 12
            // in ascending order; a start above the last sequence computes nothing.
            for (int periodSequence = startPeriodSequence; periodSequence <= endPeriod.SequenceNumber; periodSequence++)
            {
                ComputeAccountPeriodResults(ctx, accountId, periodSequence, year);
            }
        }

        public static void ComputeAccountPeriodResults(DataContext ctx, int accountId, int periodSequence, int year)
        {
            WorkActivityPeriod period = WorkActivityPeriodManager.GetPeriodBySequence(periodSequence, year);
            if (period == null)
            {
                // A missing period stops the computation before any result is deleted or saved.
                throw new InvalidOperationException("FO:WorkActivityResultManager.ComputeAccountPeriodResult - period is null");
            }

            PeriodTotal periodTotal = DataManagerWorkActivity.GetPeriodTotal(ctx, accountId, year, periodSequence);

            if (periodTotal.RecordCount == 0)
            {
                // With no records in the period, any stored result is removed, but the person's
                // totals are still refreshed so they stop counting it.
                WorkActivityPeriodResult.DeleteAccountResult(ctx, accountId, periodSequence, year);
                RefreshPeople(accountId, year, ctx);
                return;
            }

            WorkActivityPeriodResult accountResult = WorkActivityPeriodResult.GetResultForAccount(ctx, period, 
                accountId, true);

            // All pay fields start at zero, so the unit branch not taken below leaves its fields
            // at zero.
            accountResult.PointsToPay = 0;
            accountResult.AmountToPay = 0m;
            accountResult.HoursToPay = 0m;

            // Example: period 3 with VoluntaryDutyPast 10 and VoluntaryDutyActual 12 gives 2 * 10
            // + 12 = 32 hours of duty.
            decimal duty = (periodSequence - 1) * accountResult.VoluntaryDutyPast + accountResult.VoluntaryDutyActual; // cumulative duty up to the end of the period
            decimal accountHoursToDuty = DataManagerWorkActivity.GetHoursToDutyTotalFromPrevPeriods(ctx, accountId, periodSequence, year);
            decimal accountHoursCompletedTotal = accountHoursToDuty + periodTotal.HoursFromDutyRequest; // work completed since the begining of the year
            // Negative when more hours were completed than the duty requires.
            decimal remainToDuty = duty - accountHoursCompletedTotal;

            decimal remainToDutyNonNegative = remainToDuty > 0 ? remainToDuty : 0m;

            // Example: duty 32, completed 28 gives a remainder of 4; a pay request of 3 goes
            // entirely to duty (HoursFromDutyRequest + 3), while a request of 6 counts only 4
            // toward duty. With a negative remainder, any positive request takes the else branch
            // and adds nothing.
            if (periodTotal.HoursToPayRequest <= remainToDuty) // maximum work completed is to duty, no work to pay
            {
                accountResult.HoursToDuty = periodTotal.HoursFromDutyRequest + periodTotal.HoursToPayRequest;
            }
            else
            {
                accountResult.HoursToDuty = periodTotal.HoursFromDutyRequest + remainToDutyNonNegative;
            }

            decimal remainToDutyNN = remainToDuty > 0 ? remainToDuty : 0m; // remain not negative


            if (period.Param.UnitCode == WorkActivityUnit.Point.Code)  // work unit is point
            {
                // Points are paid when the requested hours exceed the remaining duty, or whenever
                // PayWithDebt is set, even if duty is not yet met.
                if (periodTotal.HoursToPayRequest > remainToDutyNN || period.Param.PayWithDebt)
                {

                    // Example: 50 requested points, 4 hours remaining and 2.3 points per hour
                    // gives 4 * 2.3 = 9.2, truncated to 9 by the int cast, so 41 points to pay.
                    accountResult.PointsToPay = periodTotal.PointsCountRequest - (int)((remainToDutyNN) * period.Param.AvgPointsPerHour); 
                    // pocet bodu k zaplaceni = pocet bodu v uzp - hodiny do plneni * body za hodinu
                    //                        = pocet bodu v uzp - ekvivalent bodu v hod

                    if (accountResult.PointsToPay > 0)
                    {
                        // Example: 41 points at a PointValue of 5 gives 205.
                        accountResult.AmountToPay = accountResult.PointsToPay * period.Param.PointValue;
                    }
                    else
                    {
                        // A zero or negative point balance means nothing is paid.
                        accountResult.PointsToPay = 0;
                        accountResult.AmountToPay = 0m;
                    }
                }
            }
            else                    // work unit is hour
            {
                // In hour mode the whole request is reduced by the remaining duty with no
                // PayWithDebt check: 6 requested hours with 4 remaining gives 2 hours.
                accountResult.HoursToPay = periodTotal.HoursToPayRequest - remainToDutyNonNegative;  // hodiny k zaplaceni = hodiny vykonane - hodiny do plneni
                if (accountResult.HoursToPay > 0)
                {
                    // PointValue serves as the hourly rate here: 2 hours at 5 gives 10.
                    accountResult.AmountToPay = accountResult.HoursToPay * period.Param.PointValue;
                }
                else
                {
                    accountResult.HoursToPay = 0m;
                    accountResult.AmountToPay = 0m;
                }
            }

            // Rounding uses the rule from the common settings and is applied only to the final
            // amount, after either unit branch.
            accountResult.AmountToPay = CommonSettings.Instance.WorkActivityRounding.Rounding.Round(accountResult.AmountToPay);

            accountResult.Save(ctx);

            // The refresh runs after the save, so it reads the result just stored.
            RefreshPeople(accountId, year, ctx);
        }

        public static void RefreshPeople(int accountId, int year, DataContext ctx)
        {
            PeopleEntity peopleDS = new PeopleEntity();
            // Loads the account's people data with this fixed set of flags; the overload below
            // reads its account, people and work duty tables.
            peopleDS.LoadPeopleAccount(accountId, false, false, false, false, false, true, true, false);
            RefreshPeople(peopleDS, year, ctx);
        }

        public static void RefreshPeople(PeopleEntity peopleDS, int year, DataContext ctx)
        {
            int accountId = peopleDS.TableAccount.AccountId;
            WorkActivityPeriod period = WorkActivityPeriodManager.GetLastPeriod(year);
            if (period == null)
            {
                // A year without a last period leaves the person's totals unchanged.
                return;
            }

            WorkActivityPeriodResult accountResult = new WorkActivityPeriodResult()
            {
                AccountID = accountId,
                PeriodSequence = period.SequenceNumber,
                Year = year
            };
            // The amount passed on below is the one stored for the year's last period, not a sum
            // over all periods.
            DataManagerWorkActivity.LoadPeriodResult(ctx, accountResult);

            decimal accountHoursCompletedTotal = DataManagerWorkActivity.GetHoursToDutyInAllPeriods(ctx, accountId, year);
            decimal accountAmountDebt = 0m;
            decimal accountHoursDuty = peopleDS.TableWorkDuty.GetVoluntaryHours(year);

            // Example: 40 duty hours with 34 completed leaves 6, and 6 * DebetHourValue becomes
            // the debt; meeting or exceeding the duty leaves the debt at 0.
            decimal remainToDuty = accountHoursDuty - accountHoursCompletedTotal;

            if (remainToDuty > 0)
            {
                accountAmountDebt = remainToDuty * period.Param.DebetHourValue;
            }

            // Writes the completed hours, the last period's amount to pay and the debt for this
            // person and year, in the caller's context.
            DataManagerPeople.SetWorkingActivityResults(peopleDS.TablePeople.colPeopleID.GetValue<int>(), year, accountHoursCompletedTotal, 
                accountResult.AmountToPay, accountAmountDebt, ctx);
        }

        /// <summary>
        /// Same debt rule as RefreshPeople, but uses the default parameters instead of the last
        /// period's: 10 duty hours with 12 completed returns 0.
        /// </summary>
        public static decimal ComputeWorkActivityDebt(decimal hoursDuty, decimal hoursCompleted)
        {
            decimal accountAmountToPay = 0m;
            decimal remainToDuty = hoursDuty - hoursCompleted;

            if (remainToDuty > 0)
            {
                accountAmountToPay = remainToDuty * WorkActivityParam.Default.DebetHourValue;
            }

            return accountAmountToPay;
        }
    }
}
