/*
 * Direction of an external move, Income or Outgoing, with Unknown at 0.
 */
namespace FO.Module_FinancialEvidence {
  public enum ExternalMoveType {
    Unknown = 0,
    Income = 1,
    Outgoing = 2
  }
}
