using System.Data.Linq;
using FO.Data;
using DC = FO.Data.FODataContext;

namespace FO.Module_Serv {
}
