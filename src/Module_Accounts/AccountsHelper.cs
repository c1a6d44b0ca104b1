using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using FO.Data;
using FO.Gen;
using FO.Module_Lists;
using FO.Module_Tools;
using FO.Users;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Helper for simple operations with the account.
    /// </summary>
    public static class AccountsHelper
    {
        /// <summary>
        /// Gets address of the account.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <returns>Address of the certain account.</returns>
        public static Address GetAddressFromAccount(int accountId)
        {   
            // An account missing from the global lookup list gives no type id, and the method then
            // returns Address.Empty without touching the database.
            string accountTypeId = GlobalLists.AccountLookupList.TableList.GetAccountTypeId(accountId);

            if (string.IsNullOrEmpty(accountTypeId))
                 return Address.Empty;

            AccountTypeInfo type = AccountTypes.GetAccountType(accountTypeId);

            if (type == AccountTypes.People)
            {
                PeopleEntity pilot = new PeopleEntity();
                pilot.LoadPeopleAccount(accountId, false, false, false, false, false, true, true, false);

                return pilot.GetAddress();
            }
            else if (type == AccountTypes.Organization)
            {
                EntityOrganization organization = new EntityOrganization();
                organization.LoadEntity(accountId);

                return organization.GetAddress();
            }

            // Account types other than people and organizations have no address source here.
            return Address.Empty;
        }

        /// <summary>
        /// Gets invoice address of the account.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <returns>Invoice address of the certain account.</returns>
        public static Address GetInvoiceAddressFromAccount(int accountId)
        {
            string accountTypeId = GlobalLists.AccountLookupList.TableList.GetAccountTypeId(accountId);

            if (string.IsNullOrEmpty(accountTypeId))
                return Address.Empty;

            AccountTypeInfo type = AccountTypes.GetAccountType(accountTypeId);

            if (type == AccountTypes.People)
            {
                PeopleEntity pilot = new PeopleEntity();
                pilot.LoadPeopleAccount(accountId, false, false, false, false, false, true, true, false);

                // Only people have a separate invoice address; organizations return their normal
                // address.
                return pilot.GetInvoiceAddress();
            }
            else if (type == AccountTypes.Organization)
            {
                EntityOrganization organization = new EntityOrganization();
                organization.LoadEntity(accountId);

                return organization.GetAddress();
            }

            return Address.Empty;
        }

        /// <summary>
        /// Fetches all pilot's account from the database.
        /// </summary>
        /// <returns>List of pilot's account.</returns>
        public static IList<int> GetPilot2Accounts(int accountId)
        {
            DataManager dm = new DataManager();
            DataTable tbl = new DataTable();

            dm.RunInDataContext(ctx =>
            {
                // The accountId argument is not used; the query returns every people account with
                // the flag set.
                ctx.FillTable("SELECT AccountID FROM tblPeople WHERE IsFooAccess=@TRUE", tbl, CommandParam.Bool("@TRUE", true));
            });

            // The column is read as a non-nullable int, so a null AccountID would throw.
            return tbl.AsEnumerable().Select(r => (int)r.Field<int>("AccountID")).ToList();
        }

        /// <summary>
        /// Checks whether the pilot is expired (its qualifications and licenses).
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="datum">Flight date.</param>
        /// <returns>True in pilot's couldn't be expired. Otherwise returns False.</returns>
        public static bool CheckPilotQualifications(int accountId, DateTime datum)
        {
            string accountTypeId = GlobalLists.AccountLookupList.TableList.GetAccountTypeId(accountId);

            // Non-person accounts, and ids unknown to the lookup list, pass the check without
            // loading anything.
            if (accountTypeId != AccountTypes.People.ID)
                return true;

            PeopleEntity pilotDS = new PeopleEntity();
            pilotDS.LoadPeopleAccount(accountId, false, true, false, false, false, true, true, false);

            // Can't check expired licence and qualifications is that pilot isn't loaded.
            if (!pilotDS.IsLoaded)
                return true;


            //Check out valid licences

            //Zjistime a nastavime isExpired
            pilotDS.TableLicences.AsEnumerable().ToList().ForEach(r =>
                pilotDS.TableLicences.SetIsExpired(r, datum));

            // A licence blocks the flight only when both the expired and warning flags are set.
            int expiredLicencesCount =
                pilotDS.TableLicences.AsEnumerable().Where(r =>
                    (r.Field<bool>(pilotDS.TableLicences.colIsExpired) && r.Field<bool>(pilotDS.TableLicences.colIsWarning)))
                    .Count();
            if (expiredLicencesCount > 0)
                return false;


            //Check out valid qualifications

            //Zjistime a nastavime isExpired, isJumperData a jump25000
            pilotDS.TableQualifications.AsEnumerable().ToList().ForEach(r =>
                pilotDS.TableQualifications.ValidateQualification(r, datum, true));

            // Same rule as licences: only rows that are both expired and warning count.
            int expiredQualificationsCount =
                pilotDS.TableQualifications.AsEnumerable().Where(r =>
                    (r.Field<bool>(pilotDS.TableQualifications.colIsExpired) && r.Field<bool>(pilotDS.TableQualifications.colIsWarning)))
                    .Count();
            if (expiredQualificationsCount > 0)
                return false;


            return true;
        }

        /// <summary>
        /// Checks whether the account is not empty for a certain flight. To check this it determines the account
        /// to charge a flight and compare its amount and a maximum negative balance
        /// to estimated flight price.
        /// </summary>
        /// <param name="accountId">Account ID.</param>
        /// <param name="airplaneId">Airplane ID.</param>
        /// <param name="ETE">Estimated flight time.</param>
        /// <param name="takeoffCount">Takeoff count.</param>
        /// <param name="flightDate">Flight date.</param>
        /// <returns>True if the account is not empty.</returns>
        public static bool CheckAccountStateForFlight(int accountId, int airplaneId, int ETE, int takeoffCount, DateTime flightDate)
        {
            string accountTypeId = GlobalLists.AccountLookupList.TableList.GetAccountTypeId(accountId);

            // Only account which is a persons can have pilot qualification - so it couldn't check the empty.
            if (accountTypeId != AccountTypes.People.ID)
                return true;

            // Пытаемся получить данные о пилоте.
            PeopleEntity pilotDS = new PeopleEntity();
            pilotDS.LoadPeopleAccount(accountId, false, false, false, false, false, true, true, false);

            // If pilot is null (аренда планеров or parachute compnay) - there is no way to check the pilot inactive.
            if (!pilotDS.IsLoaded)
                return true;

            // Determine the account to charge a flight.
            DataManagerAccount dataManager = new DataManagerAccount();
            // The charged account may differ from the pilot's own, depending on airplane and date.
            int accountIdToPayFlight = pilotDS.GetAccountIdToPayFlights(airplaneId, flightDate);

            // Evaluates a flight price.
            decimal estimatedFlightPrice = GetEstimatedFlightPrice(pilotDS, airplaneId, ETE, takeoffCount, flightDate);
            // Gets the current accunt amount. 
            decimal accountAmount = dataManager.GetAccountAmount(accountIdToPayFlight);

            // Compare estimated price vs. account amount.
            decimal difference = accountAmount - estimatedFlightPrice;

            // The balance must cover the whole estimate; for example, a balance of 500 and an
            // estimate of 520 fail, and 520 against 520 passes.
            return (difference >= 0);
        }

        /// <summary>
        /// Evaluates an estimated flight price - using a tariff, estimated flight time and takeoff count.
        /// </summary>
        /// <param name="pilotDS">Pilot instance.</param>
        /// <param name="airplaneId">Airplane ID.</param>
        /// <param name="ETE">Estimated flight time.</param>
        /// <param name="takeoffCount">Takeoff count.</param>
        /// <param name="flightDate">Date of the flight.</param>
        /// <returns>Estimated flight price.</returns>
        private static decimal GetEstimatedFlightPrice(PeopleEntity pilotDS, int airplaneId, int ETE, int takeoffCount, DateTime flightDate)
        {
            string tariff = pilotDS.GetFlightTariffCode(airplaneId, flightDate);

            if (string.IsNullOrEmpty(tariff))
                return 0;

            EntityAirplane entityAirplane = new EntityAirplane();
            entityAirplane.LoadByAirplaneId(airplaneId,
                AirplaneLoadingComplexity.Account | AirplaneLoadingComplexity.Tariffs);

            if (!entityAirplane.IsLoaded)
                return 0;

            AirplaneTariffRow airplaneTariff = entityAirplane.TableTariffs.GetTariff(tariff);

            if (airplaneTariff == null)
                return 0;

            FlightPriceComputer computor = new FlightPriceComputer();

            // ETE is passed as the computer's flight time unchanged, in the same unit the computer
            // expects for FlightTime.
            computor.FlightTime = ETE;
            computor.StartCount = takeoffCount;
            computor.PerHour = airplaneTariff.PerHour;
            computor.PerStart = airplaneTariff.PerStart;
            computor.Compute();

            return computor.FlightPrice;
        }

        /// <summary>
        /// Gets period filter for an account.
        /// </summary>
        /// <returns>Period filter.</returns>
        public static DataListLoaderPeriodFilter GetAccountInPeriodFilter()
        {
            // Returns null when the user's profile turns off period filtering, and callers treat
            // that as no filter.
            if (!User.Current.Profile.UsePeriodDateFilter)
                return null;

            DateInterval interval = EconomicalPeriodHelper.GetDateInterval();

            DataListLoaderAccountInPeriodFilter filter =
                new DataListLoaderAccountInPeriodFilter(interval.DateFrom, interval.DateTo);

            return filter;
        }
    }
}
