using System.Data.Linq.Mapping;
using FO.Data;
using FO.Module_Calendar;
using System.Data.Linq;
using DC = FO.Data.FODataContext;
using DS = FO.Module_Accounts.Cache.Settings;

namespace FO.Module_Accounts {
}
