/*
 * Defines the in-memory table of technical log book legs. Each row holds one leg's preflight,
 * fuel, oil, deicing and unit values, ten computed place, time and pilot columns, and a block of
 * Foo-prefixed columns. The constructor adds every column in one fixed order and gathers the ten
 * computed columns into BookColumns. CopyBookData uses that list to fill a leg from a book row and
 * also sets the book number and book label. NewLeg numbers each new leg one past the highest order
 * number among undeleted rows; ConsolidateFlightDateTimes, AreThereAddedLegs and ChangedColumns
 * act on the rows already in the table.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_MainBooks
{
    /// <summary>
    /// Behaves as a DataTable, since Columns.AddRange, DataRow indexing by column and AsEnumerable
    /// are all used on it directly.
    /// </summary>
    public class TableTechnicalLogBookLeg : FO.Data.EntityDataTable
    {
        /// <summary>
        /// The constructor copies this into TableName, so every instance starts with this name.
        /// </summary>
        public const string TABLE_NAME = "tblTechnicalLogBookLeg";
        public readonly FO.Data.EntityDataColumnAutoIncrement colTechnicalLogBookLegID = new FO.Data.EntityDataColumnAutoIncrement("TechnicalLogBookLegID");
        public readonly FO.Data.EntityDataColumn colTechnicalLogBookID = new FO.Data.EntityDataColumn("TechnicalLogBookID", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colBookNumber = new FO.Data.EntityDataColumn("BookNumber", typeof(System.String)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colBook = new FO.Data.EntityDataColumn("Book", typeof(System.String));
        /// <summary>
        /// The default of 0 only holds until NewLeg runs, which overwrites it with one more than
        /// the current maximum order number.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colOrderNumber = new FO.Data.EntityDataColumn("OrderNumber", typeof(System.Int32)) { DefaultValue = 0, Copy = false };
        public readonly FO.Data.EntityDataColumn colPreflightAccountID = new FO.Data.EntityDataColumn("PreflightAccountID", typeof(System.Int32));
        public readonly FO.Data.EntityDataColumn colPreflightLicence = new FO.Data.EntityDataColumn("PreflightLicence", typeof(System.String));
        /// <summary>
        /// One of the two columns ConsolidateFlightDateTimes passes to FlightTimeConsolidator for
        /// every undeleted row.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colPreflightTime = new FO.Data.EntityDataColumn("PreflightTime", typeof(System.DateTime));
        /// <summary>
        /// New rows start with false here instead of DBNull.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colPreflightNA = new FO.Data.EntityDataColumn("PreflightNA", typeof(System.Boolean)) { DefaultValue = false };
        /// <summary>
        /// DataColumn converts the integer default to the column's Decimal type, so new rows read 0
        /// instead of DBNull for each fuel quantity.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colFuelPlan = new FO.Data.EntityDataColumn("FuelPlan", typeof(System.Decimal)) { Copy = false, DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colFuelFilled = new FO.Data.EntityDataColumn("FuelFilled", typeof(System.Decimal)) { Copy = false, DefaultValue = 0 }; 
        public readonly FO.Data.EntityDataColumn colFuelDeparture = new FO.Data.EntityDataColumn("FuelDeparture", typeof(System.Decimal)) { Copy = false, DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colFuelArrival = new FO.Data.EntityDataColumn("FuelArrival", typeof(System.Decimal)) { Copy = false, DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colOilFilledEngine1 = new FO.Data.EntityDataColumn("OilFilledEngine1", typeof(System.Decimal)) { Copy = false, DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colOilFilledEngine2 = new FO.Data.EntityDataColumn("OilFilledEngine2", typeof(System.Decimal)) { Copy = false, DefaultValue = 0 };
        /// <summary>
        /// Unlike the oil filled columns above, the two oil total columns are not marked Copy =
        /// false, though both keep the zero default.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colOilTotalEngine1 = new FO.Data.EntityDataColumn("OilTotalEngine1", typeof(System.Decimal)) { DefaultValue = 0 };
        public readonly FO.Data.EntityDataColumn colOilTotalEngine2 = new FO.Data.EntityDataColumn("OilTotalEngine2", typeof(System.Decimal)) { DefaultValue = 0 };
        /// <summary>
        /// The other column handled by ConsolidateFlightDateTimes, alongside PreflightTime.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colDeicingTime = new FO.Data.EntityDataColumn("DeicingTime", typeof(System.DateTime));
        public readonly FO.Data.EntityDataColumn colDeicingFluid = new FO.Data.EntityDataColumn("DeicingFluid", typeof(System.String));
        public readonly FO.Data.EntityDataColumn colDeicingRatio = new FO.Data.EntityDataColumn("DeicingRatio", typeof(System.String));
        public readonly FO.Data.EntityDataColumn colNote = new FO.Data.EntityDataColumn("Note", typeof(System.String));
        public readonly FO.Data.EntityDataColumn colCRSMS = new FO.Data.EntityDataColumn("CRSMS", typeof(System.String));
        public readonly FO.Data.EntityDataColumn colUnitOil = new FO.Data.EntityDataColumn("UnitOil", typeof(System.String));
        public readonly FO.Data.EntityDataColumn colUnitFuel = new FO.Data.EntityDataColumn("UnitFuel", typeof(System.String));
 
        // Computed columns
        public readonly FO.Data.EntityDataColumn colTakeoffPlace = new FO.Data.EntityDataColumn("TakeoffPlace", typeof(System.String)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colLandingPlace = new FO.Data.EntityDataColumn("LandingPlace", typeof(System.String)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colATD = new FO.Data.EntityDataColumn("ATD", typeof(System.DateTime)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colATA = new FO.Data.EntityDataColumn("ATA", typeof(System.DateTime)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colATDBlock = new FO.Data.EntityDataColumn("ATDBlock", typeof(System.DateTime)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colATABlock = new FO.Data.EntityDataColumn("ATABlock", typeof(System.DateTime)) { IsComputed = true };
        /// <summary>
        /// ATE and ATEBlock are Int32, while ATD, ATA and their block versions are DateTime. All
        /// ten computed columns are also listed in BookColumns, so CopyBookData fills them by name
        /// from a book row.
        /// </summary>
        public readonly FO.Data.EntityDataColumn colATE = new FO.Data.EntityDataColumn("ATE", typeof(System.Int32)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colATEBlock = new FO.Data.EntityDataColumn("ATEBlock", typeof(System.Int32)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colPilot1Name = new FO.Data.EntityDataColumn("Pilot1Name", typeof(System.String)) { IsComputed = true };
        public readonly FO.Data.EntityDataColumn colPilot2Name = new FO.Data.EntityDataColumn("Pilot2Name", typeof(System.String)) { IsComputed = true };

        // Related Flight References
        public readonly FO.Data.EntityDataColumn colFooID = new FO.Data.EntityDataColumn("FooID", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooState = new FO.Data.EntityDataColumn("FooState", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooFlightDate = new FO.Data.EntityDataColumn("FooFlightDate", typeof(System.DateTime)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooTakeoffPlace = new FO.Data.EntityDataColumn("FooTakeoffPlace", typeof(System.String)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooLandingPlace = new FO.Data.EntityDataColumn("FooLandingPlace", typeof(System.String)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooTakeoffCount = new FO.Data.EntityDataColumn("FooTakeoffCount", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooATD = new FO.Data.EntityDataColumn("FooATD", typeof(System.DateTime)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooATA = new FO.Data.EntityDataColumn("FooATA", typeof(System.DateTime)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooATE = new FO.Data.EntityDataColumn("FooATE", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooATDBlock = new FO.Data.EntityDataColumn("FooATDBlock", typeof(System.DateTime)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooATABlock = new FO.Data.EntityDataColumn("FooATABlock", typeof(System.DateTime)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooATEBlock = new FO.Data.EntityDataColumn("FooATEBlock", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooAcroTime = new FO.Data.EntityDataColumn("FooAcroTime", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooNightTime = new FO.Data.EntityDataColumn("FooNightTime", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooIFRTime = new FO.Data.EntityDataColumn("FooIFRTime", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooCycles = new FO.Data.EntityDataColumn("FooCycles", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooEngineHours = new FO.Data.EntityDataColumn("FooEngineHours", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooEngineHoursCounterPrev = new FO.Data.EntityDataColumn("FooEngineHoursCounterPrev", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooEngineHoursCounter = new FO.Data.EntityDataColumn("FooEngineHoursCounter", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooHobbs = new FO.Data.EntityDataColumn("FooHobbs", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooHobbsCounterPrev = new FO.Data.EntityDataColumn("FooHobbsCounterPrev", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooHobbsCounter = new FO.Data.EntityDataColumn("FooHobbsCounter", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooRin = new FO.Data.EntityDataColumn("FooRin", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooRinCounterPrev = new FO.Data.EntityDataColumn("FooRinCounterPrev", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooRinCounter = new FO.Data.EntityDataColumn("FooRinCounter", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooPTC = new FO.Data.EntityDataColumn("FooPTC", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooPTCCounterPrev = new FO.Data.EntityDataColumn("FooPTCCounterPrev", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooPTCCounter = new FO.Data.EntityDataColumn("FooPTCCounter", typeof(System.Decimal)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooPilot1AccountID = new FO.Data.EntityDataColumn("FooPilot1AccountID", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooPilot2AccountID = new FO.Data.EntityDataColumn("FooPilot2AccountID", typeof(System.Int32)) { Copy = false };
        public readonly FO.Data.EntityDataColumn colFooTaskName = new FO.Data.EntityDataColumn("FooTaskName", typeof(System.String)) { Copy = false };

        /// <summary>
        /// Built in the constructor with this table, and read only through the ChangedColumns
        /// property.
        /// </summary>
        private FO.Data.ChangedColumnsHelper _changedColsHelper;

        public TableTechnicalLogBookLeg()
        {
            TableName = TABLE_NAME;
            // The helper receives the table before any column has been added to it.
            _changedColsHelper = new FO.Data.ChangedColumnsHelper(this);

            // Columns.AddRange appends in array order, so this list fixes each column's ordinal.
            // Moving an entry changes the position of every column after it.
            FO.Data.EntityDataColumn[] cols = new FO.Data.EntityDataColumn[]
            {
                // Persistent columns
                colTechnicalLogBookLegID,
                colTechnicalLogBookID,
                colBookNumber,
                colBook,
                colOrderNumber,
                colPreflightAccountID,
                colPreflightLicence,
                colPreflightTime,
                colPreflightNA,
                colFuelPlan,
                colFuelFilled,
                colFuelDeparture,
                colFuelArrival,
                colOilFilledEngine1,
                colOilFilledEngine2,
                colOilTotalEngine1,
                colOilTotalEngine2,
                colDeicingTime,
                colDeicingFluid,
                colDeicingRatio,
                colNote,
                colCRSMS,
                colUnitOil,
                colUnitFuel,

                // Computed columns
                colTakeoffPlace,
                colLandingPlace,
                colATD,
                colATA,
                colATDBlock,
                colATABlock,
                colATE,
                colATEBlock,
                colPilot1Name,
                colPilot2Name,

                // Related Flight References
                colFooID,
                colFooState,
                colFooFlightDate,
                colFooTakeoffPlace,
                colFooLandingPlace,
                colFooTakeoffCount,
                colFooATD,
                colFooATA,
                colFooATE,
                colFooATDBlock,
                colFooATABlock,
                colFooATEBlock,
                colFooAcroTime,
                colFooNightTime,
                colFooIFRTime,
                colFooCycles,
                colFooEngineHours,
                colFooEngineHoursCounterPrev,
                colFooEngineHoursCounter,
                colFooHobbs,
                colFooHobbsCounterPrev,
                colFooHobbsCounter,
                colFooRin,
                colFooRinCounterPrev,
                colFooRinCounter,
                colFooPTC,
                colFooPTCCounterPrev,
                colFooPTCCounter,
                colFooPilot1AccountID,
                colFooPilot2AccountID,
                colFooTaskName,
            };

            // A name already present in the table makes AddRange throw DuplicateNameException, so
            // every column name in the array must be unique.
            Columns.AddRange(cols);

            // Assigned only here because the setter is private, but the list itself stays mutable.
            // Any column added to it is then copied by CopyBookData, and the book table must have
            // a column of the same name.
            BookColumns = new System.Collections.Generic.List<FO.Data.EntityDataColumn>();
            BookColumns.AddRange(new FO.Data.EntityDataColumn[] { colTakeoffPlace, colLandingPlace, colATD, colATA, colATDBlock, colATABlock, colATE, colATEBlock, colPilot1Name, colPilot2Name });
        }

        public System.Collections.Generic.List<FO.Data.EntityDataColumn> BookColumns { get; private set; }

        /// <summary>
        /// Creates the row through NewChildRow with the given parent and gives it the next order
        /// number. For example, if the undeleted rows hold order numbers 1, 2 and 5, the new leg
        /// gets 6; with no undeleted rows it gets 1.
        /// </summary>
        public DataRow NewLeg(DataRow parentRow)
        {
            DataRow row = NewChildRow(parentRow);

            // The number comes from GetMaxOrderNumber, so rows that UndeletedRows leaves out do
            // not count toward it.
            row[colOrderNumber] = GetMaxOrderNumber() + 1;

            return row;
        }

        /// <summary>
        /// Runs FlightTimeConsolidator on the preflight and deicing times of each row returned by
        /// UndeletedRows. No other column in the row is passed to it.
        /// </summary>
        public void ConsolidateFlightDateTimes()
        {
            var rows = this.UndeletedRows();

            foreach (DataRow row in rows)
            {
                // Each row is handled column by column, preflight time first and then deicing
                // time.
                FO.Gen.FlightTimeConsolidator.ConsolidateDateTime(colPreflightTime, row);
                FO.Gen.FlightTimeConsolidator.ConsolidateDateTime(colDeicingTime, row);
            }
        }

        /// <summary>
        /// Copies the ten BookColumns values from rowBook into rowLeg. It then sets BookNumber from
        /// the book row's DocNumber field and stores the book argument as it is in Book. rowBook
        /// must have a column named like each entry in BookColumns and one named DocNumber.
        /// </summary>
        public void CopyBookData(DataRow rowLeg, DataRow rowBook, string book)
        {
            // Lookup goes by column name and not by column object, so rowBook may come from
            // another table with different ordinals. A name missing from rowBook's table makes the
            // DataRow indexer throw ArgumentException.
            foreach (var col in BookColumns)
                rowLeg[col.ColumnName] = rowBook[col.ColumnName];

            // The value goes through ConvertField<string> instead of being assigned raw like the
            // values in the loop above.
            rowLeg[colBookNumber] = rowBook.ConvertField<string>("DocNumber");
            rowLeg[colBook] = book;
        }

        /// <summary>
        /// Returns the highest OrderNumber among undeleted rows, or 0 when there are none; NewLeg
        /// adds one to this result.
        /// </summary>
        public int GetMaxOrderNumber()
        {
            // Enumerable.Max with a selector throws InvalidOperationException on an empty
            // sequence, so the empty case must return 0 before Max is reached. With rows numbered
            // 3 and 7 the method returns 7; with none it returns 0.
            if (this.UndeletedRows().Count() == 0)
                return 0;
            else
                return this.UndeletedRows().Max(r => r.ConvertField<int>(colOrderNumber));
        }

        /// <summary>
        /// True only when at least one row is in the Added state. Modified or unchanged rows alone
        /// give false, and so does an empty table.
        /// </summary>
        public bool AreThereAddedLegs()
        {
            // AsEnumerable walks every row of the table, not only the undeleted ones.
            // FirstOrDefault returns null when nothing matches, which turns the test into an
            // existence check.
            return this.AsEnumerable().Where(r => r.RowState == DataRowState.Added).FirstOrDefault() != null;
        }

        /// <summary>
        /// Returns whatever the helper built in the constructor reports, with no filtering or
        /// copying in between.
        /// </summary>
        public IEnumerable<DataColumn> ChangedColumns
        {
            get { return _changedColsHelper.ChangedColumns; }
        }
    }
}
