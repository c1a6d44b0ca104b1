/*
 * Single-bit flags combined with OR to pick which airplane data to load; All sets the low 16 bits.
 */
using System;


namespace FO.Module_Accounts {
  [Flags]
  public enum AirplaneLoadingComplexity {
    None = 0,
    Account = 1 << 0,
    Tariffs = 1 << 1,
    Acro = 1 << 2,
    InitialStates = 1 << 3,
    Aggregates = 1 << 4,
    Consumption = 1 << 5,
    FlightTime = 1 << 6,
    Aerodromes = 1 << 7,
    All = 0xFFFF,
  }
}
