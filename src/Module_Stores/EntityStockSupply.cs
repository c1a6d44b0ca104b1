/*
 * Holds one stock supply record as a data set of three tables: the supply row, its tariff rows and
 * its serial number rows, each linked to the supply by StockSupplyID through a relation. NewEntity
 * or LoadEntity fills the set, and callers then edit rows and add children through AddNewTariff,
 * NewSerialNumber with AddSerialNumber, or CopySerialNumber. Validate runs each table's checks.
 * SaveEntity and DeleteEntity hand the whole set to a DataManagerStockSupply, and after a save the
 * entity is reloaded by its ID and the global supply and serial number lists are refreshed.
 */
using System;
using System.Data;
using FO.Data;
using FO.Users;

namespace FO.Module_Stores
{
    /// <summary>
    /// Celá tabulka EntityStockSupply
    /// </summary>
    public class EntityStockSupply : EntityDataSet
    {

        /// <summary>
        /// Tabulka EntityStockSupply
        /// </summary>
        public StockSupplyTable TableSupply { get { return this._tblSupply; } }

        /// <summary>
        /// StockSupplyToTariff
        /// </summary>
        public StockSupplyToTariff TableTariffs { get { return this._tblTariffs; } }
        
        /// <summary>
        /// tblStockSupplySerialNumber
        /// </summary>
        public StockSupplySerialNumberTable TableSerialNumber { get { return this._tblSerialNumbers; } }


        // fields ------------  

        /// <summary>
        /// StockSupply
        /// </summary>
        private StockSupplyTable _tblSupply = new StockSupplyTable();

        /// <summary>
        /// StockSupplyToTariff
        /// </summary>
        private StockSupplyToTariff _tblTariffs = new StockSupplyToTariff();

        /// <summary>
        /// tblStockSupplySerialNumber
        /// </summary>
        private StockSupplySerialNumberTable _tblSerialNumbers = new StockSupplySerialNumberTable();

        /// <summary>
        /// Interface to database
        /// </summary>
        private DataManagerStockSupply _dm = new DataManagerStockSupply();



        /// <summary>
        /// Constructor
        /// </summary>
        public EntityStockSupply()
            : base()
        {
            // Add tables.....
            this.Tables.Add(this._tblSupply);
            this.Tables.Add(this._tblTariffs);
            this.Tables.Add(this._tblSerialNumbers);

            // add relations
            this.Relations.Add("SupplyToTariff", this._tblSupply.colStockSupplyID, this._tblTariffs.colStockSupplyID);
            // Relations are added after the tables because both tables must already belong to this
            // data set. This ADO.NET overload also creates a unique constraint on the parent ID
            // and a foreign key constraint on the children, and the default rule of that
            // constraint cascades deletes of the supply row to its tariff and serial number rows.
            this.Relations.Add("SupplyToSerialNumber", this._tblSupply.colStockSupplyID, this._tblSerialNumbers.colStockSupplyID);
        }



        /// <summary>
        /// Create new entity
        /// </summary>
        public override void NewEntity()
        {
            // init data
            this._tblTariffs.Clear();
            // Child tables are emptied first so the new entity starts with no tariff or serial
            // number rows; NewRecord then leaves one empty supply row.
            this._tblSerialNumbers.Clear();

            this._tblSupply.NewRecord();
        }

        /// <summary>
        /// Create a copy of the data
        /// </summary>
        /// <returns></returns>
        public override EntityDataSet CopyEntity()
        {
            EntityStockSupply newEntity = new EntityStockSupply();
            newEntity.NewEntity();

            // The supply row values are copied onto the fresh entity, followed by all tariff rows,
            // which are attached to its new supply row; its serial number table stays empty after
            // NewEntity.
            newEntity.TableSupply.CopyFromEntityTable(this._tblSupply);
            newEntity.TableTariffs.CopyAllRows(this._tblTariffs, newEntity.TableSupply.EntityRow);
            
            return newEntity;
        }

        /// <summary>
        /// Load entity.....
        /// </summary>
        /// <param name="id"></param>
        public override void LoadEntity(int id)
        {
            // Clear empties all three tables before the data manager fills them for the given ID.
            this.Clear();
            this._dm.LoadStockSupply(id, this);
        }



        /// <summary>
        /// Save entity.....
        /// </summary>
        public override void SaveEntity()
        {
            // Set audit....
            EntityDataTableStdColumns.SetAuditColumns(this._tblSupply, User.Current.UserName);

            // The value is reset to 0 before every save. After the data manager stores the set,
            // the ID is read back from the supply row and LoadEntity clears and refills all three
            // tables.
            this.PreviouslyPrimaryStockId = 0;

            this._dm.SaveStockSupply(this);

            this.LoadEntity(this._tblSupply.colStockSupplyID.GetValue<int>());

            // Both global lists are refreshed only after the save and reload have completed.
            FO.Module_Lists.GlobalLists.StockSupplyList.Refresh();

            FO.Module_Lists.GlobalLists.SerialNumberList.Refresh();
        }

