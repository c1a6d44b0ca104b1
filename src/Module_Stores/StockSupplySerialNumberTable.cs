/*
 * Defines the serial number child table of a stock supply. It has an auto-increment key, the
 * StockSupplyID link to the parent supply row, and columns that mirror the supply's
 * identification, price and aircraft-related fields, plus DateFrom and DateTo. EntityStockSupply
 * adds it to its data set and relates it to the supply table, and FindSerialNumber looks up a row
 * by its key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using FO.Data;

namespace FO.Module_Stores
{
    /// <summary>
    /// tblStockSupplySerialNumber.
    /// </summary>
    public class StockSupplySerialNumberTable : TypedEntityDataTable<StockSupplySerialNumberRow>
    {

        public const string TABLE_NAME = "tblStockSupplySerialNumber";

        /// <summary>
        /// The auto-increment key identifies each serial number row and is the value
        /// FindSerialNumber compares against.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colStockSupplySerialNumberID = new EntityDataColumnAutoIncrement("StockSupplySerialNumberID");
        /// <summary>
        /// Child key of the SupplyToSerialNumber relation in EntityStockSupply; it holds the parent
        /// supply's StockSupplyID.
        /// </summary>
        public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int));

        /// <summary>
        /// These columns have the same names and types as columns in StockSupplyTable, which lets
        /// EntityStockSupply.NewSerialNumber copy the supply's values field by field.
        /// </summary>
        public readonly EntityDataColumn colRegistrationNumber = new EntityDataColumn("RegistrationNumber", typeof(string));
        public readonly EntityDataColumn colPartNumber = new EntityDataColumn("PartNumber", typeof(string));
        public readonly EntityDataColumn colSerialNumber = new EntityDataColumn("SerialNumber", typeof(string));
        public readonly EntityDataColumn colNorm = new EntityDataColumn("Norm", typeof(string));
        public readonly EntityDataColumn colManufacturer = new EntityDataColumn("Manufacturer", typeof(string));
        public readonly EntityDataColumn colManufacturerNumber = new EntityDataColumn("ManufacturerNumber", typeof(string));
        public readonly EntityDataColumn colExpirationDate = new EntityDataColumn("ExpirationDate", typeof(DateTime));
        public readonly EntityDataColumn colType = new EntityDataColumn("Type", typeof(string));
        /// <summary>
        /// Prices exist here too, but NewSerialNumber does not copy them from the supply row.
        /// </summary>
        public readonly EntityDataColumn colPurchasePrice = new EntityDataColumn("PurchasePrice", typeof(decimal));
        public readonly EntityDataColumn colSellingPrice = new EntityDataColumn("SellingPrice", typeof(decimal));
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));

        public readonly EntityDataColumn colAggregateKindID = new EntityDataColumn("AggregateKindID", typeof(int));
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(int));
        public readonly EntityDataColumn colEngineTypeID = new EntityDataColumn("EngineTypeID", typeof(int));
        public readonly EntityDataColumn colPropellerTypeID = new EntityDataColumn("PropellerTypeID", typeof(int));
        /// <summary>
        /// DateFrom and DateTo have no counterpart in StockSupplyTable.
        /// </summary>
        public readonly EntityDataColumn colDateFrom = new EntityDataColumn("DateFrom", typeof(DateTime));
        public readonly EntityDataColumn colDateTo = new EntityDataColumn("DateTo", typeof(DateTime));




        /// <summary>
        /// Constructor
        /// </summary>
        public StockSupplySerialNumberTable()
        {
            // The order of this array sets the column ordinals of the table.
            this.Columns.AddRange(new EntityDataColumn[] {
                colStockSupplySerialNumberID,
                colStockSupplyID,
                colRegistrationNumber,
                colPartNumber,
                colSerialNumber,
                colNorm,
                colManufacturer,
                colManufacturerNumber,
                colExpirationDate,
                colType,
                colPurchasePrice,
                colSellingPrice,
                colAirplaneID,
                colAggregateKindID,
                colAirplaneTypeID,
                colEngineTypeID,
                colPropellerTypeID,
                colDateFrom,
                colDateTo });

            this.TableName = TABLE_NAME;
        }





        /// <summary>
        /// Find ...ID
        /// </summary>
        /// <param name="serialNumberId"></param>
        /// <returns></returns>
        public StockSupplySerialNumberRow FindSerialNumber(int serialNumberId)
        {
            // Scans the rows in order and returns the first one whose key equals serialNumberId,
            // or null when none matches.
            return (from r in this.AsEnumerable().Cast<StockSupplySerialNumberRow>()
                    where r.StockSupplySerialNumberID == serialNumberId
                    select r).FirstOrDefault();
        }
    }


}
