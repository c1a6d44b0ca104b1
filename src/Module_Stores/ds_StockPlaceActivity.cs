/*
 * Builds a stock activity report for one place and every record place under it, grouped by stock
 * supply. LoadActivity loads the place entity for its previous-period amounts and loads the
 * movements of all sub record places into a scratch table. It then turns those amounts into signed
 * changes and fills two related tables. The summary table gets one row per supply with opening and
 * final balances. Under each summary row go the movements dated from From on, each carrying
 * running balances split by consumption tax. From and To must be set before LoadActivity is
 * called.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using FO.Data;

using System.Xml.XPath;

namespace FO.Module_Stores
{
    public class EntityStockPlaceActivity : DataSet
    {
		/// <summary>
		/// Place entity loaded by LoadActivity. FillSupplyList reads its amount table for opening
		/// balances, so it must be loaded before the summaries are built.
		/// </summary>
		private EntityStockPlace _placeDS;

		public EntityStockPlaceActivity()
		{
			Tables.Add(_tblStockSupply);
            Tables.Add(_tblMovements);
			// Links each movement row to its supply summary row by StockSupplyID.
			// FillMovementsForSupply creates movement rows as children through the supply row.
			Relations.Add("SupplyToMovements",
				_tblStockSupply.colStockSupplyID,
				_tblMovements.colStockSupplyID);
		}

		#region Nastavitelne parametry

		/// <summary>
		/// Movements dated before From only feed the opening balance. Those on or after From are
		/// listed one by one.
		/// </summary>
		public DateTime From { get; set; }

		/// <summary>
		/// Only passed on to DataManagerStockMovement.LoadActivity; this class does no filtering by
		/// it itself.
		/// </summary>
		public DateTime To { get; set; }

		#endregion

		#region Tabulky a procesni rutiny

		private StockSupplyActivityTable _tblStockSupply = new StockSupplyActivityTable();

		public StockSupplyActivityTable TableStockSupply
		{
			get { return _tblStockSupply; }
		}

		private StockPlaceActivityTable _tblMovements = new StockPlaceActivityTable();

		public StockPlaceActivityTable TableMovements
		{
			get { return _tblMovements; }
		}

		/// <summary>
		/// Nastaveni zaznamu podle skupiny. Cislo skladu by melo odkazovat na
		/// naskladnovaci misto, ktere je primo pod skupinou. To se zjisti prepsanim stromu a
		/// rekurzivnim pruchodem. Pokud dode k chybe, prazdna odpoved, polozky jsou zjistene,
		/// ale nelze je zaradit.
		/// </summary>
		public void LoadActivity(int mainPlaceID)
		{
			// Because the tables are cleared first, every early return below leaves both report
			// tables empty instead of showing a previous place's data.
			this.Clear();

			_placeDS = EntityStockPlace.CreateStockPlaceById(mainPlaceID);
			// Null when the ID is unknown or its level maps to no place type.
			if (_placeDS == null) return;

			// zjistit pole Id sume na odpovidajici strom
			_placeDS.LoadEntity(mainPlaceID);
			if (!_placeDS.IsLoaded) return;

			// The movements of every record place under the main place are loaded, not just those
			// booked directly on it; without any there is nothing to load (and no "IN ()" to send).
			int[] arrayPlacesId = StockStructure.List.GetAllSubRecordPlaceIDs(mainPlaceID);
			if (arrayPlacesId == null || arrayPlacesId.Length == 0) return;

			// Movements are loaded into a scratch table, not into _tblMovements, because they are
			// regrouped and copied into the report afterwards. Rows dated before From never reach
			// the report individually.
			StockPlaceActivityTable tblActivity = new StockPlaceActivityTable();
			DataManagerStockMovement dmMovement = new DataManagerStockMovement();
			// The order of the steps below matters. Signs must be set before FillSupplyList sums
			// amounts. The summary rows must exist before FillMovementsForSupply walks them,
			// because it starts from their opening balances.
			dmMovement.LoadActivity(tblActivity, arrayPlacesId, this.To);

            // kvuli snazsi obsluze se zmeni cislo, aby vyjadrovalo smer pohybu
            tblActivity.SetMovementsSign();

            // doplneni souhrnnych zaznamu na zaklade zaznamu pohybu
            FillSupplyList(tblActivity, mainPlaceID);

            // doplneni detailnich zaznamu pro jednotlive skupiny
            foreach (StockSupplyActivityRow rowSupply in _tblStockSupply.Rows)
            {
				FillMovementsForSupply(tblActivity, rowSupply);
			}
		}

		/// <summary>
		/// Na zaklade evidovanych zaznamu o pohybech naplni se prehledova tabulka se
		/// soucty po skupinach dodavatelu.
		/// </summary>
		private void FillSupplyList(StockPlaceActivityTable tbl, int placeId)
		{
			// Groups the scratch rows by supply ID. For each group, the opening balance is the
			// previous-period amount stored for the place plus the net of the signed movements
			// dated before From, kept separately with and without consumption tax. Example: a
			// stored amount with tax of 100 and earlier taxed movements of +20 and -5 give
			// AmountWithConsumTax 115. A supply with a stored amount but no loaded movement gets
			// no row.
			var qr = from row in tbl.AsEnumerable().Cast<StockPlaceActivityRow>()
					 group row by row.StockSupplyID
					 into grp
                        select grp;

			foreach(var grp in qr)
			{
			int stockSupplyId = grp.Key;

            decimal amountCunsumTax = grp.Cast<StockPlaceActivityRow>()
                .Where(r => r.DocDate < From && r.IsConsumTax)
                .Select(r => r.Amount)
                .Sum();
            decimal amountNoConsumTax = grp.Cast<StockPlaceActivityRow>()
                .Where(r => r.DocDate < From && !r.IsConsumTax)
                .Select(r => r.Amount)
                .Sum();

			// pocatecni stav pro skupinu naplnit z poctecnich amountu
			decimal amounPrevWithConsumTax 
                = _placeDS.TableAmounts.GetSupplyAmountWithConsumTax(stockSupplyId, FO.Gen.TimePeriod.PeriodPrevious.Code);
            decimal amounPrevWithoutConsumTax
                = _placeDS.TableAmounts.GetSupplyAmountWithoutConsumTax(stockSupplyId, FO.Gen.TimePeriod.PeriodPrevious.Code);
		
			// vytvorit radek v prehledovem zobrazeni skupin
			StockSupplyActivityRow rowSupply = _tblStockSupply.NewRow() as StockSupplyActivityRow;
			rowSupply.StockSupplyID = stockSupplyId;
			rowSupply.Name = FO.Module_Lists.GlobalLists.StockSupplyList.TableList.GetStockSupplyName(stockSupplyId);
			rowSupply.AmountWithConsumTax = amounPrevWithConsumTax + amountCunsumTax;
			rowSupply.AmountWithoutConsumTax = amounPrevWithoutConsumTax + amountNoConsumTax;

			_tblStockSupply.Rows.Add(rowSupply);
			}
		}

		/// <summary>
		/// Pro jednu skupinu pridru detailni zaznamy.
		/// </summary>
		private void FillMovementsForSupply(
			StockPlaceActivityTable tbl,
			StockSupplyActivityRow supplyRow)
		{
			// Selects this supply's movements dated on or after From, in date order, so the
			// balances build up chronologically. Rows with equal dates keep their scratch-table
			// order, since OrderBy is stable. Continuing the example, starting at 115, taxed
			// movements of +10 and -30 give states 125 and 95, AmountFinalWithConsumTax becomes
			// 95, and the without-tax balance stays unchanged.
			var qr = from row in tbl.AsEnumerable().Cast<StockPlaceActivityRow>()
					 where row.StockSupplyID == supplyRow.StockSupplyID && row.DocDate >= From
					 orderby row.DocDate
					 select row;

        decimal amountWithConsumTax = supplyRow.AmountWithConsumTax;
        decimal amountWithoutConsumTax = supplyRow.AmountWithoutConsumTax;

		foreach(var r in qr)
		{
			StockPlaceActivityRow rowMovement = _tblMovements.NewChildRow(supplyRow, null) as StockPlaceActivityRow;
			_tblMovements.Rows.Add(rowMovement);

			// Copies every column of the scratch row onto the new row. The state and parent
			// columns are set only after this, so the copy cannot overwrite them.
			DataUtility.CopyDataRow(r, rowMovement, tbl);

            // Each movement moves only the balance that matches its tax flag, but both current
            // balances are written to every row.
            if (r.IsConsumTax)
            {
                amountWithConsumTax = amountWithConsumTax + r.Amount;
            }
            else
            {
                amountWithoutConsumTax = amountWithoutConsumTax + r.Amount;
            }

            rowMovement.StateWithConsumTax = amountWithConsumTax;
            rowMovement.StateWithoutConsumTax = amountWithoutConsumTax;
			
			// doplnit info o dep. + priradit k sume

			StockPlaceRow rowPlace = StockStructure.List.GetStockPlace(rowMovement.StockPlaceID);
			if(rowPlace != null)
			{
				rowMovement.StockPlaceDepartmentID = rowPlace.StockDepartmentParentID;
				rowMovement.StockPlaceHouseID = rowPlace.StockHouseParentID;
			}
		}

            // After the loop these are the last running balances, or the opening ones when the
            // supply has no movement from From on.
            supplyRow.AmountFinalWithConsumTax = amountWithConsumTax;
            supplyRow.AmountFinalWithoutConsumTax = amountWithoutConsumTax;
		}
		#endregion
	}

	#region Tabulky a zaznamy

	/// <summary>
	/// Prehledova tabulka se soucty po jednotlivych skupinach zasob.
	/// </summary>
	public class StockSupplyActivityTable : TypedEntityDataTable<StockSupplyActivityRow>
	{
		public const string TABLE_NAME = "tblStockSupplyActivity";

		/// <summary>
		/// Filled in FillSupplyList with the movements' supply ID rather than generated.
		/// </summary>
		public readonly EntityDataColumnAutoIncrement colStockSupplyID = new EntityDataColumnAutoIncrement("StockSupplyID");
		public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string));
		/// <summary>
		/// Opening balances, meaning the stored previous-period amount plus movements before From.
		/// The Final columns hold the balances after the listed movements.
		/// </summary>
		public readonly EntityDataColumn colAmountWithConsumTax = new EntityDataColumn("AmountWithConsumTax", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colAmountWithoutConsumTax = new EntityDataColumn("AmountWithoutConsumTax", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colAmountFinalWithConsumTax = new EntityDataColumn("AmountFinalWithConsumTax", typeof(decimal)) { DefaultValue = 0 };
        public readonly EntityDataColumn colAmountFinalWithoutConsumTax = new EntityDataColumn("AmountFinalWithoutConsumTax", typeof(decimal)) { DefaultValue = 0 };

		public StockSupplyActivityTable()
		{
			DataColumn[] cols = new DataColumn[] {
				colStockSupplyID,
				colName,
				colAmountWithConsumTax,
				colAmountWithoutConsumTax,
				colAmountFinalWithConsumTax,
                colAmountFinalWithoutConsumTax
				};

			this.Columns.AddRange(cols);
			this.TableName = TABLE_NAME;
		}
	}

	public class StockSupplyActivityRow : TypedDataRow<StockSupplyActivityTable>
	{
		public StockSupplyActivityRow(DataRowBuilder bld)
			: base(bld)
		{
		}

		public int StockSupplyID
		{
			get { return GetValue<int>(TypedTable.colStockSupplyID); }
			set { this[TypedTable.colStockSupplyID] = value; }
		}

		public string Name
        {
            get { return GetValue<string>(TypedTable.colName); }
            set { this[TypedTable.colName] = value; }
        }

		public decimal AmountWithConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colAmountWithConsumTax); }
            set { this[TypedTable.colAmountWithConsumTax] = value; }
        }

		public decimal AmountWithoutConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colAmountWithoutConsumTax); }
            set { this[TypedTable.colAmountWithoutConsumTax] = value; }
        }

        public decimal AmountFinalWithConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colAmountFinalWithConsumTax); }
            set { this[TypedTable.colAmountFinalWithConsumTax] = value; }
        }

        public decimal AmountFinalWithoutConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colAmountFinalWithoutConsumTax); }
            set { this[TypedTable.colAmountFinalWithoutConsumTax] = value; }
        }
	}

	/// <summary>
	/// Podrobny prehled pro jednotlive pohyby a stavajici zasoby na skladech.
	/// </summary>
	public class StockPlaceActivityTable : TypedEntityDataTable<StockPlaceActivityRow>
	{
		public const string TABLE_NAME = "tblStockPlaceActivity";

		public readonly EntityDataColumnAutoIncrement colStockMovementID = new EntityDataColumnAutoIncrement("StockMovementID");
		public readonly EntityDataColumn colMovementKindCode = new EntityDataColumn("MovementKindCode", typeof(string));
		public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
		public readonly EntityDataColumn colDocDate = new EntityDataColumn("DocDate", typeof(DateTime));
		public readonly EntityDataColumn colStockPlaceID = new EntityDataColumn("StockPlaceID", typeof(int));
        public readonly EntityDataColumn colTransStockPlaceID = new EntityDataColumn("TransStockPlaceID", typeof(int));
		/// <summary>
		/// The department, house and both state columns are flagged IsComputed.
		/// FillMovementsForSupply sets them itself on the report rows.
		/// </summary>
		public readonly EntityDataColumn colStockPlaceDepartmentID = new EntityDataColumn("StockPlaceDepartmentID", typeof(int)) { IsComputed = true };
		public readonly EntityDataColumn colStockPlaceHouseID = new EntityDataColumn("StockPlaceHouseID", typeof(int)) { IsComputed = true };
		public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int));
		/// <summary>
		/// New rows count as taxed unless set otherwise, so their amounts go into the with-tax
		/// balances.
		/// </summary>
		public readonly EntityDataColumn colIsConsumTax = new EntityDataColumn("IsConsumTax", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colIsRecordOnly = new EntityDataColumn("IsRecordOnly", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colStateWithConsumTax = new EntityDataColumn("StateWithConsumTax", typeof(decimal)) { IsComputed = true };
        public readonly EntityDataColumn colStateWithoutConsumTax = new EntityDataColumn("StateWithoutConsumTax", typeof(decimal)) { IsComputed = true };

		public readonly EntityDataColumn colDebitAccountID = new EntityDataColumn("DebitAccountID", typeof(int));
        public readonly EntityDataColumn colConsumptionAccountID = new EntityDataColumn("ConsumptionAccountID", typeof(int));
        public readonly EntityDataColumn colCreditAccountID = new EntityDataColumn("CreditAccountID", typeof(int));
			
		public StockPlaceActivityTable()
		{
			DataColumn[] cols = new DataColumn[] {
				colStockMovementID,
				colMovementKindCode,
				colDocNumber,
				colDocDate,
				colStockPlaceID,
                colTransStockPlaceID,
				colStockPlaceDepartmentID,
				colStockPlaceHouseID,
				colStockSupplyID,
				colIsConsumTax,
				colAmount,
				colIsRecordOnly,
				colStateWithConsumTax,
                colStateWithoutConsumTax,

				colDebitAccountID,
				colConsumptionAccountID,
				colCreditAccountID
				};

			this.Columns.AddRange(cols);
			this.TableName = TABLE_NAME;
		}

        /// <summary>
        /// Kvuli snazsi obsluze (jasne vyjadreni smeru pohybu) se v pohybech upravi
        /// znamenko cisla podle toho, o jaky druh pohybu se jedna.
        /// </summary>
        public void SetMovementsSign()
        {
            // Rewrites Amount in place on every row that is not deleted. Only a transfer whose
            // source and target places are equal keeps its stored amount. Every other row,
            // including transfers between different places, gets whatever
            // EntityStockMovement.GetChangeAmount_SourcePlace returns for its kind and amount.
            // LoadActivity calls this once, right after loading and before any sums are taken.
            foreach (StockPlaceActivityRow row in this.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    StockMovementKind kind = StockMovementKind.GetKindByCode(row.MovementKindCode);

                    // pokud se nejedna o transfer (a pokud se nerovnaji sklady)
                    bool isNormal = kind != StockMovementKind.StockTransfer;
                    if (kind == StockMovementKind.StockTransfer && row.StockPlaceID != row.TransStockPlaceID)
                    {
                        isNormal = true;
                    }

                    decimal changeAmount = isNormal
                        ? EntityStockMovement.GetChangeAmount_SourcePlace(kind, row.Amount)
                        : row.Amount;

                    row.Amount = changeAmount;
                }
            }
        }
	}

	public class StockPlaceActivityRow : TypedDataRow<StockPlaceActivityTable>
	{
		public StockPlaceActivityRow(DataRowBuilder bld)
			: base(bld)
		{
		}

		public int StockMovementID
        {
            get { return GetValue<int>(TypedTable.colStockMovementID); }
            set { this[TypedTable.colStockMovementID] = value; }
        }

		public string MovementKindCode
        {
            get { return GetValue<string>(TypedTable.colMovementKindCode); }
            set { this[TypedTable.colMovementKindCode] = value; }
        }

		public string DocNumber
		{
			get { return GetValue<string>(TypedTable.colDocNumber); }
			set { this[TypedTable.colDocNumber] = value; }
		}

		public DateTime DocDate
		{
			get { return GetValue<DateTime>(TypedTable.colDocDate); }
			set { this[TypedTable.colDocDate] = value; }
		}

		public int StockPlaceID
		{
			get { return GetValue<int>(TypedTable.colStockPlaceID); }
			set { this[TypedTable.colStockPlaceID] = value; }
		}

        public int TransStockPlaceID
        {
            get { return GetValue<int>(TypedTable.colTransStockPlaceID); }
            set { this[TypedTable.colTransStockPlaceID] = value; }
        }

		public int StockPlaceDepartmentID
		{
			get { return GetValue<int>(TypedTable.colStockPlaceDepartmentID); }
			set { this[TypedTable.colStockPlaceDepartmentID] = value; }

		}

		public int StockPlaceHouseID
		{
			get { return GetValue<int>(TypedTable.colStockPlaceHouseID); }
			set { this[TypedTable.colStockPlaceHouseID] = value; }
		}

		public int StockSupplyID
		{
			get { return GetValue<int>(TypedTable.colStockSupplyID); }
			set { this[TypedTable.colStockSupplyID] = value; }
		}

		public bool IsConsumTax
		{
			get { return GetValue<bool>(TypedTable.colIsConsumTax); }
			set { this[TypedTable.colIsConsumTax] = value; }
		}
	
		public decimal Amount
		{
			get { return GetValue<decimal>(TypedTable.colAmount); }
			set { this[TypedTable.colAmount] = value; }
		}

		public bool IsRecordOnly
		{
			get { return GetValue<bool>(TypedTable.colIsRecordOnly); }
			set { this[TypedTable.colIsRecordOnly] = value; }
		}

        public decimal StateWithConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colStateWithConsumTax); }
            set { this[TypedTable.colStateWithConsumTax] = value; }
        }

        public decimal StateWithoutConsumTax
        {
            get { return GetValue<decimal>(TypedTable.colStateWithoutConsumTax); }
            set { this[TypedTable.colStateWithoutConsumTax] = value; }
        }
	}
	#endregion
}
