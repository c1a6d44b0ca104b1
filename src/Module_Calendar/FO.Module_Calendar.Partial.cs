using FO.Module_Stores;
using DevExpress.XtraScheduler;


namespace FO.Module_Calendar {
}
