namespace FO.Module_Serv {
  /// <summary>
  /// This enum specifies the type of S/N - None, SerialNumber, or BatchNumber
  /// </summary>
  public enum StockSnType {
    /// <summary>
    /// Stock item doesn't use S/N - None
    /// </summary>
    None = 0,
    /// <summary>
    /// Stock item uses SerialNumber S/N
    /// </summary>
    SerialNumber = 1,
    /// <summary>
    /// Stock item uses BatchNumber S/N
    /// </summary>
    BatchNumber = 2
  }
}
