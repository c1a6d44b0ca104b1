using System.Linq;
using FO.Module_FinancialEvidence;

namespace FO.Module_Stores {
  /// <summary>
  /// The type says how consumption is worked out: a flat rate per hour, or a graph.
  /// </summary>
  public enum ConsumTaxComputationType {
    /// <summary>
    /// Uniform rate m³/hour
    /// </summary>
    A = 0,
    /// <summary>
    /// Graph from engine shutdown time.
    /// </summary>
    B = 1
  }
}
