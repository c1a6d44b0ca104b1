using FO.Data;
using DxLib;
using FO.Module_Accounts;
using DC = FO.Module_Accounts.AggregateBookDataContext;

namespace FO.Module_Accounts {
}
