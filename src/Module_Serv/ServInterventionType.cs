using System.Data.Linq;
using FO.Data;

namespace FO.Module_Serv {
}
