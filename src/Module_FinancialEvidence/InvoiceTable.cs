/*
 * Holds the invoice lines that bill parachute-jump flights from the para book, and fills them from
 * para-book data. TransferFromActivity and TransferJumpList load jump rows through
 * DataManagerParaBook. Each row goes to TransferPerParaDropSettlement and TransferJumpSettlement,
 * which skip rows not marked for invoicing, reject lines the table already holds, and add a new
 * InvoiceToParaJumpRow copied from the jump. SetJumpTariffs reprices chosen rows from an airplane
 * tariff or a para price list. RestoreOriginalPrices reloads the jump rows and copies their stored
 * amounts back. A row with SettlementID 0 is a per-para-drop line; any other row is an ordinary
 * settlement line.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;

using FO.Data;
using FO.Gen;
using FO.Module_Accounts;
using FO.Module_MainBooks;
using FO.Module_Lists;

namespace FO.Module_FinancialEvidence {
	/// <summary>
	/// Typed invoice-item table whose rows are InvoiceToParaJumpRow; it also holds the transfer,
	/// duplicate-check and repricing logic for those rows.
	/// </summary>
	public class TableInvoiceToParaJump : TableInvoiceItemBase {
		public readonly EntityDataColumnAutoIncrement colInvoiceToParaJumpID = new FO.Data.EntityDataColumnAutoIncrement("InvoiceToParaJumpID");
		public readonly EntityDataColumn colParaBookJumpID = new FO.Data.EntityDataColumn("ParaBookJumpID", typeof(int));
		/// <summary>
		/// Defaults to 0, and 0 is the marker for per-para-drop lines, both in
		/// ContainsPerParaDropSettlement and in the branch taken by RestoreOriginalPrices.
		/// </summary>
		public readonly EntityDataColumn colSettlementID = new FO.Data.EntityDataColumn("SettlementID", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colRegistration = new FO.Data.EntityDataColumn("Registration", typeof(string));
		public readonly EntityDataColumn colFlightDate = new FO.Data.EntityDataColumn("FlightDate", typeof(DateTime));
		public readonly EntityDataColumn colDropHeight = new FO.Data.EntityDataColumn("DropHeight", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTakeoffCount = new FO.Data.EntityDataColumn("TakeoffCount", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTimeShare = new FO.Data.EntityDataColumn("TimeShare", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTimeShareEngineHours = new FO.Data.EntityDataColumn("TimeShareEngineHours", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffCode = new FO.Data.EntityDataColumn("TariffCode", typeof(string));
		public readonly EntityDataColumn colParaPriceListTariffCode = new FO.Data.EntityDataColumn("ParaPriceListTariffCode", typeof(string));
		/// <summary>
		/// When true, pricing takes its items from the para price list named by
		/// ParaPriceListTariffCode, and the per-unit airplane tariff fields are zeroed by
		/// ResetAirplaneTariff.
		/// </summary>
		public readonly EntityDataColumn colUseParaPriceList = new FO.Data.EntityDataColumn("UseParaPriceList", typeof(bool)) { DefaultValue = false };
		public readonly EntityDataColumn colTariffPerHour = new FO.Data.EntityDataColumn("TariffPerHour", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerStart = new FO.Data.EntityDataColumn("TariffPerStart", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerEngineHour = new FO.Data.EntityDataColumn("TariffPerEngineHour", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colTariffPerParaDrop = new FO.Data.EntityDataColumn("TariffPerParaDrop", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colPercent = new FO.Data.EntityDataColumn("Percent", typeof(decimal)) { DefaultValue = 0 };
		public readonly EntityDataColumn colDescription = new FO.Data.EntityDataColumn("Description", typeof(string));

		public TableInvoiceToParaJump() {
			// The array order is the order in which the columns are added to the table.
			EntityDataColumn[] columns = { colInvoiceToParaJumpID, colParaBookJumpID, colSettlementID, colRegistration, colFlightDate, colDropHeight, colTakeoffCount, colTimeShare, colTimeShareEngineHours, colTariffCode,
					colParaPriceListTariffCode, colUseParaPriceList, colTariffPerHour, colTariffPerStart, colTariffPerEngineHour, colTariffPerParaDrop, colPercent, colDescription };
			this.Columns.AddRange(columns);
			TableName = TABLE_NAME;
		}

		public const string TABLE_NAME = "tblInvoiceToParaJump";

		/// <summary>
		/// Makes the table create InvoiceToParaJumpRow instances, so the casts to that type
		/// elsewhere in this class succeed.
		/// </summary>
		protected override System.Type GetRowTypeInternal() {
			return typeof(InvoiceToParaJumpRow);
		}

		public override IEnumerable<InvoiceSubjectInfo> GetInvoiceSubjectInfos() {
			return _infos;
		}

		/// <summary>
		/// Maps the internal columns of this table to the para-book database tables and fields that
		/// store jump-to-settlement links. WAKey matches the WA value "paraBook" that
		/// CopyFromParaBook writes on each row.
		/// </summary>
		public static readonly InvoiceSubjectInfo _info = new InvoiceSubjectInfo() {
			DbItemTable = "tblParaBookJumpToSettlement",
			DbMasterTable = "tblParaBookJump",
			InternalItemIdField = "InvoiceToParaJumpID",
			InternalDocItemIdField = "SettlementID",
			DbDocItemIdField = "SettlementID",
			DbMasterIdField = "ParaBookJumpID",
			DbMasterToItemRefField = "MasterID",
			DbMasterInvoiceNumberField = "InvoiceNumber",
			InternalMasterIdField = "ParaBookJumpID",
			WAKey = "paraBook"
		};

		/// <summary>
		/// The only entry returned by GetInvoiceSubjectInfos.
		/// </summary>
		static readonly InvoiceSubjectInfo[] _infos = new InvoiceSubjectInfo[] { _info };

		public IEnumerable<InvoiceToParaJumpRow> ParaJumpRows {
			get {
				// DataTable.AsEnumerable walks the whole Rows collection, so rows in the Deleted
				// state are included here, unlike in the two Contains checks.
				return from r in this.AsEnumerable().Cast<InvoiceToParaJumpRow>() select r;
			}
		}

		public InvoiceToParaJumpRow InsertNewJump() {
			// The row is created as a child of the invoice's entity row and is added to Rows at
			// once. Because of this, ContainsJump and ContainsPerParaDropSettlement already see it
			// when later rows of the same batch are checked.
			InvoiceToParaJumpRow newJumps = NewChildRow(Invoice.TableInvoice.EntityRow, null) as InvoiceToParaJumpRow;
			this.Rows.Add(newJumps);
			return newJumps;
		}

		public string[] TransferFromActivity(EntityAccountActivity activityDS) {
			// Only outgoing para activities are taken; each one gives the ParaBookJumpID to
			// transfer.
			IEnumerable<int> jumpIDs = activityDS.ViewParaActivites.Cast<DataRowView>().Where(r => r.Row.Field<ExternalMoveType>(activityDS.TableParaActivities.colMoveType) == ExternalMoveType.Outgoing)
				.Select(r => r.Row.Field<int>(activityDS.TableParaActivities.colParaBookJumpID));
			string[] errors = new string[0];
			// When nothing matches, the method returns an empty array without loading anything
			// from the database.
			if (jumpIDs.Count() > 0) {
				errors = TransferJumpList(jumpIDs.ToArray(), activityDS.AccountId);
			}
			return errors;
		}

		/// <summary>
		/// An accountId of 0 means no account filter; any other value restricts both transfers to
		/// that account. The returned array collects one message per rejected line, and the batch
		/// goes on after each rejection.
		/// </summary>
		public string[] TransferJumpList(int[] jumpIDs, int accountId = 0) {
			var paraDSManager = new DataManagerParaBook();
			DataTable dtJumps = new DataTable();
			List<string> errDescriptions = new List<string>();
			string errDescription = string.Empty;
			// The jumps are selected by ID only; both date arguments are passed as
			// DateTime.MinValue.
			paraDSManager.LoadParaJumpsForTransferToInvoice(dtJumps, DateTime.MinValue, DateTime.MinValue, jumpIDs);
			int curJumpID = 0;
			int jumpID = 0;
			foreach(DataRow rowJump in dtJumps.Rows) {
				jumpID = rowJump.Field<int>("ParaBookJumpID");
				// The per-drop line is attempted once for each run of consecutive rows sharing a
				// ParaBookJumpID, while the settlement line is attempted for every row. For
				// example, with IDs 5, 5, 7 the per-drop transfer runs for the first 5 and for 7,
				// and the settlement transfer runs three times. If a jump's rows are not adjacent,
				// its second per-drop attempt is caught by ContainsPerParaDropSettlement and
				// reported as an error.
				if(jumpID != curJumpID) {
					errDescription = TransferPerParaDropSettlement(rowJump, accountId);
					if(!string.IsNullOrEmpty(errDescription))
						errDescriptions.Add(errDescription);
				}
				curJumpID = jumpID;
				errDescription = TransferJumpSettlement(rowJump, accountId);
				if(!string.IsNullOrEmpty(errDescription))
					errDescriptions.Add(errDescription);
			}
			return errDescriptions.ToArray();
		}
		
		/// <summary>
		/// Returns an empty string both when the row is added and when it is skipped silently,
		/// either because it is not for invoicing or because it belongs to another account.
		/// Otherwise it returns the error text.
		/// </summary>
		public string TransferJumpSettlement(DataRow rowJump, int extAccountId = 0) {
			bool isInvoice = rowJump.Field<bool>("IsInvoice");
			if(!isInvoice)
				return string.Empty;
			int accountId = rowJump.Field<int>("SettAccountID");
			if(extAccountId != 0 && extAccountId != accountId)
				return string.Empty;
			// Duplicates are keyed on RecordID, account and settlement together, so the same jump
			// may appear once for each of its settlements.
			int jumpId = rowJump.Field<int>("RecordID");
			int settlementId = rowJump.ConvertField<int>("SettlementID");
			string docNumber = rowJump.Field<string>("DocNumber");
			if(ContainsJump(jumpId, accountId, settlementId))
				return GetParaJumpErrDescription(accountId, docNumber);
			string errInvoiceSubject = CheckIsInvoiceSubject(rowJump);
			if(!string.IsNullOrEmpty(errInvoiceSubject))
				return errInvoiceSubject;
			// The duplicate and subject checks must come before the insert, because InsertNewJump
			// adds the row to the table immediately.
			InvoiceToParaJumpRow newJump = InsertNewJump();
			newJump.CopyFromParaBook(rowJump, accountId);
			newJump.ComputeVATamount();
			return string.Empty;
		}

		/// <summary>
		/// Adds a separate line priced at the jump's TariffPerParaDrop, billed to the
		/// SettParaAccountID account rather than SettAccountID. A zero per-drop tariff means the
		/// jump gets no such line.
		/// </summary>
		public string TransferPerParaDropSettlement(DataRow rowJump, int extAccountId = 0) {
			bool isInvoice = rowJump.Field<bool>("IsInvoice");
			if(!isInvoice)
				return string.Empty;
			int accountId = rowJump.ConvertField<int>("SettParaAccountID");
			if(extAccountId != 0 && extAccountId != accountId)
				return string.Empty;
			decimal perParaDropPrice = rowJump.ConvertField<decimal>("TariffPerParaDrop");
			if(perParaDropPrice == 0)
				return string.Empty;
			if(ContainsPerParaDropSettlement(rowJump.ConvertField<int>("ParaBookJumpID"), accountId))
				return GetPerParaDropErrDescription(accountId, rowJump.ConvertField<string>("DocNumber"));
			InvoiceToParaJumpRow newJump = InsertNewJump();
			newJump.CopyFromParaBook(rowJump, accountId);
			// This call must follow CopyFromParaBook, because it overwrites the TotalPrice,
			// Percent and SettlementID that CopyFromParaBook sets. The resulting SettlementID of 0
			// is what marks the row as a per-drop line.
			newJump.CopyPerParaDrop(rowJump);
			newJump.ComputeVATamount();
			return string.Empty;
		}

		/// <summary>
		/// Deleted rows are ignored, so a line removed in the current edit can be transferred
		/// again.
		/// </summary>
		public bool ContainsJump(int paraBookId, int accountId, int settlementId) {
			int count = this.AsEnumerable()
				.Cast<InvoiceToParaJumpRow>()
				.Where(r => r.RowState != DataRowState.Deleted && r.RecordID == paraBookId && r.AccountID == accountId && r.SettlementID == settlementId)
				.Count();
			return count > 0;
		}

		/// <summary>
		/// A jump has at most one per-drop line per account, matched on ParaBookJumpID with
		/// SettlementID 0.
		/// </summary>
		public bool ContainsPerParaDropSettlement(int jumpId, int accountId) {
			int count = this.AsEnumerable()
				.Cast<InvoiceToParaJumpRow>()
				.Where(r => r.RowState != DataRowState.Deleted && r.ParaBookJumpID == jumpId && r.AccountID == accountId && r.SettlementID == 0)
				.Count();
			return count > 0;
		}

		string GetParaJumpErrDescription(int accountId, string docNumber) {
			return string.Format(Resources.err_invoiceAlreadyContainsParaJump,
				GlobalLists.AccountLookupList.TableList.GetAccountIndex(accountId), 
				GlobalLists.AccountLookupList.TableList.GetAccountName(accountId),
				docNumber);
		}

		string GetPerParaDropErrDescription(int accountId, string docNumber) {
			return string.Format(Resources.err_invoiceAlreadyContainsPerParaDropSettlement,
				GlobalLists.AccountLookupList.TableList.GetAccountIndex(accountId),
				GlobalLists.AccountLookupList.TableList.GetAccountName(accountId),
				docNumber);
		}

		/// <summary>
		/// Every row is processed even when earlier ones fail, and each failure adds one message to
		/// the result. The airplane cache is cleared once for the whole batch, not once per row.
		/// </summary>
		public string[] SetJumpTariffs(IEnumerable<InvoiceToParaJumpRow> rows, string tariffCode, string paraPriceListCode, bool useParaPriceList) {
			List<string> errorList = new List<string>();
			string errMessage = string.Empty;
			ClearAirplaneCache();
			foreach(InvoiceToParaJumpRow row in rows) {
				errMessage = SetJumpTariff(row, tariffCode, paraPriceListCode, useParaPriceList);
				if(!string.IsNullOrEmpty(errMessage))
					errorList.Add(errMessage);
			}
			return errorList.ToArray();
		}

		public string SetJumpTariff(InvoiceToParaJumpRow row, string tariffCode, string paraPriceListCode, bool useParaPriceList) {
			EntityAirplane airplaneDS = GetAirplane(row.Registration);
			// The row is left unchanged when its airplane cannot be loaded or lacks the requested
			// tariff code. The tariff must exist even in price-list mode, although in that mode
			// its rates are not copied.
			if(!airplaneDS.IsLoaded)
				return string.Format(FO.Module_Accounts.Resources.err_airplaneNotFound, row.Registration);
			AirplaneTariffRow tariffRow = airplaneDS.TableTariffs.GetTariff(tariffCode);
			if(tariffRow == null)
				return string.Format(Module_MainBooks.Resources.msg_noAirplaneTariff, row.Registration, tariffCode);
			row.UseParaPriceList = useParaPriceList;
			// In price-list mode the VAT rate comes from the para price list when the code is
			// found there and otherwise keeps its old value. The airplane rates are then zeroed so
			// that only price-list items feed the price. In tariff mode the price-list code is
			// cleared instead.
			if(useParaPriceList) {
				TariffRow vatRow = GlobalLists.ParaPriceList.TableList.GetTariff(paraPriceListCode);
				if(vatRow != null)
					row.VATrate = vatRow.VAT;
				row.ParaPriceListTariffCode = paraPriceListCode;
				row.ResetAirplaneTariff();
			}
			else {
				row.CopyFromAirplaneTariff(tariffRow);
				row.ParaPriceListTariffCode = string.Empty;
			}
			// The airplane is passed in here so that the price-list items for
			// ParaPriceListTariffCode reach the calculator.
			row.ComputeJumpPrice(airplaneDS);
			return string.Empty;
		}

		/// <summary>
		/// Reloads the source jumps and recopies each row's stored values, undoing tariff changes.
		/// A row with no matching source row is left as it is.
		/// </summary>
		public string[] RestoreOriginalPrices(IEnumerable<InvoiceToParaJumpRow> rows) {
			DataTable dtJumps = new DataTable();
			DataManagerParaBook jumpManager = new DataManagerParaBook();
			List<string> informationList = new List<string>();
			string info = string.Empty;
			IEnumerable<int> jumpIDs = rows.Cast<InvoiceToParaJumpRow>().Select(r => r.ParaBookJumpID);
			jumpManager.LoadParaJumpsForTransferToInvoice(dtJumps, DateTime.MinValue, DateTime.MinValue, jumpIDs.ToArray());
			foreach(InvoiceToParaJumpRow row in rows) {
				// A settlement line is matched by jump and SettlementID. A per-drop line has no
				// settlement, so it is matched by jump and by SettParaAccountID equal to the row's
				// AccountID, and CopyPerParaDrop is then applied again so the line goes back to
				// its per-drop price.
				if(row.SettlementID != 0) {
					DataRow jump = dtJumps.AsEnumerable().Where(or => or.Field<int>("ParaBookJumpID") == row.ParaBookJumpID && or.ConvertField<int>("SettlementID") == row.SettlementID).FirstOrDefault();
					if(jump != null) {
						row.CopyFromParaBook(jump, row.AccountID);
						row.ComputeVATamount();
					}
				}
				else {
					DataRow jump = dtJumps.AsEnumerable().Where(or => or.Field<int>("ParaBookJumpID") == row.ParaBookJumpID && or.ConvertField<int>("SettParaAccountID") == row.AccountID).FirstOrDefault();
					if(jump != null) {
						row.CopyFromParaBook(jump, row.AccountID);
						row.CopyPerParaDrop(jump);
						row.ComputeVATamount();
					}
				}
			}
			return informationList.ToArray();
		}

	}

	/// <summary>
	/// Typed row for one para-jump invoice line, with accessors over the columns of
	/// TableInvoiceToParaJump and methods that fill and price the line.
	/// </summary>
	public class InvoiceToParaJumpRow : InvoiceItemRowBase {

		public InvoiceToParaJumpRow(DataRowBuilder bld)
			: base(bld) {
		}

		/// <summary>
		/// Resolves the owning table so each accessor can reach its column object.
		/// </summary>
		private TableInvoiceToParaJump TypedTable {
			get { return GetTypedTable<TableInvoiceToParaJump>(); }
		}

		public int InvoiceToParaJumpID {
			get { return GetValue<int>(TypedTable.colInvoiceToParaJumpID); }
			set { this[TypedTable.colInvoiceToParaJumpID] = value; }
		}

		public int ParaBookJumpID {
			get { return GetValue<int>(TypedTable.colParaBookJumpID); }
			set { this[TypedTable.colParaBookJumpID] = value; }
		}

		public int SettlementID {
			get { return GetValue<int>(TypedTable.colSettlementID); }
			set { this[TypedTable.colSettlementID] = value; }
		}

		public string Registration {
			get { return GetValue<string>(TypedTable.colRegistration); }
			set { this[TypedTable.colRegistration] = value; }
		}

		public DateTime FlightDate {
			get { return GetValue<DateTime>(TypedTable.colFlightDate); }
			set { this[TypedTable.colFlightDate] = value; }
		}

		public int DropHeight {
			get { return GetValue<int>(TypedTable.colDropHeight); }
			set { this[TypedTable.colDropHeight] = value; }
		}

		public int TakeoffCount {
			get { return GetValue<int>(TypedTable.colTakeoffCount); }
			set { this[TypedTable.colTakeoffCount] = value; }
		}

		public decimal TimeShare {
			get { return GetValue<decimal>(TypedTable.colTimeShare); }
			set { this[TypedTable.colTimeShare] = value; }
		}

		public decimal TimeShareEngineHours {
			get { return GetValue<decimal>(TypedTable.colTimeShareEngineHours); }
			set { this[TypedTable.colTimeShareEngineHours] = value; }
		}

		public string TariffCode {
			get { return GetValue<string>(TypedTable.colTariffCode); }
			set { this[TypedTable.colTariffCode] = value; }
		}

		public string ParaPriceListTariffCode {
			get { return GetValue<string>(TypedTable.colParaPriceListTariffCode); }
			set { this[TypedTable.colParaPriceListTariffCode] = value; }
		}

		public bool UseParaPriceList {
			get { return GetValue<bool>(TypedTable.colUseParaPriceList); }
			set { this[TypedTable.colUseParaPriceList] = value; }
		}

		public decimal TariffPerHour {
			get { return GetValue<decimal>(TypedTable.colTariffPerHour); }
			set { this[TypedTable.colTariffPerHour] = value; }
		}

		public decimal TariffPerStart {
			get { return GetValue<decimal>(TypedTable.colTariffPerStart); }
			set { this[TypedTable.colTariffPerStart] = value; }
		}

		public decimal TariffPerEngineHour {
			get { return GetValue<decimal>(TypedTable.colTariffPerEngineHour); }
			set { this[TypedTable.colTariffPerEngineHour] = value; }
		}

		public decimal TariffPerParaDrop {
			get { return GetValue<decimal>(TypedTable.colTariffPerParaDrop); }
			set { this[TypedTable.colTariffPerParaDrop] = value; }
		}

		public decimal Percent {
			get { return GetValue<decimal>(TypedTable.colPercent); }
			set { this[TypedTable.colPercent] = value; }
		}

		public string Description {
			get { return GetValue<string>(TypedTable.colDescription); }
			set { this[TypedTable.colDescription] = value; }
		}

		/// <summary>
		/// Copies a para-book row into this line and takes TotalPrice from the source's stored
		/// Amount, with no recalculation. The fields read with Field&lt;int&gt;, Field&lt;bool&gt;
		/// or Field&lt;double&gt; throw if the source value is DBNull, so the query must supply
		/// those fields. The registration is looked up from AirplaneID through the global airplane
		/// list.
		/// </summary>
		public void CopyFromParaBook(DataRow row, int accountId) {
			this.RecordID = row.Field<int>("RecordID");
			this.DocNumber = row.Field<string>("DocNumber");
			this.ParaBookJumpID = row.Field<int>("ParaBookJumpID");
			this.SettlementID = row.ConvertField<int>("SettlementID");
			this.Registration = GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(row.Field<int>("AirplaneID"));
			this.WA = "paraBook";
			this.FlightDate = row.ConvertField<DateTime>("FlightDate");
			this.DropHeight = row.Field<int>("DropHeight");
			this.TakeoffCount = row.Field<int>("TakeoffCount");
			this.TimeShare = row.ConvertField<decimal>("TimeShare");
			this.TimeShareEngineHours = row.ConvertField<decimal>("TimeShareEngineHours");
			this.TariffCode = row.ConvertField<string>("TariffCode");
			this.ParaPriceListTariffCode = row.ConvertField<string>("ParaPriceListTariffCode");
			this.UseParaPriceList = row.Field<bool>("UseParaPriceList");
			this.TariffPerHour = row.ConvertField<decimal>("TariffPerHour");
			this.TariffPerStart = row.ConvertField<decimal>("TariffPerStart");
			this.TariffPerEngineHour = row.ConvertField<decimal>("TariffPerEngineHour");
			this.TariffPerParaDrop = row.ConvertField<decimal>("TariffPerParaDrop");
			this.VATrate = row.Field<double>("VATRate");
			int pilotAccountId = row.ConvertField<int>("SettPilotAccountID");
			this.AccountID = accountId;
			this.Percent = row.ConvertField<decimal>("Percent");
			this.TotalPrice = row.ConvertField<decimal>("Amount");
		}

		/// <summary>
		/// For example, a TariffPerParaDrop of 150 gives a TotalPrice of 150 with Percent 0, and
		/// SettlementID 0 tags the line as a per-drop line.
		/// </summary>
		public void CopyPerParaDrop(DataRow row) {
			this.TotalPrice = row.ConvertField<decimal>("TariffPerParaDrop");
			this.Percent = 0;
			this.SettlementID = 0;
		}

		/// <summary>
		/// Copies the four per-unit rates and takes the VAT rate from the global tariff list. When
		/// the code is not in that list, VATrate keeps its current value.
		/// </summary>
		public void CopyFromAirplaneTariff(AirplaneTariffRow tariff) {
			this.TariffCode = tariff.TariffCode;
			this.TariffPerHour = tariff.PerHour;
			this.TariffPerStart = tariff.PerStart;
			this.TariffPerEngineHour = tariff.PerEngineHour;
			this.TariffPerParaDrop = tariff.PerParaDrop;
			var tariffRow = GlobalLists.TariffList.TableList.GetTariff(tariff.TariffCode);
			if(tariffRow != null)
				this.VATrate = tariffRow.VAT;
		}

		public void ResetAirplaneTariff() {
			this.TariffCode = string.Empty;
			this.TariffPerHour = 0;
			this.TariffPerStart = 0;
			this.TariffPerEngineHour = 0;
			this.TariffPerParaDrop = 0;
		}

		/// <summary>
		/// Feeds the line's rates and quantities to JumpPrice, then scales the computed total by
		/// Percent and recomputes VAT on the result. When airplaneDS is null, the calculator's
		/// price-list flag and items are not set, so UseParaPriceList has no effect on that call.
		/// </summary>
		public void ComputeJumpPrice(EntityAirplane airplaneDS) { 
			JumpPrice jumpCalc = new JumpPrice();
			jumpCalc.PerStart = this.TariffPerStart;
			jumpCalc.PerHour = this.TariffPerHour;
			jumpCalc.PerEngineHour = this.TariffPerEngineHour;
			jumpCalc.PerParaDrop = this.TariffPerParaDrop;
			jumpCalc.StartCount = this.TakeoffCount;
			jumpCalc.TimeShare = this.TimeShare;
			jumpCalc.TimeShareEngineHours = this.TimeShareEngineHours;
			jumpCalc.DropHeight = this.DropHeight;
			if(airplaneDS != null) {
				jumpCalc.UseParaPriceList = this.UseParaPriceList;
				jumpCalc.PriceListItems = airplaneDS.TableParaPriceListsItems.GetItems(this.ParaPriceListTariffCode);
			}
			jumpCalc.Compute();
			this.TotalPrice = SettlementHelper.ComputeSettlementAmountByPercent(jumpCalc.TotalPrice, this.Percent);
			this.ComputeVATamount();
		}

		/// <summary>
		/// Prices the line from its own tariff fields only, without price-list items.
		/// </summary>
		public void ComputeJumpPrice() {
			ComputeJumpPrice(airplaneDS: null);
		}

	}

}
