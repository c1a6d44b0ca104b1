/*
 * Queries and views over the stock-place table, a three-level hierarchy of store houses,
 * departments and record places. The levels are told apart by a level column and linked through
 * house and department parent ID columns. Views and single-row lookups build string filters on
 * level, parent ID and primary flag, sort by name and keep only current rows. The ID and name
 * helpers instead scan the table's rows with LINQ and apply no row-state filter.
 */
using System;
using System.Data;
using System.Linq;
using FO.Module_Lists;

namespace FO.Module_Stores
{
    public class StockStructureManager : ListManager<StockPlaceTable>
    {
        /// <summary>
        /// Created on the first read of StoreHouses; the same DataView is returned afterwards and,
        /// being bound to the table, follows later table changes.
        /// </summary>
        private DataView _storeHouses;
        public DataView StoreHouses
        {
            get
            {
                if (_storeHouses == null) _storeHouses = GetViewByStockPlaceType(StockPlaceType.StoreHouse);
                return _storeHouses;
            }
        }

        #region GetViewBy...
        public DataView GetViewByStockPlaceType(StockPlaceType placeType)
        {
            string filter = String.Format("{0}={1}", TableList.colLevel.ColumnName, placeType.Level);
            string sort = String.Format("{0} ASC", TableList.colName.ColumnName);
            // Each call makes a new view; only StoreHouses caches one.
            var vw = new DataView(TableList, filter, sort, DataViewRowState.CurrentRows);

            return vw;
        }

        /// <summary>
        /// Reconfigures the caller's view in place instead of creating one, so anything bound to
        /// that view keeps the same object.
        /// </summary>
        public void SetStockDepartmentsView(DataView vw, int storeHouseId)
        {
            // Both the house parent ID and the department level must match, so only department
            // rows under that house are shown.
            string filter = String.Format("{0}={1} AND {2}={3}",
                TableList.colStockHouseParentID.ColumnName, storeHouseId,
                TableList.colLevel.ColumnName, StockPlaceType.StoreDepartment.Level);
            string sort = String.Format("{0} ASC", TableList.colName.ColumnName);
            vw.Table = TableList;
            vw.RowFilter = filter;
            vw.Sort = sort;
            vw.RowStateFilter = DataViewRowState.CurrentRows;
        }

        public void SetStockRecordPlacesView(DataView vw, int stockDepartmentId)
        {
            // Unlike the departments view, record places are filtered by department parent ID
            // alone, with no level condition.
            string filter = String.Format("{0}={1}", TableList.colStockDepartmentParentID.ColumnName, stockDepartmentId);
            string sort = String.Format("{0} ASC", TableList.colName.ColumnName);
            vw.Table = TableList;
            vw.RowFilter = filter;
            vw.Sort = sort;
            vw.RowStateFilter = DataViewRowState.CurrentRows;
        }


        public StockPlaceRow GetStockPlace(int placeId)
        {
            string filter = String.Format("{0}={1}", TableList.colStockPlaceID.ColumnName, placeId);

            // Returns the first current row with this ID, or null if there is none; the empty sort
            // leaves the order unspecified.
            return GetFirstRow(filter, String.Empty, DataViewRowState.CurrentRows);
        }

        public StockPlaceRow GetPrimaryStockHouse()
        {
            // If several primary store houses exist, the one whose name sorts first is returned.
            string filter = String.Format("{0}={1} AND {2}=True",
                TableList.colLevel.ColumnName, StockPlaceType.StoreHouse.Level, TableList.colIsPrimary.ColumnName);
            string sort = String.Format("{0} ASC", TableList.colName.ColumnName);

            return GetFirstRow(filter, sort, DataViewRowState.CurrentRows);
        }

        public StockPlaceRow GetPrimaryStockDepartment(int parentHouseId)
        {
            string filter = String.Format("{0}={1} AND {2}=True AND {3}={4}",
                TableList.colLevel.ColumnName, StockPlaceType.StoreDepartment.Level,
                TableList.colIsPrimary.ColumnName,
                TableList.colStockHouseParentID.ColumnName, parentHouseId);
            string sort = String.Format("{0} ASC", TableList.colName.ColumnName);

            return GetFirstRow(filter, sort, DataViewRowState.CurrentRows);
        }

