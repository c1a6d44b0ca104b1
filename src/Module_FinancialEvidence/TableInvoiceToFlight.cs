/*
 * A typed table of invoice lines made from an account's outgoing flights. TransferMoveFromActivity
 * filters the activity view by flight book (engine, then glider) and loads that book's settlements
 * charged to the account in one query. TransferFlight then turns each matched settlement into a
 * new row that gets the flight's price and the flight's VAT rate. A settlement already on the
 * invoice is refused with a message instead of being added twice. The static _infos tell the base
 * class how these rows link to each book's settlement and master tables.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;

using FO.Data;
using FO.Module_Accounts;
using FO.Module_MainBooks;
using FO.Module_Lists;

namespace FO.Module_FinancialEvidence {
	/// <summary>
	/// Invoice lines made from flights of the engine and glider books: one line for each settlement
	/// of a flight charged to the account.
	/// </summary>
	public class TableInvoiceToFlight : TableInvoiceItemBase {
		public const string TABLE_NAME = "tblInvoiceToFlight";

		public readonly EntityDataColumnAutoIncrement colInvoiceToFlightID = new EntityDataColumnAutoIncrement("InvoiceToFlightID");
		/// <summary>
		/// A new row has SettlementID 0 until TransferFlight sets it.
		/// </summary>
		public readonly EntityDataColumn colSettlementID = new EntityDataColumn("SettlementID", typeof(int)) { DefaultValue = 0 };
		public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
		public readonly EntityDataColumn colFlightDate = new EntityDataColumn("FlightDate", typeof(DateTime));
		public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));

		public TableInvoiceToFlight() {
			EntityDataColumn[] columns = { colInvoiceToFlightID, colSettlementID, colRegistration, colFlightDate, colDescription };
			this.Columns.AddRange(columns);
			TableName = TABLE_NAME;
		}

		protected override System.Type GetRowTypeInternal() {
			// Makes the table create InvoiceToFlightRow rows, which the casts in InsertNewFlight
			// and ContainsFlight depend on.
			return typeof(InvoiceToFlightRow);
		}

		public override IEnumerable<InvoiceSubjectInfo> GetInvoiceSubjectInfos() {
			return _infos;
		}

		/// <summary>
		/// Maps the lines to the flight books: items live in the book's settlement table under the
		/// book row, linked through SettlementID and the flight's RecordID.
		/// </summary>
		static InvoiceSubjectInfo CreateInfo(MainBookParam book) {
			return new InvoiceSubjectInfo() {
				DbItemTable = book.DbTableSettlements,
				DbMasterTable = book.DbTable,
				InternalItemIdField = "InvoiceToFlightID",
				InternalDocItemIdField = "SettlementID",
				DbDocItemIdField = "SettlementID",
				DbMasterIdField = "RecordID",
				DbMasterToItemRefField = "MasterID",
				DbMasterInvoiceNumberField = "InvoiceNumber",
				WAKey = book.WorkAreaKey
			};
		}

		static readonly MainBookParam[] _books = new MainBookParam[] { EntityMainBookRecord.EngineBookParam, EntityMainBookRecord.GliderBookParam };
		/// <summary>
		/// Static initializers run in textual order, so _books must stay declared above _infos or
		/// Select would see null.
		/// </summary>
		static readonly InvoiceSubjectInfo[] _infos = _books.Select(CreateInfo).ToArray();

		public InvoiceToFlightRow InsertNewFlight() {
			// The new row is made under the invoice's entity row and added to Rows before any of
			// its fields are set.
			InvoiceToFlightRow newFlight = NewChildRow(Invoice.TableInvoice.EntityRow, null) as InvoiceToFlightRow;
			this.Rows.Add(newFlight);
			return newFlight;
		}

		/// <summary>
		/// Takes the outgoing flights of the activity (the account's settlements of engine and
		/// glider book flights) and adds one line per settlement; returns the refusals.
		/// </summary>
		public string[] TransferMoveFromActivity(EntityAccountActivity activityDS) {
			List<string> errors = new List<string>();
			FlyingActivityTable tbl = activityDS.TableFlyingActivities;
			foreach (MainBookParam book in _books) {
				// Rows come through the view, so they are limited to the view's current filter.
				// Only rows whose WA equals the book's work-area key and whose move type is
				// Outgoing are kept.
				DataRow[] rows = activityDS.ViewFlyingActivities.Cast<DataRowView>().Select(r => r.Row)
					.Where(r => r.Field<string>(tbl.colWA) == book.WorkAreaKey && r.Field<ExternalMoveType>(tbl.colMoveType) == ExternalMoveType.Outgoing)
					.ToArray();
				// A book with no matching flights is skipped, so no query is built with an empty
				// IN list.
				if (rows.Length == 0)
					continue;
				DataTable settlements = LoadSettlements(book, rows.Select(r => r.Field<int>(tbl.colRecordID)).Distinct(), activityDS.AccountId);
				foreach (DataRow row in rows) {
					// An empty string means the row was added, or that the flight had no
					// settlement. A message is collected and the loop goes on with the next
					// flight.
					string err = TransferFlight(row, settlements, activityDS.AccountId);
					if (!string.IsNullOrEmpty(err))
						errors.Add(err);
				}
			}
			return errors.ToArray();
		}

		/// <summary>
		/// The settlements of the given flights charged to the account, with the flight's VAT rate.
		/// </summary>
		static DataTable LoadSettlements(MainBookParam book, IEnumerable<int> recordIds, int accountId) {
			DataTable data = new DataTable();
			string list;
			CommandParam[] ids = CommandParam.IntList("@RID", recordIds, out list);
			// The join gives each settlement the VATRate of its flight record. The WHERE clause
			// keeps only settlements charged to @AID whose MasterID is among the @RID parameters.
			string sql = string.Format("SELECT {0}.SettlementID, {0}.MasterID, {1}.VATRate FROM {0} INNER JOIN {1} ON {0}.MasterID={1}.RecordID " +
				"WHERE {0}.AccountID=@AID AND {0}.MasterID IN ({2})", book.DbTableSettlements, book.DbTable, list);
			// The @AID parameter is placed first and the @RID0, @RID1, ... parameters follow it.
			new DataManager().RunInDataContext(ctx => ctx.FillTable(sql, data, new[] { CommandParam.Int("@AID", accountId) }.Concat(ids).ToArray()));
			return data;
		}

		string TransferFlight(DataRow rowActivity, DataTable settlements, int accountId) {
			int recordId = rowActivity.ConvertField<int>("RecordID");
			// Only the first settlement whose MasterID matches the flight's RecordID is used for
			// this activity row.
			DataRow settlement = settlements.AsEnumerable().FirstOrDefault(s => s.ConvertField<int>("MasterID") == recordId);
			// A flight with no settlement for this account is skipped without an error.
			if (settlement == null)
				return string.Empty;
			int settlementId = settlement.ConvertField<int>("SettlementID");
			// The duplicate check comes first; its message shows the account's index, the
			// account's name and the flight's document number.
			if (ContainsFlight(settlementId))
				return string.Format(Resources.err_invoiceAlreadyContainsFlightSettlement,
					GlobalLists.AccountLookupList.TableList.GetAccountIndex(accountId),
					GlobalLists.AccountLookupList.TableList.GetAccountName(accountId),
					rowActivity.ConvertField<string>("DocNumber"));
			string err = CheckIsInvoiceSubject(rowActivity);
			if (!string.IsNullOrEmpty(err))
				return err;
			InvoiceToFlightRow newFlight = InsertNewFlight();
			newFlight.WA = rowActivity.ConvertField<string>("WA");
			newFlight.RecordID = recordId;
			newFlight.SettlementID = settlementId;
			newFlight.AccountID = accountId;
			newFlight.DocNumber = rowActivity.ConvertField<string>("DocNumber");
			newFlight.FlightDate = rowActivity.ConvertField<DateTime>("Date");
			// Registration and Description are copied as raw values, so DBNull stays DBNull.
			newFlight[colRegistration] = rowActivity["Registration"];
			newFlight[colDescription] = rowActivity["Description"];
			// The price comes from the activity row and the VAT rate from the settlement query.
			// ComputeVATamount is called last so that it runs after both are set.
			newFlight.TotalPrice = rowActivity.ConvertField<decimal>("TotalPrice");
			newFlight.VATrate = settlement.ConvertField<double>("VATRate");
			newFlight.ComputeVATamount();
			return string.Empty;
		}

		public bool ContainsFlight(int settlementId) {
			return this.AsEnumerable().Cast<InvoiceToFlightRow>()
				.Any(r => r.RowState != DataRowState.Deleted && r.SettlementID == settlementId);
		}
	}

	public class InvoiceToFlightRow : InvoiceItemRowBase {
		public InvoiceToFlightRow(DataRowBuilder bld)
			: base(bld) {
		}

		TableInvoiceToFlight TypedTable { get { return GetTypedTable<TableInvoiceToFlight>(); } }

		public int SettlementID {
			get { return GetValue<int>(TypedTable.colSettlementID); }
			set { this[TypedTable.colSettlementID] = value; }
		}

		public DateTime FlightDate {
			get { return GetValue<DateTime>(TypedTable.colFlightDate); }
			set { this[TypedTable.colFlightDate] = value; }
		}
	}
}
