using System.Data.Linq;
using System.Transactions;
using FO.Base;
using DS = FO.Module_FinancialEvidence.Cache.Settings;


namespace FO.Module_FinancialEvidence {
}
