/*
 * Builds invoice item tables and their typed rows for four kinds of invoice content: stock issue
 * movements, free-form items, advance settlements taken from bank and cash moves, and a VAT recap.
 * Stock and advance items are pulled in by IDs, either straight from the caller or filtered out of
 * an account activity data set. Each is loaded through a data manager, checked one by one, and
 * copied into a new child row of the invoice header, with its VAT then recomputed. Each check that
 * fails adds a formatted message to the returned array, and processing carries on with the next
 * move. Prices can later be overwritten from supply tariffs, or reloaded from the source moves to
 * restore the originals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;
using FO.Settings;
using FO.Module_Stores;
using FO.Globalization;

namespace FO.Module_FinancialEvidence
{
	#region TableInvoiceToStockMove, InvoiceToStockMoveRow

	/// <summary>
	/// Holds invoice items copied from stock issue movements, one row per movement, keyed back to
	/// the movement by RecordID.
	/// </summary>
	public class TableInvoiceToStockMove : TableInvoiceItemBase
	{
		public const string TABLE_NAME = "tblInvoiceToStockMove";
		/// <summary>
		/// Auto-increment key of the item row; the stock movement's own ID is kept separately in
		/// RecordID.
		/// </summary>
		public readonly EntityDataColumnAutoIncrement colInvoiceToStockMoveID = new EntityDataColumnAutoIncrement("InvoiceToStockMoveID");
		public readonly EntityDataColumn colMovementKindCode = new EntityDataColumn("MovementKindCode", typeof(string));
		public readonly EntityDataColumn colTariffCode = new EntityDataColumn("TariffCode", typeof(string));
		public readonly EntityDataColumn colDocDate = new EntityDataColumn("DocDate", typeof(DateTime));
		public readonly EntityDataColumn colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int));
		public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal));
		public readonly EntityDataColumn colUnitPrice = new EntityDataColumn("UnitPrice", typeof(decimal));

		/// <summary>
		/// Describes how these items map to the stock movement table: the item's RecordID matches
		/// StockMovementID. CopyFromStockMove writes WAKey into each row's WA, so rows taken over
		/// here carry "stockMovements".
		/// </summary>
		public static readonly InvoiceSubjectInfo _info
			= new InvoiceSubjectInfo()
			{
				DbItemTable = "tblStockMovement",
				DbMasterTable = "tblStockMovement",
				InternalItemIdField = "InvoiceToStockMoveID",
				InternalDocItemIdField = "RecordID",
				DbDocItemIdField = "StockMovementID",
				DbMasterIdField = "StockMovementID",
				DbMasterToItemRefField = "StockMovementID",
				WAKey = "stockMovements",
				IsMaster = false
			};
		/// <summary>
		/// The single descriptor wrapped in an array, so GetInvoiceSubjectInfos can return it
		/// without allocating on each call.
		/// </summary>
		private readonly static InvoiceSubjectInfo[] _infos = new InvoiceSubjectInfo[] { _info };

		/// <summary>
		/// Supplies loaded by GetSupply, keyed by StockSupplyID and kept per table instance.
		/// SetStockMovesTariff clears it at the start of each batch; a direct SetStockMoveTariff
		/// call reuses whatever is already cached.
		/// </summary>
		Dictionary<int, EntityStockSupply> _supplyCache = new Dictionary<int, EntityStockSupply>();

		public TableInvoiceToStockMove()
			: base()
		{
			// The order of this array is the column order of the table.
			EntityDataColumn[] a = { colInvoiceToStockMoveID, colMovementKindCode, colTariffCode, colDocDate, colStockSupplyID, colAmount, colUnitPrice };
			Columns.AddRange(a);
			TableName = TABLE_NAME;
		}

		protected override Type GetRowTypeInternal()
		{
			return typeof(InvoiceToStockMoveRow);
		}

		public override IEnumerable<InvoiceSubjectInfo> GetInvoiceSubjectInfos()
		{
			return _infos;
		}

		public InvoiceToStockMoveRow InsertNewStockMove()
		{
			// The row is created as a child of the invoice header row, so it is linked to that
			// invoice, and is only part of the table once Rows.Add runs.
			InvoiceToStockMoveRow newRow = NewChildRow(Invoice.TableInvoice.EntityRow) as InvoiceToStockMoveRow;
			Rows.Add(newRow);
			return newRow;
		}

		public string[] TransferFromActivity(EntityAccountActivity activityDS)
		{
			// Keeps only stock issue rows of the activity view and takes their movement IDs. The
			// query is deferred, so it is evaluated by Count and again when TransferStockMoveList
			// reads it.
			IEnumerable<int> moveIds = from r in activityDS.ViewStockActivities.Cast<DataRowView>()
								 where r.Row.Field<string>(activityDS.TableStockActivities.colMovementKindCode) == StockMovementKind.StockIssue.Code
								 select r.Row.Field<int>(activityDS.TableStockActivities.colRecordID);

			// With no stock issues, an empty array is returned and no data manager is created.
			if (moveIds.Count() > 0)
				return TransferStockMoveList(moveIds);
			else
				return new string[0];
		}

		/// <summary>
		/// Loads all requested movements in one call, then transfers them one by one. A failed move
		/// adds its message and does not stop the rest, so the result holds one message per
		/// rejected move, or none.
		/// </summary>
		public string[] TransferStockMoveList(IEnumerable<int> moveIDs)
		{
			DataManagerStockMovement m = new DataManagerStockMovement();
			StockMovementTable t = new StockMovementTable(true, true);
			List<string> errs = new List<string>();
			string err = string.Empty;

			m.LoadMovesForTransferToInvoice(t, moveIDs);

			foreach (StockMovementRow row in t.Rows)
			{
				err = TransferStockMove(row);
				if (!string.IsNullOrEmpty(err)) errs.Add(err);
			}
			return errs.ToArray();
		}

		public string TransferStockMove(StockMovementRow move)
		{
			// Moves flagged NoInvoice are skipped silently: an empty string means no error, so
			// they add nothing to the error list.
			if (move.NoInvoice) return string.Empty;

			// The checks run before InsertNewStockMove, so a rejected move leaves no half-filled
			// row behind.
			if (move.MovementKindCode != StockMovementKind.StockIssue.Code)
				return string.Format(Resources.err_onlyStockIssueDocs, move.DocNumber);

			// Stops the same movement from being invoiced twice in this table.
			if (ContainsMove(move.StockMovementID))
				return string.Format(Resources.err_invoiceAlreadyContainsStockMovement, move.DocNumber);

			// Any non-empty message from the base check rejects the move as it stands.
			string err = CheckIsInvoiceSubject(move);
			if (!string.IsNullOrEmpty(err)) return err;

			InvoiceToStockMoveRow newRow = InsertNewStockMove();

			newRow.CopyFromStockMove(move);
			// VAT is recomputed after the copy because it depends on the copied total and rate.
			newRow.ComputeVATamount();

			return string.Empty;
		}

		public bool ContainsMove(int moveId)
		{
			// Deleted rows are ignored, so a movement removed from the invoice can be added again.
			// Only RecordID is compared, not WA.
			int c = this.AsEnumerable().Cast<InvoiceToStockMoveRow>().Where(r => r.RowState != DataRowState.Deleted && r.RecordID == moveId).Count();
			return (c > 0);
		}

		public string[] SetStockMovesTariff(IEnumerable<InvoiceToStockMoveRow> rows, string tariffCode)
		{
			List<string> errs = new List<string>();
			string err = string.Empty;

			// Clearing first makes each batch load every supply afresh, while rows of one batch
			// that share a supply load it only once.
			ClearSupplyCache();
			foreach (InvoiceToStockMoveRow row in rows)
			{
				err = SetStockMoveTariff(row, tariffCode);
				if (!string.IsNullOrEmpty(err)) errs.Add(err);
			}
			return errs.ToArray();
		}

		public string SetStockMoveTariff(InvoiceToStockMoveRow row, string tariffCode)
		{
			// A supply that fails to load is cached too, so later rows with the same ID in the
			// batch report the same error without reloading.
			EntityStockSupply supply = GetSupply(row.StockSupplyID);
			if (!supply.IsLoaded)
				return string.Format(Module_Stores.Resources.err_stockSupplyNotFound, row.StockSupplyID);

			// If the supply has no tariff with this code, the row is left unchanged and an error
			// names the supply and the code.
			StockSupplyTariffRow t = supply.TableTariffs.GetTariff(tariffCode);
			if (t == null)
				return string.Format(Module_Stores.Resources.err_stockSupplyNotContainsTariff, supply.TableSupply.colName.Value, tariffCode);

			// The tariff amount becomes the unit price, and ComputeMovePrice then derives the
			// total and VAT from it.
			row.UnitPrice = t.Amount;
			row.ComputeMovePrice();
			return string.Empty;
		}

		public void RestoreOriginalPrices(IEnumerable<InvoiceToStockMoveRow> rows)
		{
			DataManagerStockMovement d = new DataManagerStockMovement();
			StockMovementTable t = new StockMovementTable(true, true);
			// Deferred: the rows are enumerated here for the IDs and again in the loop below.
			IEnumerable<int> moveIDs = rows.Cast<InvoiceToStockMoveRow>().Select(r => r.RecordID);
			StockMovementRow originalMove;
			// All original movements are fetched in one load and matched to rows by
			// StockMovementID in the loop.
			d.LoadMovesForTransferToInvoice(t, moveIDs);

			foreach (InvoiceToStockMoveRow row in rows)
			{
				// Linear search of the loaded movements for each row.
				originalMove = t.AsEnumerable().Cast<StockMovementRow>()
					.Where(or => or.StockMovementID == row.RecordID)
					.FirstOrDefault();
				// A row whose movement was not loaded keeps its current values.
				if (originalMove != null)
				{
					row.CopyFromStockMove(originalMove);
					row.ComputeVATamount();
				}
			}
		}

		protected void ClearSupplyCache()
		{
			_supplyCache.Clear();
		}

		/// <summary>
		/// Returns the cached supply, or creates one, loads it by ID and caches it. The caller must
		/// check IsLoaded, since a failed load is returned as well.
		/// </summary>
		protected EntityStockSupply GetSupply(int stockSupplyId)
		{
			EntityStockSupply ds = null;
			if (!_supplyCache.TryGetValue(stockSupplyId, out ds))
			{
				ds = new EntityStockSupply();
				ds.LoadEntity(stockSupplyId);
				_supplyCache[stockSupplyId] = ds;
			}
			return ds;
		}

	} // TableInvoiceToStockMove

	/// <summary>
	/// Typed row over TableInvoiceToStockMove; the shared invoice item fields such as RecordID, WA,
	/// AccountID, VATrate and TotalPrice come from the base row.
	/// </summary>
	public class InvoiceToStockMoveRow : InvoiceItemRowBase
	{

		public InvoiceToStockMoveRow(DataRowBuilder bld)
			: base(bld) { }

		/// <summary>
		/// Typed access to the owning table, used by every property below to reach its column
		/// objects.
		/// </summary>
		TableInvoiceToStockMove TypedTable { get { return GetTypedTable<TableInvoiceToStockMove>(); } }

		public Int32 InvoiceToStockMoveID
		{
			get { return GetValue<Int32>(TypedTable.colInvoiceToStockMoveID); }
			set { this[TypedTable.colInvoiceToStockMoveID] = value; }
		}
		public String MovementKindCode
		{
			get { return GetValue<String>(TypedTable.colMovementKindCode); }
			set { this[TypedTable.colMovementKindCode] = value; }
		}
		public String TariffCode
		{
			get { return GetValue<String>(TypedTable.colTariffCode); }
			set { this[TypedTable.colTariffCode] = value; }
		}
		public DateTime DocDate
		{
			get { return GetValue<DateTime>(TypedTable.colDocDate); }
			set { this[TypedTable.colDocDate] = value; }
		}
		public int StockSupplyID
		{
			get { return GetValue<Int32>(TypedTable.colStockSupplyID); }
			set { this[TypedTable.colStockSupplyID] = value; }
		}
		public decimal Amount
		{
			get { return GetValue<decimal>(TypedTable.colAmount); }
			set { this[TypedTable.colAmount] = value; }
		}
		public decimal UnitPrice
		{
			get { return GetValue<decimal>(TypedTable.colUnitPrice); }
			set { this[TypedTable.colUnitPrice] = value; }
		}

		/// <summary>
		/// Overwrites all invoice-relevant values with those of the movement, which is why
		/// RestoreOriginalPrices can reuse it. The invoice account is the movement's debit account,
		/// and WA is set to the stock descriptor's key.
		/// </summary>
		public void CopyFromStockMove(StockMovementRow move)
		{
			this.RecordID = move.StockMovementID;
			this.WA = TableInvoiceToStockMove._info.WAKey;
			this.DocDate = move.DocDate;
			this.DocNumber = move.DocNumber;
			this.StockSupplyID = move.StockSupplyID;
			this.Amount = move.Amount;
			this.UnitPrice = move.UnitPrice;
			this.MovementKindCode = move.MovementKindCode;
			this.TariffCode = move.TariffCode;
			this.AccountID = move.DebitAccountID;
			this.VATrate = move.VATRate;
			// The total is copied as stored on the movement, not recomputed from amount and unit
			// price.
			this.TotalPrice = move.TotalPrice;
		}

		public void ComputeMovePrice()
		{
			// The total comes from the amount and the unit price, and VAT is then recomputed from
			// that new total.
			this.TotalPrice = EntityStockMovement.ComputeMovePrice(Amount, UnitPrice);
			this.ComputeVATamount();
		}

	} // InvoiceToStockMoveRow

	#endregion TableInvoiceToStockMove, InvoiceToStockMoveRow

	#region TableInvoiceToCommonItem, InvoiceToCommonItemRow

	/// <summary>
	/// Free-form invoice lines with only a description of their own, not linked to any source
	/// document.
	/// </summary>
	public class TableInvoiceToCommonItem : TableInvoiceItemBase
	{
		public const string TABLE_NAME = "tblInvoiceToCommonItems";
		public readonly EntityDataColumnAutoIncrement colInvoiceToCommonItemID = new EntityDataColumnAutoIncrement("InvoiceToCommonItemID");
		public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));

		public TableInvoiceToCommonItem()
			: base()
		{
			DataColumn[] a = { colInvoiceToCommonItemID, colDescription };
			Columns.AddRange(a);
			TableName = TABLE_NAME;
		}

		protected override Type GetRowTypeInternal()
		{
			return typeof(InvoiceToCommonItemRow);
		}

		/// <summary>
		/// Items of this table are not marked as invoice subjects.
		/// </summary>
		public override Boolean SetIsInvoiceSubject
		{ get { return false; } }

		/// <summary>
		/// Returns null rather than an empty sequence, so callers must handle null.
		/// </summary>
		public override IEnumerable<InvoiceSubjectInfo> GetInvoiceSubjectInfos()
		{
			return null;
		}
		/// <summary>
		/// Creates a linked row without adding it, so a caller can fill it before adding it itself;
		/// InsertNewRow adds it at once.
		/// </summary>
		public InvoiceToCommonItemRow CreateNewRow()
		{
			InvoiceToCommonItemRow newRow = NewChildRow(Invoice.TableInvoice.EntityRow) as InvoiceToCommonItemRow;
			// New items start with the VAT rate from the common settings.
			newRow.VATrate = CommonSettings.Instance.VAT;
			newRow.DocNumber = "XXX";
			newRow.WA = "xxWAxx";
			return newRow;
		}

		public InvoiceToCommonItemRow InsertNewRow()
		{
			InvoiceToCommonItemRow newRow = this.CreateNewRow();
			Rows.Add(newRow);
			return newRow;
		}



	} // TableInvoiceToCommonItem

	public class InvoiceToCommonItemRow : InvoiceItemRowBase
	{
		public InvoiceToCommonItemRow(DataRowBuilder bld)
			: base(bld) { }

		TableInvoiceToCommonItem TypedTable { get { return GetTypedTable<TableInvoiceToCommonItem>(); } }

		public Int32 InvoiceToCommonItemID
		{
			get { return GetValue<Int32>(TypedTable.colInvoiceToCommonItemID); }
			set { this[TypedTable.colInvoiceToCommonItemID] = value; }
		}
		public String Description
		{
			get { return GetValue<String>(TypedTable.colDescription); }
			set { this[TypedTable.colDescription] = value; }
		}

	} // InvoiceToCommonItemRow

	#endregion TableInvoiceToCommonItem, InvoiceToCommonItemRow

	#region TableInvoiceToAdvance, InvoiceToAdvanceRow

	/// <summary>
	/// Invoice items that settle advances received through bank or cash moves, one row per move and
	/// account.
	/// </summary>
	public class TableInvoiceToAdvance : TableInvoiceItemBase
	{
		public const string TABLE_NAME = "tblInvoiceToAdvance";
		public readonly EntityDataColumnAutoIncrement colInvoiceToAdvanceID = new EntityDataColumnAutoIncrement("InvoiceToAdvanceID");
		public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
		public readonly EntityDataColumn colSettlementID = new EntityDataColumn("SettlementID", typeof(int));
		public readonly EntityDataColumn colPercent = new EntityDataColumn("Percent", typeof(decimal));
		public readonly EntityDataColumn colDocDate = new EntityDataColumn("DocDate", typeof(DateTime));
		/// <summary>
		/// Defaults to false, so a new row counts as a normal item until CopyFromExternalMove sets
		/// it.
		/// </summary>
		public readonly EntityDataColumn colIsRecordOnly = new EntityDataColumn("IsRecordOnly", typeof(bool)) { DefaultValue = false };

		/// <summary>
		/// Reuses the bank and cash descriptors of TableInvoiceToExternalMove, so advance items map
		/// to the same source tables as external moves.
		/// </summary>
		private static readonly InvoiceSubjectInfo[] _infos = new InvoiceSubjectInfo[] 
		  {TableInvoiceToExternalMove.BankFlagInfo, TableInvoiceToExternalMove.CashFlagInfo};

		public TableInvoiceToAdvance()
			: base()
		{
			DataColumn[] a = { colInvoiceToAdvanceID, colDescription, colSettlementID, colPercent, colDocDate, colIsRecordOnly };
			Columns.AddRange(a);
			TableName = TABLE_NAME;
		}

		protected override Type GetRowTypeInternal()
		{
			return typeof(InvoiceToAdvanceRow);
		}

		public override Boolean SetIsInvoiceSubject
		{ get { return true; } }

		public override IEnumerable<InvoiceSubjectInfo> GetInvoiceSubjectInfos()
		{
			return _infos;
		}

		/// <summary>
		/// Creates a linked row without adding it. The VAT rate defaults from the common settings
		/// and DocNumber starts empty until a move is copied in.
		/// </summary>
		public InvoiceToAdvanceRow CreateNewRow()
		{
			InvoiceToAdvanceRow newRow = NewChildRow(Invoice.TableInvoice.EntityRow) as InvoiceToAdvanceRow;
			newRow.VATrate = CommonSettings.Instance.VAT;
			newRow.DocNumber = string.Empty;
			newRow.WA = "xxWAxx";
			return newRow;
		}

		public InvoiceToAdvanceRow InsertNewRow()
		{
			InvoiceToAdvanceRow newRow = this.CreateNewRow();
			Rows.Add(newRow);
			return newRow;
		}

		/// <summary>
		/// Bank moves are transferred first and cash moves second, each with its own kind and key,
		/// and the error messages of both are returned as one array.
		/// </summary>
		public string[] TransferMoveFromActivity(EntityAccountActivity activityDS)
		{
			List<string> err = new List<string>();
			// The WA key passed here both selects the activity rows and is written into every new
			// item's WA.
			IEnumerable<int> ids = GetIdsFromActivity(activityDS, "bankMovements");
			string[] errs = new string[0];

			if (ids.Count() > 0)
			{
				errs = TransferMoveList(ids, ExternalMoveKind.Bank, "bankMovements", activityDS.AccountId);
				if (errs.Length > 0) err.AddRange(errs);
			}

			ids = GetIdsFromActivity(activityDS, "cashMovements");
			if (ids.Count() > 0)
			{
				errs = TransferMoveList(ids, ExternalMoveKind.Cash, "cashMovements", activityDS.AccountId);
				if (errs.Length > 0) err.AddRange(errs);
			}

			return err.ToArray();
		}

		private IEnumerable<int> GetIdsFromActivity(EntityAccountActivity activityDS, string waKey)
		{
			// An activity row qualifies when its WA matches, it is income, it is marked for
			// advance and more than 0.1 of its total is still unsettled. For example, a total of
			// 100 with 99.95 already settled leaves 0.05 and is excluded, while 100 with 60
			// settled leaves 40 and is included.
			IEnumerable<int> ids = activityDS.TableFinancialActivities.AsEnumerable()
				.Where(r => r.Field<string>(activityDS.TableFinancialActivities.colWA) == waKey
					 && r.Field<ExternalMoveType>(activityDS.TableFinancialActivities.colMoveType) == ExternalMoveType.Income
					 && r.Field<bool>(activityDS.TableFinancialActivities.colIsForAdvance)
					 && r.ConvertField<decimal>(activityDS.TableFinancialActivities.colTotalPrice) - r.ConvertField<decimal>(activityDS.TableFinancialActivities.colAdvanceAmount) > 0.1M)
				.Select(r => r.Field<int>(activityDS.TableFinancialActivities.colRecordID));

			return ids;
		}

		/// <summary>
		/// An accountId of 0 is the default; the activity path passes the activity's account.
		/// </summary>
		public string[] TransferMoveList(IEnumerable<int> moveIDs, ExternalMoveKind moveKind, string waKey, int accountId = 0)
		{
			DataManagerExternalMove d = new DataManagerExternalMove();
			DataTable t = new DataTable();
			List<string> errs = new List<string>();
			string err = string.Empty;

			// Loads the moves by ID into an untyped table; the columns read in TransferMove and
			// CopyFromExternalMove must be present in its result.
			d.GetMovesForTransferToInvoice(t, moveKind, moveIDs, null, accountId);

			foreach (DataRow row in t.Rows)
			{
				err = TransferMove(row, waKey);
				if (!string.IsNullOrEmpty(err)) errs.Add(err);
			}
			return errs.ToArray();
		}

		public string TransferMove(DataRow rowMove, string waKey)
		{
			// Moves flagged NoInvoice are skipped without an error message.
			bool noInvoice = rowMove.Field<bool>("NoInvoice");
			if (noInvoice) return string.Empty;

			int moveId = rowMove.Field<int>("MoveID");
			int accountId = rowMove.Field<int>("AccountID");
			string docNumber = rowMove.Field<string>("DocNumber");

			// A duplicate is reported with the document number and the account's index and name
			// taken from the global account list.
			if (ContainsMoveSettlement(moveId, accountId, waKey))
				return GetMoveSettErrDescription(accountId, docNumber);

			InvoiceToAdvanceRow newRow = InsertNewRow();
			// Replaces the default WA that CreateNewRow set, so the duplicate check and
			// RestoreOriginalPrices can later tell bank items from cash items.
			newRow.WA = waKey;
			// Because NoInvoice moves return early above, rows added here always get IsRecordOnly
			// false.
			newRow.CopyFromExternalMove(rowMove);
			newRow.ComputeVATamount();

			return string.Empty;
		}

		public bool ContainsMoveSettlement(int moveId, int accountId, string waKey)
		{
			// A move counts as a duplicate only when the move ID, its kind (WA) and the account match, so
			// the same move may be taken over once per account.
			int c = this.UndeletedRows().Cast<InvoiceToAdvanceRow>().Where(r => r.RecordID == moveId && r.AccountID == accountId && r.WA == waKey).Count();
			return (c > 0);
		}

		public string[] RestoreOriginalPrices(IEnumerable<InvoiceToAdvanceRow> rows, ExternalMoveKind moveKind, string waKey)
		{
			DataManagerExternalMove d = new DataManagerExternalMove();
			DataTable t = new DataTable();
			List<string> errs = new List<string>();
			string err = string.Empty;
			// Only rows whose WA equals waKey are reloaded; bank and cash settlements are numbered
			// apart, so rows of another kind are left as they are.
			IEnumerable<int> settIds = rows.Cast<InvoiceToAdvanceRow>().Where(r => r.WA == waKey).Select(r => r.SettlementID);

			// The moves are looked up by settlement ID, with no move ID list and account 0.
			d.GetMovesForTransferToInvoice(t, moveKind, null, settIds, 0);

			DataRow originalMove;
			foreach (InvoiceToAdvanceRow row in rows.Where(r => r.WA == waKey))
			{
				// Each row is matched on its settlement ID; rows with no match keep their values.
				originalMove = t.AsEnumerable().Where(or => or.Field<int>("SettlementID") == row.SettlementID).FirstOrDefault();
				if (originalMove != null)
				{
					row.CopyFromExternalMove(originalMove);
					row.ComputeVATamount();
				}
			}
			return errs.ToArray();
		}

		/// <summary>
		/// Builds the duplicate message from the document number and the account's index and name.
		/// </summary>
		private string GetMoveSettErrDescription(int accountId, string docNumber)
		{
			return string.Format(Resources.err_invoiceAlreadyContainsExtMoveAdvance,
				docNumber, Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountIndex(accountId),
				Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountName(accountId));
		}

	} // TableInvoiceToAdvance

	public class InvoiceToAdvanceRow : InvoiceItemRowBase
	{
		public InvoiceToAdvanceRow(DataRowBuilder bld)
			: base(bld) { }

		TableInvoiceToAdvance TypedTable { get { return GetTypedTable<TableInvoiceToAdvance>(); } }

		public Int32 InvoiceToAdvanceID
		{
			get { return GetValue<Int32>(TypedTable.colInvoiceToAdvanceID); }
			set { this[TypedTable.colInvoiceToAdvanceID] = value; }
		}
		public String Description
		{
			get { return GetValue<String>(TypedTable.colDescription); }
			set { this[TypedTable.colDescription] = value; }
		}
		public Int32 SettlementID
		{
			get { return GetValue<int>(TypedTable.colSettlementID); }
			set { this[TypedTable.colSettlementID] = value; }
		}

		public decimal Percent
		{
			get { return GetValue<decimal>(TypedTable.colPercent); }
			set { this[TypedTable.colPercent] = value; }
		}
		public DateTime DocDate
		{
			get { return GetValue<DateTime>(TypedTable.colDocDate); }
			set { this[TypedTable.colDocDate] = value; }
		}
		public bool IsRecordOnly
		{
			get { return GetValue<bool>(TypedTable.colIsRecordOnly); }
			set { this[TypedTable.colIsRecordOnly] = value; }
		}

		/// <summary>
		/// Every value is taken from the loaded move. Only the unsettled part of the amount becomes
		/// the total: for example, 500 with 200 already settled gives 300, while 100 with 99.95
		/// settled leaves 0.05, which is at most 0.1 and becomes 0.
		/// </summary>
		public void CopyFromExternalMove(DataRow row)
		{
			this.RecordID = row.Field<int>("MoveID");
			this.SettlementID = row.Field<int>("SettlementID");
			this.DocNumber = row.Field<string>("DocNumber");
			this.DocDate = row.Field<DateTime>("DocDate");
			this.Description = row.ConvertField<string>("Subject");
			// The move's NoInvoice flag is kept as IsRecordOnly.
			this.IsRecordOnly = row.Field<bool>("NoInvoice");
			this.AccountID = row.Field<int>("AccountID");
			this.Percent = row.ConvertField<decimal>("Percent");
			// The VAT rate is read as a double, so the source column must be of that type.
			this.VATrate = row.Field<double>("VATRate");
			decimal totp = row.Field<decimal>("Amount") - row.ConvertField<decimal>("AdvanceAmount");
			this.TotalPrice = totp > 0.1M ? totp : 0;
		}
	} // InvoiceToAdvanceRow

	#endregion TableInvoiceToAdvance, InvoiceToAdvanceRow

	#region TableInvoiceVATRecap, InvoiceVATRecapRow

	/// <summary>
	/// Holds VAT totals per rate. The table name is given by the caller, so one class can back
	/// several recap tables.
	/// </summary>
	public class TableInvoiceVATRecap : TypedEntityDataTable<InvoiceVATRecapRow>
	{
		public readonly EntityDataColumnAutoIncrement colInvoiceVATRecapID = new EntityDataColumnAutoIncrement("InvoiceVATRecapID");
		/// <summary>
		/// Copy is false for the invoice key column.
		/// </summary>
		public readonly EntityDataColumn colInvoiceID = new EntityDataColumn("InvoiceID", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colVATrate = new EntityDataColumn("VATrate", typeof(double));
		public readonly EntityDataColumn colVATamount = new EntityDataColumn("VATamount", typeof(decimal));
		public readonly EntityDataColumn colPriceWithoutVAT = new EntityDataColumn("PriceWithoutVAT", typeof(decimal));
		public readonly EntityDataColumn colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal));

		public TableInvoiceVATRecap(string tableName)
			: base()
		{
			EntityDataColumn[] a = { colInvoiceVATRecapID, colInvoiceID, colVATrate, colVATamount, colPriceWithoutVAT, colTotalPrice };
			Columns.AddRange(a);
			TableName = tableName;
		}


		/// <summary>
		/// Null when the table is not part of an EntityInvoice data set; InsertNewRow depends on
		/// this.
		/// </summary>
		public EntityInvoice Invoice
		{
			get { return DataSet as EntityInvoice; }
		}

		public InvoiceVATRecapRow InsertNewRow()
		{
			InvoiceVATRecapRow newRow = null;
			// Inside an invoice data set the row is linked to the invoice header row; standing
			// alone, it is a plain new row.
			if (Invoice != null)
			{
				newRow = NewChildRow(Invoice.TableInvoice.EntityRow) as InvoiceVATRecapRow;
			}
			else
			{
				newRow = NewRow() as InvoiceVATRecapRow;
			}

			Rows.Add(newRow);
			return newRow;
		}

		public void DeleteAllRows()
		{
			// Copies the current rows into an array before deleting, so the loop does not iterate
			// the Rows collection it changes. Rows already deleted are not included, so Delete is
			// not called on them again.
			DataRow[] rows = Select(string.Empty, string.Empty, DataViewRowState.CurrentRows);
			foreach (DataRow row in rows)
				row.Delete();
		}

	} // TableInvoiceVATRecap

	#endregion TableInvoiceVATRecap, InvoiceVATRecapRow
}
