/*
 * Kinds of training time, Dual, Solo, IFR and Sim, numbered 1 to 4.
 */
using FO.Module_Stores;
using FO.Module_Accounts;
using FO.Module_Calendar;
using FO.Module_MainBooks;
using System.Data.Linq;


namespace FO.Module_School {
  public enum TrainingTimeKind {
    Dual = 1,
    Solo = 2,
    IFR = 3,
    Sim = 4
  }
}
