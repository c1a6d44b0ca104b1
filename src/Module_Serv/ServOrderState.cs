/*
 * Service order states, from Planned at 0 through Closed at 4.
 */
using System.Data.Linq;
using FO.Data;

namespace FO.Module_Serv {
  public enum ServOrderState {
    Planned = 0,
    Started = 1,
    Finished = 2,
    Handovered = 3,
    Closed = 4
  }
}