        /// <summary>
        /// Delete entity.....
        /// </summary>
        public override void DeleteEntity()
        {
            // Marking the supply row deleted also marks its children through the cascade, and the
            // data manager receives these Deleted rows when saving.
            this._tblSupply.EntityRow.Delete();
            this._dm.SaveStockSupply(this);
        }

        /// <summary>
        /// Add a new object to the tariff list
        /// </summary>
        public void AddNewTariff()
        {
            // The new tariff row is added to the table before its code is set. When the global
            // tariff list has rows, the first row's code becomes the default; otherwise TariffCode
            // is left without a value.
            StockSupplyTariffRow newTariff = (StockSupplyTariffRow)this._tblTariffs.NewChildRow(this._tblSupply.EntityRow);
            this._tblTariffs.Rows.Add(newTariff);
            if (FO.Module_Lists.GlobalLists.StockTariffList.TableList.Rows.Count > 0)
            {
                StockTariffRow defTariff = FO.Module_Lists.GlobalLists.StockTariffList.TableList.Rows[0] as StockTariffRow;
                newTariff.TariffCode = defTariff.Code;
            }
        }

        /// <summary>
        /// Add a new object to the serial number list
        /// </summary>
        public StockSupplySerialNumberRow NewSerialNumber(bool copyFromEntity = false)
        {
            // This method does not add the row to the table; the caller passes it to
            // AddSerialNumber. When copyFromEntity is true, identification, expiry, type and
            // aircraft-related fields are copied from the supply row, but prices and
            // DateFrom/DateTo are not.
            StockSupplySerialNumberRow newSerialNumber = this._tblSerialNumbers.NewChildRow(this._tblSupply.EntityRow) as StockSupplySerialNumberRow;

            if (copyFromEntity)
            {
                newSerialNumber.RegistrationNumber = this._tblSupply.colRegistrationNumber.GetValue<string>();
                newSerialNumber.SerialNumber = this._tblSupply.colSerialNumber.GetValue<string>();
                newSerialNumber.PartNumber = this._tblSupply.colPartNumber.GetValue<string>();
                newSerialNumber.ExpirationDate = this._tblSupply.colExpirationDate.GetValue<DateTime>();
                newSerialNumber.Manufacturer = this._tblSupply.colManufacturer.GetValue<string>();
                newSerialNumber.ManufacturerNumber = this._tblSupply.colManufacturerNumber.GetValue<string>();
                newSerialNumber.Type = this._tblSupply.colType.GetValue<string>();
                newSerialNumber.Norm = this._tblSupply.colNorm.GetValue<string>();
                newSerialNumber.AirplaneID = this._tblSupply.colAirplaneID.GetValue<int>();
                newSerialNumber.AirplaneTypeID = this._tblSupply.colAirplaneTypeID.GetValue<int>();
                newSerialNumber.EngineTypeID = this._tblSupply.colEngineTypeID.GetValue<int>();
                newSerialNumber.PropellerTypeID = this._tblSupply.colPropellerTypeID.GetValue<int>();
                newSerialNumber.AggregateKindID = this._tblSupply.colAggregateKindID.GetValue<int>();
            }
            return newSerialNumber;
        }

        /// <summary>
        /// Copy new child object to the serial number list
        /// </summary>
        public StockSupplySerialNumberRow CopySerialNumber(StockSupplySerialNumberRow srcRow)
        {
            // As with NewSerialNumber, the row is created through NewChildRow for the current
            // supply row but is not added here; DataUtility.CopyDataRow fills it from srcRow.
            StockSupplySerialNumberRow newSerialNumber = this._tblSerialNumbers.NewChildRow(this._tblSupply.EntityRow) as StockSupplySerialNumberRow;
            DataUtility.CopyDataRow(srcRow, newSerialNumber, this._tblSerialNumbers);
            return newSerialNumber;
        }

        /// <summary>
        /// Add already created serialNumberRow to table
        /// </summary>
        public void AddSerialNumber(StockSupplySerialNumberRow newRow)
        {
            _tblSerialNumbers.Rows.Add(newRow); 
        }

        /// <summary>
        /// Validate before save
        /// </summary>
        public override void Validate()
        {
            // Each table records its own errors. The supply table sets an error on its Name
            // column, and the tariff table adds a business error to the data set.
            this._tblSupply.Validate();
            this._tblTariffs.Validate();
            this._tblSerialNumbers.Validate();
        }

        /// <summary>
        /// SaveEntity sets this to 0 before each save, and nothing else in this class assigns it.
        /// </summary>
        public int PreviouslyPrimaryStockId { get; set; }
    }
}
