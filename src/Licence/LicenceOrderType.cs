/*
 * Two licence order kinds numbered from 1; zero matches neither.
 */
namespace FO.Licence
{
    public enum LicenceOrderType
    {
        Full = 1,
        Upgrade = 2,
    }
}
