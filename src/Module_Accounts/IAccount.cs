using System.Data.Linq.Mapping;
using FO.Data;
using FO.Module_Calendar;
using System.Data.Linq;

namespace FO.Module_Accounts {
}
