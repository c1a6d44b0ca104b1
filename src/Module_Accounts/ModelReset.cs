using FO.Data;
using DxLib;
using FO.Module_Accounts;

namespace FO.Module_Accounts {
}
