/*
 * Holds stock movement records (receipts, issues and transfers of stock) in a typed data table,
 * with a typed row class that exposes every column as a property. The constructor builds a fixed
 * base column set, adds the invoicing and serial-number groups only when their flags are true,
 * then appends audit columns, period validation on the document date, and locking. The movement
 * kind in `_kind` is the state shared by `NewRecord`, which seeds a single fresh row from it, and
 * `Validate`, which adds kind-specific checks after the common ones. The row class works out the
 * signed quantity change at the source place from its own stored kind code.
 */
using FO.Data;
using System;
using System.ComponentModel;
using System.Data;

namespace FO.Module_Stores
{
	/// <summary>
	/// Table for one kind of stock movement; every column is a public field so callers and the row
	/// class can address columns directly.
	/// </summary>
	public class StockMovementTable : TypedEntityDataTable<StockMovementRow>
	{
		/// <summary>
		/// Assigned to `TableName` at the end of the constructor.
		/// </summary>
		public const string TABLE_NAME = "tblStockMovement";

		/// <summary>
		/// Auto-increment key; `ValidateIssue` treats a value above zero as a movement that was
		/// already saved.
		/// </summary>
		public readonly EntityDataColumnAutoIncrement
			colStockMovementID = new EntityDataColumnAutoIncrement("StockMovementID");
		/// <summary>
		/// The column fields exist on every instance, but the invoicing and serial-number ones
		/// belong to the table only when the matching constructor flag is true. `DocNumber`,
		/// `DocDate` and `Amount` are marked `Copy = false`. The two consumption-tax flags default
		/// to true, the other flags default to false, and `Amount` and `TotalPrice` default to 0.
		/// </summary>
		public readonly EntityDataColumn
			colMovementKindCode = new EntityDataColumn("MovementKindCode", typeof(string)),
			colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false },
			colDocDate = new EntityDataColumn("DocDate", typeof(DateTime)) { Copy = false },
			colStockPlaceID = new EntityDataColumn("StockPlaceID", typeof(int)),
			colTransStockPlaceID = new EntityDataColumn("TransStockPlaceID", typeof(int)),
			colStockSupplyID = new EntityDataColumn("StockSupplyID", typeof(int)),
			colTariffCode = new EntityDataColumn("TariffCode", typeof(string)),
			colIsConsumTax = new EntityDataColumn("IsConsumTax", typeof(bool)) { DefaultValue = true },
			colConsumptionAccountID = new EntityDataColumn("ConsumptionAccountID", typeof(int)),
			colCreditAccountID = new EntityDataColumn("CreditAccountID", typeof(int)),
			colDebitAccountID = new EntityDataColumn("DebitAccountID", typeof(int)),
			colAmount = new EntityDataColumn("Amount", typeof(decimal)) { DefaultValue = 0, Copy = false },
			colIsSale = new EntityDataColumn("IsSale", typeof(bool)) { DefaultValue = false },
			colSaleDocNumber = new EntityDataColumn("SaleDocNumber", typeof(string)),
			colSaleConsumTax = new EntityDataColumn("SaleConsumTax", typeof(bool)) { DefaultValue = true },
			colUnitPrice = new EntityDataColumn("UnitPrice", typeof(decimal)),
			colTotalPrice = new EntityDataColumn("TotalPrice", typeof(decimal)) { DefaultValue = 0 },
			colVATRate = new EntityDataColumn("VATRate", typeof(double)),
			colIsRecordOnly = new EntityDataColumn("IsRecordOnly", typeof(bool)) { DefaultValue = false },
			colNoInvoice = new EntityDataColumn("NoInvoice", typeof(bool)) { DefaultValue = false },
			colNote = new EntityDataColumn("Note", typeof(string)),
			colIsInvoiceSubject = new EntityDataColumn("IsInvoiceSubject", typeof(bool)) { DefaultValue = false },
			colInvoiceId = new EntityDataColumn("InvoiceID", typeof(int)),
			colInvoiceItemId = new EntityDataColumn("InvoiceItemID", typeof(int)),
			colInvoiceNumber = new EntityDataColumn("InvoiceNumber", typeof(string)),
			colStockSupplySerialNumberID = new EntityDataColumn("StockSupplySerialNumberID", typeof(int)),
			colRegistrationNumber = new EntityDataColumn("RegistrationNumber", typeof(string)),
			colPartNumber = new EntityDataColumn("PartNumber", typeof(string)),
			colSerialNumber = new EntityDataColumn("SerialNumber", typeof(string)),
			colNorm = new EntityDataColumn("Norm", typeof(string)),
			colManufacturer = new EntityDataColumn("Manufacturer", typeof(string)),
			colManufacturerNumber = new EntityDataColumn("ManufacturerNumber", typeof(string)),
			colExpirationDate = new EntityDataColumn("ExpirationDate", typeof(DateTime)),
			colType = new EntityDataColumn("Type", typeof(string)),
			colPurchasePrice = new EntityDataColumn("PurchasePrice", typeof(decimal)),
			colSellingPrice = new EntityDataColumn("SellingPrice", typeof(decimal)),
			colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int)),
			colAggregateKindID = new EntityDataColumn("AggregateKindID", typeof(int)),
			colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(int)),
			colEngineTypeID = new EntityDataColumn("EngineTypeID", typeof(int)),
			colPropellerTypeID = new EntityDataColumn("PropellerTypeID", typeof(int)),
			colSupplierID = new EntityDataColumn("SupplierID", typeof(int)),
			colSupplierSEEDID = new EntityDataColumn("SupplierSEEDID", typeof(string)),
			colTaxExemptDoc = new EntityDataColumn("TaxExemptDoc", typeof(string)),
			colCustomerID = new EntityDataColumn("CustomerID", typeof(int)),
			colHasCustomerSEEDID = new EntityDataColumn("HasCustomerSEEDID", typeof(bool)) { DefaultValue = false },
			colHasCustomerAWNumber = new EntityDataColumn("HasCustomerAWNumber", typeof(bool)) { DefaultValue = false },
			colTransporterID = new EntityDataColumn("TransporterID", typeof(int)),
			colTransporterICO = new EntityDataColumn("TransporterICO", typeof(string)),
			colCustomerSEEDID = new EntityDataColumn("CustomerSEEDID", typeof(string)),
			colCustomerAWNumber = new EntityDataColumn("CustomerAWNumber", typeof(string)),
			colDeclarantICO = new EntityDataColumn("DeclarantICO", typeof(string)),
			colCustomsOfficeNumber = new EntityDataColumn("CustomsOfficeNumber", typeof(string)),
			colExtInvoiceNumber = new EntityDataColumn("ExtInvoiceNumber", typeof(string)),
			colIsLoss = new EntityDataColumn("IsLoss", typeof(bool)) { DefaultValue = false },
			colServOrderID = new EntityDataColumn("ServOrderID", typeof(int)),
			colServOrderNumber = new EntityDataColumn("ServOrderNumber", typeof(string)),
			colServOrderExtNumber = new EntityDataColumn("ServOrderExtNumber", typeof(string));

		/// <summary>
		/// Stays `StockUnknown` unless the kind constructor is used; with that value `Validate`
		/// runs only the common checks, and `NewRecord` still reads its number line and code.
		/// </summary>
		private StockMovementKind _kind = StockMovementKind.StockUnknown;

		/// <summary>
		/// Both flags default to true, so a table built with no arguments has all column groups.
		/// </summary>
		public StockMovementTable(bool hasInvoicing = true, bool hasSerialNumbers = true)
		{
			EntityDataColumn[] columns = {
				colStockMovementID, colMovementKindCode, colDocNumber, colDocDate, colStockPlaceID, colTransStockPlaceID,
				colStockSupplyID, colTariffCode, colIsConsumTax, colConsumptionAccountID, colCreditAccountID, colDebitAccountID,
				colAmount, colIsSale, colSaleDocNumber, colSaleConsumTax, colUnitPrice, colTotalPrice, colVATRate, colIsRecordOnly,
				colNoInvoice, colNote, colSupplierID, colSupplierSEEDID, colTaxExemptDoc, colCustomerID, colHasCustomerSEEDID, colHasCustomerAWNumber, colTransporterID, colTransporterICO, colCustomerSEEDID, colCustomerAWNumber, colDeclarantICO, colCustomsOfficeNumber, colIsLoss,
				colServOrderID, colServOrderNumber, colServOrderExtNumber,
			};
			// The base group goes in first, with the key column at its head, and is added
			// regardless of the flags.
			Columns.AddRange(columns);
			// The invoicing group includes `ExtInvoiceNumber`, although that column is declared
			// among the customs fields.
			if (hasInvoicing)
			{
				EntityDataColumn[] c2 = {
					colIsInvoiceSubject, colInvoiceId, colInvoiceItemId, colInvoiceNumber, colExtInvoiceNumber,
				};
				Columns.AddRange(c2);
			}
			// `CopyToSerialNumberRow` and the availability check in `ValidateIssue` read columns
			// from this group.
			if (hasSerialNumbers)
			{
				EntityDataColumn[] columns3 = {
					colStockSupplySerialNumberID, colRegistrationNumber, colPartNumber, colSerialNumber, colNorm, colManufacturer,
					colManufacturerNumber, colExpirationDate, colType, colPurchasePrice, colSellingPrice, colAirplaneID,
					colAggregateKindID, colAirplaneTypeID, colEngineTypeID, colPropellerTypeID,
				};
				Columns.AddRange(columns3);
			}
			// Audit columns are added after every data column, so they come last in the column
			// order.
			EntityDataTableStdColumns.AddAuditColumns(this);
			TableName = TABLE_NAME;
			// The document date is the column checked against the accounting period.
			SetPeriodValidation(colDocDate);
			SetLocking();
		}

		/// <summary>
		/// Chains to the flag constructor with both groups enabled, so a table bound to a kind
		/// always has invoicing and serial-number columns.
		/// </summary>
		public StockMovementTable(StockMovementKind kind) : this(true, true)
		{
			_kind = kind;
		}

		/// <summary>
		/// Clears the table first so it holds only the new row when the defaults below are set.
		/// This assumes a kind was given, because the document number and code come from `_kind`.
		/// </summary>
		public void NewRecord()
		{
			Clear();
			DataRow row = NewRow();
			Rows.Add(row);
			// Only the date part is kept, so any time of day in the implicit flight date is
			// dropped.
			colDocDate.Value = Gen.ImplicitFlightDate.Date;
			// The next number is taken from the kind's own number line, scoped to the year of the
			// current economic period.
			colDocNumber.Value = _kind.DocNumberLine.GetNextDocNumber(EconomicalPeriodManager.Current.Year);
			// Stores the kind's code so the saved row can later be mapped back to its kind, as
			// `ChangeAmount_SourcePlace` does.
			colMovementKindCode.Value = _kind.Code;
		}

		/// <summary>
		/// Copies the item details entered on the movement into a stock-supply serial-number row.
		/// It relies on the serial-number column group being present. The serial-number ID itself
		/// is not copied.
		/// </summary>
		public void CopyToSerialNumberRow(StockSupplySerialNumberRow snRow)
		{
			snRow.RegistrationNumber = colRegistrationNumber.GetValue<string>();
			snRow.SerialNumber = colSerialNumber.GetValue<string>();
			snRow.PartNumber = colPartNumber.GetValue<string>();
			snRow.ExpirationDate = colExpirationDate.GetValue<DateTime>();
			snRow.Manufacturer = colManufacturer.GetValue<string>();
			snRow.ManufacturerNumber = colManufacturerNumber.GetValue<string>();
			snRow.Type = colType.GetValue<string>();
			snRow.Norm = colNorm.GetValue<string>();
			snRow.AggregateKindID = colAggregateKindID.GetValue<int>();
			snRow.AirplaneID = colAirplaneID.GetValue<int>();
			snRow.AirplaneTypeID = colAirplaneTypeID.GetValue<int>();
			snRow.EngineTypeID = colEngineTypeID.GetValue<int>();
			snRow.PropellerTypeID = colPropellerTypeID.GetValue<int>();
			snRow.PurchasePrice = colPurchasePrice.GetValue<decimal>();
			snRow.SellingPrice = colSellingPrice.GetValue<decimal>();
		}

		#region Validation
		/// <summary>
		/// Errors are recorded as message keys on the offending columns rather than thrown. Every
		/// check runs, so one call can flag several columns; for example, supply 0 and amount 0
		/// mark both. Only an amount of exactly zero is rejected here, so a negative amount passes
		/// this step.
		/// </summary>
		public override void Validate()
		{
			if (colStockSupplyID.GetValue<int>() == 0)
			{
				colStockSupplyID.Error = "err_setStockSupply";
			}
			if (colAmount.GetValue<decimal>() == 0)
			{
				colAmount.Error = "err_setSupplyAmount";
			}
			if (colStockPlaceID.GetValue<int>() == 0)
			{
				colStockPlaceID.Error = "err_setStockPlace";
			}
			// The kind checks are separate `if`s compared against the shared kind instances; for
			// any other kind only the common checks apply.
			if (_kind == StockMovementKind.StockIssue)
			{
				ValidateIssue();
			}
			if (_kind == StockMovementKind.StockTransfer)
			{
				ValidateTransfer();
			}
		}

		/// <summary>
		/// Issue check: for serial-numbered supplies, rejects an amount larger than what can be
		/// taken from the chosen place.
		/// </summary>
		private void ValidateIssue()
		{
			// Loads the supply by ID just to read its serial-number flag.
			EntityStockSupply supply = new EntityStockSupply();
			supply.LoadEntity(colStockSupplyID.GetValue<int>());
			// A supply that does not load skips the availability check. A zero supply ID has
			// already been flagged by `Validate`.
			if (!supply.IsLoaded) { return; }
			// Supplies without serial numbers are not checked against the balance here.
			if (supply.TableSupply.colIsSerialNumber.GetValue<bool>())
			{
				decimal movAmount = 0m;
				// A new movement has ID 0 and adds nothing back. A saved one has its stored amount
				// added back, because the balance already reflects that earlier issue.
				int movId = colStockMovementID.GetValue<int>();
				if (movId > 0)
				{
					DataManagerStockMovement dmv = new DataManagerStockMovement();
					movAmount = dmv.GetMovementAmount(movId);
				}
				DataManagerStockSupply dams = new DataManagerStockSupply();
				// Availability is narrowed by place, supply, serial number and tax flag to the one
				// balance row that is not record-only, so other stock does not count toward this issue.
				decimal availableAmount = dams.GetStockSupplyAmountInPlace(
					colStockPlaceID.GetValue<int>(), colStockSupplyID.GetValue<int>(),
					colStockSupplySerialNumberID.GetValue<int>(), colIsConsumTax.GetValue<bool>(), false);
				// Example: balance 3 with this movement already stored at 2 gives 5 available, so
				// the amount may be changed to 5 but not to 6.
				decimal realAvailableAmount = availableAmount + movAmount;
				decimal issueAmount = colAmount.GetValue<decimal>();
				// A strict comparison, so issuing exactly the available amount passes.
				if (issueAmount > realAvailableAmount)
				{
					colAmount.Error = "err_exceededAvailableAmount";
				}
			}
		}

		/// <summary>
		/// A transfer must also name a destination place; the source place is already required by
		/// `Validate`.
		/// </summary>
		private void ValidateTransfer()
		{
			if (colTransStockPlaceID.GetValue<int>() == 0)
			{
				colTransStockPlaceID.Error = "err_setTransStockPlace";
			}
		}
		#endregion
	}

	/// <summary>
	/// Typed row over `StockMovementTable`. Each property reads its column through
	/// `GetValue&lt;T&gt;` and writes through the indexer, using the column field of the owning
	/// table.
	/// </summary>
	public class StockMovementRow : TypedDataRow<StockMovementTable>
	{
		/// <summary>
		/// Row builder constructor used when the table creates rows.
		/// </summary>
		public StockMovementRow(DataRowBuilder bld) : base(bld) { }

		/// <summary>
		/// Key value set by the auto-increment column; a value above zero marks a saved movement in
		/// `ValidateIssue`.
		/// </summary>
		public int StockMovementID
		{
			get { return GetValue<int>(TypedTable.colStockMovementID); }
			set { this[TypedTable.colStockMovementID] = value; }
		}

		/// <summary>
		/// Code of the movement kind, as written by `NewRecord`; `ChangeAmount_SourcePlace` maps it
		/// back to a kind.
		/// </summary>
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

		/// <summary>
		/// Document date; the table's period validation is set on this column.
		/// </summary>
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

		/// <summary>
		/// Supply being moved; `Validate` flags a value of 0.
		/// </summary>
		public int StockSupplyID
		{
			get { return GetValue<int>(TypedTable.colStockSupplyID); }
			set { this[TypedTable.colStockSupplyID] = value; }
		}

		public string TariffCode
		{
			get { return GetValue<string>(TypedTable.colTariffCode); }
			set { this[TypedTable.colTariffCode] = value; }
		}

		public bool IsConsumTax
		{
			get { return GetValue<bool>(TypedTable.colIsConsumTax); }
			set { this[TypedTable.colIsConsumTax] = value; }
		}

		public int ConsumptionAccountID
		{
			get { return GetValue<int>(TypedTable.colConsumptionAccountID); }
			set { this[TypedTable.colConsumptionAccountID] = value; }
		}

		public int CreditAccountID
		{
			get { return GetValue<int>(TypedTable.colCreditAccountID); }
			set { this[TypedTable.colCreditAccountID] = value; }
		}

		public int DebitAccountID
		{
			get { return GetValue<int>(TypedTable.colDebitAccountID); }
			set { this[TypedTable.colDebitAccountID] = value; }
		}

		/// <summary>
		/// Quantity moved; `Validate` flags exactly zero, and `ChangeAmount_SourcePlace` signs it
		/// by kind.
		/// </summary>
		public decimal Amount
		{
			get { return GetValue<decimal>(TypedTable.colAmount); }
			set { this[TypedTable.colAmount] = value; }
		}

		public bool IsSale
		{
			get { return GetValue<bool>(TypedTable.colIsSale); }
			set { this[TypedTable.colIsSale] = value; }
		}

		public string SaleDocNumber
		{
			get { return GetValue<string>(TypedTable.colSaleDocNumber); }
			set { this[TypedTable.colSaleDocNumber] = value; }
		}

		public bool SaleConsumTax
		{
			get { return GetValue<bool>(TypedTable.colSaleConsumTax); }
			set { this[TypedTable.colSaleConsumTax] = value; }
		}

		public decimal UnitPrice
		{
			get { return GetValue<decimal>(TypedTable.colUnitPrice); }
			set { this[TypedTable.colUnitPrice] = value; }
		}

		public decimal TotalPrice
		{
			get { return GetValue<decimal>(TypedTable.colTotalPrice); }
			set { this[TypedTable.colTotalPrice] = value; }
		}

		public double VATRate
		{
			get { return GetValue<double>(TypedTable.colVATRate); }
			set { this[TypedTable.colVATRate] = value; }
		}

		public bool IsRecordOnly
		{
			get { return GetValue<bool>(TypedTable.colIsRecordOnly); }
			set { this[TypedTable.colIsRecordOnly] = value; }
		}

		public bool NoInvoice
		{
			get { return GetValue<bool>(TypedTable.colNoInvoice); }
			set { this[TypedTable.colNoInvoice] = value; }
		}

		public string Note
		{
			get { return GetValue<string>(TypedTable.colNote); }
			set { this[TypedTable.colNote] = value; }
		}

		/// <summary>
		/// This and the following item-detail properties map to the serial-number column group, the
		/// same columns `CopyToSerialNumberRow` copies.
		/// </summary>
		public string RegistrationNumber
		{
			get { return GetValue<string>(TypedTable.colRegistrationNumber); }
			set { this[TypedTable.colRegistrationNumber] = value; }
		}

		public string PartNumber
		{
			get { return GetValue<string>(TypedTable.colPartNumber); }
			set { this[TypedTable.colPartNumber] = value; }
		}

		public string SerialNumber
		{
			get { return GetValue<string>(TypedTable.colSerialNumber); }
			set { this[TypedTable.colSerialNumber] = value; }
		}

		public string Norm
		{
			get { return GetValue<string>(TypedTable.colNorm); }
			set { this[TypedTable.colNorm] = value; }
		}

		public string Manufacturer
		{
			get { return GetValue<string>(TypedTable.colManufacturer); }
			set { this[TypedTable.colManufacturer] = value; }
		}

		public string ManufacturerNumber
		{
			get { return GetValue<string>(TypedTable.colManufacturerNumber); }
			set { this[TypedTable.colManufacturerNumber] = value; }
		}

		public DateTime ExpirationDate
		{
			get { return GetValue<DateTime>(TypedTable.colExpirationDate); }
			set { this[TypedTable.colExpirationDate] = value; }
		}

		public string Type
		{
			get { return GetValue<string>(TypedTable.colType); }
			set { this[TypedTable.colType] = value; }
		}

		public decimal PurchasePrice
		{
			get { return GetValue<decimal>(TypedTable.colPurchasePrice); }
			set { this[TypedTable.colPurchasePrice] = value; }
		}

		public decimal SellingPrice
		{
			get { return GetValue<decimal>(TypedTable.colSellingPrice); }
			set { this[TypedTable.colSellingPrice] = value; }
		}

		public int AirplaneID
		{
			get { return GetValue<int>(TypedTable.colAirplaneID); }
			set { this[TypedTable.colAirplaneID] = value; }
		}

		public int AggregateKindID
		{
			get { return GetValue<int>(TypedTable.colAggregateKindID); }
			set { this[TypedTable.colAggregateKindID] = value; }
		}

		public int AirplaneTypeID
		{
			get { return GetValue<int>(TypedTable.colAirplaneTypeID); }
			set { this[TypedTable.colAirplaneTypeID] = value; }
		}

		public int EngineTypeID
		{
			get { return GetValue<int>(TypedTable.colEngineTypeID); }
			set { this[TypedTable.colEngineTypeID] = value; }
		}

		public int PropellerTypeID
		{
			get { return GetValue<int>(TypedTable.colPropellerTypeID); }
			set { this[TypedTable.colPropellerTypeID] = value; }
		}

		/// <summary>
		/// This and the following supplier, customer, transporter and customs properties map to
		/// base columns, so they exist whatever flags were used.
		/// </summary>
		public int SupplierID
		{
			get { return GetValue<int>(TypedTable.colSupplierID); }
			set { this[TypedTable.colSupplierID] = value; }
		}

		public string SupplierSEEDID
		{
			get { return GetValue<string>(TypedTable.colSupplierSEEDID); }
			set { this[TypedTable.colSupplierSEEDID] = value; }
		}

		public string TaxExemptDoc
		{
			get { return GetValue<string>(TypedTable.colTaxExemptDoc); }
			set { this[TypedTable.colTaxExemptDoc] = value; }
		}

		public int CustomerID
		{
			get { return GetValue<int>(TypedTable.colCustomerID); }
			set { this[TypedTable.colCustomerID] = value; }
		}

		public bool HasCustomerSEEDID
		{
			get { return GetValue<bool>(TypedTable.colHasCustomerSEEDID); }
			set { this[TypedTable.colHasCustomerSEEDID] = value; }
		}

		public bool HasCustomerAWNumber
		{
			get { return GetValue<bool>(TypedTable.colHasCustomerAWNumber); }
			set { this[TypedTable.colHasCustomerAWNumber] = value; }
		}

		public int TransporterID
		{
			get { return GetValue<int>(TypedTable.colTransporterID); }
			set { this[TypedTable.colTransporterID] = value; }
		}

		public string TransporterICO
		{
			get { return GetValue<string>(TypedTable.colTransporterICO); }
			set { this[TypedTable.colTransporterICO] = value; }
		}

		public string CustomerSEEDID
		{
			get { return GetValue<string>(TypedTable.colCustomerSEEDID); }
			set { this[TypedTable.colCustomerSEEDID] = value; }
		}

		public string CustomerAWNumber
		{
			get { return GetValue<string>(TypedTable.colCustomerAWNumber); }
			set { this[TypedTable.colCustomerAWNumber] = value; }
		}

		public string DeclarantICO
		{
			get { return GetValue<string>(TypedTable.colDeclarantICO); }
			set { this[TypedTable.colDeclarantICO] = value; }
		}

		public string CustomsOfficeNumber
		{
			get { return GetValue<string>(TypedTable.colCustomsOfficeNumber); }
			set { this[TypedTable.colCustomsOfficeNumber] = value; }
		}

		public bool IsLoss
		{
			get { return GetValue<bool>(TypedTable.colIsLoss); }
			set { this[TypedTable.colIsLoss] = value; }
		}

		/// <summary>
		/// Service-order link columns, also part of the base group.
		/// </summary>
		public int ServOrderID
		{
			get { return GetValue<int>(TypedTable.colServOrderID); }
			set { this[TypedTable.colServOrderID] = value; }
		}

		public string ServOrderNumber
		{
			get { return GetValue<string>(TypedTable.colServOrderNumber); }
			set { this[TypedTable.colServOrderNumber] = value; }
		}

		public string ServOrderExtNumber
		{
			get { return GetValue<string>(TypedTable.colServOrderExtNumber); }
			set { this[TypedTable.colServOrderExtNumber] = value; }
		}

		/// <summary>
		/// Signed change in quantity at the row's source place, derived from the row's own kind
		/// code rather than the table's `_kind`.
		/// </summary>
		public decimal ChangeAmount_SourcePlace
		{
			get
			{
				// Looks up the kind from the stored code on every read.
				StockMovementKind kind = StockMovementKind.GetKindByCode(MovementKindCode);
				decimal change = 0;
				// Issues and transfers remove stock from the source place. For example, `Amount` 4
				// gives -4 here, a receipt gives +4, and any other kind gives 0.
				if (kind == StockMovementKind.StockIssue || kind == StockMovementKind.StockTransfer) { change = -1 * Amount; }
				if (kind == StockMovementKind.StockReceipt) { change = Amount; }
				return change;
			}
		}
	}
}
