namespace FO.Module_Serv {
  /// <summary>
  /// This enum specifies the type of stock item - maintenance card, text item, service, package
  /// </summary>
  public enum StockType {
    /// <summary>
    /// Undef is zero, the value held before a type is assigned.
    /// </summary>
    Undef = 0,
    /// <summary>
    /// Maintenance card
    /// </summary>
    Karta = 1,
    /// <summary>
    /// Text item
    /// </summary>
    Textova = 2,
    /// <summary>
    /// Service
    /// </summary>
    Sluzba = 3,
    /// <summary>
    /// Package
    /// </summary>
    Komplet = 4,
    /// <summary>
    /// Unknown &amp; ignored
    /// </summary>
    Vyrobek = 5,

    /// <summary>
    /// Unknown &amp; ignored
    /// </summary>
    Souprava = 6
  }
}
