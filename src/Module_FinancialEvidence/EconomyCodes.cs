using FO.Data;

namespace FO.Module_FinancialEvidence {
}
