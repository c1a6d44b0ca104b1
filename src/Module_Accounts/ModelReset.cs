using FO.Data;
using FO.Module_Accounts;

namespace FO.Module_Accounts {
}
