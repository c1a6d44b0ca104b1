/*
 * Models stock places at three levels (house, department, record place) as an entity dataset.
 * EntityStockPlace holds one StockPlaceTable row for the place and a StockPlaceAmountTable, both
 * built for the place's StockPlaceType. It hands loading and saving to DataManagerStockPlace. The
 * type's level is written into new place rows and decides which parent IDs Validate requires.
 * Because the constructor is private, callers obtain an entity through CreateStockPlace or
 * CreateStockPlaceById, and the tables stay empty until NewEntity or LoadEntity is called.
 */
using System;
using System.Data;
using System.Collections.Generic;
using FO.Data;

namespace FO.Module_Stores
{
	/// <summary>
	/// Trida v nejvyssi urovni slouzi pro praci s konkretni strukturou skladu nebo skladu. Vycet
	/// typu skladu slouzi i pro interni zpracovani. Typ skladu nemusi byt rozhodujici, muze byt
	/// zalozen i na strukture - je tedy mozne vytvorit pouze jeden typ entity se specialnimi
	/// vlastnostmi pro vsechny typy skladu/zaznamu.
	/// </summary>
	public class EntityStockPlace : EntityDataSet
	{
		/// <summary>
		/// Fixed at construction. It sets the level written by NewRecord, the parent checks in
		/// StockPlaceTable.Validate, and whether the amount relation is created.
		/// </summary>
		private StockPlaceType _type;

		/// <summary>
		/// Create an EntityStockPlace of the given place type, but with no ID information.
		/// </summary>
		public static EntityStockPlace CreateStockPlace(StockPlaceType type)
		{
			return new EntityStockPlace(type);
		}

		/// <summary>
		/// Looks the place up in StockStructure.List and derives the type from the row's Level. It
		/// returns null when the ID is unknown or the level is not 1 to 3. The returned entity is
		/// still empty, so the caller must call LoadEntity with the same ID, as
		/// EntityStockPlaceActivity.LoadActivity does.
		/// </summary>
		public static EntityStockPlace CreateStockPlaceById(int stockPlaceId)
		{
			StockPlaceRow row = StockStructure.List.GetStockPlace(stockPlaceId);

			if (row == null) return null;

			// pokud by se pouzovala jina tabulka vypisu mist, pak takto by odkaz byl chybny
			StockPlaceType type = StockPlaceType.GetPlaceTypeByLevel(row.Level);
			if (type == null) return null;

			return CreateStockPlace(type);
		}

		/// <summary>
		/// Each entity has its own data manager, and every load, save and delete goes through it.
		/// </summary>
		private DataManagerStockPlace _dm = new DataManagerStockPlace();

		/// <summary>
		/// Constructor for a new entity, which will be saved as a new entity when SaveEntity
		/// is called. Only the embedded table objects are initialized here.
		/// </summary>
		private EntityStockPlace(StockPlaceType type)
			: base()
		{
			_type = type;

			_tblStockPlace = new StockPlaceTable(type);
			this.Tables.Add(_tblStockPlace);

			_tblAmount = new StockPlaceAmountTable(_type);
			this.Tables.Add(_tblAmount);
			
			// Only record places get this relation, which links their amount rows to the place row
			// by StockPlaceID.
			if (_type == StockPlaceType.StoreRecordPlace)
			{
				this.Relations.Add(@"StockPlaceToAmount",
					_tblStockPlace.colStockPlaceID,
					_tblAmount.colStockPlaceID);
			}
		}

		public StockPlaceType PlaceType
		{
			get { return _type; }
		}

		#region Konkretizace spolecnych vlastnosti

		private StockPlaceTable _tblStockPlace;

		public StockPlaceTable TableStockPlace
		{
			get { return _tblStockPlace; }
		}

		private StockPlaceAmountTable _tblAmount;

		public StockPlaceAmountTable TableAmounts
		{
			get { return _tblAmount; }
		}
		#endregion

		#region Entity pattern methods

		/// <summary>
		/// Clears both tables and leaves exactly one new place row, whose level comes from the
		/// entity's type. No amount rows are created here.
		/// </summary>
		public override void NewEntity()
		{
			this.Clear();
			_tblStockPlace.NewRecord();
		}

		/// <summary>
		/// Create an new object of the same type, and copy the values of the stock place
		/// table from this object into it.
		/// </summary>
		public override EntityDataSet CopyEntity()
		{
			// Only the place row is carried over. Amount rows of the original are not copied, so
			// the copy starts with an empty amount table.
			EntityStockPlace copy = EntityStockPlace.CreateStockPlace(_type);
			copy.NewEntity();
			copy.TableStockPlace.CopyFromEntityTable(_tblStockPlace);
			return copy;
		}

