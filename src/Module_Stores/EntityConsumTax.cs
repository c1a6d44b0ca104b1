using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO;
using FO.Data;
using FO.Gen;

namespace FO.Module_Stores
{
    /// <summary>
    /// Builds one excise-tax report row for a single stock supply card, plus the movement rows
    /// behind it for the report. Saving, deleting and copying do nothing here, so the entity is
    /// build/load only.
    /// </summary>
    public class EntityConsumTax : EntityDataSet
    {
        /// <summary>
        /// The movement table is renamed to this name, so that it is distinct from the standard
        /// movement table name inside the same DataSet.
        /// </summary>
        public const string MOVEMENTS_TABLE = "tblStockConsumTaxMovement";

        /// <summary>
        /// Počet desetiných míst výpočtu dple VoucherItemTable.TE_CONSUM_TAX_BASE
        /// </summary>
        public const int CONSUM_TAX_BASE_DECIMALS = 2;

        //Datové tabulky
        private ConsumTaxTable _tblConsumTax = new ConsumTaxTable();
        /// <summary>
        /// Constructor flags are passed as (false,false) here but as (false,true) for the working
        /// table in BuildNew. The two tables are therefore built differently.
        /// </summary>
        private StockMovementTable _tblMovements = new StockMovementTable(false,false);
        private ConsumTaxBookTable _tblBook = new ConsumTaxBookTable();

        /// <summary>
        /// The tables are added before the relation, because DataSet.Relations.Add needs both
        /// columns to belong to tables of this set.
        /// </summary>
        public EntityConsumTax()
        {
            this._tblMovements.TableName = EntityConsumTax.MOVEMENTS_TABLE;
            this.Tables.AddRange(new DataTable[] { this._tblConsumTax, this._tblMovements, _tblBook });
            // Locking is switched off because these movement rows are a report copy and are never
            // saved from here.
            this._tblMovements.CancelLocking();
            // The relation lets FillMovementTable create movements as children of the tax row
            // through NewChildRow.
            this.Relations.Add("ConsumTaxToMovement", this._tblConsumTax.colStockSupplyID, this._tblMovements.colStockSupplyID);
        }

        #region Public properties

        /// <summary>
        /// Tabulka s daty pro Potvrzení o použití nadúměrného pohonné hmoty
        /// </summary>
        public ConsumTaxTable TableConsumTax { get { return this._tblConsumTax; } }

        /// <summary>
        /// Tabulka s daty pro pohyb materiálové položky, spot. sklad. poz., na skladě
        /// </summary>
        public StockMovementTable TableMovement { get { return this._tblMovements; } }

