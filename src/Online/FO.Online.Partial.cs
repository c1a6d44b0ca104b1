using System;
using System.Data.Linq;
using System.Xml.Serialization;


namespace FO.Online {
  /// <summary>
  /// Úroveò oprávnìní je jedna z kombinací:
  /// 0 - žádné právo,
  /// 15 èi 127 - pouze zobrazení, 
  /// 255 - nebo 511 - administrátorský pøístup
  /// Prvních pìt "bitù" má pøiøazeny jakýsi obecný význam:
  /// 1 - právo pouze vidìt
  /// 2 - právo pøidávat, mìnit øádky
  /// 4 - právo mazat øádky
  /// 8 - právo mìnit "postupy" (rozestavìní oken, šíøky sloupcù)
  /// 16 - administrátorské právo
  /// 
  /// </summary>
  [Flags]
  public enum FOPermissionLevel {
    /// <summary>
    /// Defined levels are bit combinations: View is 15, the low four bits, and Admin is 255, eight
    /// bits.
    /// </summary>
    None = 0,
    /// <summary>
    /// Since View sets four bits, a test for one right such as delete also passes for View; check
    /// the level as a whole.
    /// </summary>
    View = 15,
    Admin = 255
  }

  /// <summary>
  /// Zero does not send, so that is what happens when nothing is set.
  /// </summary>
  public enum SendOnExitLevel {
    NotSend = 0,
    Remind = 1,
    AutoSend = 2,
  }

  /// <summary>
  /// XmlEnum names hold the number as text, so the XML carries numbers, not names.
  /// </summary>
  [Serializable]
  public enum ServiceStatus {
    [XmlEnum("0")]
    Unknown = 0,
    [XmlEnum("1")]
    OK = 1,
    [XmlEnum("2")]
    Exception = 2,
    [XmlEnum("3")]
    SecurityError = 3,
    [XmlEnum("4")]
    LicenceError = 4,
    [XmlEnum("5")]
    UnregisteredOrg = 5,
    [XmlEnum("6")]
    AppError = 6,
    /// <summary>
    /// SetEmailFrom and SetEmailTo are statuses, not settings.
    /// </summary>
    [XmlEnum("7")]
    SetEmailFrom = 7,
    [XmlEnum("8")]
    SetEmailTo = 8,
    [XmlEnum("9")]
    WrongYear = 9,
    [XmlEnum("10")]
    WrongVersion = 10,
  }

}
