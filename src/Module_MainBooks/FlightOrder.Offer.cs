/*
 * Defines the flight order states; Unknown is 0 and the others use gapped values from 3 to 40, so
 * they are not consecutive.
 */
using FO.Module_Accounts;
using FO.Module_FinancialEvidence;
using FO.Module_Stores;
using FO.Module_Calendar;
using System.Data.Linq;

namespace FO.Module_MainBooks {
    /// <summary>
    /// State of a flight order
    /// </summary>
    public enum FlightOrderState {
        Unknown = 0,
        Voucher = 3,
        FooInsert = 5,
        Recieved = 10,
        Offer = 11,
        Reserved = 20,
        Executed = 30,
        Canceled = 40
    };
}
