/*
 * Fixed catalog of permission objects, each pairing a numeric ObjectID with a resource key. The
 * private constructor leaves the static fields below as the only instances. _array gathers most of
 * them; List exposes that array and GetObjectByID searches it. Description resolves the key
 * through the global resources on each read.
 */
using System.Collections.Generic;
using System.Linq;
using FO.Data;

namespace FO.Users {
	public class PermissionObject {
        /// <summary>
        /// Returns the backing array itself typed as IList, so Add and Remove throw
        /// NotSupportedException. Items come in _array order, not ObjectID order: FlightOrders
        /// (700) follows MainBooks (5).
        /// </summary>
        public static IList<PermissionObject> List 
        {
            get { return _array; }
        }

		/// <summary>
		/// Private, so no objects exist beyond the static fields declared in this class.
		/// </summary>
		private PermissionObject() {
		}

		/// <summary>
		/// The value GetObjectByID matches on. The numbers are spread in bands rather than assigned
		/// in sequence.
		/// </summary>
		public int ObjectID { get; set; }
		/// <summary>
		/// Resource name used by Description. It need not match the field name; for example,
		/// LockingRecords uses permission_lockLevelRecord.
		/// </summary>
		public string Key { get; set; }
		/// <summary>
		/// Computed on each read, so it reflects the current resource text. When GetGlobalString
		/// returns null or empty for the key, the key itself is returned; for example, a missing
		/// permission_Lists string yields "permission_Lists".
		/// </summary>
		public string Description {
			get {
				string desc = Utility.ResourcesUtility.GetGlobalString(Key);
				if (string.IsNullOrEmpty(desc)) {
					desc = Key;
				}
				return desc;
			}
		}

		/// <summary>
		/// Linear search over _array that returns the first match, or null when the id is absent.
		/// Ids of objects left out of _array, such as ParaBills (10), also give null.
		/// </summary>
		public static PermissionObject GetObjectByID(int id) {
			return _array.Where(p => p.ObjectID == id).FirstOrDefault();
		}

		#region Objects
		/// <summary>
		/// Static field initializers run in textual order during type initialization, so every
		/// object here exists before _array at the end of the class is built.
		/// </summary>
		public static PermissionObject People = new PermissionObject() { ObjectID = 1, Key = "permission_People" };
		public static PermissionObject Airplanes = new PermissionObject() { ObjectID = 2, Key = "permission_Airplanes" };
		public static PermissionObject OtherAccounts = new PermissionObject() { ObjectID = 3, Key = "permission_OtherAccounts" };
		public static PermissionObject Organizations = new PermissionObject() { ObjectID = 4, Key = "permission_Organizations" };
		public static PermissionObject MainBooks = new PermissionObject() { ObjectID = 5, Key = "permission_MainBooks" };
		public static PermissionObject BankAndCash = new PermissionObject() { ObjectID = 6, Key = "permission_BankAndCash" };
		public static PermissionObject InternalFinancialMovements = new PermissionObject() { ObjectID = 7, Key = "permission_InternalFinancialMovements" };
		public static PermissionObject WorkHours = new PermissionObject() { ObjectID = 8, Key = "permission_WorkHours" };
		public static PermissionObject WorkHoursClosePeriods = new PermissionObject() { ObjectID = 9, Key = "permission_WorkHoursClosePeriods" };
		public static PermissionObject ParaBills = new PermissionObject() { ObjectID = 10, Key = "permission_ParaBills" };
		public static PermissionObject SummaryViews = new PermissionObject() { ObjectID = 11, Key = "permission_SummaryViews" };
		public static PermissionObject FinancialInterests = new PermissionObject() { ObjectID = 12, Key = "permission_FinancialInterests" };
		public static PermissionObject Lists = new PermissionObject() { ObjectID = 13, Key = "permission_Lists" };
		public static PermissionObject Stocks = new PermissionObject() { ObjectID = 14, Key = "permission_Stocks" };
		public static PermissionObject VATofMembers = new PermissionObject() { ObjectID = 15, Key = "permission_VATofMembers" };
		public static PermissionObject VATofFlights = new PermissionObject() { ObjectID = 16, Key = "permission_VATofFlights" };
		public static PermissionObject PermissionSettings = new PermissionObject() { ObjectID = 17, Key = "permission_PermissionSettings" };
        public static PermissionObject ConsumTaxPayment = new PermissionObject() { ObjectID = 18, Key = "permission_ConsumTaxPayment" };
        public static PermissionObject AccountsSummary = new PermissionObject() { ObjectID = 19, Key = "permission_AccountsSummary" };

