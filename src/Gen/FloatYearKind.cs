/*
 * Enumerates five ways of choosing a year; FixedYear is 0.
 */
namespace FO.Gen
{
    public enum FloatYearKind
    {
        FixedYear,
        ThisYear,
        LastYear,
        NextYear,
        SelectedEcoPeriod
    }
}
