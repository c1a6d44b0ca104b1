/*
 * Two export targets numbered from 1, so zero matches neither.
 */
namespace FO.Interchange
{
    public enum InterchangeExportType
    {
        ForLessor = 1,
        ForService = 2,
    }
}
