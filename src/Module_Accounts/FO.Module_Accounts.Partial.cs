

/*
 * Kinds of pilot log book, Airplane or Glider, with 0 as Unknown.
 */
namespace FO.Module_Accounts {
  public enum PilotLogBookType {
    Unknown = 0,
    Airplane = 1,
    Glider = 2
  }
}