		/// <summary>
		/// IDs jump from 19 to 29; no object takes 20 to 28.
		/// </summary>
		public static PermissionObject InterchangeOfFlightRecords = new PermissionObject() { ObjectID = 29, Key = "permission_InterchangeOfFlightRecords" };
		public static PermissionObject BankAndChashImport = new PermissionObject() { ObjectID = 30, Key = "permission_BankAndChashImport" };
		public static PermissionObject DataBackup = new PermissionObject() { ObjectID = 31, Key = "permission_DataBackup" };
        public static PermissionObject Closure = new PermissionObject() { ObjectID = 32, Key = "permission_Closure" };
        public static PermissionObject DataAdministration = new PermissionObject() { ObjectID = 33, Key = "permission_DataAdministration" };
        public static PermissionObject ChangeOfYear = new PermissionObject() { ObjectID = 34, Key = "permission_ChangeOfYear" };
        public static PermissionObject PrintReports = new PermissionObject() { ObjectID = 35, Key = "permission_PrintReports" };
        public static PermissionObject Export = new PermissionObject() { ObjectID = 36, Key = "permission_Export" };
        public static PermissionObject Print = new PermissionObject() { ObjectID = 37, Key = "permission_Print" };
        
        /// <summary>
        /// From here IDs grow in larger steps. Some objects take numbers just above another's, as
        /// FOODownloadData (310) and FOOMessages (311) after FOO (300).
        /// </summary>
        public static PermissionObject Alerts = new PermissionObject() { ObjectID = 101, Key = "permission_Alerts" };
        public static PermissionObject Invoicing = new PermissionObject() { ObjectID = 200, Key = "permission_Invoicing" };
        
        public static PermissionObject FOO = new PermissionObject() { ObjectID = 300, Key = "permission_FOO" };
        public static PermissionObject FOODownloadData = new PermissionObject() { ObjectID = 310, Key = "permission_FOODownloadData"};
        public static PermissionObject FOOMessages = new PermissionObject() { ObjectID = 311, Key = "permission_FOOMessages" };
        
        public static PermissionObject Calendar = new PermissionObject() { ObjectID = 350, Key = "permission_Calendar" };
        public static PermissionObject CalendarSynchronization = new PermissionObject() { ObjectID = 351, Key = "permission_CalendarSynchronization" };

        /// <summary>
        /// Declared after the 300s yet numbered 50; in _array it sits next to DataBackup.
        /// </summary>
        public static PermissionObject DataBackupRestore = new PermissionObject() { ObjectID = 50, Key = "permission_DataBackupRestore" };

        public static PermissionObject LockingRecords = new PermissionObject() { ObjectID = 400, Key = "permission_lockLevelRecord" };
        public static PermissionObject LockingToDate = new PermissionObject() { ObjectID = 401, Key = "permission_lockLevelDate" };

        public static PermissionObject MainBooksPricing = new PermissionObject() { ObjectID = 450, Key = "permission_MainBooksPricing" };
        public static PermissionObject MainBooksSettlements = new PermissionObject() { ObjectID = 451, Key = "permission_MainBooksSettlements" };
        
        public static PermissionObject StatisticsBooks = new PermissionObject() { ObjectID = 500, Key = "permission_StatisticsBooks"};

        public static PermissionObject ExternalFlightData = new PermissionObject() { ObjectID = 600, Key = "permission_ExternalFlightData" };
        public static PermissionObject ExternalFlightDataSettings = new PermissionObject() { ObjectID = 601, Key = "permission_ExternalFlightDataSettings" };

        public static PermissionObject FlightOrders = new PermissionObject() { ObjectID = 700, Key = "permission_FlightOrders" };
        public static PermissionObject FlightOrdersPriceList = new PermissionObject() { ObjectID = 701, Key = "permission_FlightOrders_PriceList" };

