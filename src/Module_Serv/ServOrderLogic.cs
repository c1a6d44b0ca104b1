using System.Data.Linq;
using FO.Data;
using FO.Module_Stores;
using System.Xml.Serialization;
using FO.Module_Calendar;

namespace FO.Module_Serv {
}
