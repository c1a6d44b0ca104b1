/*
 * Abstract store access whose static SM property creates one shared implementation on first use.
 * The implementation is chosen by a setting: StoreModPOHODA when ServUseExternalSystem is on,
 * otherwise StoreModFO.
 */
using System.Collections.Generic;

namespace FO.Module_Serv
{
    public abstract class StoreMod
    {
        public abstract IEnumerable<StoreInfo> GetStores();
        public abstract IEnumerable<StockPartInfo> GetStockParts(int storeID = 0);
        public abstract IEnumerable<StockPartSnInfo> GetStockPartSNs(int stockPartID);

        #region Singleton
        private static StoreMod _storeMod;
        public static StoreMod SM
        {
            get
            {
                // The setting is read only on first access; later changes to it do not switch the
                // implementation.
                if (_storeMod == null) _storeMod = CreateStoreMod();
                return _storeMod;
            }
        }

        private static StoreMod CreateStoreMod()
        {
            if (Settings.CommonSettings.Instance.ServUseExternalSystem) return new StoreModPOHODA();
            return new StoreModFO();
        }
        #endregion
    }
}
