/*
 * Store implementation that forwards each call to POHODA.Store; GetStockParts also passes the IDs
 * of every store that GetStores returns.
 */
using System.Collections.Generic;
using System.Linq;

namespace FO.Module_Serv
{
    public class StoreModPOHODA : StoreMod
    {
        public override IEnumerable<StoreInfo> GetStores()
        {
            return POHODA.Store.GetStores();
        }

        public override IEnumerable<StockPartInfo> GetStockParts(int storeID = 0)
        {
            return POHODA.Store.GetStockParts(storeID, GetStores().Select(s => s.ID));
        }


        public override IEnumerable<StockPartSnInfo> GetStockPartSNs(int stockPartID)
        {
            return POHODA.Store.GetStockPartSNs(stockPartID);
        }
    }
}