        public static PermissionObject MaintenanceRequirements = new PermissionObject() { ObjectID = 800, Key = "permission_MaintenanceRequirements" };
        public static PermissionObject TatReminder = new PermissionObject() { ObjectID = 810, Key = "permission_TatReminder" };

        public static PermissionObject TrainingOrganizations = new PermissionObject() { ObjectID = 900, Key = "permission_TrainingOrganizations"};
        public static PermissionObject TrainingFlightSyllabi = new PermissionObject() { ObjectID = 920, Key = "permission_TrainingFlightSyllabi" };
        public static PermissionObject TrainingTheorSyllabi = new PermissionObject() { ObjectID = 940, Key = "permission_TrainingTheorSyllabi" };
        public static PermissionObject TrainingFolders = new PermissionObject() { ObjectID = 950, Key = "persmission_TrainingFolders" };
        public static PermissionObject TrainingFoldersDelete = new PermissionObject() { ObjectID = 951, Key = "permission_TrainingFoldersDelete" };
        public static PermissionObject TrainingStaff = new PermissionObject() { ObjectID = 960, Key = "permission_TrainingStaff" };
        public static PermissionObject TrainingTheorCourse = new PermissionObject() { ObjectID = 970, Key = "permission_TrainingTheorCourse" };

        public static PermissionObject TechnicalLogbook = new PermissionObject() { ObjectID = 980, Key = "permission_TechnicalLogbook" };

        public static PermissionObject PeopleAnnonymization = new PermissionObject() { ObjectID = 1000, Key = "permission_People_annonymization" };
        public static PermissionObject OrgAnnonymization = new PermissionObject() { ObjectID = 1010, Key = "permission_Org_annonymization" };
        
        public static PermissionObject RiskReports = new PermissionObject() { ObjectID = 1100, Key = "permission_RiskReports" };

        /// <summary>
        /// These four step by 100, from 1200 to 1500, unlike the smaller gaps used above.
        /// </summary>
        public static PermissionObject ServOrders = new PermissionObject() { ObjectID = 1200, Key = "permission_ServOrders" };
        public static PermissionObject ServWorkers = new PermissionObject() { ObjectID = 1300, Key = "permission_ServWorkers" };
        public static PermissionObject ServJobCards = new PermissionObject() { ObjectID = 1400, Key = "permission_servJobCards" };
        public static PermissionObject ServCalendar = new PermissionObject() { ObjectID = 1500, Key = "permission_ServCalendar" };
		#endregion

		/// <summary>
		/// Must stay after all the fields it lists; placed above them, it would be filled while
		/// they are still null. It leaves out ParaBills, SummaryViews, VATofMembers, Closure,
		/// PrintReports and Print, so neither List nor GetObjectByID returns those. Because
		/// GetObjectByID takes the earliest entry, each ObjectID here must stay distinct for its
		/// object to be found.
		/// </summary>
		private static PermissionObject[] _array = new PermissionObject[] { People, Airplanes, OtherAccounts, Organizations, MainBooks, FlightOrders, FlightOrdersPriceList, BankAndCash, InternalFinancialMovements
            , Invoicing, WorkHours, WorkHoursClosePeriods
            , FinancialInterests, Lists, Stocks, VATofFlights, PermissionSettings, ConsumTaxPayment
			, AccountsSummary, InterchangeOfFlightRecords, BankAndChashImport
			, DataBackup, DataBackupRestore, DataAdministration, ChangeOfYear
            , Export, Alerts, FOO, FOODownloadData, FOOMessages
            , Calendar, CalendarSynchronization
            , LockingRecords, LockingToDate
            , MainBooksPricing, MainBooksSettlements
            , StatisticsBooks
            , ExternalFlightData, ExternalFlightDataSettings
            , MaintenanceRequirements, TatReminder
            , TrainingOrganizations, TrainingFlightSyllabi, TrainingTheorSyllabi
            , TrainingFolders, TrainingFoldersDelete
            , TrainingStaff, TrainingTheorCourse
            , TechnicalLogbook
            , PeopleAnnonymization, OrgAnnonymization
            , RiskReports
            , ServOrders, ServWorkers, ServJobCards, ServCalendar
		};

	}
}
