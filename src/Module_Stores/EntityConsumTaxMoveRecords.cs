/*
 * Builds an in-memory ledger from stock movements and flight fuel consumption, merged and sorted
 * by date into rows of TableConsumTaxMoveRecords. FillRecords drives the path: CreateRecordList
 * wraps both source tables as dated ConsumTaxMove items, then each item goes to AddStockMovement
 * or AddFlight by its move type. FinalAmount adds the table's computed balance to an InitialAmount
 * that callers set beforehand. Loading, saving, copying and deleting throw NotSupportedException,
 * so the data set only exists as computed from the tables passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Stores
{
	public class EntityConsumTaxMoveRecords : EntityDataSet
	{
		#region Constructor, Properties
	
		/// <summary>
		/// The constructor creates TableRecords and registers it in Tables; FinalAmount and
		/// FillRecords both rely on it being set.
		/// </summary>
		public EntityConsumTaxMoveRecords()
		{
			TableRecords = new TableConsumTaxMoveRecords();
			Tables.Add(TableRecords);
		}

		public TableConsumTaxMoveRecords TableRecords
		{
			get;
			set;
		}

		public int Year
		{
			get;
			set;
		}

		public int SupplyId
		{
			get;
			set;
		}

		public decimal InitialAmount
		{
			get;
			set;
		}

		/// <summary>
		/// Recomputed from the current rows on every read, e.g. InitialAmount 100 with a balance of
		/// -30 gives 70.
		/// </summary>
		public decimal FinalAmount
		{
			get
			{
				return InitialAmount + TableRecords.ComputeBalance();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Rows are appended, not replaced, so a second call adds every record again; table rows
		/// follow the date order built by CreateRecordList.
		/// </summary>
		public void FillRecords(StockMovementTable tblMove, ConsumTaxBookTable tblBook)
		{
			var list = CreateRecordList(tblMove, tblBook);

			list.ForEach(m =>
								 {
									 if (m.MoveType == ConsumTaxMoveType.StockMove)
									 {
										 TableRecords.AddStockMovement(m.Row as StockMovementRow);
									 }
									 else if (m.MoveType == ConsumTaxMoveType.Flight)
									 {
										 TableRecords.AddFlight(m.Row as ConsumTaxBookRow);
									 }
								 });
		}

		/// <summary>
		/// Every stock movement row is taken, but only book rows with FuelConsumption above zero.
		/// OrderBy is a stable sort, so on equal dates stock movements stay ahead of flights and
		/// each group keeps its source order.
		/// </summary>
		List<ConsumTaxMove> CreateRecordList(StockMovementTable tblMove, ConsumTaxBookTable tblBook)
		{
			var list = new List<ConsumTaxMove>();

			var moveList = (from r in tblMove.AsEnumerable().Cast<StockMovementRow>()
							select new ConsumTaxMove() { MoveType = ConsumTaxMoveType.StockMove, Date = r.DocDate, Row = r }).ToList();

			list.AddRange(moveList);

			var usageList = (from r in tblBook.AsEnumerable().Cast<ConsumTaxBookRow>()
							 where r.FuelConsumption > 0
							 select new ConsumTaxMove() { MoveType = ConsumTaxMoveType.Flight, Date = r.FlightDate, Row = r }).ToList();

			list.AddRange(usageList);

			list = list.OrderBy(m => m.Date).ToList();

			return list;
		}

		#endregion

		#region IEntityDataSet Members

		/// <summary>
		/// Nothing to initialise, since the table is built in the constructor.
		/// </summary>
		public override void NewEntity()
		{
		}

		public override EntityDataSet CopyEntity()
		{
			throw new NotSupportedException();
		}

		public override void LoadEntity(int id)
		{
			throw new NotSupportedException();
		}

		public override void SaveEntity()
		{
			throw new NotSupportedException();
		}

		public override void DeleteEntity()
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	/// <summary>
	/// One row per stock movement or flight. col_05 holds receipts, while col_09, col_12, col_15
	/// and col_17 hold the amounts that ComputeBalance subtracts.
	/// </summary>
	public class TableConsumTaxMoveRecords : EntityDataTable
	{
		#region Constants

		public const string TABLE_NAME = "tblTableConsumTaxMoveRecords";

		#endregion

		#region Columns

		public readonly EntityDataColumnAutoIncrement colID = new EntityDataColumnAutoIncrement("ID");

		/// <summary>
		/// Defaults to 0; FillIssue sets 1 on a sale that has neither a customer AW number nor a
		/// customer SEED ID.
		/// </summary>
		public readonly EntityDataColumn colState = new EntityDataColumn("State", typeof(int)) { DefaultValue = 0 };

		public readonly EntityDataColumn colRecordID = new EntityDataColumn("RecordID", typeof(int));

		public readonly EntityDataColumn colWA = new EntityDataColumn("WA", typeof(string));

		public readonly EntityDataColumn colStockMoveKindCode = new EntityDataColumn("StockMoveKindCode", typeof(string));


		/// <summary>
		/// Computed by the DataTable expression engine as the negated ID, e.g. ID 3 gives -3, so an
		/// ascending sort on it lists the last added rows first.
		/// </summary>
		public readonly EntityDataColumn col_01 = new EntityDataColumn("col_01", typeof(int)) { Expression = "ID * (-1)" };

		public readonly EntityDataColumn col_02 = new EntityDataColumn("col_02", typeof(DateTime));

		public readonly EntityDataColumn col_03 = new EntityDataColumn("col_03", typeof(DateTime));

		public readonly EntityDataColumn col_04 = new EntityDataColumn("col_04", typeof(string));

		public readonly EntityDataColumn col_05 = new EntityDataColumn("col_05", typeof(decimal));

		public readonly EntityDataColumn col_06 = new EntityDataColumn("col_06", typeof(string));

		public readonly EntityDataColumn col_07 = new EntityDataColumn("col_07", typeof(string));

		public readonly EntityDataColumn col_08 = new EntityDataColumn("col_08", typeof(string));

		public readonly EntityDataColumn col_09 = new EntityDataColumn("col_09", typeof(decimal));

		public readonly EntityDataColumn col_10 = new EntityDataColumn("col_10", typeof(string));

		public readonly EntityDataColumn col_11 = new EntityDataColumn("col_11", typeof(decimal));

		public readonly EntityDataColumn col_12 = new EntityDataColumn("col_12", typeof(decimal));

		public readonly EntityDataColumn col_13 = new EntityDataColumn("col_13", typeof(string));

		public readonly EntityDataColumn col_14 = new EntityDataColumn("col_14", typeof(string));

		public readonly EntityDataColumn col_15 = new EntityDataColumn("col_15", typeof(decimal));

		public readonly EntityDataColumn col_16 = new EntityDataColumn("col_16", typeof(string));

		public readonly EntityDataColumn col_17 = new EntityDataColumn("col_17", typeof(decimal));

		#endregion;

		public TableConsumTaxMoveRecords()
		{
			TableName = TABLE_NAME;
			Columns.AddRange(new DataColumn[] {
				colID,
				colState,
				colRecordID,
				colWA,
				colStockMoveKindCode,
				col_01,
				col_02,
				col_03,
				col_04,
				col_05,
				col_06,
				col_07,
				col_08,
				col_09,
				col_10,
				col_11,
				col_12,
				col_13,
				col_14,
				col_15,
				col_16,
				col_17
			});
		}

		/// <summary>
		/// Each amount column is summed over all rows and the issue columns are taken from the
		/// receipts, e.g. a 1000 receipt and a 200 issue in col_09 give 800.
		/// </summary>
		public decimal ComputeBalance()
		{
			var initial = this.AsEnumerable().Sum(r => DataUtility.ConvertField<decimal>(r, col_05));
			var days = this.AsEnumerable().Sum(r => DataUtility.ConvertField<decimal>(r, col_09));
			var usage = this.AsEnumerable().Sum(r => DataUtility.ConvertField<decimal>(r, col_12));
			var outOfWA = this.AsEnumerable().Sum(r => DataUtility.ConvertField<decimal>(r, col_15));
			var lost = this.AsEnumerable().Sum(r => DataUtility.ConvertField<decimal>(r, col_17));
			// Receipts (col_05) minus everything issued in col_09, col_12, col_15 and the losses in
			// col_17.
			var balance = initial - (days + usage + outOfWA + lost);
			return balance;
		}

		#region AddRow methods

		/// <summary>
		/// The row is added to Rows before callers fill the remaining columns, so their later
		/// writes change a row already in the table.
		/// </summary>
		public DataRow AddNewRow(int recordId, string wa)
		{
			var row = NewRow();
			row[colRecordID] = recordId;
			row[colWA] = wa;
			Rows.Add(row);
			return row;
		}

		/// <summary>
		/// RecordID takes the movement ID and WA the fixed text stockMovements. Kinds other than
		/// receipt or issue fill no amount column.
		/// </summary>
		public DataRow AddStockMovement(StockMovementRow rowMove)
		{
			var row = AddNewRow(rowMove.StockMovementID, "stockMovements");

			row[col_02] = row[col_03] = rowMove.DocDate;
			row[colStockMoveKindCode] = rowMove.MovementKindCode;

			if (rowMove.MovementKindCode == StockMovementKind.StockReceipt.Code)
			{
				FillReceipt(rowMove, row);
			}
			else if (rowMove.MovementKindCode == StockMovementKind.StockIssue.Code)
			{
				FillIssue(rowMove, row);
			}
			return row;
		}

		public DataRow AddFlight(ConsumTaxBookRow rowBook)
		{
			var row = AddNewRow(rowBook.RecordID, rowBook.WA);
			row[col_02] = row[col_03] = rowBook.FlightDate;
			// Writes -F to col_09 and +F to col_15, e.g. 50 gives -50 and 50. These cancel in
			// ComputeBalance, so a flight shifts consumption between columns without changing
			// FinalAmount.
			row[col_09] = rowBook.FuelConsumption * -1;
			row[col_15] = rowBook.FuelConsumption;
			// col_10 and col_16 get the same text, formatted with the aircraft registration.
			row[col_16] = row[col_10] = string.Format(Resources.consumTax_consupmtionOutOfWA, rowBook.Registration);
			return row;
		}

		#endregion

		/// <summary>
		/// Receipts are the only rows that set col_05, the one column ComputeBalance adds.
		/// </summary>
		void FillReceipt(StockMovementRow move, DataRow r)
		{
			r[col_04] = move.TaxExemptDoc;
			r[col_05] = move.Amount;
			r[col_06] = move.SupplierSEEDID;
			r[col_07] = move.DeclarantICO;
			r[col_08] = move.CustomsOfficeNumber;
		}

		/// <summary>
		/// Puts move.Amount in one amount column, chosen by testing SaleConsumTax first, then
		/// IsSale and IsLoss, then the customer AW number and SEED ID. Example: a sale without
		/// SaleConsumTax, with no AW number but with a SEED ID, lands in col_12 with its partner
		/// IDs in col_13 and col_14.
		/// </summary>
		void FillIssue(StockMovementRow move, DataRow r)
		{
			DataColumn type = null;

			if (!move.SaleConsumTax)
			{
				if (!move.IsSale)
				{
					if (move.IsLoss)
					{
						// Losses go to col_17.
						type = col_17;
					}
					else
					{
						type = col_09;
						// The text shows the consumption account's index, looked up in the global
						// account list.
						r[col_10] = string.Format(Resources.consumTax_consumptionAcft, FO.Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountIndex(move.ConsumptionAccountID));
					}
				}
				else if (move.HasCustomerAWNumber)
				{
					type = col_09;
					r[col_10] = string.Format(Resources.consumTax_saleAcft, move.CustomerAWNumber);
				}
				else if (move.HasCustomerSEEDID)
				{
					type = col_12;
					r[col_13] = move.CustomerSEEDID;
					r[col_14] = move.TransporterICO;
				}
				else
				{
					// The amount is still booked in col_09, but the row is marked with State 1
					// instead of the default 0.
					r[colState] = 1;
					type = col_09;
				}
			}
			else
			{
				// When SaleConsumTax is set, the amount goes to col_15 whatever the other flags
				// are, and col_16 tells a sale apart from own use.
				type = col_15;
				var msgWA = move.IsSale ? Resources.consumTax_saleOutOfWA : Resources.consumTax_useOutOfWA;
				r[col_16] = msgWA;
			}

			if (type != null)
			{
				r[type] = move.Amount;
			}
		}
	}
}