        public StockPlaceRow GetPrimaryStockRecordPlace(int parentDepartmentId)
        {
            string filter = String.Format("{0}={1} AND {2}=True AND {3}={4}",
                TableList.colLevel.ColumnName, StockPlaceType.StoreRecordPlace.Level,
                TableList.colIsPrimary.ColumnName,
                TableList.colStockDepartmentParentID.ColumnName, parentDepartmentId);
            string sort = String.Format("{0} ASC", TableList.colName.ColumnName);

            return GetFirstRow(filter, sort, DataViewRowState.CurrentRows);
        }

        private StockPlaceRow GetFirstRow(string filter, string sort, DataViewRowState stateFilter)
        {
            // Returns null rather than throwing when nothing matches, so every caller of the
            // primary lookups must handle null.
            StockPlaceRow[] rows = (StockPlaceRow[])(TableList.Select(filter, sort, stateFilter));
            return rows.Length > 0 ? rows[0] : null;
        }
        #endregion GetViewBy...

        public int[] GetAllSubRecordPlaceIDs(int placeId)
        {
            // The ID must belong to a current row, since GetStockPlace gives null otherwise.
            var place = GetStockPlace(placeId);

            // A record place maps to itself, a department or house to the rows below it, and any
            // other level to null.
            if (place.Level == StockPlaceType.StoreRecordPlace.Level) 
                return new int[] { placeId };
            if (place.Level == StockPlaceType.StoreDepartment.Level)
                return GetStockDepartmentRecordPlaceIDs(placeId); 
            if (place.Level == StockPlaceType.StoreHouse.Level) 
                return GetStockHouseRecordPlaceIDs(placeId);

            return null;
        }

        public int[] GetStockHouseRecordPlaceIDs(int stockHouseId)
        {
            // No level or row-state condition is applied: every row whose house parent ID equals
            // the argument is returned.
            var ret = TableList.AsEnumerable().Cast<StockPlaceRow>().Where(r => r.StockHouseParentID == stockHouseId).Select(r => r.StockPlaceID);
            return ret.ToArray();
        }

        public int[] GetStockDepartmentRecordPlaceIDs(int stockDepartmentId)
        {
            // Same pattern keyed on the department parent ID, matching the filter of the
            // record-places view.
            var ret = TableList.AsEnumerable().Cast<StockPlaceRow>().Where(r => r.StockDepartmentParentID == stockDepartmentId).Select(r => r.StockPlaceID);
            return ret.ToArray();
        }

        public int[] GetAllStockHouseIDs()
        {
            // IDs come back in table order, not sorted by name as the views are.
            var ret = TableList.AsEnumerable().Cast<StockPlaceRow>().Where(r => r.Level == StockPlaceType.StoreHouse.Level).Select(r => r.StockPlaceID);
            return ret.ToArray();
        }

        public int[] GetAllRecordPlaces()
        {
            var ret = TableList.AsEnumerable().Cast<StockPlaceRow>().Where(r => r.Level == StockPlaceType.StoreRecordPlace.Level).Select(r => r.StockPlaceID);
            return ret.ToArray();
        }

        public string GetStockHouseParentName(int recordPlaceId)
        {
            // The inner query finds the record place's house parent ID, and the outer query finds
            // the row with that ID; the inner lookup is re-run for every row scanned. For an
            // unknown place the inner FirstOrDefault yields 0, so the result is the name of a row
            // with ID 0, or null if there is none.
            var ret = TableList.AsEnumerable().Cast<StockPlaceRow>()
                .Where(r => r.StockPlaceID == TableList.AsEnumerable().Cast<StockPlaceRow>().Where(r1 => r1.StockPlaceID == recordPlaceId).Select(r1 => r1.StockHouseParentID).FirstOrDefault())
                                    .Select(r => r.Name);
            return ret.FirstOrDefault();
        }

        public string GetDepartmentParentName(int recordPlaceId)
        {
            // Same two-step lookup, going through the department parent ID instead of the house
            // parent ID.
            var ret = TableList.AsEnumerable().Cast<StockPlaceRow>()
                .Where(r => r.StockPlaceID == TableList.AsEnumerable().Cast<StockPlaceRow>().Where(r1 => r1.StockPlaceID == recordPlaceId).Select(r1 => r1.StockDepartmentParentID).FirstOrDefault())
                .Select(r => r.Name);
            return ret.FirstOrDefault();
        }

        public string GetPlaceName(int placeId)
        {
            // Null when no row has this ID.
            var ret = TableList.AsEnumerable().Cast<StockPlaceRow>().Where(r => r.StockPlaceID == placeId).Select(r => r.Name);
            return ret.FirstOrDefault();
        }
    }
}
