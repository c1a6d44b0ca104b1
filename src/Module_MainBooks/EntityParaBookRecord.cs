/*
 * Holds one parachute log record with its jumps and the jumps' settlements, and loads, copies,
 * validates, saves and deletes it through DataManagerParaBook. A record can be linked to an engine
 * logbook flight by its flight document number. That link decides what happens to the flight when
 * the record is deleted, and TransferFromMainBook copies flight data into the record. Airplane
 * data is loaded on demand from the record's airplane id. GetEntries turns the jumps into
 * accounting entries: one airplane entry plus each jump's aggregated entries.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Gen;
using FO.Module_Accounts;
using FO.Users;

namespace FO.Module_MainBooks
{
	public class EntityParaBookRecord : EntityDataSet, IAccountingEntity
	{
		/// <summary>
		/// When this is set and its connection is open, airplane data is loaded through it;
		/// otherwise the airplane loader is called without a context.
		/// </summary>
		public DataContext DataContext { get; set; }

		private ParaBookEntityTable _tblParaBook;
		private ParaBookJumpTable _tblParaBookJump;
		private SettlementTable _tblSettlements;
		private EntityAirplane _airplaneDS;
		private DataManagerParaBook _dataManager = new DataManagerParaBook();

		public EntityParaBookRecord()
		{
			_tblParaBook = new ParaBookEntityTable();
			_tblParaBookJump = new ParaBookJumpTable();
			// Jump settlements are kept in their own table, with IsNoRecomputeInDB set.
			_tblSettlements = new SettlementTable("tblParaBookJumpToSettlement") { IsNoRecomputeInDB = true };

			Tables.Add(_tblParaBook);
			Tables.Add(_tblParaBookJump);
			Tables.Add(_tblSettlements);

			Relations.Add("ParaToJump", _tblParaBook.colRecordID, _tblParaBookJump.colParaBookRecordID);
			Relations.Add("JumpToSettlements", _tblParaBookJump.colParaBookJumpID, _tblSettlements.colMasterID);
		}

		public ParaBookEntityTable TableParaBook
		{
			get { return _tblParaBook; }
		}

		public ParaBookJumpTable TableParaBookJump
		{
			get { return _tblParaBookJump; }
		}

		public SettlementTable TableSettlement
		{
			get { return _tblSettlements; }
		}

		public EntityAirplane AirplaneDS
		{
			get
			{
				// Loaded lazily on first read, again after LoadEntity or an airplane change; stays
				// empty when the record is not loaded or has no airplane.
				if (_airplaneDS == null)
					LoadAirplaneDS();

				return _airplaneDS;
			}
			set { _airplaneDS = value; }
		}

		public bool IsConnectedToMainBook
		{
			get {
				// With no record row the record is not connected; otherwise the link is a
				// non-empty flight document number.
				if (_tblParaBook.Rows.Count == 0)
					return false;

				string flightDoc = _tblParaBook.colFlightDocument.GetValue<string>();
				return !string.IsNullOrEmpty(flightDoc);
			}
		}


		public EntityMainBookRecord GetEngineBookRecord()
		{
			if (!IsConnectedToMainBook)
				return null;

			var bm = new DataManagerMainBook();
			int engRecordId = bm.GetDocIdByDocNumber(_tblParaBook.EntityTypedRow.FlightDocument, MainBookType.EngineBook);
			// 0 means no engine logbook record carries that document number.
			if (engRecordId == 0)
				return null;

			var entity = EntityMainBookRecord.CreateMainBookEntity(MainBookType.EngineBook);
			entity.LoadEntity(engRecordId);
			return entity;
		}


		private void LoadAirplaneDS()
		{
			if (_airplaneDS == null)
				_airplaneDS = new EntityAirplane();
			else
				_airplaneDS.Clear();

			// Returns with the emptied set when the record is not loaded or has no airplane.
			if (!_tblParaBook.IsLoaded) return;
			
			var airplaneId = _tblParaBook.colAirplaneID.GetValue<int>();
			if (airplaneId <= 0)
				return;

			if (DataContext != null && DataContext.Conn.State == ConnectionState.Open)
				_airplaneDS.LoadByAirplaneId(DataContext, airplaneId, AirplaneLoadingComplexity.All);
			else
				_airplaneDS.LoadByAirplaneId(airplaneId, AirplaneLoadingComplexity.All);
		}

		public override void NewEntity()
		{
			// Jumps are cleared before the record table, so children go before their parent rows;
			// then one new record row is created.
			_tblParaBookJump.Clear();
			_tblParaBook.Clear();
			_tblParaBook.NewRecord();
		}

		public override EntityDataSet CopyEntity()
		{
			var newEntity = new EntityParaBookRecord();
			
			// Copies the record fields and all jumps, re-parented to the new record row, while
			// recalculation is suspended.
			newEntity.RunWithSupenedRecalc(() =>
			{
				newEntity.NewEntity();
				newEntity.TableParaBook.CopyFromEntityTable(TableParaBook);
				newEntity.TableParaBookJump.CopyAllRows(TableParaBookJump, newEntity.TableParaBook.EntityRow);
			});

			return newEntity;
		}

		public override void LoadEntity(int id)
		{
			RunWithSupenedRecalc(() =>
			{
				Clear();
				// Reset so that the next AirplaneDS read loads the airplane of the newly loaded
				// record.
				_airplaneDS = null;
				_dataManager.LoadParaBookRecord(id, this);
			});
		}

		public override void SaveEntity()
		{
			_tblParaBook.SetAuditColumns(User.Current.UserName);
			_tblParaBook.ConsolidateFlightDateTimes();
			_dataManager.SaveParaBookRecord(this);
			// Reloads by the saved record id so the object shows what was stored.
			LoadEntity(_tblParaBook.colRecordID.GetValue<int>());
		}

		public override void DeleteEntity()
		{
			RunWithSupenedRecalc(() => _dataManager.DeleteParaBookRecord(this));
		}

		/// <summary>The generic delete keeps the linked flight and clears its link.</summary>
		public override void DeleteEntity(out string[] usings)
		{
			// No usage list is reported.
			usings = null;
			DeleteEntity(false);
		}

		public void DeleteEntity(bool deleteConnectedEngineBookRecord)
		{
			if (IsConnectedToMainBook)
			{
				string docNum = _tblParaBook.colFlightDocument.GetValue<string>();
				// This id is used only when the engine logbook record is deleted.
				int engMainBookId = EntityMainBookRecord.GetIdByDocNumber(docNum, MainBookType.EngineBook);
				// Either the linked engine logbook record is deleted, or its jump document number
				// is cleared and it is saved as a flight of its own, priced by its own tariff with
				// its payers' shares of that price, and with its own postings.
				if (deleteConnectedEngineBookRecord)
					DeleteConnectedEngineBookRecord(engMainBookId);
				else
				{
					var flight = GetEngineBookRecord();
					if (flight != null && flight.IsLoaded)
					{
						flight.TableMainBook.colParaDocument.Value = DBNull.Value;
						flight.TableMainBook.colPrice.Value = flight.GetFilledFlightPrice().TotalPrice;
						flight.UpdateSettlementsByFlightPrice();
						flight.SaveEntity();
					}
				}
			}


			// The linked flight is handled first, and only then is this record deleted.
			DeleteEntity();
		}

		private void DeleteConnectedEngineBookRecord(int engBookRecordId)
		{
			var engBookEntity = EntityMainBookRecord.CreateMainBookEntity(MainBookType.EngineBook);
			engBookEntity.LoadEntity(engBookRecordId);
			if (engBookEntity.IsLoaded)
				engBookEntity.DeleteEntity();
		}


		public override void Validate()
		{
			base.Validate();

			LockingManager.ValidateEntityLocking(this);
			
			_tblParaBook.Validate();
			_tblParaBookJump.Validate();
			// One parachutist jumps once in a drop.
			if (_tblParaBookJump.UndeletedRows().Cast<ParaBookJumpTableRow>().Any(IsJumpDuplicity))
				BusinessErrors.Add("err_paraJumpDuplicity");
		}

		public ParaBookJumpTableRow NewJump(PeopleEntity pilotDS)
		{
			// The new jump goes under the current record row and is added at once. The pilot's
			// pay-for-flights account becomes its settlement pilot account.
			ParaBookJumpTableRow row = (ParaBookJumpTableRow) _tblParaBookJump.NewChildRow(_tblParaBook.EntityRow);
			_tblParaBookJump.Rows.Add(row);

			if (pilotDS != null)
				row.SettPilotAccountID = pilotDS.TableAccount.colPayForFlights.GetValue<int>();

			return row;
		}


		public ParaBookJumpTableRow CopyJump(ParaBookJumpTableRow srcJump)
		{
			ParaBookJumpTableRow newRow = (ParaBookJumpTableRow) _tblParaBookJump.NewChildRow(_tblParaBook.EntityRow);
			_tblParaBookJump.Rows.Add(newRow);
			// The row is added before its values are copied, and its settlements are copied after
			// that.
			_tblParaBookJump.CopyEntityRow(srcJump, newRow);

			CopyJumpSettlements(srcJump, newRow);
				
			return newRow;
		}

		/// <summary>
		/// A jump is a duplicate when another undeleted row with a different jump id has the same
		/// parachutist account. Example: two rows for account 7 mark each other, and Validate
		/// reports a single error.
		/// </summary>
		public bool IsJumpDuplicity(ParaBookJumpTableRow newJump)
		{
			var filteredJumps = _tblParaBookJump.AsEnumerable()
				.Cast<ParaBookJumpTableRow>()
				.Where(r => r.RowState != DataRowState.Deleted
					&& r.ParaBookJumpID != newJump.ParaBookJumpID
					&& r.ParachutistAccountID == newJump.ParachutistAccountID);

			return filteredJumps.Count() > 0;
		}

		private void CopyJumpSettlements(ParaBookJumpTableRow srcJump, ParaBookJumpTableRow newJump)
		{
			var paraPeopleDS = new PeopleEntity();
			paraPeopleDS.LoadPeopleAccount(srcJump.ParachutistAccountID, false, false, false, false, false, true, true);
			if (paraPeopleDS.IsLoaded)
			{
				int accParaFlights = paraPeopleDS.TableAccount.colPayForFlights.GetValue<int>();
			}
		
			// Each undeleted settlement of the source jump is copied, with its account, amount and
			// no-recompute flag, into the new jump's settlement proxy.
			var filteredSettelements = TableSettlement.AsEnumerable()
				.Cast<SettlementRow>()
				.Where(r => r.RowState != DataRowState.Deleted
					&& r.BookRecordID == srcJump.ParaBookJumpID);

			foreach (var srcSett in filteredSettelements)
			{
				var index = newJump.SettlementProxy.AddSettlementAmount(srcSett.AccountID, srcSett.Amount, srcSett.NoRecompute);
			}
		}

		public void TransferFromMainBook(EntityMainBookRecord mainBook)
		{
			// Each field is copied only when the engine logbook value is not null, so the other
			// fields keep the record's current values.
			if (mainBook.TableMainBook.colNumber.Value != null) _tblParaBook.colFlightDocument.Value = mainBook.TableMainBook.colNumber.Value;
			if (mainBook.TableMainBook.colFlightDate.Value != null) _tblParaBook.colFlightDate.Value = mainBook.TableMainBook.colFlightDate.Value;
			if (mainBook.TableMainBook.colATD.Value != null) _tblParaBook.colATD.Value = mainBook.TableMainBook.colATD.Value;
			if (mainBook.TableMainBook.colATA.Value != null) _tblParaBook.colATA.Value = mainBook.TableMainBook.colATA.Value;
			if (mainBook.TableMainBook.colATE.Value != null) _tblParaBook.colATE.Value = mainBook.TableMainBook.colATE.Value;
			if (mainBook.TableMainBook.colAirplaneID.Value != null) _tblParaBook.colAirplaneID.Value = mainBook.TableMainBook.colAirplaneID.Value;
			if (mainBook.TableMainBook.colAirplanePayAccountID.Value != null) _tblParaBook.colAirplanePayAccountID.Value = mainBook.TableMainBook.colAirplanePayAccountID.Value;
			if (mainBook.TableMainBook.colTakeoffCount.Value != null) _tblParaBook.colTakeoffCount.Value = mainBook.TableMainBook.colTakeoffCount.Value;
			if (mainBook.TableMainBook.colEngineHours.Value != null) _tblParaBook.colEngineHours.Value = mainBook.TableMainBook.colEngineHours.Value;

		}

		public static int GetIdByDocNumber(string docNum)
		{
			// Returns 0 for a null or empty document number without querying.
			if (string.IsNullOrEmpty(docNum))
				return 0;

			var dm = new DataManagerParaBook();
			return dm.GetDocIdByDocNumber(docNum);
		}

		public static void UpdateFlightDocNumber(int recordId, string docNum)
		{
			var dm = new DataManagerParaBook();
			dm.UpdateFlightDocNumber(recordId, docNum);
		}

		public System.Collections.Generic.IEnumerable<FO.Module_Accounts.AccountingEntry> GetEntries()
		{
			var entries = new AccountingEntriesList();

			var airEntry = GetAirplaneEntry();
			// The airplane entry takes the sum of all jumps' flight prices.
			airEntry.Amount = _tblParaBookJump.Sum.FlightPrice;
			entries.Add(airEntry);

			// DataTable.Select returns the current rows, so deleted jumps add no entries. Each
			// jump's entries are merged into the list by AddAggregateRange.
			foreach (var jump in (ParaBookJumpTableRow[])_tblParaBookJump.Select(string.Empty))
			{
				var jumpCostEntries = jump.GetAccountingEntries(_tblSettlements);
				entries.AddAggregateRange(jumpCostEntries);
			}

			return entries;
		}

		private AccountingEntry GetAirplaneEntry()
		{
			// Only the account is set here; GetEntries fills in the amount.
			return new AccountingEntry() { AccountId = _tblParaBook.colAirplanePayAccountID.GetValue<int>() };
		}
	}
}
