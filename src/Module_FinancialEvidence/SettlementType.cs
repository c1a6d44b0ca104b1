/*
 * Settlement kinds Payment and Reciept, numbered from 1, so 0 has no name.
 */
namespace FO.Module_FinancialEvidence {
  public enum SettlementType {
    Payment = 1,
    Reciept = 2
  }
}