        /// <summary>
        /// Tabulka s daty pro LIST O JÍZDĚ
        /// </summary>
        public ConsumTaxBookTable TableBook { get { return this._tblBook; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Vytvoření nového záznamu
        /// </summary>
        public void BuildNew(int supplyId, ConsumTaxParam prm, ConsumTaxBookTable tblBook)
        {
            // NewEntity clears the set and adds exactly one tax row. Rows[0] below relies on that
            // single row.
            this.NewEntity();
            ConsumTaxRow consumTax = this._tblConsumTax.EntityRow as ConsumTaxRow;
            consumTax.StockSupplyID = supplyId;

            StockMovementTable tblMove = new StockMovementTable(false,true);
            DataManagerStockMovement man = new DataManagerStockMovement();

            //Načtu kartu zásoby, chci získat obsah pole: sazba spotřební daně
            EntityStockSupply entSupply = new EntityStockSupply();
            // If the supply card does not load, the method returns with the freshly created tax
            // row still holding no computed values.
            entSupply.LoadEntity(supplyId);
            if (!entSupply.IsLoaded)
                return;
            
            tblMove.CancelLocking();
            // Movements are loaded up to DateTo only. Everything before DateFrom in this table
            // feeds the opening stock, and everything from DateFrom on feeds the period figures.
            man.LoadMovesForConsumTax(tblMove, supplyId, prm.DateTo, prm.IncludeRecordOnlyMovements);
            ConsumTaxRow consumTaxRow = this._tblConsumTax.Rows[0] as ConsumTaxRow;


            // Type A takes the non-aerial-work volume from movements plus flights and derives
            // aerial work as the remainder. Type B takes aerial work from the flight book and
            // derives non-aerial work as the remainder.
            if (prm.ComputationType == ConsumTaxComputationType.A)
            {
                Calculation_A(supplyId, consumTaxRow, tblMove, prm, tblBook); //vypocet
            }
            else
            {
                Calculation_B(supplyId, consumTaxRow, tblMove,prm, tblBook); //vypocet
            }

            // The tariff is set after the calculation and before the tax amount, because the
            // amount multiplies by it.
            consumTaxRow.ConsumTaxTariff = entSupply.TableSupply.colConsumptionTaxAmount.GetValue<decimal>();

            //dple § 15 odst. 1 zákona o spotřebních daních: ...pro naftu, petrolej a plynný olej 
            //    7) spočívající v násobení spotřební daní ve výši 11 Kč/l
            decimal noAerialWorkRecalc = (consumTaxRow.RefueledNoAerialWork + consumTaxRow.SoldWithConsumTax) / 1000.0m;
            consumTaxRow.NoAerialWorkRecalc = EntityConsumTax.RoundConsumTaxRecalc(noAerialWorkRecalc);

            // Example: 1.80 × tariff 12.5 = 22.5, which RoundConsumTaxAmount raises to 23.
            decimal consumTaxMainCalc = consumTaxRow.NoAerialWorkRecalc * consumTaxRow.ConsumTaxTariff;
            consumTaxRow.ConsumTaxAmount = EntityConsumTax.RoundConsumTaxAmount(consumTaxMainCalc);

            // Runs last and copies only movements dated on or after DateFrom. Movements before the
            // period are used for the opening stock but do not appear in the report.
            FillMovementTable(tblMove, prm.DateFrom);
        }



        /// <summary>
        /// Order matters. Refueled and RefueledNoAerialWork must be set before aerial work is taken
        /// as their difference, and InitialState must be set before FinalState.
        /// </summary>
        private void Calculation_A(int supplyId, ConsumTaxRow consumTax, StockMovementTable tbl, ConsumTaxParam prm, ConsumTaxBookTable tblBook)
        {
            consumTax.BoughtWithoutConsumTax = ComputeBoughtWithoutConsumTax(tbl, prm.DateFrom);

            consumTax.InitialState = ComputeInitialStateWithoutConsumTax(tbl, prm.DateFrom, supplyId, prm.IncludeRecordOnlyMovements);
            consumTax.Refueled = ComputeRefueled(tbl, prm.DateFrom);
            consumTax.RefueledNoAerialWork = ComputeRefueledNoAerialWork(tbl, tblBook, prm.DateFrom, supplyId);
            // If flight-book consumption plus taxed refuelling exceeds total refuelling, this
            // value goes negative. Nothing clamps it.
            consumTax.RefueledAeiralWork = consumTax.Refueled - consumTax.RefueledNoAerialWork;
            consumTax.SoldWithoutConsumTax = ComputeSoldWithoutConsumTax(tbl, prm.DateFrom);
            consumTax.SoldWithConsumTax = ComputeSoldWithConsumTax(tbl, prm.DateFrom);
            consumTax.FinalState = ComputeFinalStateWithoutConsumTax(tbl, prm.DateFrom, consumTax.InitialState);
        }

        /// <summary>
        /// Same steps as type A, except that aerial work comes straight from the flight book and
        /// non-aerial work is the remainder.
        /// </summary>
        private void Calculation_B(int supplyId, ConsumTaxRow consumTax, StockMovementTable tbl, ConsumTaxParam prm, ConsumTaxBookTable tblBook)
        {
            consumTax.BoughtWithoutConsumTax = ComputeBoughtWithoutConsumTax(tbl, prm.DateFrom);

            consumTax.InitialState = ComputeInitialStateWithoutConsumTax(tbl, prm.DateFrom, supplyId, prm.IncludeRecordOnlyMovements);
            consumTax.Refueled = ComputeRefueled(tbl, prm.DateFrom);
            consumTax.RefueledAeiralWork = ComputeRefueldAerialWork_B(tblBook, prm.DateFrom, supplyId);
            consumTax.SoldWithoutConsumTax = ComputeSoldWithoutConsumTax(tbl, prm.DateFrom);
            consumTax.SoldWithConsumTax = ComputeSoldWithConsumTax(tbl, prm.DateFrom);
            consumTax.RefueledNoAerialWork = consumTax.Refueled - consumTax.RefueledAeiralWork;
            consumTax.FinalState = ComputeFinalStateWithoutConsumTax(tbl, prm.DateFrom, consumTax.InitialState);         
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Zaokrouhlovaní položky NoAerialWorkRecalc typu DECIMAL: 
        /// zaokrouhluje na 2 desetinná místa. 
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static decimal RoundConsumTaxRecalc(decimal amount)
        {
            // AwayFromZero rounds 1.245 to 1.25. The default banker's rounding would give 1.24.
            return Math.Round(amount, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Zaokrouhlovaní položky ConsumTaxAmount typu DECIMAL (Kč): 
        /// POZNÁMKA: pro dosažení modrých políček (dosažené z normy) se vždy zaokrouhluje nahoru.
        /// Zatím chybový hlášky nejsou známy. Ale může se to změnit při novelizacích daného zákona.
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static decimal RoundConsumTaxAmount(decimal amount)
        {
            // Ceiling always rounds up to a whole amount: 22.01 becomes 23, and -0.5 becomes 0.
            return System.Math.Ceiling(amount);
        }


        /// <summary>
        /// Uhrn objemu doplnění bez daně (lit)
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="dateFrom"></param>
        /// <returns></returns>
        private static decimal ComputeBoughtWithoutConsumTax(StockMovementTable tbl, DateTime dateFrom)
        {
            // Counts receipts within the period only. The sum of an empty sequence is 0.
            decimal total = tbl.AsEnumerable().Cast<StockMovementRow>()
                .Where(r => r.MovementKindCode == StockMovementKind.StockReceipt.Code && r.DocDate >= dateFrom)
                .Select(r => r.Amount).Sum();
            return total;
        }

        /// <summary>
        /// Stav zásoby na začátku období (lit)
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="dateFrom"></param>
        /// <returns></returns>
        private static decimal ComputeInitialStateWithoutConsumTax(StockMovementTable tbl, DateTime dateFrom, int stockSupplyId, bool includeRecordOnly)
        {
            DataManagerStockSupply man = new DataManagerStockSupply();
            // The stock amount from the previous period is the base. Movements dated before
            // DateFrom in the loaded set are then added as signed changes.
            decimal amount = man.GetStockSupplyAmount(stockSupplyId, TimePeriod.PeriodPrevious.Code, false, includeRecordOnly);

            // ChangeAmount_SourcePlace is summed with its sign, so receipts add to the stock and
            // issues subtract from it.
            decimal totalBefore = tbl.AsEnumerable().Cast<StockMovementRow>()
                .Where(r => r.DocDate < dateFrom)
                .Select(r => r.ChangeAmount_SourcePlace).Sum();

            decimal total = amount + totalBefore;
            return total;
        }

        /// <summary>
        /// Stav zásoby na konci období (lit)
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="dateFrom"></param>
        /// <param name="initialState"></param>
        /// <returns></returns>
        private static decimal ComputeFinalStateWithoutConsumTax(StockMovementTable tbl, DateTime dateFrom, decimal initialState)
        {
            // Final state = initial state + signed changes on or after DateFrom. Example: 500 +
            // 300 received − 200 issued = 600.
            decimal totalAfter = tbl.AsEnumerable().Cast<StockMovementRow>()
                .Where(r => r.DocDate >= dateFrom)
                .Select(r => r.ChangeAmount_SourcePlace).Sum();

            decimal total = initialState + totalAfter;
            return total;
        }

        /// <summary>
        /// Celkový objem tankování: tankování celkem (lit)
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="dateFrom"></param>
        /// <returns></returns>
        private static decimal ComputeRefueled(StockMovementTable tbl, DateTime dateFrom)
        {
            // Refuelling means issues that are not sales, whether or not they carry tax.
            decimal total = tbl.AsEnumerable().Cast<StockMovementRow>()
                .Where(r => r.DocDate >= dateFrom && r.MovementKindCode == StockMovementKind.StockIssue.Code && r.IsSale == false)
                .Select(r => r.Amount).Sum();
            return total;
        }

        /// <summary>
        /// Only the non-sale issues flagged SaleConsumTax count here. The rest of refuelling falls
        /// to aerial work in type A.
        /// </summary>
        private static decimal ComputeRefueledWithConsumTax_FromMovements(StockMovementTable tbl, DateTime dateFrom)
        {
            decimal total = tbl.AsEnumerable().Cast<StockMovementRow>()
                .Where(r => (r.DocDate >= dateFrom && r.MovementKindCode == StockMovementKind.StockIssue.Code && r.IsSale == false && r.SaleConsumTax == true))
                .Select(r => r.Amount).Sum();
            return total;
        }

        /// <summary>
        /// Celkový objem tankování: tankování k letu-
        /// </summary>
        /// <param name="tblBook"></param>
        /// <param name="supplyId"></param>
        /// <returns></returns>
        private static decimal ComputeRefueledWithConsumTax_FromFlights(ConsumTaxBookTable tblBook, int supplyId)
        {
            // Filtered by supply ID only, not by date. The caller has to pass a book table already
            // limited to the period.
            decimal total = tblBook.AsEnumerable().Cast<ConsumTaxBookRow>()
                .Where(r => r.StockSupplyID == supplyId)
                .Select(r => r.FuelConsumption).Sum();
            return total;
        }

        /// <summary>
        /// Celkový objem tankování: Z tohodo pohonné hmoty pro let/leteckou práci (lit)
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="dateFrom"></param>
        /// <returns></returns>
        private static decimal ComputeRefueledNoAerialWork(StockMovementTable tbl, ConsumTaxBookTable tblBook, DateTime dateFrom, int supplyId)
        {
            //na dashboard: Fuel_150131_1520.jpg
            decimal total1 = ComputeRefueledWithConsumTax_FromMovements(tbl, dateFrom);
            // Movement-based and flight-based volumes are added together. A refuelling that
            // appears in both sources is counted twice.
            decimal total2 = ComputeRefueledWithConsumTax_FromFlights(tblBook, supplyId);
            decimal total = total1 + total2;
            return total;
        }

        private static decimal ComputeRefueldAerialWork_B(ConsumTaxBookTable tblBook, DateTime dateFrom, int supplyId)
        {
            // Same filter and sum as the flight-based volume. dateFrom is not applied, so the
            // period limit comes from the contents of tblBook.
            decimal total = tblBook.AsEnumerable().Cast<ConsumTaxBookRow>()
                .Where(r => r.StockSupplyID == supplyId)
                .Select(r => r.FuelConsumption).Sum();
            return total;
        }


        /// <summary>
        /// Prodáno hngu osvobozeného od spotřební daně (s prohlášením), spotřební daň nebude placena (lit)
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="dateFrom"></param>
        /// <returns></returns>
        private static decimal ComputeSoldWithoutConsumTax(StockMovementTable tbl, DateTime dateFrom)
        {
            // Sales split by the SaleConsumTax flag. Together with the taxed sales they cover
            // every sale issue in the period.
            decimal total = tbl.AsEnumerable().Cast<StockMovementRow>()
                .Where(r => r.DocDate >= dateFrom && r.MovementKindCode == StockMovementKind.StockIssue.Code && r.IsSale == true && r.SaleConsumTax == false)
                .Select(r => r.Amount).Sum();
            return total;
        }

        /// <summary>
        /// Množství pohonných hmot prodaných s daní
        /// </summary>
        /// <param name="tbl"></param>
        /// <param name="dateFrom"></param>
        /// <returns></returns>
        private static decimal ComputeSoldWithConsumTax(StockMovementTable tbl, DateTime dateFrom)
        {
            decimal total = tbl.AsEnumerable().Cast<StockMovementRow>()
                .Where(r => r.DocDate >= dateFrom && r.MovementKindCode == StockMovementKind.StockIssue.Code && r.IsSale == true && r.SaleConsumTax == true)
                .Select(r => r.Amount).Sum();
            return total;
        }


        /// <summary>
        /// Naplnit tabulku pohybů pro sestavu
        /// </summary>
        /// <param name="tblSrc"></param>
        /// <param name="dateFrom"></param>
        private void FillMovementTable(StockMovementTable tblSrc, DateTime dateFrom)
        {
            // Uses the same DateFrom cut as the period sums, so the listed movements match the
            // totals.
            var data = tblSrc.AsEnumerable().Cast<StockMovementRow>().Where(r => r.DocDate >= dateFrom);

            foreach (StockMovementRow rowSrc in data)
            {
                // Each movement is created as a child of the single tax row through the
                // ConsumTaxToMovement relation. The row is added before its values are copied in.
                StockMovementRow rowDst = this._tblMovements.NewChildRow(this._tblConsumTax.EntityRow, null) as StockMovementRow;
                this._tblMovements.Rows.Add(rowDst);
                DataUtility.CopyDataRow(rowSrc, rowDst, this._tblMovements);
            }		
        }

        #endregion

        #region Implementation of EntityDataSet abstract members

        /// <summary>
        /// Vytvořit novou prázdnou datovou množinu
        /// </summary>
        public override void NewEntity()
        {
            // Clear empties every table, including movements copied by an earlier BuildNew.
            this.Clear();
            ConsumTaxRow consumTax = this._tblConsumTax.NewRow() as ConsumTaxRow;
            this._tblConsumTax.Rows.Add(consumTax);
        }

        /// <summary>
        /// Odpojit aktuální datovou množinu od originálu a vrátit její kopii
        /// </summary>
        /// <returns></returns>
        public override EntityDataSet CopyEntity()
        {
            // Returns null, so callers cannot get a copy of this entity.
            return null;
        }

        /// <summary>
        /// Zaplnit datmožinu daty entity s daným ID
        /// </summary>
        /// <param name="id"></param>
        public override void LoadEntity(int id)
        {
            // Clears first, so that loaded data does not mix with rows from an earlier build.
            this.Clear();
            ConsumTaxGenerator gen = new ConsumTaxGenerator();
            gen.LoadConsumTax(this, id);
        }

        /// <summary>
        /// Uložit data entity
        /// </summary>
        public override void SaveEntity()
        {
        }

        /// <summary>
        /// Vymazat data entity
        /// </summary>
        public override void DeleteEntity()
        {
        }
        #endregion
    }
}
