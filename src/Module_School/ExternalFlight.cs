using FO.Data;
using FO.Module_Accounts;
using FO.Module_Calendar;
using FO.Module_MainBooks;

namespace FO.Module_School {
}
