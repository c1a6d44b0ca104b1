using System.Data.Linq;
using System.Transactions;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Calendar;
using FO.Module_Stores;


namespace FO.Module_MainBooks {
}
