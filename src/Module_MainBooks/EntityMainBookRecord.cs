/*
 * Holds one flight record of either the engine or the glider book together with its settlement
 * rows, and ties that record's prices, settlements, invoicing flags and accounting entries
 * together. A static table maps each book type to its parameters, and the constructor builds the
 * record and settlement tables from them, joined by a relation. Settlement changes go through a
 * SettlementHelper bound to this data set, and most are followed by recomputing the
 * invoicing-complete flag and the joined invoice number. Validating and saving both recompute
 * prices first. Linked tow and para documents are found by document number, and can be deleted or
 * unlinked together with the record. GetEntries turns the stored prices, shares and settlements
 * into aggregated accounting entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Gen;
using FO.Module_Accounts;
using FO.Module_Lists;
using FO.Settings;
using FO.Users;

namespace FO.Module_MainBooks
{
	/// <summary>
	/// Instances come only from CreateMainBookEntity or a subclass, because the constructor is
	/// protected. The book type passed in selects the database tables that every load, save and
	/// lookup of the instance uses.
	/// </summary>
	public class EntityMainBookRecord : EntityDataSet, ISettlementMaster, IAccountingEntity
	{
		/// <summary>
		/// Engine book parameters: the work area key, the record table, the table linking records
		/// to settlements, and the document number line.
		/// </summary>
		public static readonly MainBookParam EngineBookParam = new MainBookParam
			{
				BookType = MainBookType.EngineBook,
				WorkAreaKey = "engineBook",
				DbTable = "tblEngineBook",
				DbTableSettlements = "tblEngineBookToSettlement",
				DocNumberLine = DocNumberLineManagers.EngineBookNumLine
			};

		/// <summary>
		/// Glider book parameters. Tow links pair a record in one book with a record in the other,
		/// so code here often swaps between these two entries.
		/// </summary>
		public static readonly MainBookParam GliderBookParam = new MainBookParam
			{
				BookType = MainBookType.GliderBook,
				WorkAreaKey = "gliderBook",
				DbTable = "tblGliderBook",
				DbTableSettlements = "tblGliderBookToSettlement",
				DocNumberLine = DocNumberLineManagers.GliderBookNumLine
			};

		/// <summary>
		/// Filled in the static constructor and indexed by book type in the constructor and in
		/// BookParam; a type with no entry makes those lookups throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<MainBookType, MainBookParam> bookParams = new Dictionary<MainBookType, MainBookParam>();

		/// <summary>
		/// Returns the same dictionary instance, so any change a caller makes to it affects every
		/// entity constructed afterwards.
		/// </summary>
		public static Dictionary<MainBookType, MainBookParam> BookParams
		{
			get { return bookParams; }
		}

		/// <summary>
		/// C# runs the static field initializers before this body, so both parameter objects
		/// already exist when they are registered here.
		/// </summary>
		static EntityMainBookRecord()
		{
			bookParams[MainBookType.EngineBook] = EngineBookParam;
			bookParams[MainBookType.GliderBook] = GliderBookParam;
		}

		public static EntityMainBookRecord CreateMainBookEntity(MainBookType type)
		{
			EntityMainBookRecord ds = new EntityMainBookRecord(type);
			return ds;
		}

		#region Fields

		/// <summary>
		/// Used by the instance methods; the static lookups create their own DataManagerMainBook
		/// for each call.
		/// </summary>
		private DataManagerMainBook _dataManager = new DataManagerMainBook();

		private MainBookType _type = MainBookType.EngineBook;

		private TableMainBook _tableMainBook;

		private SettlementTable _tableSettlements;

		private SettlementHelper _settlementHelper;
		#endregion

		#region Constructors

		/// <summary>
		/// Both tables must be in the data set before the relation is added, because the relation
		/// joins columns of the two tables. The helper is created last because it works on this
		/// data set.
		/// </summary>
		protected EntityMainBookRecord(MainBookType type)
		{
			_type = type;
			_tableMainBook = new TableMainBook(bookParams[type]);
			_tableSettlements = new SettlementTable(bookParams[type].DbTableSettlements);
			this.Tables.Add(_tableMainBook);
			this.Tables.Add(_tableSettlements);

			_tableSettlements.colAmount.Copy = false;

			// ADO.NET creates constraints by default with this relation, so every settlement row
			// must carry the record ID of an existing record row as its master ID.
			this.Relations.Add("BookToSettlement", _tableMainBook.colRecordID, _tableSettlements.colMasterID);

			// The rounding kind is read from the common settings once, here; a settings change
			// made later does not reach an entity that already exists.
			_settlementHelper = new SettlementHelper(this, CommonSettings.Instance.FlightRoundingKind.Rounding);
		}
		#endregion

		#region Properties

		public MainBookType BookType
		{
			get { return _type; }
		}

		public MainBookParam BookParam
		{
			get { return bookParams[_type]; }
		}

		/// <summary>
		/// False when no record row exists; otherwise true when the para document number is
		/// non-empty. ComputePrices and GetEntries switch to their para branches on this value.
		/// </summary>
		public bool IsParaConnected
		{
			get
			{
				if (_tableMainBook.Rows.Count == 0)
				{
					return false;
				}
				string paraDocNumber = _tableMainBook.colParaDocument.GetValue<string>();

				return !string.IsNullOrEmpty(paraDocNumber);
			}
		}

		/// <summary>
		/// Needs a loaded record, and a number made only of white space counts as no tow link, the
		/// same test DeleteEntityWithTow applies.
		/// </summary>
		public bool IsTowConnected
		{
			get
			{
				if (!_tableMainBook.IsLoaded)
				{
					return false;
				}
				string towDocNumber = _tableMainBook.colTowDocument.GetValue<string>();

				return !string.IsNullOrWhiteSpace(towDocNumber);
			}
		}

		/// <summary>
		/// A record counts as imported when it carries a non-zero creating organization ID.
		/// </summary>
		public bool IsImportedRecord
		{
			get
			{
				if (!_tableMainBook.IsLoaded)
				{
					return false;
				}
				return (_tableMainBook.colCreatedOrganizationID.GetValue<int>() != 0);
			}
		}

		/// <summary>
		/// SaveEntityInternal sets this back to false after each save that completes; if the save
		/// throws, it keeps its value.
		/// </summary>
		public bool RewriteOrderBillNumber { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Settlements are cleared first so that rows of a previously loaded record do not remain
		/// as children of the new one.
		/// </summary>
		public override void NewEntity()
		{
			_tableSettlements.Clear();
			_tableMainBook.NewRecord();
		}

		/// <summary>
		/// Builds a new record of the same book type with the copied fields and settlements,
		/// refreshes the invoice number and the invoicing flag from the copied settlements, and
		/// then swaps the places. Example: a source with takeoff A and landing B gives a copy with
		/// takeoff B and landing A.
		/// </summary>
		public override EntityDataSet CopyEntity()
		{
			EntityMainBookRecord ds = CreateMainBookEntity(_type);
			ds.NewEntity();

			ds.TableMainBook.CopyFromEntityTable(_tableMainBook);
			ds.TableSettlements.CopySettlements(_tableSettlements, ds.TableMainBook.EntityRow);
			ds.SetInvoiceNumberBySettlements();
			ds.SetInvoicingComplete();

			ds.TableMainBook.colLandingPlace.Value = _tableMainBook.colTakeoffPlace.Value;
			ds.TableMainBook.colTakeoffPlace.Value = _tableMainBook.colLandingPlace.Value;

			return ds;
		}

		/// <summary>
		/// Writes straight to the database by record ID and book type; the loaded row keeps its old
		/// tow number until the record is loaded again.
		/// </summary>
		public void UpdateTowDocNumber(string towDocNumber)
		{
			_dataManager.UpdateTowDocNumber(_tableMainBook.colRecordID.GetValue<int>(), _type, towDocNumber);
		}

		/// <summary>
		/// Static, so the para side can relink a record by ID without loading it first.
		/// </summary>
		public static void UpdateParaDocNumber(int recordId, string paraDocNumber, MainBookType type)
		{
			DataManagerMainBook dataManager = new DataManagerMainBook();
			dataManager.UpdateParaDocNumer(recordId, type, paraDocNumber);
		}

		/// <summary>
		/// Reads the tow number from the loaded row and resolves it with the overload below.
		/// </summary>
		public int GetTowDocId()
		{
			string towDocNumber = _tableMainBook.colTowDocument.GetValue<string>();

			return GetTowDocId(towDocNumber);
		}

		/// <summary>
		/// A tow document belongs to the opposite book: an engine record looks up a glider record
		/// and the other way round. An empty number returns 0 without a query.
		/// </summary>
		public int GetTowDocId(string towDocNumber)
		{
			if (string.IsNullOrEmpty(towDocNumber))
			{
				return 0;
			}

			MainBookType towBookType = (_type == MainBookType.EngineBook ? MainBookType.GliderBook : MainBookType.EngineBook);

			int towDocId = _dataManager.GetDocIdByDocNumber(towDocNumber, towBookType);

			return towDocId;
		}

		/// <summary>
		/// Returns 0 when the number is empty or no record matches; the other lookups here treat 0
		/// as not found in the same way.
		/// </summary>
		public static int GetIdByDocNumber(string docNum, MainBookType bookType)
		{
			if (string.IsNullOrEmpty(docNum))
			{
				return 0;
			}
			DataManagerMainBook dataManager = new DataManagerMainBook();

			int id = dataManager.GetDocIdByDocNumber(docNum, bookType);
			return id;
		}

		/// <summary>
		/// External numbers are looked up together with the ID of the organization that created the
		/// record.
		/// </summary>
		public static int GetIdByExternalDocNumber(string externalNumber, int createdOrgID, MainBookType bookType)
		{
			if (string.IsNullOrEmpty(externalNumber))
			{
				return 0;
			}
			DataManagerMainBook dataManager = new DataManagerMainBook();

			int id = dataManager.GetDocIdByExternalNumber(externalNumber, createdOrgID, bookType);
			return id;
		}

		/// <summary>
		/// Same lookup run within the given DataContext, through the static method of the data
		/// manager.
		/// </summary>
		public static int GetIdByExternalDocNumber(DataContext ctx, string externalNumber, int createdOrgID, MainBookType bookType)
		{
			if (string.IsNullOrEmpty(externalNumber))
			{
				return 0;
			}
			int id = DataManagerMainBook.GetDocIdByExternalNumber(ctx, externalNumber, createdOrgID, bookType);
			return id;
		}

		/// <summary>
		/// Searches the engine book first and falls back to the glider book, so when a number
		/// exists in both, the engine record wins.
		/// </summary>
		public static EntityMainBookRecord GetMainRecordByDocNumber(string docNumber)
		{
			EntityMainBookRecord bookRecord = GetMainRecordByDocNumber(docNumber, MainBookType.EngineBook, () => GetIdByDocNumber(docNumber, MainBookType.EngineBook));
			if (bookRecord == null)
			{
				bookRecord = GetMainRecordByDocNumber(docNumber, MainBookType.GliderBook, () => GetIdByDocNumber(docNumber, MainBookType.GliderBook));
			}

			return bookRecord;
		}

		/// <summary>
		/// Same engine-then-glider order, with the ID found by external number and creating
		/// organization.
		/// </summary>
		public static EntityMainBookRecord GetMainRecordByExternalDocNumber(string docNumber, int createdOrgID)
		{
			EntityMainBookRecord bookRecord = GetMainRecordByDocNumber(docNumber, MainBookType.EngineBook, () => GetIdByExternalDocNumber(docNumber, createdOrgID, MainBookType.EngineBook));
			if (bookRecord == null)
			{
				bookRecord = GetMainRecordByDocNumber(docNumber, MainBookType.GliderBook, () => GetIdByExternalDocNumber(docNumber, createdOrgID, MainBookType.GliderBook));
			}

			return bookRecord;
		}

		/// <summary>
		/// Context-bound version of the search above; both the ID lookup and the load run in the
		/// given DataContext.
		/// </summary>
		public static EntityMainBookRecord GetMainRecordByExternalDocNumber(string docNumber, int createdOrgID, DataContext ctx)
		{
			EntityMainBookRecord bookRecord = GetMainRecordByDocNumber(ctx, docNumber, MainBookType.EngineBook, () => GetIdByExternalDocNumber(ctx, docNumber, createdOrgID, MainBookType.EngineBook));
			if (bookRecord == null)
			{
				bookRecord = GetMainRecordByDocNumber(ctx, docNumber, MainBookType.GliderBook, () => GetIdByExternalDocNumber(ctx, docNumber, createdOrgID, MainBookType.GliderBook));
			}

			return bookRecord;
		}

		/// <summary>
		/// The ID lookup is passed in as a delegate so the same load path serves both number kinds.
		/// Returns null when the ID is 0 or when loading that ID leaves the entity not loaded.
		/// </summary>
		public static EntityMainBookRecord GetMainRecordByDocNumber(string docNumber, MainBookType bookType, Func<int> fnGetDocId)
		{
			int id = fnGetDocId();

			EntityMainBookRecord bookRecord = null;
			if (id != 0)
			{
				bookRecord = CreateMainBookEntity(bookType);
				bookRecord.LoadEntity(id);
				if (!bookRecord.IsLoaded)
				{
					return null;
				}
			}

			return bookRecord;
		}

		/// <summary>
		/// Same as the overload above, but the entity is loaded within the given DataContext.
		/// </summary>
		public static EntityMainBookRecord GetMainRecordByDocNumber(DataContext ctx, string docNumber, MainBookType bookType,
		                                                            Func<int> fnGetDocId)
		{
			int id = fnGetDocId();

			EntityMainBookRecord bookRecord = null;
			if (id != 0)
			{
				bookRecord = CreateMainBookEntity(bookType);
				bookRecord.LoadEntity(ctx, id);
				if (!bookRecord.IsLoaded)
				{
					return null;
				}
			}

			return bookRecord;
		}

		/// <summary>
		/// recordId is set by each lookup, so it ends as 0 when neither book has the number, and
		/// null is returned then.
		/// </summary>
		public static MainBookParam GetBookByDocNumber(string docNumber, out int recordId)
		{
			DataManagerMainBook dataManager = new DataManagerMainBook();

			recordId = dataManager.GetDocIdByDocNumber(docNumber, MainBookType.EngineBook);
			if (recordId != 0)
			{
				return EngineBookParam;
			}

			recordId = dataManager.GetDocIdByDocNumber(docNumber, MainBookType.GliderBook);
			if (recordId != 0)
			{
				return GliderBookParam;
			}

			return null;
		}

		/// Creates a new settlement for currently loaded entity
		private SettlementRow NewSettlement(DataRow mainBookRow)
		{
			// The row is created but not added; the caller must add it to the settlement table.
			SettlementRow row = (SettlementRow)_tableSettlements.NewChildRow(mainBookRow, null);
			return row;
		}

		/// Inserts a new settlement
		private void _insertNewSettlement(int accountId, decimal percent, decimal amount)
		{
			// Unlike InsertSettlementPercent, this does not refresh the invoice number or the
			// invoicing flag.
			SettlementRow row = NewSettlement(_tableMainBook.EntityRow);
			row.Percent = percent;
			row.Amount = amount;
			row.AccountID = accountId;
			_tableSettlements.Rows.Add(row);
		}
		#endregion

		#region ISettlementMaster Members

		/// Total price
		public decimal TotalPrice
		{
			// The price is read from the record row; it is changed through the table or by
			// TransferFromPara.
			get { return _tableMainBook.colPrice.GetValue<decimal>(); }
			// The setter is part of the interface, but it throws on every call.
			set { throw new ApplicationException("It is not possible set MainBookRecord TotalPrice!"); }
		}

		/// Rest to Settlement
		public decimal RestToSettlement
		{
			// The helper computes the rest; ChangeOrAddSettlementAmount uses it to put the
			// unsettled part on an account.
			get { return _settlementHelper.RestToSettlement; }
		}

		/// Creates a new settlement row with default values and sets its parent to  currently processed Master record
		public SettlementRow CreateSettlementRow()
		{
			// Hands out a child row of the current record; InsertSettlementRow adds it afterwards.
			return NewSettlement(_tableMainBook.EntityRow);
		}

		/// Inserts settlement row to master SettlementTable
		public void InsertSettlementRow(SettlementRow row)
		{
			// Adds the row as it is, with no recomputation of the invoice state.
			_tableSettlements.Rows.Add(row);
		}
		#endregion


		/// <summary>
		/// The invoicing flag is refreshed before the joined invoice number; both read the
		/// settlement rows the helper has just changed.
		/// </summary>
		public string AddSettlementPercent(int accountId, decimal percent)
		{
			string message = _settlementHelper.AddSettlementPercent(accountId, percent);
			SetInvoicingComplete();
			SetInvoiceNumberBySettlements();

			return message;
		}

		/// <summary>
		/// noRecompute is passed on to the helper unchanged; the invoice state is refreshed
		/// afterwards here either way.
		/// </summary>
		public string AddSettlementAmount(int accountId, decimal amount, bool noRecompute)
		{
			string message = _settlementHelper.AddSettlementAmount(accountId, amount, noRecompute);
			SetInvoicingComplete();
			SetInvoiceNumberBySettlements();

			return message;
		}

		/// <summary>
		/// The Edit methods only delegate and do not refresh the invoice state; a caller that needs
		/// it calls SetInvoicingComplete and SetInvoiceNumberBySettlements.
		/// </summary>
		public string EditSettlementPercent(SettlementRow row, decimal percent)
		{
			return _settlementHelper.EditSettlementPercent(row, percent);
		}

		public string EditSettlementAmount(SettlementRow row, decimal amount)
		{
			return _settlementHelper.EditSettlementAmount(row, amount);
		}

		public string EditSettlementAccount(SettlementRow row, int accountId)
		{
			return _settlementHelper.EditSettlementAccount(row, accountId);
		}

		/// <summary>
		/// Delegates to the helper, then refreshes the invoicing flag and the invoice number, as
		/// the Add methods do.
		/// </summary>
		public string InsertOrAddAccountAmount(int accountId, decimal amount)
		{
			string message = _settlementHelper.InsertOrAddAccountAmount(accountId, amount);
			SetInvoicingComplete();
			SetInvoiceNumberBySettlements();

			return message;
		}

		/// Return true if SettlementTable contains a row with entered account id
		public bool ContainsAccountSettlement(int accountId)
		{
			return _tableSettlements.ContainsSettlementFromAccount(accountId);
		}

		/// <summary>
		/// The helper sets the invoice number and the subject flag for the settlement of the
		/// account, and then the record's flag and joined number are brought in line with it.
		/// </summary>
		public void SetInvoicing(int accountId, string origInvoiceNumber, string invoiceNumber, bool isInvoiceSubject)
		{
			_settlementHelper.SetInvoicing(accountId, invoiceNumber, isInvoiceSubject);
			SetInvoicingComplete();
			SetInvoiceNumberBySettlements();
		}

		/// <summary>
		/// Delegates to the helper; the invoice state is not refreshed here.
		/// </summary>
		public void SetIsForAdvance(int accountId, bool isForAdvance)
		{
			_settlementHelper.SetIsForAdvance(accountId, isForAdvance);
		}

		/// Sets InvoiceNumber of BookEntity to all nonempty InvoiceNumbers of its settlements
		public void SetInvoiceNumberBySettlements()
		{
			_tableMainBook.colInvoiceNumber.Value = _tableSettlements.GetInvoiceNumbers();
		}

		/// <summary>
		/// The invoice number comes from the account list. A null, empty or white-space number
		/// marks the account's settlement as not subject to invoicing.
		/// </summary>
		private void SetInvoiceNumberByAccount(int accountId)
		{
			string invoiceNumber = GlobalLists.AccountLookupList.TableList.GetInvoiceNumber(accountId);
			bool isInvoiceSubject = !string.IsNullOrWhiteSpace(invoiceNumber);
			SetInvoicing(accountId, string.Empty, invoiceNumber, isInvoiceSubject);
		}

		/// <summary>
		/// Complete only when at least one settlement is subject to invoicing and those amounts
		/// cover the price. Example: price 1000 with subject rows of 600 and 400 gives 1000 &gt;=
		/// 1000, true; with only the 600 row, false; with no subject rows, false even when the
		/// price is 0. Deleted rows are skipped because ADO.NET throws when their current values
		/// are read.
		/// </summary>
		public void SetInvoicingComplete()
		{
			bool isInvoicingComplete = false;
			var subjectSettlements = _tableSettlements.AsEnumerable().Cast<SettlementRow>().Where(r => r.RowState != DataRowState.Deleted && r.IsInvoiceSubject);
			if (subjectSettlements.Count() > 0)
			{
				decimal invoicedSum = subjectSettlements.Sum(r => r.Amount);
				decimal priceSum = _tableMainBook.colPrice.GetValue<decimal>();
				isInvoicingComplete = (invoicedSum >= priceSum);
			}
			_tableMainBook.colIsInvoiceSubject.Value = isInvoicingComplete;
		}

		/// <summary>
		/// Only the row that FindSettlementByAccountId returns is moved; when none is found nothing
		/// changes. The result is the empty string on every path.
		/// </summary>
		public string ChangeSettlementAccount(int origAccountId, int newAccountId)
		{
			SettlementRow row = _tableSettlements.FindSettlementByAccountId(origAccountId);
			if (row != null)
			{
				row.AccountID = newAccountId;
				SetInvoiceNumberByAccount(newAccountId);
			}
			return string.Empty;
		}

		/// <summary>
		/// Four cases. Both rows exist: the old row's amount moves onto the new row, for example
		/// 300 onto 200 gives 500. Only the old row: it is reassigned to the new account. Only the
		/// new row: it takes on the rest. Neither: a new row takes the rest.
		/// </summary>
		public void ChangeOrAddSettlementAccount(int origAccountId, int newAccountId)
		{
			SettlementRow origRow = _tableSettlements.FindSettlementByAccountId(origAccountId);
			SettlementRow newRow = _tableSettlements.FindSettlementByAccountId(newAccountId);
			if (origRow != null)
			{
				if (newRow != null)
				{
					// The amount is read before Delete, because the current values of a deleted
					// row cannot be read.
					decimal origAmount = origRow.Amount;
					origRow.Delete();
					EditSettlementAmount(newRow, newRow.Amount + origAmount);
				}
				else
				{
					origRow.AccountID = newAccountId;
					SetInvoiceNumberByAccount(newAccountId);
				}
			}
			else
			{
				if (newRow != null)
				{
					EditSettlementAmount(newRow, newRow.Amount + RestToSettlement);
				}
				else
				{
					AddSettlementAmount(newAccountId, RestToSettlement, false);
				}
			}	
		}

		/// <summary>
		/// Adds to an existing row of the account rather than creating a second one. Example: an
		/// existing 200 plus 50 becomes 250. TransferSettlementsFromPara relies on this to merge
		/// para rows that share an account.
		/// </summary>
		public string AddOrEditSettlementAmount(int accountId, decimal amount)
		{
			SettlementRow row = _tableSettlements.FindSettlementByAccountId(accountId);
			if (row != null)
			{
				decimal amount2 = row.Amount + amount;
				return EditSettlementAmount(row, amount2);
			}
			else
			{
				return AddSettlementAmount(accountId, amount, false);
			}
		}

		/// <summary>
		/// Delegates to the helper's UpdateSettlementsByTotalPrice; InsertTowSettlements and
		/// CopySettlementsWithPercents call this after inserting percents with zero amounts.
		/// </summary>
		public string UpdateSettlementsByFlightPrice()
		{
			return _settlementHelper.UpdateSettlementsByTotalPrice();
		}

		#region Record methods

		/// <summary>
		/// Clear empties both tables first, so rows from a previous load do not mix with the new
		/// record.
		/// </summary>
		public override void LoadEntity(int id)
		{
			Clear();
			_dataManager.LoadMainBookRecord(id, this);
		}

		/// <summary>
		/// Same as LoadEntity(int), but the record is read within the given DataContext.
		/// </summary>
		public void LoadEntity(DataContext ctx, int id)
		{
			Clear();
			_dataManager.LoadMainBookRecord(ctx, id, this);
		}

		/// <summary>
		/// After the save the entity is reloaded by the record ID the row holds, so the in-memory
		/// tables then show what the database contains.
		/// </summary>
		public override void SaveEntity()
		{
			SaveEntityInternal(() =>
				{
					_dataManager.SaveMainBookRecord(this);
					LoadEntity(_tableMainBook.colRecordID.GetValue<int>());
				}
				);
		}

		/// <summary>
		/// Same sequence as SaveEntity(), with both the save and the reload run in the given
		/// DataContext.
		/// </summary>
		public void SaveEntity(DataContext ctx)
		{
			SaveEntityInternal(() =>
				{
					_dataManager.SaveMainBookRecord(ctx, this);
					LoadEntity(ctx, _tableMainBook.colRecordID.GetValue<int>());
				}
				);
		}

		/// <summary>
		/// The order is fixed: the audit columns get the current user's name, pilot names and
		/// flight times are consolidated, and prices are computed from those values; only then does
		/// the save action run.
		/// </summary>
		private void SaveEntityInternal(Action proc)
		{
			_tableMainBook.SetAuditColumns(User.Current.UserName);
			_tableMainBook.ConsolidatePilotNames();
			_tableMainBook.ConsolidateFlightDateTimes();

			ComputePrices();
			proc();

			RewriteOrderBillNumber = false;
		}

		/// <summary>
		/// For a record not connected to a para document, every price and share column is filled
		/// from the computed tariffs. A para-connected record gets zero in the five main price
		/// columns, and its shares, fuel charge and operational fee are left as they are; its price
		/// comes from TransferFromPara.
		/// </summary>
		public void ComputePrices()
		{
			if (!IsParaConnected)
			{
				FlightPriceComputer fp = GetFilledFlightPrice();

				_tableMainBook.colFlightPrice.Value = fp.FlightPrice;
				_tableMainBook.colInstructorPrice.Value = fp.InstructorPrice;
				_tableMainBook.colWinchPrice.Value = fp.WinchPrice;
				_tableMainBook.colTowPrice.Value = fp.TowPrice;
				_tableMainBook.colParaDropPrice.Value = fp.ParaDropPrice;
				_tableMainBook.colFuelChargePrice.Value = fp.FuelChargePrice;
				// The parts and shares that GetEntries posts to the pilots and fee accounts.
				_tableMainBook.colPilotPrice.Value = fp.PilotPrice;
				_tableMainBook.colPilot2Price.Value = fp.Pilot2Price;
				_tableMainBook.colOperationalFeePrice.Value = fp.OperationalFeePrice;
				_tableMainBook.colPilotPriceShare.Value = fp.PilotPriceShare;
				_tableMainBook.colPilot2PriceShare.Value = fp.Pilot2PriceShare;
				_tableMainBook.colInstructorPriceShare.Value = fp.InstructorPriceShare;
				_tableMainBook.colTowPriceShare.Value = fp.TowPriceShare;
				_tableMainBook.colParaDropPriceShare.Value = fp.ParaDropPriceShare;
				_tableMainBook.colPilotRewardRest.Value = fp.PilotRewardRest;
				// A rest with no account of its own goes to the account the settings name.
				if (fp.PilotRewardRest != 0 && _tableMainBook.colPilotRewardRestAccountID.GetValue<int>() == 0)
				{
					_tableMainBook.colPilotRewardRestAccountID.Value = CommonSettings.Instance.PilotRewardRestAccountType == InstructorPriceType.AirplaneAccount
						? _tableMainBook.colAirplanePayAccountID.GetValue<int>() : CommonSettings.Instance.PilotRewardRestAccount;
				}
			}
			else
			{
				_tableMainBook.colFlightPrice.Value = 0;
				_tableMainBook.colInstructorPrice.Value = 0;
				_tableMainBook.colWinchPrice.Value = 0;
				_tableMainBook.colTowPrice.Value = 0;
				_tableMainBook.colParaDropPrice.Value = 0;
			}
		}

		/// <summary>
		/// Deletes through the data manager only; the linked para and tow documents are handled by
		/// DeleteEntity(bool) and DeleteEntityWithTow.
		/// </summary>
		public override void DeleteEntity()
		{
			_dataManager.DeleteMainBookRecord(this);
		}

		/// <summary>
		/// Same delete, run within the given DataContext.
		/// </summary>
		public void DeleteEntity(DataContext ctx)
		{
			_dataManager.DeleteMainBookRecord(this, ctx);

		}
		/// <summary>
		/// With a para link, either the para record is deleted (when it loads) or its link back to
		/// this flight is cleared. This record is deleted in both cases.
		/// </summary>
		public void DeleteEntity(bool deleteParaDoc)
		{
			if (IsParaConnected)
			{
				string paraDocNumber = _tableMainBook.colParaDocument.GetValue<string>();
				int paraId = EntityParaBookRecord.GetIdByDocNumber(paraDocNumber);
				if (deleteParaDoc)
				{
					EntityParaBookRecord ds = new EntityParaBookRecord();
					ds.LoadEntity(paraId);
					if (ds.IsLoaded)
					{
						ds.DeleteEntity();
					}
				}
				else
				{
					EntityParaBookRecord.UpdateFlightDocNumber(paraId, string.Empty);
				}
			}

			DeleteEntity();
		}

		/// <summary>
		/// The tow record lives in the opposite book. When it loads, it is either deleted or has
		/// its own tow number cleared, so it no longer points at a record that is about to be
		/// deleted. This record is deleted afterwards in any case.
		/// </summary>
		public void DeleteEntityWithTow(bool deleteTowDoc)
		{
			string towDocNumber = _tableMainBook.colTowDocument.GetValue<string>();

			if (!string.IsNullOrWhiteSpace(towDocNumber))
			{
				MainBookType towBookType = (_type == MainBookType.EngineBook ? MainBookType.GliderBook : MainBookType.EngineBook);
				int towId = _dataManager.GetDocIdByDocNumber(towDocNumber, towBookType);
				EntityMainBookRecord towDs = CreateMainBookEntity(towBookType);
				towDs.LoadEntity(towId);
				if (towDs.IsLoaded)
				{
					if (deleteTowDoc)
					{
						towDs.DeleteEntity();
					}
					else
					{
						towDs.UpdateTowDocNumber(string.Empty);
					}
				}
			}

			DeleteEntity();
		}



		/// <summary>
		/// Runs the base checks and the locking check first. The settlement total is compared with
		/// the price only when the carried-out organization ID is 0. Example: price 1000 with
		/// settlements of 950 adds err_settlementsLessFlightPrice; 1050 adds
		/// err_settlementsGreaterFlightPrice; exactly 1000 adds no error.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			FO.Gen.LockingManager.ValidateEntityLocking(this);

			int creatingOrganizationID = _tableMainBook.colCarriedOutOrganizationID.GetValue<int>();

			// The checks read the prices the save stores, so they are computed first.
			ComputePrices();
			_tableMainBook.Validate();
			_tableSettlements.Validate();

			if (creatingOrganizationID == 0)
			{
				decimal totalPrice = _tableMainBook.colPrice.GetValue<decimal>();
				if (_tableSettlements.Sum.Amount < totalPrice)
				{
					this.BusinessErrors.Add("err_settlementsLessFlightPrice");
				}
				else if (_tableSettlements.Sum.Amount > totalPrice)
				{
					this.BusinessErrors.Add("err_settlementsGreaterFlightPrice");
				}
			}
		}

		/// <summary>
		/// Delegates the checks needed before a para document is created to the record table.
		/// </summary>
		public void ValidateForNewParaDoc()
		{
			_tableMainBook.ValidateForNewParaDoc();
		}
		#endregion

		#region Accessors

		public TableMainBook TableMainBook
		{
			get { return _tableMainBook; }
		}

		public SettlementTable TableSettlements
		{
			get { return _tableSettlements; }
		}
		#endregion

		/// <summary>
		/// Returns the empty string when there is nothing to recalculate: the entity is not loaded,
		/// it has no para number, or that number resolves to no positive ID. A para record that
		/// fails to load gives an error key. Otherwise this flight's data is pushed into the para
		/// record, its time shares are recomputed, it is saved, and the price and settlements are
		/// then pulled back from it.
		/// </summary>
		public string RecalculateParaDocument()
		{
			if (!IsLoaded)
			{
				return string.Empty;
			}

			string paraDocNumber = _tableMainBook.colParaDocument.GetValue<string>();
			if (string.IsNullOrEmpty(paraDocNumber))
			{
				return string.Empty;
			}

			int paraId = EntityParaBookRecord.GetIdByDocNumber(paraDocNumber);
			if (paraId <= 0)
			{
				return string.Empty;
			}

			EntityParaBookRecord paraDs = new EntityParaBookRecord();
			paraDs.LoadEntity(paraId);
			if (!paraDs.IsLoaded)
			{
				return "err_paraDocNotRecalculate";
			}

			paraDs.TransferFromMainBook(this);
			paraDs.TableParaBookJump.RecalacTimeShares();
			paraDs.SaveEntity();

			return TransferFromPara(paraDs);
		}

		/// <summary>
		/// Records the para number, takes the total price from the sum of the para jumps' flight
		/// prices, and stores the VAT split that VATamount produces for that total. The settlements
		/// are then replaced by the para ones, and the result is the message that step returns.
		/// </summary>
		public string TransferFromPara(EntityParaBookRecord para)
		{

			_tableMainBook.colParaDocument.Value = para.TableParaBook.colDocNumber.Value;

			VATamount vatAmount = new VATamount();
			vatAmount.PriceTotal = para.TableParaBookJump.Sum.FlightPrice;

			_tableMainBook.colPrice.Value = vatAmount.PriceTotal;
			_tableMainBook.colPriceVAT.Value = vatAmount.VAT;
			_tableMainBook.colPriceWithoutVAT.Value = vatAmount.PriceBase;
			_tableMainBook.colVATRate.Value = vatAmount.VATRate;

			return TransferSettlementsFromPara(para);
		}

		/// <summary>
		/// Fills this tow record from the towed record. Pilot, airplane and task come from the
		/// arguments, and the flight type from the argument unless it is empty. Landing is set to
		/// this record's own takeoff place. The towed record's number goes into colTowDocument,
		/// which links the two records. ATD is copied only when the towed value is not null.
		/// </summary>
		public void TransferFromTowedDoc(EntityMainBookRecord towedDS, int implicitPilotAccountId, int implicitAirplaneId, string implicitFlightType, string taskName)
		{
			_tableMainBook.colPilot1AccountID.Value = implicitPilotAccountId;
			_tableMainBook.colAirplaneID.Value = implicitAirplaneId;
			_tableMainBook.colFlightDate.Value = towedDS.TableMainBook.colFlightDate.Value;
			_tableMainBook.colTakeoffPlace.Value = towedDS.TableMainBook.colTakeoffPlace.Value;
			_tableMainBook.colLandingPlace.Value = _tableMainBook.colTakeoffPlace.Value;
			_tableMainBook.colTaskName.SetValue(taskName);
			_tableMainBook.colFlightType.Value = (string.IsNullOrEmpty(implicitFlightType) ? towedDS.TableMainBook.colFlightType.Value : implicitFlightType);
			_tableMainBook.colTowDocument.Value = towedDS.TableMainBook.colNumber.Value;
			_tableMainBook.colTakeoffCount.Value = towedDS.TableMainBook.colTakeoffCount.Value;
			_tableMainBook.colInternalTaxDocument.Value = towedDS.TableMainBook.colInternalTaxDocument.Value;
			_tableMainBook.colIsInvoice.Value = towedDS.TableMainBook.colIsInvoice.Value;
			_tableMainBook.colInvoiceNumber.Value = towedDS.TableMainBook.colInvoiceNumber.Value;
			if (towedDS.TableMainBook.colATD.Value != null)
			{
				_tableMainBook.colATD.Value = towedDS.TableMainBook.colATD.Value;
			}
		}

		/// <summary>
		/// All current settlements are marked deleted, and each live para settlement is then added
		/// by account, with amounts of the same account merged. The loop stops at the first
		/// non-empty message and returns it; rows deleted before that stay deleted.
		/// </summary>
		public string TransferSettlementsFromPara(EntityParaBookRecord para)
		{
			string message = string.Empty;

			//Clearing main settlements
			var mainRows = _tableSettlements.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows);
			foreach (var row in mainRows)
			{
				row.Delete();
			}

			foreach (SettlementRow pr in para.TableSettlement.Rows)
			{
				if (pr.RowState != DataRowState.Deleted)
				{
					message = AddOrEditSettlementAmount(pr.AccountID, pr.Amount);
					if (message != string.Empty)
					{
						break;
					}
				}
			}

			return message;
		}

		/// <summary>
		/// Splits the master percents over 100 minus the tow pilot's coefficient and gives the
		/// coefficient to the tow pilot. Example: coefficient 20 leaves 80; master rows A 50, B 30,
		/// C 20 give A 40, B 24, and the last row C gets 80 - 64 = 16, with 20 for the tow pilot.
		/// The last row takes the remainder so that rounding cannot move the total away from 100. A
		/// coefficient of 0 copies the master percents as they are.
		/// </summary>
		public string InsertTowSettlements(SettlementTable tblMasterSett, int towPilotPayAccountID, int towPilotCoef)
		{
			_tableSettlements.Clear();

			if (towPilotCoef == 0)
			{
				return CopySettlementsWithPercents(tblMasterSett);
			}

			decimal towPilotShareSum = 100 - towPilotCoef;
			decimal percent = 0.0M;
			decimal cumPercent = 0.0M;

			var aRows = tblMasterSett.AsEnumerable().Cast<SettlementRow>().Where(r => r.RowState != DataRowState.Deleted);
			int aCount = aRows.Count();

			int i = 0;
			foreach (SettlementRow mr in aRows)
			{
				// The loop stops before the last live row, which gets the remainder after the
				// loop.
				if (++i >= aCount)
				{
					break;
				}
				percent = towPilotShareSum*mr.Percent/100;
				percent = SettlementHelper.RoundSettlementPercent(percent);
				InsertSettlementPercent(mr.AccountID, percent);
				cumPercent += percent;
			}
			if (aCount > 0)
			{
				SettlementRow lasttRow = aRows.Last();
				percent = towPilotShareSum - cumPercent;
				percent = SettlementHelper.RoundSettlementPercent(percent);
				InsertSettlementPercent(lasttRow.AccountID, percent);
			}

			// Amounts stay 0 until the call below sets them from the flight price.
			InsertSettlementPercent(towPilotPayAccountID, towPilotCoef);

			return UpdateSettlementsByFlightPrice();
		}

		/// <summary>
		/// Inserts a row with the given percent as it is (AddSettlementPercent would cut a lone
		/// existing row down to the complement); a second row for the same account is refused.
		/// </summary>
		private string InsertSettlementPercent(int accountId, decimal percent)
		{
			if (_tableSettlements.ContainsSettlementFromAccount(accountId))
			{
				return "err_settlementFromAccountExists";
			}
			SettlementRow row = CreateSettlementRow();
			row.AccountID = accountId;
			row.Percent = percent;
			row.Amount = 0;
			InsertSettlementRow(row);
			_settlementHelper.SetInvoiceNumberByAccount(accountId);
			SetInvoicingComplete();
			SetInvoiceNumberBySettlements();
			return string.Empty;
		}

		/// <summary>
		/// Stops at the first refused row and returns its message, and only recomputes the amounts
		/// when every row was inserted.
		/// </summary>
		private string CopySettlementsWithPercents(SettlementTable tbl)
		{
			string message = string.Empty;

			foreach (SettlementRow mr in tbl.Rows)
			{
				if (mr.RowState != DataRowState.Deleted)
				{
					message = InsertSettlementPercent(mr.AccountID, mr.Percent);
					if (message != string.Empty)
					{
						break;
					}
				}
			}

			return message == string.Empty ? UpdateSettlementsByFlightPrice() : message;
		}

		/// <summary>
		/// Never returns null: with no order ID the result is a new, unloaded order entity.
		/// </summary>
		public EntityFlightOrder GetConnectedOrder()
		{
			EntityFlightOrder order = new EntityFlightOrder();
			int orderId = _tableMainBook.colFlightOrderID.GetValue<int>();
			if (orderId != 0)
			{
				order.LoadEntity(orderId);
			}
			return order;
		}

		/// <summary>
		/// Returns the first live settlement with a non-empty invoice number, in row order, or null
		/// when there is none.
		/// </summary>
		public string GetBillNumberForOrder()
		{
			return _tableSettlements.AsEnumerable().
				Cast<SettlementRow>().
				Where(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(r.InvoiceNumber)).
				Select(r => r.InvoiceNumber).FirstOrDefault();
		}

		/// <summary>
		/// Sets the bill number and subject flag on every live settlement. The record flag set next
		/// is then overwritten by SetInvoicingComplete. Example: bill number given, price 1000,
		/// settlements summing to 800: the record flag ends false, not true.
		/// </summary>
		public void SetBillNumberFromOrder(string billNumber)
		{

			bool isInvoiceSubject = !string.IsNullOrEmpty(billNumber);

			_tableSettlements.AsEnumerable().Where(r => r.RowState != DataRowState.Deleted).Select(r => r as SettlementRow).ToList()
				.ForEach(r => { r.InvoiceNumber = billNumber; r.IsInvoiceSubject = isInvoiceSubject; });

			_tableMainBook.colIsInvoiceSubject.Value = isInvoiceSubject;
			SetInvoicingComplete();
			SetInvoiceNumberBySettlements();
		}

		/// <summary>
		/// Returns pilot 1, unless pilot 2 is set and the pilot mode is WithInstructor or
		/// MultiPilot; then pilot 2 is returned.
		/// </summary>
		public int GetTlbPreflightAccountID()
		{
			int etoPilotID = TableMainBook.colPilot1AccountID.GetValue<int>();
			int instrID = TableMainBook.colPilot2AccountID.GetValue<int>();
			int pilotModeID = TableMainBook.colPilotMode.GetValue<int>();
			
			if (instrID != 0)
			{
				if (pilotModeID == PilotModes.WithInstructor.PilotModeId ||
					pilotModeID == PilotModes.MultiPilot.PilotModeId)
				{
					etoPilotID = instrID;
				}
			}

			return etoPilotID;

		}


		#region IAccountingEntity Members

		/// <summary>
		/// A para-connected record produces no entries here. Otherwise the airplane, operational
		/// fee and reward rest entries are added on every call, even with zero amounts. The winch
		/// entry posts the winch price. Each pilot, instructor, tow and drop entry is added only
		/// when its price is non-zero, yet it posts the share, not the price. Settlements are added
		/// last, with the third argument true.
		/// </summary>
		public IEnumerable<AccountingEntry> GetEntries()
		{
			AccountingEntriesList entries = new AccountingEntriesList();

			// For Para docs, there are no separate entries by pilots but only one entry for 
			// organization specific para share
			if (this.IsParaConnected)
			{
				return entries;
			}

			// Reward for airplane
			var airplaneEntry = new AccountingEntry
				{
					AccountId = TableMainBook.colAirplanePayAccountID.GetValue<int>(),
					Amount = TableMainBook.colFlightPrice.GetValue<decimal>(),
					Note = "Airplane - FlightPrice"
				};
			entries.AddAggregate(airplaneEntry);

			// Operational fees
			var operationalFeeEntry = new AccountingEntry
				{
					AccountId = TableMainBook.colOperationalFeeAccountID.GetValue<int>(),
					Amount = TableMainBook.colOperationalFeePrice.GetValue<decimal>(),
					Note = "Operational fees"
				};
			entries.AddAggregate(operationalFeeEntry);

			//Winch Reward ...
			if (TableMainBook.colWinchPrice.GetValue<decimal>() != 0)
			{
				entries.AddAggregate(TableMainBook.colWinchAccountID.GetValue<int>(), TableMainBook.colWinchPrice.GetValue<decimal>(), false, "");
			}
			//pilot reward

			if (TableMainBook.colPilotPrice.GetValue<decimal>() != 0)
			{
				entries.AddAggregate(TableMainBook.colPilotRewardAccountID.GetValue<int>(), TableMainBook.colPilotPriceShare.GetValue<decimal>(), false, "");
			}

			//pilot2 reward
			if (TableMainBook.colPilot2Price.GetValue<decimal>() != 0)
			{
				entries.AddAggregate(TableMainBook.colPilot2RewardAccountID.GetValue<int>(), TableMainBook.colPilot2PriceShare.GetValue<decimal>(), false, "");
			}
			//instructor reward

			if (TableMainBook.colInstructorPrice.GetValue<decimal>() != 0)
			{
				entries.AddAggregate(TableMainBook.colInstructorAccountID.GetValue<int>(), TableMainBook.colInstructorPriceShare.GetValue<decimal>(), false, "");
			}
			//tow pilot reward
			if (TableMainBook.colTowPrice.GetValue<decimal>() != 0)
			{
				// The tow share and the para drop share both go to pilot 1's account.
				entries.AddAggregate(TableMainBook.colPilot1AccountID.GetValue<int>(), TableMainBook.colTowPriceShare.GetValue<decimal>(), false, "");
			}
			//para pilot reward
			if (TableMainBook.colParaDropPrice.GetValue<decimal>() != 0)
			{
				entries.AddAggregate(TableMainBook.colPilot1AccountID.GetValue<int>(), TableMainBook.colParaDropPriceShare.GetValue<decimal>(), false, "");
			}
			//cumPrice Rest for Pilot
			string noteCum = "Pilots reward rest";
			entries.AddAggregate(TableMainBook.colPilotRewardRestAccountID.GetValue<int>(), TableMainBook.colPilotRewardRest.GetValue<decimal>(), false, noteCum);

			//settlements
			SettlementRow[] srArr;
			// Only current rows are taken, so settlements marked deleted produce no entries.
			srArr = (SettlementRow[])_tableSettlements.Select(string.Empty, string.Empty, DataViewRowState.CurrentRows);

			foreach (SettlementRow r in srArr)
			{
				entries.AddAggregate(r.AccountID, r.Amount, true, "Flight settlement");
			}

			return entries;
		}

		#endregion

		/// <summary>
		/// Copies the tariffs from the record into a FlightPriceComputer and calls Compute. Pilot
		/// tariffs are set only for a positive pilot ID. Instructor tariffs are set for
		/// WithInstructor, for Solo when pay-for-solo is on and an instructor is set, and for the
		/// examiner modes when an instructor is set. Tariffs that are not set keep whatever value
		/// the computer starts with.
		/// </summary>
		internal FlightPriceComputer GetFilledFlightPrice()
		{
			FlightPriceComputer fp = new FlightPriceComputer();
			fp.PerHour = _tableMainBook.colTariffPerHour.GetValue<decimal>();
			fp.PerEngineHour = _tableMainBook.colTariffPerEngineHour.GetValue<decimal>();
			fp.PerHobbs = _tableMainBook.colTariffPerHOBBS.GetValue<decimal>();
			fp.PerStart = _tableMainBook.colTariffPerStart.GetValue<decimal>();
			fp.ParaDropRewardPerStart = _tableMainBook.colTariffParaDropRewardPerStart.GetValue<decimal>();
			fp.FuelChargePerHour = _tableMainBook.colTariffFuelChargePerHour.GetValue<decimal>();
			fp.MinutesInCTR = _tableMainBook.colMinutesInCTR.GetValue<int>();
			fp.FullStopCount = _tableMainBook.colFullStopCount.GetValue<int>();
			fp.TouchAndGoCount = _tableMainBook.colTouchAndGoCount.GetValue<int>();
			fp.LowPassCount = _tableMainBook.colLowPassCount.GetValue<int>();
			fp.OperationalCommonItem = _tableMainBook.colOperationalFeeCommonItem.GetValue<decimal>();
			fp.PerMinuteInCTR = _tableMainBook.colTariffPerMinuteInCTR.GetValue<decimal>();
			fp.PerFullStop = _tableMainBook.colTariffPerFullStop.GetValue<decimal>();
			fp.PerTouchAndGo = _tableMainBook.colTariffPerTouchAndGo.GetValue<decimal>();
			fp.PerLowPass = _tableMainBook.colTariffPerLowPass.GetValue<decimal>();

			int pilotMode = _tableMainBook.colPilotMode.GetValue<int>();
			bool payInstructorForSolo = _tableMainBook.colTariffPayInstructorForSolo.GetValue<bool>();
			int instructorId = _tableMainBook.colInstructorAccountID.GetValue<int>();
			int pilotId = _tableMainBook.colPilot1AccountID.GetValue<int>();
			int pilot2Id = _tableMainBook.colPilot2AccountID.GetValue<int>();

			if (pilotId > 0)
			{
				fp.PerPilotHour = _tableMainBook.colTariffPerPilotHour.GetValue<decimal>();
				fp.PerPilotStart = _tableMainBook.colTariffPerPilotStart.GetValue<decimal>();
			}

			if (pilot2Id > 0)
			{
				fp.PerPilot2Hour = _tableMainBook.colTariffPerPilot2Hour.GetValue<decimal>();
				fp.PerPilot2Start = _tableMainBook.colTariffPerPilot2Start.GetValue<decimal>();
			}

			// Example: a Solo flight with an instructor account but pay-for-solo off gets no
			// instructor tariffs.
			bool withInstructor = (pilotMode == PilotModes.WithInstructor.PilotModeId ||
								   (pilotMode == PilotModes.Solo.PilotModeId && (payInstructorForSolo && instructorId > 0)));
			bool withExaminer = ((pilotMode == PilotModes.WithExaminator.PilotModeId || pilotMode == PilotModes.WithExaminatorDual.PilotModeId) && instructorId > 0);

			if (withInstructor || withExaminer)
			{
				fp.PerInstructorHour = _tableMainBook.colTariffPerInstructorHour.GetValue<decimal>();
				fp.PerInstructorStart = _tableMainBook.colTariffPerInstructorStart.GetValue<decimal>();
			}

			if (withExaminer)
			{
				fp.PerExaminatorFlight = _tableMainBook.colTariffPerExaminatorFlight.GetValue<decimal>();
			}

			string takeoffMethod = _tableMainBook.colTakeoffMethod.GetValue<string>();

			// The winch tariff is copied only for the takeoff method code compared here; the tow
			// reward per start is copied for every method.
			if (takeoffMethod == "N")
			{
				fp.PerWinch = _tableMainBook.colTariffPerWinch.GetValue<decimal>();
			}
			fp.TowRewardPerStart = _tableMainBook.colTariffTowRewardPerStart.GetValue<decimal>();


			// Block pricing bills the block time in colATEBlock instead of colATE.
			bool isBlock = _tableMainBook.colIsBlockPrice.GetValue<bool>();
			if (isBlock)
			{
				fp.FlightTime = _tableMainBook.colATEBlock.GetValue<int>();
			}
			else
			{
				fp.FlightTime = _tableMainBook.colATE.GetValue<int>();
			}
			fp.StartCount = _tableMainBook.colTakeoffCount.GetValue<int>();
			fp.EngineHours = _tableMainBook.colEngineHours.GetValue<decimal>();
			fp.Hobbs = _tableMainBook.colHobbs.GetValue<decimal>();
			fp.TariffPercentPilot = _tableMainBook.colTariffPercentPilot.GetValue<decimal>();
			fp.TariffPercentPilot2 = _tableMainBook.colTariffPercentPilot2.GetValue<decimal>();
			fp.TariffPercentInstructor = _tableMainBook.colTariffPercentInstructor.GetValue<decimal>();
			fp.TariffPercentTow = _tableMainBook.colTariffPercentTow.GetValue<decimal>();
			fp.TariffPercentDrop = _tableMainBook.colTariffPercentDrop.GetValue<decimal>();
			fp.Compute();
			return fp;
		}

		/// <summary>
		/// Builds the airplane entry from a freshly computed price rather than the stored column,
		/// with the record number in the note.
		/// </summary>
		private AccountingEntry GetAirplaneEntry(FlightPriceComputer fp)
		{
			return new AccountingEntry
				{
					AccountId = TableMainBook.colAirplanePayAccountID.GetValue<int>(),
					Amount = fp.FlightPrice,
					Note = string.Format("AirplanePrice - {0}", TableMainBook.colNumber.GetValue<string>())
				};
		}
	}
}
