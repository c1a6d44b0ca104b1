/*
 * Holds maintenance tasks with fixed and hourly prices, required hours, airplane type, assignment
 * and foreign-currency copies of the prices. Lookups by task ID search only rows that are not
 * deleted, and they return a default value when no row matches. The other methods change prices in
 * place: fixed price from hourly price times hours, scaling by a coefficient, setting a value in
 * bulk, and converting to a foreign currency. Price changes stamp Date. Display text that joins
 * assignment and name is derived on request, and so are the foreign-currency columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.ComponentModel;
using FO.Module_Serv;
using FO.Gen;
using FO.Settings;
using FO.Data;

namespace FO.Module_Lists {

    public class MaintenanceTaskListTable : DataTable {

        public readonly DataColumn colMaintenanceTaskID = new DataColumn("MaintenanceTaskID", typeof(int));
        public readonly DataColumn colName = new DataColumn("Name", typeof(string));
        /// <summary>
        /// Numeric price and hour columns start at 0 rather than DBNull in new rows.
        /// </summary>
        public readonly DataColumn colPriceTypeID = new DataColumn("PriceTypeID", typeof(int)) { DefaultValue = 0 };
        public readonly DataColumn colPrice = new DataColumn("Price", typeof(decimal)) { DefaultValue = 0 };
        public readonly DataColumn colHourlyPrice = new DataColumn("HourlyPrice", typeof(decimal)) { DefaultValue = 0 };
        public readonly DataColumn colRequiredHours = new DataColumn("RequiredHours", typeof(decimal)) { DefaultValue = 0 };
        public readonly DataColumn colAirplaneTypeID = new DataColumn("AirplaneTypeID", typeof(int));
        public readonly DataColumn colAirplaneTypeSpec = new DataColumn("AirplaneTypeSpec", typeof(string));
        public readonly DataColumn colDate = new DataColumn("Date", typeof(DateTime));
        public readonly DataColumn colAssignmentID = new DataColumn("AssignmentID", typeof(int));
        /// <summary>
        /// New rows default to taking part in RecalculateFixedPrice(int[]), which skips rows where
        /// this is false.
        /// </summary>
        public readonly DataColumn colRecalcHours = new DataColumn("RecalcHours", typeof(bool)) { DefaultValue = true };
        public readonly DataColumn colAvgHours = new DataColumn("AvgHours", typeof(decimal));
        public readonly DataColumn colNote = new DataColumn("Note", typeof(string));
        public readonly EntityDataColumn colPriceFC = new EntityDataColumn("PriceFC", typeof(decimal));
        public readonly EntityDataColumn colHourlyPriceFC = new EntityDataColumn("HourlyPriceFC", typeof(decimal));
        public readonly EntityDataColumn colFcCoef = new EntityDataColumn("FcCoef", typeof(decimal));
        public readonly EntityDataColumn colFcCalcuatedTime = new EntityDataColumn("FcCalcuatedTime", typeof(DateTime));
        /// <summary>
        /// Filled only by SetNameAndAssignment, from the assignment name and the task name.
        /// </summary>
        public readonly EntityDataColumn colNameAndAssignment = new EntityDataColumn("NameAndAssignment", typeof(string)) { IsComputed = true };
        
        public MaintenanceTaskListTable() {
            this.Columns.AddRange(new DataColumn[] {
                colMaintenanceTaskID, colName, colPriceTypeID, colPrice, colHourlyPrice, colRequiredHours, 
                colAirplaneTypeID, colAirplaneTypeSpec, colDate, colAssignmentID, colRecalcHours, colAvgHours, colNote, 
                colPriceFC, colHourlyPriceFC, colNameAndAssignment, colFcCoef, colFcCalcuatedTime
            });
            TableName = "tblMaintenanceTaskList";
        }
        

        public decimal GetPrice(int id) {
            return GetItemValue<decimal>(id, colPrice);
        }

        public int GetPriceType(int id) {
            return GetItemValue<int>(id, colPriceTypeID);
        }

        public string GetPriceTypeName(int id) {
            int priceType = GetPriceType(id);
            // An unknown ID gives price type 0, so the lookup then uses whichever enum value is 0.
            return ServWorkItemPriceTypeInfo.GetInfo((ServWorkItemPriceType)priceType).Name;
        }

        public decimal GetHourlyPrice(int id) {
            return GetItemValue<decimal>(id, colHourlyPrice);
        }

        public decimal GetRequiredHours(int id) {
            return GetItemValue<decimal>(id, colRequiredHours);
        }

        public string GetName(int id) {
            return GetItemValue<string>(id, colName);
        }

        public int GetFirstId() {
            // Returns the ID of the task whose name sorts first, or 0 when the table has no
            // undeleted rows.
            return this.UndeletedRows().OrderBy(r => DataUtility.ConvertField<string>(r, colName)).Select(r => r.Field<int>(colMaintenanceTaskID)).FirstOrDefault();
        }

        public string GetPriceInfo(int id) {
            ServWorkItemPriceType priceType = GetItemValue<ServWorkItemPriceType>(id, colPriceTypeID);
            ServWorkItemPriceTypeInfo priceTypeInfo = ServWorkItemPriceTypeInfo.GetInfo(priceType);
            
            // A Fixed price type shows the fixed price. Every other type shows the hourly price
            // with a "/hod" suffix. Both are formatted as currency with no decimals.
            DataColumn valuesCol = priceType == ServWorkItemPriceType.Fixed ? colPrice : colHourlyPrice;
            decimal priceValue = GetItemValue<decimal>(id, valuesCol);
            return priceType == ServWorkItemPriceType.Fixed ? string.Format("{0}, {1:C0}", priceTypeInfo.Name, priceValue) : string.Format("{0}, {1:C0}/hod", priceTypeInfo.Name, priceValue);
        }

        public decimal GetPriceValue(int id) {
            ServWorkItemPriceType priceType = GetItemValue<ServWorkItemPriceType>(id, colPriceTypeID);
            // Same choice as GetPriceInfo, but it returns the number: Fixed reads Price, and any
            // other type reads HourlyPrice.
            return priceType == ServWorkItemPriceType.Fixed ? GetItemValue<decimal>(id, colPrice) : GetItemValue<decimal>(id, colHourlyPrice);
        }
        
        /// <summary>
        /// Reads from rows that are not deleted; returns default(T) when no row has the ID.
        /// </summary>
        public T GetItemValue<T>(int id, DataColumn col) {
            // If several rows share an ID, the first in table order wins.
            return this.UndeletedRows().Where(r => r.Field<int>(colMaintenanceTaskID) == id).Select(r => DataUtility.ConvertField<T>(r, col)).FirstOrDefault();
        }

        public object GetItemValue(int id, DataColumn col) {
            // The untyped form returns the stored object, which may be DBNull.Value, or null when
            // no row matches.
            return this.UndeletedRows().Where(r => r.Field<int>(colMaintenanceTaskID) == id).Select(r => r[col]).FirstOrDefault();
        }

        public void SetCurrentDate(int id) {
            // Stores today's date with midnight time, and does nothing for an unknown ID.
            SetItemValue(id, colDate, DateTime.Today);
        }

        public void SetCurrentDate(DataRow r) {
            r[colDate] = DateTime.Today;
        }

        public void SetAvgHours(int id, decimal avgHours) {
            SetItemValue(id, colAvgHours, avgHours);
        }

        public void SetItemValue(int id, DataColumn col, object o) {
            DataRow row = this.UndeletedRows().Where(r => r.Field<int>(colMaintenanceTaskID) == id).FirstOrDefault();
            // Does nothing when no undeleted row has the ID.
            if (row != null) row[col] = o;
        }

        public void RecalculateFixedPrice(int[] selIds) {
            // Only selected rows with RecalcHours true are changed. This expects RecalcHours to
            // hold a value, as its default of true gives new rows.
            IEnumerable<DataRow> rows = this.UndeletedRows().Where(r => selIds.Contains(r.Field<int>(colMaintenanceTaskID)) && r.Field<bool>(colRecalcHours)).Select(r => r);
            foreach (DataRow r in rows) RecalculateFixedPrice(r);
        }

        public void RecalculateFixedPrice(DataRow row) {
            decimal hourlyPrice = DataUtility.ConvertField<decimal>(row, colHourlyPrice);
            decimal requiredHours = DataUtility.ConvertField<decimal>(row, colRequiredHours);
            // Example: hourly 400 and 2.5 hours give a fixed price of 1000.0. There is no rounding
            // here, and Date is set to today.
            decimal price = hourlyPrice * requiredHours;
            row[colPrice] = price;
            SetCurrentDate(row);
        }

        public void RecalculateWithCoef(IEnumerable<DataRow> rows, decimal coef, bool useFixedPrice, bool useHourlyPrice) {
            foreach (DataRow row in rows) {
                // Each chosen column is scaled and rounded. Date changes only when at least one
                // column was chosen.
                if (useFixedPrice) RecalcCoefCol(row, colPrice, coef);
                if (useHourlyPrice) RecalcCoefCol(row, colHourlyPrice, coef);
                if (useFixedPrice || useHourlyPrice) SetCurrentDate(row);
            }
        }

        private void RecalcCoefCol(DataRow row, DataColumn col, decimal coef) {
            decimal oldValue = DataUtility.ConvertField<decimal>(row, col);
            // Decimal.Round rounds to even at midpoints: 11.25 × 1.1 = 12.375 becomes 12.38, while
            // 12.365 would become 12.36.
            row[col] = Decimal.Round(oldValue * coef, 2);
        }

        public void SetPriceValues(IEnumerable<DataRow> rows, decimal price, bool useFixedPrice, bool useHourlyPrice) {
            foreach (DataRow row in rows) {
                // When both flags are set, the same value goes into both the fixed and hourly
                // price.
                if (useFixedPrice) row[colPrice] = price;
                if (useHourlyPrice) row[colHourlyPrice] = price;
                if (useFixedPrice || useHourlyPrice) SetCurrentDate(row);
            }
        }

        public void SetNameAndAssignment(DataRow row) {
            int assignmentId = DataUtility.ConvertField<int>(row, colAssignmentID);
            // With an assignment, the text is the assignment name, a comma, then the task name.
            // Assignment ID 0 means none, and the task name is used alone.
            if (assignmentId != 0) row[colNameAndAssignment] = string.Format("{0}, {1}", GlobalLists.MaintenanceTaskAssignmentList.TableList.GetAssignmentName(assignmentId), DataUtility.ConvertField<string>(row, colName));
            else row[colNameAndAssignment] = DataUtility.ConvertField<string>(row, colName);
        }

        public void SetAllNameAndAssignment() {
            // No other code in this table refreshes the column, so this must run again after names
            // or assignments change.
            foreach (DataRow r in this.UndeletedRows()) SetNameAndAssignment(r);
        }

        public void RecalculateAllFc() {
            // Takes the rate and base from the shared settings.
            RecalculateAllFc(CommonSettings.Instance.MaintenanceTaskListFcRate, CommonSettings.Instance.MaintenanceTaskListFcRateBase);
        }

        public void RecalculateAllFc(decimal fcRate, decimal fcBase) {
            // One timestamp, from local DateTime.Now, is taken for the whole pass, so every row
            // gets the same FcCalcuatedTime.
            DateTime utcTime = DataUtility.NormalizeForOleDb(DateTime.Now);
            foreach(DataRow row in this.UndeletedRows()) {
                RecalculateFc(row, fcRate, fcBase, utcTime);
            }
        }

        public void RecalculateFc(DataRow row, decimal fcRate, decimal fcBase, DateTime tm) {
            decimal priceOrig = DataUtility.ConvertField<decimal>(row, colPrice);
            decimal hourlyOrig = DataUtility.ConvertField<decimal>(row, colHourlyPrice);
            decimal coef = 1.0m;
            // A null FcCoef means a coefficient of 1. Otherwise both converted prices are
            // multiplied by it before rounding.
            if (row[colFcCoef] != DBNull.Value) coef = DataUtility.ConvertField<decimal>(row, colFcCoef);
            decimal priceFC = ForeignCurrencyConverter.Convert(priceOrig, fcRate, fcBase) * coef;
            decimal hourlyFC = ForeignCurrencyConverter.Convert(hourlyOrig, fcRate, fcBase) * coef;
            // Example: a converted price of 50 with coefficient 1.2 gives 60, which is then
            // rounded to two decimals.
            priceFC = FinancialRoundingKind.TwoDecimals.Rounding.Round(priceFC);
            hourlyFC = FinancialRoundingKind.TwoDecimals.Rounding.Round(hourlyFC);
            row[colPriceFC] = priceFC;
            row[colHourlyPriceFC] = hourlyFC;
            // Records when the foreign-currency values were last computed.
            row[colFcCalcuatedTime] = tm;
        }

        public void SetTransferItem(DataRow row, MaintenanceTaskTransferItem trItm, bool recalculateFc = true) {
            // Unlike SetCurrentDate, this stores the current moment, not midnight. Assignment,
            // hours, note and FcCoef keep their values.
            row[colDate] = DataUtility.NormalizeForOleDb(DateTime.Now);
            row[colName] = trItm.Name;
            row[colAirplaneTypeID] = trItm.AirplaneTypeId;
            row[colAirplaneTypeSpec] = trItm.AirplaneTypeSpec;
            row[colPriceTypeID] = (int)trItm.PriceType;
            row[colPrice] = trItm.Price;
            row[colHourlyPrice] = trItm.HourlyPrice;
            // When false, PriceFC and HourlyPriceFC keep values from the earlier prices until
            // RecalculateFc or RecalculateAllFc runs.
            if (recalculateFc) RecalculateFc(row, CommonSettings.Instance.MaintenanceTaskListFcRate, CommonSettings.Instance.MaintenanceTaskListFcRateBase, DataUtility.NormalizeForOleDb(DateTime.Now));
        }

    }
}
