/*
 * Database upgrade step for version 652 that copies the current thread culture's currency symbol
 * into the shared common settings and saves it. Nothing is written when that symbol is missing
 * from GlobalizationManager's supported list.
 */
using System.Linq;
using System.Threading;
using FO.Data.DbUpgrade;
using FO.Globalization;
using FO.Settings;

namespace FO.DB
{
    public class BusinessUpgrador_0652 : BusinessDbUpgrader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessUpgrador_0652"/> class.
        /// </summary>
        public BusinessUpgrador_0652()
        {
            base.Version.DbVersion = 652;
        }

        /// <summary>
        /// Upgrade step(s) in single database context
        /// </summary>
        /// <param name="ctx"></param>
        public override void Upgrade(Data.DataContext ctx)
        {
            var sym = Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencySymbol;
            if (GlobalizationManager.SupportedCurrencySymbols.Contains(sym))
            {
                CommonSettings.Instance.CurrencySymbol = sym;
                // The ctx database context is never used; the change is persisted only through
                // CommonSettings.Save.
                CommonSettings.Instance.Save();
            }
        }
    }
}
