using FO.Data;
using DS = FO.Module_FinancialEvidence.Cache.Settings;
using DRC = FO.Data.FODataContext;

namespace FO.Module_FinancialEvidence {
}
