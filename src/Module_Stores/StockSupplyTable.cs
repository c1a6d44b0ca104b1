/*
 * Defines the main stock supply table, which holds a single entity row. The row carries the name,
 * unit, dates, tax settings, type, primary and serial-number flags, identification and price
 * fields, aircraft-related IDs and a nomenclature code, followed by standard audit columns.
 * NewRecord prepares the empty row for a new entity, SaveEntity in EntityStockSupply fills the
 * audit columns, and Validate requires a name. StockSupplyID is the parent key for the tariff and
 * serial number tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;

namespace FO.Module_Stores
{
    /// <summary>
    /// tblStockSupply.
    /// </summary>
    public class StockSupplyTable : EntityDataTable
    {
        public const string TABLE_NAME = "tblStockSupply";

        /// <summary>
        /// Parent key of both relations in EntityStockSupply, and the ID that SaveEntity reads to
        /// reload the entity.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colStockSupplyID = new EntityDataColumnAutoIncrement("StockSupplyID");
        public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
        public readonly EntityDataColumn colMeasureUnit = new EntityDataColumn("MeasureUnit", typeof(string));
        public readonly EntityDataColumn colInsertDate = new EntityDataColumn("InsertDate", typeof(DateTime));
        public readonly EntityDataColumn colEndingDate = new EntityDataColumn("EndingDate", typeof(DateTime));

        /// <summary>
        /// Default values are applied to each new row, so a fresh record starts untaxed, with a tax
        /// amount of 0, type ID 1, and both the IsPrimary and IsSerialNumber flags false.
        /// </summary>
        public readonly EntityDataColumn colIsConsumptionTax = new EntityDataColumn("IsConsumptionTax", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colConsumptionTaxAmount = new EntityDataColumn("ConsumptionTaxAmount", typeof(decimal)) { DefaultValue = 0 };
        /// <summary>
        /// StockSupplyTypeID holds a value of the key column of StockSupplyTypeTable.
        /// </summary>
        public readonly EntityDataColumn colStockSupplyTypeID = new EntityDataColumn("StockSupplyTypeID", typeof(int)) { DefaultValue = 1 };
        /// <summary>
        /// Jestli je hlavní, tím se rozumí že na rozdíl od ostatních nebude aktivován tlačítkem
        /// </summary>
        public readonly EntityDataColumn colIsPrimary = new EntityDataColumn("IsPrimary", typeof(bool)) { DefaultValue = false };

        /// <summary>
        /// jestli je serial number
        /// </summary>
        public readonly EntityDataColumn colIsSerialNumber = new EntityDataColumn("IsSerialNumber", typeof(bool)) { DefaultValue = false }; 

        /// <summary>
        /// These columns are the source values that NewSerialNumber copies into a new serial number
        /// row when copyFromEntity is true; PurchasePrice and SellingPrice are not among those
        /// copied.
        /// </summary>
        public readonly EntityDataColumn colRegistrationNumber = new EntityDataColumn("RegistrationNumber", typeof(string));
        public readonly EntityDataColumn colPartNumber = new EntityDataColumn("PartNumber", typeof(string));
        public readonly EntityDataColumn colSerialNumber = new EntityDataColumn("SerialNumber", typeof(string));
        public readonly EntityDataColumn colNorm = new EntityDataColumn("Norm", typeof(string));
        public readonly EntityDataColumn colManufacturer = new EntityDataColumn("Manufacturer", typeof(string));
        public readonly EntityDataColumn colManufacturerNumber = new EntityDataColumn("ManufacturerNumber", typeof(string));
        public readonly EntityDataColumn colExpirationDate = new EntityDataColumn("ExpirationDate", typeof(DateTime));
        public readonly EntityDataColumn colType = new EntityDataColumn("Type", typeof(string));
        public readonly EntityDataColumn colPurchasePrice = new EntityDataColumn("PurchasePrice", typeof(decimal));
        public readonly EntityDataColumn colSellingPrice = new EntityDataColumn("SellingPrice", typeof(decimal));
        public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));

        public readonly EntityDataColumn colAggregateKindID = new EntityDataColumn("AggregateKindID", typeof(int));
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(int));
        public readonly EntityDataColumn colEngineTypeID = new EntityDataColumn("EngineTypeID", typeof(int));
        public readonly EntityDataColumn colPropellerTypeID = new EntityDataColumn("PropellerTypeID", typeof(int));
        /// <summary>
        /// NomenclatureCode exists only in this table, not in the serial number table.
        /// </summary>
        public readonly EntityDataColumn colNomenclatureCode = new EntityDataColumn("NomenclatureCode", typeof(string));


        /// <summary>
        /// Contructor
        /// </summary>
        public StockSupplyTable()
        {
            this.Columns.AddRange(new EntityDataColumn[] { 
                colStockSupplyID, 
                colName , 
                colMeasureUnit,
                colInsertDate,
                colEndingDate,
                colIsConsumptionTax,
                colConsumptionTaxAmount,
                colStockSupplyTypeID,
                colIsPrimary,
                colIsSerialNumber,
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
                colNomenclatureCode
            });
            // Audit columns are added after the data columns, so they follow them in column order;
            // SaveEntity fills them through SetAuditColumns.
            EntityDataTableStdColumns.AddAuditColumns(this);
            this.TableName = TABLE_NAME;
        }

        /// <summary>
        /// Udělá empty tabulku a připrvaví jeden empty record. Tabulka pak slouží jak parametr pro detail
        /// </summary>
        public void NewRecord()
        {
            // Clear removes every row first, so after this call the table holds exactly one new
            // row carrying the column defaults set above.
            this.Clear();
            DataRow newRow = this.NewRow();
            this.Rows.Add(newRow);
        }

        /// <summary>
        /// Validate
        /// </summary>
        public override void Validate()
        {
            // Only the name is checked. An empty or null name does not throw; it sets the column
            // error key err_setName.
            if (string.IsNullOrEmpty(colName.GetValue<string>()))
                colName.Error = "err_setName";
        }
    }

}
