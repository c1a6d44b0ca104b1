using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Settings;
using FO.Users;

namespace FO.Gen
{
	/// <summary>
	/// Period locking, stored as a single lock date in CommonSettings, and per-record locking
	/// through the LockLevel column.
	/// </summary>
	public class LockingManager : DataManager
	{
		#region Confirmations

		public const string VALIDATION_ERROR_DATE_LOCK = "err_validationDateLock";
		public const string VALIDATION_ERROR_RECORD_LOCK = "err_validationRecordLock";

		public const string LockLevelColumnName = "LockLevel";
		/// <summary>
		/// LockLevel values: 0 unlocked, 1 locked record, 2 row falling inside the locked period.
		/// </summary>
		public const int LockLevelNone = 0;
		public const int LockLevelRecord = 1;
		public const int LockLevelDate = 2;

		#endregion

		#region Constructors

		#endregion

		#region Interface

		public static event EventHandler LockingDateChanged;

		public static bool IsTableLockable ( string tblName )
		{
			return _tablesWithLock.Contains ( tblName );
		}

		public static DateTime LockDate
		{
			get { return CommonSettings.Instance.LockDate; }
		}

		public static string LockedBy
		{
			get { return CommonSettings.Instance.LockedBy; }
		}

		/// <summary>
		/// Zamkne obdobi k zadanemu datu. Pokud je zadano DateTime.MinValue pak se zamykani zrusuje.
		/// </summary>
		public static void LockToDate ( DateTime date )
		{
			// The event fires only when the date really changes, yet LockedBy is saved even when
			// it does not.
			var oldLockDate = CommonSettings.Instance.LockDate;
			CommonSettings.Instance.LockedBy = User.Current.UserName;
			CommonSettings.Instance.LockDate = date;
			CommonSettings.Instance.Save ();

			if ( oldLockDate != date ) OnLockingDateChange ();
		}

		public static void CancelLockToDate ()
		{
			LockToDate ( DateTime.MinValue );
		}

		/// <summary>
		/// Nastavi lock sloupec v tabulce.
		/// </summary>
		public static void SetLockColumnValues ( DataTable table, string dateFieldName )
		{
			// DateTime.MinValue means no period lock, so rows are left untouched.
			if ( LockDate == DateTime.MinValue ) return;
			if ( ! table.Columns.Contains ( dateFieldName ) || ! table.Columns.Contains ( LockLevelColumnName ) ) return;

			// The date is formatted with the current culture inside a DataTable filter expression,
			// so the comparison depends on that format being parsed back correctly.
			string sqlFilter = string.Format ( "{0} <= '{1}'", dateFieldName, LockDate.ToString () );
			// Only current rows are marked; rows already deleted are skipped.
			DataRow[] rows = table.Select ( sqlFilter, string.Empty, DataViewRowState.CurrentRows );
			foreach ( DataRow row in rows )
			{
				row.SetField ( LockLevelColumnName, LockLevelDate );
			}
		}

		public static void SetLockRowValue ( DataRow row, string dateFieldName )
		{
			var table = row.Table;
			if ( table == null ) return;
			if ( ! table.Columns.Contains ( dateFieldName ) || ! table.Columns.Contains ( LockLevelColumnName ) ) return;
			if ( LockDate == DateTime.MinValue ) return;

			var date = row.ConvertField<DateTime> ( dateFieldName );
			// A row dated exactly on the lock date counts as locked.
			if ( date <= LockDate ) row.SetField ( LockLevelColumnName, LockLevelDate );
		}

		/// <summary>
		/// Projde entitu a pokud ma nejake nezapsane zmeny ve zamknutem poli, pak pokud uzivatel nema pravo upravovat zamknute dny, pak
		/// prida do entity businnes chybu.
		/// </summary>
		public static void ValidateEntityLocking ( EntityDataSet ds )
		{
			// The loop stops at the first table that breaks a rule, so at most one business error
			// is added.
			foreach ( DataTable table in ds.Tables )
			{
				var entTable = table as EntityDataTable;
				if ( entTable == null ) continue;

				// Kontrola zamknutych radku datem zadanym v CommonSettings
				if ( entTable.IsInLockedDateInterval ( CommonSettings.Instance.LockDate )
					 && ! User.Current.HasPermission ( PermissionObject.LockingToDate, PermissionLevel.Edit ) )
				{
					ds.BusinessErrors.Add ( VALIDATION_ERROR_DATE_LOCK );
					break;
				}

				// Kontrola od pouzitim Lock Level
				if ( entTable.IsRecordLock && ! User.Current.HasPermission ( PermissionObject.LockingRecords, PermissionLevel.Edit ) )
				{
					ds.BusinessErrors.Add ( VALIDATION_ERROR_RECORD_LOCK );
					break;
				}
			}
		}

		#endregion

		#region Common

		private static readonly string[] _tablesWithLock =
		{
			"tblBankMove",
			"tblCashMove",
			"tblEngineBook",
			"tblGliderBook",
			"tblInternalMove",
			"tblInvoice",
			"tblParaBook",
			"tblStockMovement"
		};

		private static void OnLockingDateChange ()
		{
			if ( LockingDateChanged != null ) LockingDateChanged ( null, EventArgs.Empty );
		}

		#endregion

		#region Interface

		/// <summary>
		/// Jedna se o metodu, ktera nastavuje radky v nasledujicich okolnostech:
		/// 1.	POHLEDAVKY 
		/// 2.	ZAVAZKY
		/// 3.	CASHFLOW
		/// 4.	CASH
		/// 5.	TANKOVANi
		/// 6.	WORKFLOW
		/// 7.	Lety letadel
		/// Slouzi k zajisteni, ze se radek nebude dat editovat.
		/// </summary>
		public void SetLockLevel ( int lockLevel, string tableName, string primaryKeyFieldName, params int[] ids )
		{
			// A null or empty id list does nothing, which also avoids an empty IN ().
			if ( ids == null || ids.Length == 0 ) return;

			// Table and column names are put into the SQL text as given; only the lock level is a
			// parameter.
			string sql = string.Format ( "UPDATE {0} SET {1}=@LL WHERE {2} IN ({3})", new object[]
			{
				tableName, LockLevelColumnName, primaryKeyFieldName, string.Join ( ", ", ids )
			} );
			RunInDataContext ( ctx => ctx.RunSql ( sql, CommandParam.Int ( "@LL", lockLevel ) ) );
		}

		#endregion
	}
}
