using System.Data.Linq;
using FO.Base;
using FO.Data;
using FO.Module_Stores;
using DS = FO.Module_Serv.Cache.Settings;
using System.Xml.Serialization;
using FO.Module_Calendar;
using DC = FO.Data.FODataContext;

namespace FO.Module_Serv {
}
