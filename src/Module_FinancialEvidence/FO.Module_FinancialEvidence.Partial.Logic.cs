using System.Data.Linq;
using System.Transactions;


namespace FO.Module_FinancialEvidence {
}
