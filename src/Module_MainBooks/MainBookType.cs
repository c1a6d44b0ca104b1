/*
 * Kinds of main book, EngineBook or GliderBook, numbered from 1.
 */
namespace FO.Module_MainBooks {
  public enum MainBookType {
    EngineBook = 1,
    GliderBook = 2
  }
}