		/// <summary>
		/// Clearing first keeps rows from an earlier load from mixing with the new ones.
		/// </summary>
		public override void LoadEntity(int id)
		{
			this.Clear();
			_dm.LoadStockPlace(id, this);
		}

		/// <summary>
		/// Stamps the audit columns with the current user's name, saves, then reloads by the ID now
		/// held in the place row. After this call the in-memory tables come from a fresh load.
		/// </summary>
		public override void SaveEntity()
		{
			EntityDataTableStdColumns.SetAuditColumns(_tblStockPlace, FO.Users.User.Current.UserName);
			_dm.SaveStockPlace(this);
			LoadEntity(_tblStockPlace.colStockPlaceID.GetValue<int>());
		}

		/// <summary>
		/// Marks the place row deleted and lets the normal save path write the deletion. The entity
		/// is not reloaded afterwards.
		/// </summary>
		public override void DeleteEntity()
		{
			_tblStockPlace.EntityRow.Delete();
			_dm.SaveStockPlace(this);
		}

		public override void Validate()
		{
			base.Validate();
			_tblStockPlace.Validate();
		}
		#endregion

		/// <summary>
		/// Vola se v pripade zakladani nove mistnosti.
		/// </summary>
		public StockPlaceAmountRow AddNewRecordPlaceAmount()
		{
			// The amount row is created as a child of the single place row. It is stamped with the
			// previous period's code, the period EntityStockPlaceActivity reads opening amounts
			// for.
			StockPlaceAmountRow row = (StockPlaceAmountRow)_tblAmount.NewChildRow(_tblStockPlace.EntityRow, null);
			row.PeriodCode = FO.Gen.TimePeriod.PeriodPrevious.Code;
			_tblAmount.Rows.Add(row);
			return row;
		}
	}

	/// <summary>Type representing the different levels of a stock place</summary>
	public class StockPlaceType
	{
		/// <summary>
		/// These three are the only instances because the constructor is private, so types are
		/// compared by reference, as in _type == StockPlaceType.StoreRecordPlace. Levels rise from
		/// house (1) through department (2) to record place (3).
		/// </summary>
		public readonly static StockPlaceType StoreHouse = new StockPlaceType(1)
		{
			TitleResKey = "stockPlaceStoreHouse"
		};

		public readonly static StockPlaceType StoreDepartment = new StockPlaceType(2)
		{
			TitleResKey = "stockPlaceStoreDepartment"
		};


		public readonly static StockPlaceType StoreRecordPlace = new StockPlaceType(3)
		{
			TitleResKey = "stockPlaceRecordPlace"
		};

		public int Level { get; private set; }
		public string TitleResKey { get; private set; }

		private StockPlaceType(int level)
		{
			this.Level = level;
		}

		/// <summary>
		/// Inverse of Level. Any other number, including 0, yields null, and CreateStockPlaceById
		/// then returns null as well.
		/// </summary>
		public static StockPlaceType GetPlaceTypeByLevel(int level)
		{
			switch (level)
			{
				case 1:
					return StoreHouse;
				case 2:
					return StoreDepartment;
				case 3:
					return StoreRecordPlace;
				default:
					return null;
			}
		}
	}

	public class StockPlaceTable : TypedEntityDataTable<StockPlaceRow>
	{
		StockPlaceType _type;

        /// <summary>
        /// Without a type argument the table acts as a store house: new rows get level 1 and
        /// Validate asks for no parent IDs.
        /// </summary>
        public StockPlaceTable()
            : this(StockPlaceType.StoreHouse)
        {
        }

		#region Popis jednotlivych neomezenych vlastnosti skladu

		public static string TABLE_NAME = "tblStockPlace";

		public readonly EntityDataColumnAutoIncrement colStockPlaceID = new EntityDataColumnAutoIncrement("StockPlaceID");
		public readonly EntityDataColumn colLevel = new EntityDataColumn("PlaceLevel", typeof(int));
		public readonly EntityDataColumn colStockHouseParentID = new EntityDataColumn("StockHouseParentID", typeof(int));
		public readonly EntityDataColumn colStockDepartmentParentID = new EntityDataColumn("StockDepartmentParentID", typeof(int));
		public readonly EntityDataColumn colName = new EntityDataColumn("Name", typeof(string)) { Copy = false };

