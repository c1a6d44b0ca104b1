/*
 * Recomputes stored stock amounts for a place from its movements. Movements are loaded, SetSign
 * turns each amount into a signed change, and the results are grouped by supply, supply serial
 * entry and record-only flag. Each group's sum is split into consumption-tax and other amounts and
 * handed to the place manager. ConsolidateAllPlaces repeats this for every place the structure
 * manager reports.
 */
using System.Collections.Generic;
using System.Linq;
using FO.Data;

namespace FO.Module_Stores
{
    public static class StockPlaceConsolidator
    { 
        public static void ConsolidateAllPlaces()
        {
            StockStructureManager manager = new StockStructureManager();
            int[] places = manager.GetAllRecordPlaces();
            // Each place gets its own call with fresh managers, so one place's totals do not
            // depend on another's.
            foreach (int placeID in places)
            {
                ConsolidateStockPlace(placeID);
            }
        }

        public static void ConsolidateStockPlace( int placeID )
        {
            DataManagerStockPlace manager = new DataManagerStockPlace();
            DataManagerStockMovement movementManager = new DataManagerStockMovement();
          
            List<StockMovementConsInfo> movements = movementManager.LoadMovesForConsolidation(placeID);
            // Signs must be applied before grouping, because the sums below add the converted
            // amounts.
            movements.ForEach(delegate(StockMovementConsInfo m) 
            {
                m.SetSign();
            });
            // The record-only flag is part of the key, so record-only and ordinary movements of
            // the same supply are totalled separately.
            var movByPlaces = movements.GroupBy(m => new {StockSupplyID = m.StockSupplyID, StockSupplySNID = m.StockSupplySNID, IsRecordOnly = m.IsRecordOnly});
            foreach (var plGroup in movByPlaces)
            {
                int supplyID =  plGroup.Key.StockSupplyID;
                int supplySNID = plGroup.Key.StockSupplySNID;
                bool isRO = plGroup.Key.IsRecordOnly;
                decimal debitTax = plGroup.Where(m => m.IsConsumTax).Sum(m => m.Amount);
                decimal debitCons = plGroup.Where(m => !m.IsConsumTax).Sum(m => m.Amount);
                manager.ConsolidateSupplyAmount(placeID, supplyID, supplySNID, isRO, debitTax, debitCons );
            }
        }
    }
     
    public class StockPlaceConsInfo
    {
        public int StockPlaceID { get; set; }

        public string Name { get; set; }
    }

    public class StockMovementConsInfo
    {
        public int StockMovementID { get; set; }

        public string MovementKindCode { get; set; }

        public int StockPlaceID { get; set; }

        public int TransStockPlaceID { get; set; }

        public int StockSupplyID { get; set; }

        public int StockSupplySNID { get; set; }        

        public bool IsConsumTax { get; set; }

        public bool IsRecordOnly { get; set; }

        public decimal Amount { get; set; }

        public void SetSign()
        {
            StockMovementKind kind 
                = StockMovementKind.GetKindByCode(MovementKindCode);

            bool isSourcePlaceMove
                = kind != StockMovementKind.StockTransfer;
            // A transfer counts as a source-place move only when its two place IDs differ. A
            // transfer whose place equals its transfer place keeps its amount unchanged, while
            // every other kind always goes through the source-place conversion.
            if( kind== StockMovementKind.StockTransfer && StockPlaceID != TransStockPlaceID )
            {
                isSourcePlaceMove = true;
            }  
         

            decimal sign = isSourcePlaceMove 
                ? EntityStockMovement.GetChangeAmount_SourcePlace(kind, Amount)
                : Amount;
            Amount = sign;       
        }

        public override string ToString()
        {
            return string.Format("{0} Amount: {1}, IsConsumTax: {2}, IsRO: {3}",
                MovementKindCode, Amount, IsConsumTax, IsRecordOnly );
        }
    }
}
