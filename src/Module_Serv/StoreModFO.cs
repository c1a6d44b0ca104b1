/*
 * Local store implementation that reads from the stock-place list and the stock-place data
 * manager. GetStores picks service-flagged record places. GetStockParts passes a store ID and the
 * IDs of all these stores to a supplies query and merges the rows into one part per supply.
 * GetStockPartSNs maps the serial-number rows of one supply.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Stores;

namespace FO.Module_Serv
{
    public class StoreModFO : StoreMod
    {
        public override IEnumerable<StoreInfo> GetStores()
        {
            // Only undeleted rows at record-place level with the service flag set become stores;
            // each is cast to StockPlaceRow to read its ID and name.
            var rows = StockStructure.List.TableList.UndeletedRows()
                .Where(r => r.ConvertField<int>(StockStructure.List.TableList.colLevel) == StockPlaceType.StoreRecordPlace.Level &&
                r.ConvertField<bool>(StockStructure.List.TableList.colIsForServ))
                .Select(r => (StockPlaceRow)r);

            var ret = new List<StoreInfo>();
            foreach (var store in rows)
                ret.Add(new StoreInfo
                {
                    ID = store.StockPlaceID,
                    IDS = store.StockPlaceID.ToString(),
                    Description = store.Name
                });

            return ret;
        }

        public override IEnumerable<StockPartInfo> GetStockParts(int storeID = 0)
        {
            var dm = new DataManagerStockPlace();
            // GetStores runs again on every call, so the store IDs follow the current state of the
            // stock-place list.
            var dt = dm.GetSuppliesForServ(storeID, GetStores().Select(s => s.ID));
            var ret = new List<StockPartInfo>();

            // The query can return several rows per supply, and these are merged into one part:
            // the amount is summed over the supply's amount rows (one per place and serial number;
            // the query repeats each per service tariff) and every other field is taken from the
            // first row. For example, rows with 2 and 3 give an amount of 5.
            var parts = dt.AsEnumerable().GroupBy(r => r.ConvertField<int>("StockSupplyID")).Select(k => new { Id = k.Key, g = k });
            foreach (var part in parts)
            {
                var r = new StockPartInfo
                {
                    StoreID = part.g.FirstOrDefault().ConvertField<int>("StockPlaceID"),
                    ID = part.Id,
                    IDS = part.Id.ToString(),
                    Name = part.g.FirstOrDefault().ConvertField<string>("Name"),
                    Amount = part.g.GroupBy(p => new { Place = p.ConvertField<int>("StockPlaceID"), SN = p.ConvertField<string>("SerialNumber") })
                        .Sum(a => a.First().ConvertField<decimal>("AmountWithConsumTax")),
                    PlaceName = part.g.FirstOrDefault().ConvertField<string>("PlaceName"),
                    StockSnType = part.g.FirstOrDefault().ConvertField<bool>("IsSerialNumber") ? StockSnType.SerialNumber : StockSnType.None,
                    StockType = StockType.Karta,
                    Unit = part.g.FirstOrDefault().ConvertField<string>("MeasureUnit"),
                    UnitPrice = part.g.FirstOrDefault().ConvertField<decimal>("UnitPrice"),
                    PartNumber = part.g.FirstOrDefault().ConvertField<string>("PartNumber"),
                    AirplaneTypeID = part.g.FirstOrDefault().ConvertField<int>("AirplaneTypeID")
                };

                ret.Add(r);
            }

            return ret;
        }

        public override IEnumerable<StockPartSnInfo> GetStockPartSNs(int stockPartID)
        {
            var dm = new DataManagerStockPlace();
            var dt = dm.GetSnForSupply(stockPartID);
            // The table is loaded once when this method runs, but the result is a lazy query, so
            // rows are mapped again each time it is enumerated.
            return dt.AsEnumerable().Select(r => new StockPartSnInfo
            {
                ID = r.ConvertField<int>("StockSupplySerialNumberID"),
                SN = r.ConvertField<string>("SerialNumber"),
                Amount = r.ConvertField<decimal>("AmountWithConsumTax")
            });
        }
    }
}