		public readonly EntityDataColumn colInsertDate = new EntityDataColumn("InsertDate", typeof(DateTime));
		public readonly EntityDataColumn colEndingDate = new EntityDataColumn("EndingDate", typeof(DateTime));
		public readonly EntityDataColumn colIsPrimary = new EntityDataColumn("IsPrimary", typeof(bool)) { DefaultValue = true };
		public readonly EntityDataColumn colConsumptionAccountID = new EntityDataColumn("ConsumptionAccountID", typeof(int));
		public readonly EntityDataColumn colCreditAccountID = new EntityDataColumn("CreditAccountID", typeof(int));
		public readonly EntityDataColumn colDebitAccountID = new EntityDataColumn("DebitAccountID", typeof(int));
		public readonly EntityDataColumn colIsForServ = new EntityDataColumn("IsForServ", typeof(bool)) { DefaultValue = false };

		public StockPlaceTable(StockPlaceType type)
		{
			EntityDataColumn[] cols = new EntityDataColumn[] {
				this.colStockPlaceID,
				this.colLevel,
				this.colStockHouseParentID,
				this.colStockDepartmentParentID,
				this.colName,
				this.colInsertDate,
				this.colEndingDate,
				this.colIsPrimary,
				this.colConsumptionAccountID,
				this.colCreditAccountID,
				this.colDebitAccountID,
				this.colIsForServ
				};

			_type = type;
			this.Columns.AddRange(cols);
			EntityDataTableStdColumns.AddAuditColumns(this);

			this.TableName = "tblStockPlace";
		}

		#endregion


		/// <summary>
		/// Keeps at most one row: it clears the table, then adds a row whose PlaceLevel is the
		/// type's level. Other columns keep their defaults, such as IsPrimary true and IsForServ
		/// false.
		/// </summary>
		public void NewRecord()
		{
			this.Clear();
			DataRow row = this.NewRow();
			row[colLevel] = _type.Level;
			this.Rows.Add(row);
		}

		/// <summary>
		/// Errors are recorded on the columns rather than thrown, and a parent ID of 0 counts as
		/// missing. For example, a record place (level 3) must name both a house and a department
		/// parent, a department (2) only a house, and a house (1) neither.
		/// </summary>
		public override void Validate()
		{
			if (string.IsNullOrEmpty(colName.GetValue<string>()))
			{
				colName.Error = "err_setName";
			}

			if(_type.Level > StockPlaceType.StoreHouse.Level && colStockHouseParentID.GetValue<int>() == 0)
			{
				colStockHouseParentID.Error = "err_setParentStoreHouse";
			}
			if (_type.Level > StockPlaceType.StoreDepartment.Level && colStockDepartmentParentID.GetValue<int>() == 0)
			{
				colStockDepartmentParentID.Error = "err_setParentStoreDepartment";
			}


		}
	}


	public class StockPlaceRow : TypedDataRow<StockPlaceTable>
	{
		public StockPlaceRow(DataRowBuilder bld)
			: base(bld)
		{
		}

		public int StockPlaceID
		{
			get { return GetValue<int>(TypedTable.colStockPlaceID); }
			set { this[TypedTable.colStockPlaceID] = value; }
		}

		public int Level
		{
			get { return GetValue<int>(TypedTable.colLevel); }
			set { this[TypedTable.colLevel] = value; }
		}

		public int StockHouseParentID
		{
			get { return GetValue<int>(TypedTable.colStockHouseParentID); }
			set { this[TypedTable.colStockHouseParentID] = value; }
		}

		public int StockDepartmentParentID
		{
			get { return GetValue<int>(TypedTable.colStockDepartmentParentID); }
			set { this[TypedTable.colStockDepartmentParentID] = value; }
		}

		public string Name
		{
			get { return GetValue<string>(TypedTable.colName); }
			set { this[TypedTable.colName] = value; }
		}

		public DateTime InsertDate
		{
			get { return GetValue<DateTime>(TypedTable.colInsertDate); }
			set { this[TypedTable.colInsertDate] = value; }
		}

		public DateTime EndingDate
		{
			get { return GetValue<DateTime>(TypedTable.colEndingDate); }
			set { this[TypedTable.colEndingDate] = value; }
		}

		public bool IsPrimary
		{
			get { return GetValue<bool>(TypedTable.colIsPrimary); }
			set { this[TypedTable.colIsPrimary] = value; }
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

		public bool IsForServ
		{
			get { return GetValue<bool>(TypedTable.colIsForServ); }
			set { this[TypedTable.colIsForServ] = value; }
		}
	}
}
