/*
 * Defines four activity tables on top of ActivityTableBase: flying, parachute, financial and
 * stock. Each constructor adds its own typed columns after whatever the base table defines and
 * sets TableName to the class's TABLE_NAME constant. The column fields are public and read-only so
 * that callers can index rows with them directly. The flying table also has SetBlockTimes, which
 * replaces the recorded flight time with the ATE block value on rows priced by block.
 */
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Flying activity with aircraft registration, flight time, takeoff count and one price column
    /// per tariff kind, plus block-price support.
    /// </summary>
    public class FlyingActivityTable : ActivityTableBase
    {
        /// <summary>
        /// Used as the TableName, so every instance of this type carries the same table name.
        /// </summary>
        public const string TABLE_NAME = "FlyingActivityTable";

        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
        public readonly EntityDataColumn colFlightTime = new EntityDataColumn("FlightTime", typeof(int));
        public readonly EntityDataColumn colTakeoffCount = new EntityDataColumn("TakeoffCount", typeof(int));
        public readonly EntityDataColumn colTariffCode = new EntityDataColumn("TariffCode", typeof(string));
        public readonly EntityDataColumn colTariffPerHour = new EntityDataColumn("TariffPerHour", typeof(decimal));
        public readonly EntityDataColumn colTariffPerStart = new EntityDataColumn("TariffPerStart", typeof(decimal));
        public readonly EntityDataColumn colTariffPerInstructorHour = new EntityDataColumn("TariffPerInstructorHour", typeof(decimal));
        public readonly EntityDataColumn colTariffPerInstructorStart = new EntityDataColumn("TariffPerInstructorStart", typeof(decimal));
		public readonly EntityDataColumn colTariffPerExaminatorFlight = new EntityDataColumn("TariffPerExaminatorFlight", typeof(decimal));
        public readonly EntityDataColumn colTariffPerEngineHour = new EntityDataColumn("TariffPerEngineHour", typeof(decimal));
        public readonly EntityDataColumn colTariffPerHOBBS = new EntityDataColumn("TariffPerHOBBS", typeof(decimal));
        public readonly EntityDataColumn colTariffPerWinch = new EntityDataColumn("TariffPerWinch", typeof(decimal));
        public readonly EntityDataColumn colTariffParaDropRewardPerStart = new EntityDataColumn("TariffParaDropRewardPerStart", typeof(decimal));
        public readonly EntityDataColumn colTariffTowRewardPerStart = new EntityDataColumn("TariffTowRewardPerStart", typeof(decimal));
        public readonly EntityDataColumn colOperationalFeePrice = new EntityDataColumn("OperationalFeePrice", typeof(decimal));
        public readonly EntityDataColumn colTariffPerPilotHour = new EntityDataColumn("TariffPerPilotHour", typeof(decimal));
        public readonly EntityDataColumn colTariffPerPilotStart = new EntityDataColumn("TariffPerPilotStart", typeof(decimal));
        public readonly EntityDataColumn colTariffPerPilot2Hour = new EntityDataColumn("TariffPerPilot2Hour", typeof(decimal));
        public readonly EntityDataColumn colTariffPerPilot2Start = new EntityDataColumn("TariffPerPilot2Start", typeof(decimal));
        public readonly EntityDataColumn colTariffFuelChargePerHour = new EntityDataColumn("TariffFuelChargePerHour", typeof(decimal));
        public readonly EntityDataColumn colPercent = new EntityDataColumn("Percent", typeof(decimal));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));   //aktivity editovane manualne
        /// <summary>
        /// Alternative time value that SetBlockTimes copies into FlightTime for block-priced rows.
        /// </summary>
        public readonly EntityDataColumn colATEBlock = new EntityDataColumn("ATEBlock", typeof(int));
        /// <summary>
        /// Defaults to false, so new rows have a value that SetBlockTimes can read as a bool.
        /// </summary>
        public readonly EntityDataColumn colIsBlockPrice = new EntityDataColumn("IsBlockPrice", typeof(bool)) { DefaultValue = false };
        

        public FlyingActivityTable()
        {
            // The order in this array sets the column ordinals, and it differs from the field
            // order: TariffPerHour comes before TariffCode, and OperationalFeePrice and
            // TariffFuelChargePerHour are added last.
            this.Columns.AddRange(new DataColumn[] 
            { 
                this.colRegistration,
                this.colFlightTime,
                this.colTakeoffCount,
                this.colTariffPerHour,
                this.colTariffCode,
                this.colTariffPerStart,
                this.colTariffPerInstructorHour,
                this.colTariffPerInstructorStart,
                this.colTariffPerExaminatorFlight,
                this.colTariffPerEngineHour,   
                this.colTariffPerHOBBS,   
                this.colTariffPerWinch,   
                this.colTariffParaDropRewardPerStart,
                this.colTariffTowRewardPerStart,
                this.colTariffPerPilotHour,
                this.colTariffPerPilotStart,
                this.colTariffPerPilot2Hour,
                this.colTariffPerPilot2Start,
                this.colPercent,
                this.colDescription,
                this.colATEBlock,
                this.colIsBlockPrice,
                this.colOperationalFeePrice,
                colTariffFuelChargePerHour,
            });

            TableName = TABLE_NAME;
        }

        /// <summary>
        /// Selects rows with IsBlockPrice true and copies ATEBlock into FlightTime when ATEBlock is
        /// not null. Field&lt;bool&gt; needs every row to be readable and to hold a non-null
        /// IsBlockPrice. Example: IsBlockPrice true, ATEBlock 95, FlightTime 90 gives FlightTime
        /// 95. A block-priced row with a null ATEBlock keeps its flight time.
        /// </summary>
        public void SetBlockTimes()
        {
            var rows = this.AsEnumerable().Where<System.Data.DataRow>(r => r.Field<bool>(this.colIsBlockPrice));

            foreach (var row in rows)
	        {
                if (row[colATEBlock] != System.DBNull.Value)
                {
                    row[colFlightTime] = row[colATEBlock];
                }
	        }
        }
    }

    /// <summary>
    /// Parachute activity tied to a jump book entry, with canopy registration, drop height, time
    /// share and the tariffs applied to the jump.
    /// </summary>
    public class ParaActivityTable : ActivityTableBase
    {
        public const string TABLE_NAME = "ParaActivityTable";

        public readonly EntityDataColumn colParaBookJumpID = new EntityDataColumn("ParaBookJumpID", typeof(int));   //ID polozky paravyskokanske knihy
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));    //registrace padaku
        public readonly EntityDataColumn colDropHeight = new EntityDataColumn("DropHeight", typeof(int));           //vyskok z v metrech
        //zaznamenava se podil na vyskoku v % pokud prime zruseni cenovkou, v jinem pripade hodnota 0
        //jedna se o (dobu zruseni / celkovou dobu) * 100
        public readonly EntityDataColumn colTimeShare = new EntityDataColumn("TimeShare", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colTariffCode = new EntityDataColumn("TariffCode", typeof(string));
        public readonly EntityDataColumn colParaPriceListTariffCode = new EntityDataColumn("ParaPriceListTariffCode", typeof(string));  // a copy of prive list tariff code (not just code) to get the name for report purposes 
        public readonly EntityDataColumn colTariffPerHour = new EntityDataColumn("TariffPerHour", typeof(decimal));
        public readonly EntityDataColumn colTariffPerStart = new EntityDataColumn("TariffPerStart", typeof(decimal));
		public readonly EntityDataColumn colTariffPerEngineHour = new EntityDataColumn("TariffPerEngineHour", typeof(decimal));
        /// <summary>
        /// Parachute-drop rate, held alongside the hour, start and engine-hour rates.
        /// </summary>
        public readonly EntityDataColumn colTariffPerParaDrop = new EntityDataColumn("TariffPerParaDrop", typeof(decimal));
        public readonly EntityDataColumn colPercent = new EntityDataColumn("Percent", typeof(decimal));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));

        public ParaActivityTable()
        {
            // Column ordinals follow this array, which matches the field order.
            this.Columns.AddRange(new[]
            { 
                this.colParaBookJumpID,
                this.colRegistration, 
                this.colDropHeight,  
                this.colTimeShare,                              
                this.colTariffCode,
                colParaPriceListTariffCode,
                this.colTariffPerHour,  
                this.colTariffPerStart,   
                this.colTariffPerEngineHour,   
                this.colTariffPerParaDrop,  
                this.colPercent,
                this.colDescription
            });

            TableName = TABLE_NAME;
        }
    }

    /// <summary>
    /// Financial activity with only a free-text description and a record-only flag on top of the
    /// base columns.
    /// </summary>
    public class FinancialActivityTable : ActivityTableBase
    {
        public const string TABLE_NAME = "FinancialActivityTable";

        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        /// <summary>
        /// Defaults to false, so rows are not record-only unless this is set explicitly.
        /// </summary>
        public readonly EntityDataColumn colIsRecordOnly  = new EntityDataColumn("IsRecordOnly", typeof(bool)){ DefaultValue = false};

        public FinancialActivityTable()
        {
            this.Columns.Add(this.colDescription);
            this.Columns.Add(this.colIsRecordOnly);

            TableName = TABLE_NAME;
        }
    }

    /// <summary>
    /// Stock movement with a movement-kind code, the supply it draws from, a quantity and a unit
    /// price.
    /// </summary>
    public class StockActivityTable : ActivityTableBase
    {
        public const string TABLE_NAME = "StockActivityTable";

        public readonly EntityDataColumn colMovementKindCode = new EntityDataColumn("MovementKindCode", typeof(string));
        public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int));
        public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal)); //pocet (ks zbozi, litry, atd.)
        public readonly EntityDataColumn colUnitPrice = new EntityDataColumn("UnitPrice", typeof(decimal)); //cena jedne polozky

        public StockActivityTable()
        {
            this.Columns.AddRange(new[]
            { 
                this.colMovementKindCode,
                this.colStockSupplyID, 
                this.colAmount, 
                this.colUnitPrice
            });

            TableName = TABLE_NAME;
        }
    }
}
