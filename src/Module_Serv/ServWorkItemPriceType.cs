/*
 * Price kind of a service work item: Fixed at 0 or Hourly at 1.
 */
using FO.Data;
using FO.Module_Calendar;
using FO.Module_FinancialEvidence;
using FO.Module_Stores;

namespace FO.Module_Serv {
  public enum ServWorkItemPriceType {
    Fixed = 0,
    Hourly = 1
  }
}
