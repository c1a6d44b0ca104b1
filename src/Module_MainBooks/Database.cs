using System.Data.Linq;
using System.Transactions;
using FO.Base;
using FO.Data;
using FO.Module_Accounts;
using FO.Module_Calendar;
using FO.Module_Stores;
using DS = FO.Module_MainBooks.Cache.Settings;


namespace FO.Module_MainBooks {
}
