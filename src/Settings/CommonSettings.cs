using System;
using System.Xml.Serialization;

using FO.Data;
using FO.Data.DbStruct;
using FO.Gen;
using FO.Online;
using FO.Users;
using FO.Module_Calendar;
using FO.Backup;
using System.IO;

namespace FO.Settings
{
    /// <summary>
    /// Shared configuration, cached once per database scope by Instance; the same object is
    /// returned to every caller until Refresh or Reload drops it.
    /// </summary>
    public class CommonSettings
    {

        #region SAVED

        /// <summary>
        /// Raised only after Save has written the settings; Reload carries its handlers over to the
        /// fresh instance.
        /// </summary>
        public event EventHandler Saved;

        #endregion

        #region ORGANIZAION

        /// <summary>
        /// full organization name
        /// </summary>
        public string OrganizationName { get; set; }

        /// <summary>
        /// organization identificator (IČO)
        /// </summary>
        public string OrganizationID { get; set; }

        /// <summary>
        /// organization VAT (DIČ)
        /// </summary>
        public string OrganizationVATID { get; set; }

        /// <summary>
        /// organization email
        /// </summary>
        public string OrganizationEmail { get; set; }

        /// <summary>
        /// organization www
        /// </summary>
        public string OrganizationWeb { get; set; }

        /// <summary>
        /// organization phone
        /// </summary>
        public string OrganizationPhone { get; set; }

        public string OrganizationMobil { get; set; }

        /// <summary>
        /// organization fax
        /// </summary>
        public string OrganizationFax { get; set; }

        /// <summary>
        /// organization contact name
        /// </summary>
        public string OrganizationContactName { get; set; }

        /// <summary>
        /// organization contact email
        /// </summary>
        public string OrganizationContactEmail { get; set; }

        /// <summary>
        /// organization contact phone
        /// </summary>
        public string OrganizationContactPhone { get; set; }

        /// <summary>
        /// organization address
        /// </summary>
        public string AddressStreet { get; set; }

        /// <summary>
        /// organization address
        /// </summary>
        public string AddressCity { get; set; }

        /// <summary>
        /// organization address
        /// </summary>
        public string AddressZIP { get; set; }

        #endregion

        #region VARIOUS

        /// <summary>
        /// use block time in flights
        /// </summary>
        public bool UseBlockTime { get; set; }

        /// <summary>
        /// use block time in flights for price calculation
        /// </summary>
        public bool UseBlockTimeForPrice { get; set; }

        public bool UseBlockTimeForPara { get; set; }

        #endregion

        #region PLACES

        /// <summary>
        /// default value for departure place in flight form
        /// </summary>
        public string TakeoffPlace { get; set; }

        /// <summary>
        /// default value for landing place in flight form
        /// </summary>
        public string LandingPlace { get; set; }

        #endregion

        #region LOGO

        public byte[] LogoData { get; set; }

        #endregion

        #region PAYMENTS

        /// <summary>
        /// BankAccountNumber
        /// </summary>
        public string BankAccountNumber { get; set; }

        /// <summary>
        /// BankId
        /// </summary>
        public string BankId { get; set; }

        #endregion

        #region SMTP

        public string SmtpHost { get; set; }

        public string SmtpUserName { get; set; }

        public string SmtpPassword { get; set; }

        public int SmtpPort { get; set; }

        public bool SmtpUseSsl { get; set; }

        public bool UseSmtp { get; set; }

        #endregion

        #region CALENDAR

        public bool CalendarAutoSync { get; set; }

        public int CalendarAutoSyncMinutes { get; set; }

        public bool CalendarSyncBySave { get; set; }

        public bool CalendarWarnToConficts { get; set; }

        public bool CalendarNotificationICal { get; set; }

        public int BlockMinutesBeforeDeparture { get; set; }

        public int BlockMinutesAfterArrival { get; set; }

        #endregion

        #region AIRPLANE TECHNICAL LOG

        public string CAMOReferenceNumber { get; set; }

        public bool PreservePreviousAggLimits { get; set; }

        public int TatReminderDays { get; set; }

        public bool TatSaveSentTime { get; set; }

        public string AWLicence { get; set; }

        public string AOC { get; set; }

        public string SEEDID { get; set; }

        #endregion AIRPLANE TECHNICAL LOG

        /// <summary>
        /// work time start for calendar
        /// </summary>
        [XmlIgnore]
        public TimeSpan CalendarWorkTimeStart { get; set; }

        [XmlIgnore]
        public TimeSpan CalendarWorkTimeEnd { get; set; }

        public long CalendarWorkTimeStartTicks
        {
            get { return CalendarWorkTimeStart.Ticks; }
            set { CalendarWorkTimeStart = new TimeSpan(value); }
        }

        public long CalendarWorkTimeEndTicks
        {
            get { return CalendarWorkTimeEnd.Ticks; }
            set { CalendarWorkTimeEnd = new TimeSpan(value); }
        }

        public int CalendarReservationDefaultPublicityLevel { get; set; }

        public int CalendarGenericEventDefaulPublicityLevel { get; set; }

        public CalendarEmailNotifications CalendarEmailNotificationsReservations { get; set; }

        public CalendarEmailNotifications CalendarEmailNotificationsGeneralEvents { get; set; }

        public OrderEmailNotifications OrderEmailNotifications { get; set; }

        public FooContentSettings FooContentSettings { get; set; }

        public FooChangeTextsSettings FooChangeTextsSettings { get; set; }

        public string CalendarDispatchOperatorText { get; set; }

        /// <summary>
        /// Returns the text with every #MYORGANIZATION# replaced by OrganizationName; null or empty
        /// text is returned unchanged.
        /// </summary>
        public string GetCalendarDispatchOperatorText()
        {
            string text = CalendarDispatchOperatorText;

            if (!string.IsNullOrEmpty(text))
            {
                text = text.Replace("#MYORGANIZATION#", OrganizationName);
            }

            return text;
        }

        #region ONLINE

        public byte[] WebLogoData { get; set; }

        /// <summary>
        /// when was the database/workspace record locked
        /// </summary>
        public DateTime LockDate { get; set; }

        /// <summary>
        /// username of the user that locked the database/workspace
        /// </summary>
        public string LockedBy { get; set; }

        /// <summary>
        /// winch account id
        /// </summary>
        public int WinchAccount { get; set; }

        /// <summary>
        /// winch price type
        /// </summary>
        public InstructorPriceType WinchAccountType { get; set; }

        /// <summary>
        /// account id
        /// </summary>
        public int PerParaDropAccount { get; set; }

        /// <summary>
        /// price type
        /// </summary>
        public InstructorPriceType ParaDropAccountType { get; set; }

        /// <summary>
        /// account id
        /// </summary>
        public int PilotRewardRestAccount { get; set; }

        /// <summary>
        /// price type
        /// </summary>
        public InstructorPriceType PilotRewardRestAccountType { get; set; }

        public string FooSecurityKey { get; set; }

        /// <summary>
        /// Taken from appSettings when the key is present and not blank, otherwise a built-in
        /// default is used; it is read on every access, not stored with the settings.
        /// </summary>
        public string FooServiceUrl
        {
            get
            {
                string url = System.Configuration.ConfigurationManager.AppSettings["FooServiceUrl"];

                if (string.IsNullOrWhiteSpace(url))
                    url = "https://online.example/service";

                return url;
            }
        }

        /// <summary>
        /// Same lookup rule as FooServiceUrl, using the FooWebUrl key.
        /// </summary>
        public string FooWebUrl
        {
            get
            {
                string url = System.Configuration.ConfigurationManager.AppSettings["FooWebUrl"];

                if (string.IsNullOrWhiteSpace(url))
                    url = "https://online.example";

                return url;
            }
        }

        /// <summary>
        /// Reads the LicenceServiceUrl key, whose spelling differs from the property name; a blank
        /// value falls back to the default.
        /// </summary>
        public string LicenceSerivceUrl
        {
            get
            {
                string url = System.Configuration.ConfigurationManager.AppSettings["LicenceServiceUrl"];

                if (string.IsNullOrWhiteSpace(url))
                    url = "https://online.example/licence";

                return url;
            }
        }

        public SendOnExitLevel FooSendOnExitLevel { get; set; }

        /// <summary>
        /// will drop second pilot to fo.online
        /// </summary>
        public bool FooSecondPilotEnabled { get; set; }

        /// <summary>
        /// Synchronize only instructors that have PersonID assigned
        /// </summary>
        public bool FooOnlyAssignedInstructors { get; set; }

        /// <summary>
        /// Send emails using external SMTP server
        /// </summary>
        public bool FooUseOwnSmtpServer { get; set; }

        /// <summary>
        /// Send fo.online synchronization progress emails to users
        /// </summary>
        public bool FooSendUserChanges { get; set; }

        public bool FooWatchPeopleQual { get; set; }

        #endregion

        #region BACKUP

        /// <summary>
        /// history of made backups
        /// </summary>
        public BackupRecord LastBackup { get; set; }

        public OnlineRecord LastOnline { get; set; }

        #endregion

        #region FINANCIAL

        /// <summary>
        /// Value added tax
        /// </summary>
        public double VAT { get; set; }

        /// <summary>
        /// VAT counting rounding
        /// </summary>
        public int VATrounding { get; set; }

        /// <summary>
        /// Flight price rounding
        /// </summary>
        public string FlightRoundingKey { get; set; }

        public string InvoiceRoundingKey { get; set; }

        public string AccountInterestsRoundingKey { get; set; }

        public string WorkActivityRoundingKey { get; set; }

        /// <summary>
        /// The number of days until an invoice is mature
        /// </summary>
        public int InvoiceMaturityDays { get; set; }

        public string CurrencySymbol { get; set; }

        #endregion

        #region FLIGHT TRACKING

        /// <summary>
        /// Number of minutes decreased from Real time of Departure when numbers are stored into database
        /// </summary>
        public int FlightTrackATDDecrease { get; set; }

        /// <summary>
        /// Number of minutes increase from Real time of Arrival when numbers are stored into database
        /// </summary>
        public int FlightTrackATAIncrese { get; set; }

        #endregion

        #region SCHOOL

        /// <summary>
        /// school module settings, use block time
        /// </summary>
        public bool SchoolUseBlockTime { get; set; }

        public DateTime SchoolLastFlightRecordSyncTime { get; set; }

        public int SchoolFlightRecordSyncMinutes { get; set; }

        #endregion

        #region SERVICE CENTRE

        /// <summary>
        /// default work time unit
        /// </summary>
        public decimal ServWorkTimeUnit { get; set; }

        /// <summary>
        /// use work time rounding
        /// </summary>
        public bool ServUseWorkTimeRounding { get; set; }

        /// <summary>
        /// work time use day break
        /// </summary>
        public bool ServWorkTimeUseBreak { get; set; }

        /// <summary>
        /// work break start hour an minute
        /// </summary>
        public DateTime ServWorkBreakStart { get; set; }

        /// <summary>
        /// work break end hour and minute
        /// </summary>
        public DateTime ServWorkBreakEnd { get; set; }

        /// <summary>
        /// max size of work image taken form camera or loaded form file
        /// </summary>
        public int ServWiImageMaxSize { get; set; }

        /// <summary>
        /// directory where camera images will be searched
        /// </summary>
        public string ServCameraDir { get; set; }

        /// <summary>
        /// should the service center use external system for storing work order documents?
        /// </summary>
        public bool ServUseExternalSystem { get; set; }

        /// <summary>
        /// folder for storing external documents
        /// </summary>
        public string ServExternalSystemDocFolder { get; set; }

        public string ServFormDocName { get; set; }

        public string ServFormDocExtension { get; set; }

        /// <summary>
        /// store settings allow negative store amounts
        /// </summary>
        public bool ServAllowNegativeStores { get; set; }

        /// <summary>
        /// min work start hour for time selector displayed for user
        /// </summary>
        public int ServWorkTimeStartHour { get; set; }

        /// <summary>
        /// max work end hour for time selector displayed for user
        /// </summary>
        public int ServWorkTimeEndHour { get; set; }

        /// <summary>
        /// calendar reshresh automatically settings
        /// </summary>
        public bool ServCalendarAutoRefresh { get; set; }

        public int ServCalendarAutoRefreshSecs { get; set; }

        public string ServEngCheckParam1Name { get; set; }

        public string ServEngCheckParam2Name { get; set; }

        public string MaitenanceTaskListFcName { get; set; }

        public decimal MaintenanceTaskListFcRate { get; set; }

        public decimal MaintenanceTaskListFcRateBase { get; set; }

        public decimal MaintenanceTaskListFcCoef { get; set; }

        public decimal LastFuelCharge { get; set; }

        public string SmirakApiKey { get; set; }

        public string SmirakLastPeriodId { get; set; }

        public DateTime? SmirakLastFrom { get; set; }

        public DateTime? SmirakLastTo { get; set; }

        #endregion

        #region KINDS SMART ACCESCOR

        /// <summary>
        /// Each rounding accessor maps its stored key through GetRounding, so an unknown or empty
        /// key becomes EntireCurrency rather than null.
        /// </summary>
        public FinancialRoundingKind FlightRoundingKind
        {
            get { return GetRounding(FlightRoundingKey); }
        }

        public string VATroundingKey { get; set; }

        public FinancialRoundingKind VATroundingKind
        {
            get { return GetRounding(VATroundingKey); }
        }

        public FinancialRoundingKind InvoiceRounding
        {
            get { return GetRounding(InvoiceRoundingKey); }
        }

        public FinancialRoundingKind AccountInterestsRounding
        {
            get { return GetRounding(AccountInterestsRoundingKey); }
        }

        public FinancialRoundingKind WorkActivityRounding
        {
            get { return GetRounding(WorkActivityRoundingKey); }
        }

        /// <summary>
        /// Fixed at two decimals and not configurable.
        /// </summary>
        public FinancialRoundingKind SettlementRoundingKind
        {
            get { return FinancialRoundingKind.TwoDecimals; }
        }

        #endregion

        /// <summary>
        /// Never returns null: a key that FinancialRoundingKind does not recognize falls back to
        /// EntireCurrency.
        /// </summary>
        private FinancialRoundingKind GetRounding(string key)
        {
            FinancialRoundingKind rounding = FinancialRoundingKind.GetRounding(key);

            if (rounding == null)
                rounding = FinancialRoundingKind.EntireCurrency;

            return rounding;
        }


        #region USERS

        /// <summary>
        /// These watcher settings belong to the current user's profile, not to this shared object,
        /// and need User.Current to be set.
        /// </summary>
        public PilotsLicenceWatcherSettings PilotsLicenceWatcher
        {
            get { return User.Current.Profile.PilotsLicenceWatcher; }
        }

        public AirplaneWatcherSettings AirplaneWatcher
        {
            get { return User.Current.Profile.AirplaneWatcher; }
        }

        public AccountsStateWatcherSettings AccountsStateWatcher
        {
            get { return User.Current.Profile.AccountsStateWatcher; }
        }

        #endregion

        public System.Drawing.Image GetLogoImage()
        {
            return GetImage(LogoData);
        }

        public System.Drawing.Image GetWebLogoImage()
        {
            return GetImage(WebLogoData);
        }

        /// <summary>
        /// Returns null when no image is stored. The stream is left open because Image.FromStream
        /// needs it for the life of the image.
        /// </summary>
        private System.Drawing.Image GetImage(byte[] buffer)
        {
            if (buffer == null)
                return null;

            System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer);
            return System.Drawing.Image.FromStream(stream);
        }

        /// <summary>
        /// Private, so instances come only from CreateSettingsInstance; these defaults apply only
        /// when nothing has been saved yet.
        /// </summary>
        private CommonSettings()
        {
            OrganizationName = string.Empty;
            OrganizationID = string.Empty;

            TakeoffPlace = "LK";
            LandingPlace = "LK";

            VATrounding = 2;
            InvoiceMaturityDays = 10;

            VATroundingKey = FinancialRoundingKind.TwoDecimals.Key;
            FlightRoundingKey = FinancialRoundingKind.EntireCurrency.Key;
            InvoiceRoundingKey = FinancialRoundingKind.EntireCurrency.Key;
            AccountInterestsRoundingKey = FinancialRoundingKind.EntireCurrency.Key;
            WorkActivityRoundingKey = FinancialRoundingKind.EntireCurrency.Key;

            LastBackup = new BackupRecord();
            LastOnline = new OnlineRecord();

            SmtpPort = 25;

            CalendarAutoSync = false;
            CalendarAutoSyncMinutes = 10;
            CalendarSyncBySave = false;
            CalendarWarnToConficts = true;

            FooSendOnExitLevel = SendOnExitLevel.Remind;

            CalendarEmailNotificationsReservations = new CalendarEmailNotifications();
            CalendarEmailNotificationsGeneralEvents = new CalendarEmailNotifications();
            OrderEmailNotifications = new OrderEmailNotifications();
            FooContentSettings = new FooContentSettings();
            FooChangeTextsSettings = new FooChangeTextsSettings();

            FooSecondPilotEnabled = true;
            FooSendUserChanges = true;


            CalendarReservationDefaultPublicityLevel = PublicityLevel.OnlyInvolvedAccounts.Level;
            CalendarGenericEventDefaulPublicityLevel = PublicityLevel.OnlyInvolvedAccounts.Level;

            CalendarWorkTimeStart = new TimeSpan(7, 0, 0);
            CalendarWorkTimeEnd = new TimeSpan(19, 0, 0);

            CalendarNotificationICal = true;

            BlockMinutesBeforeDeparture = 5;
            BlockMinutesAfterArrival = 5;

            PilotRewardRestAccountType = InstructorPriceType.AirplaneAccount;

            CAMOReferenceNumber = string.Empty;
            TatReminderDays = 20;

            ServUseWorkTimeRounding = true;
            ServWorkTimeUnit = 0.25M;
            ServWorkTimeUseBreak = true;
            // Only the time of day matters here; the date part is a fixed placeholder.
            ServWorkBreakStart = new DateTime(2000, 1, 1, 11, 0, 0);
            ServWorkBreakEnd = new DateTime(2000, 1, 1, 11, 30, 0);
            ServWiImageMaxSize = 1024;
            // Needs DataConfiguration.Instance to be ready before the first settings instance is
            // created.
            ServCameraDir = Path.Combine(DataConfiguration.Instance.DataFolder, "Camera");
            ServWorkTimeStartHour = 6;
            ServWorkTimeEndHour = 20;
            ServCalendarAutoRefresh = true;
            ServCalendarAutoRefreshSecs = 30;

            ServFormDocName = "FORM";
            ServFormDocExtension = ".pdf";

            MaintenanceTaskListFcRate = 1.0M;
            MaintenanceTaskListFcRateBase = 1.0M;
            MaintenanceTaskListFcCoef = 1.0M;

            SchoolFlightRecordSyncMinutes = 10;
        }

        /// <summary>
        /// when email port is 0, set it to 25
        /// </summary>
        private void SetDefaults()
        {
            // A stored port of 0, such as from data that predates this setting, would make mail
            // unusable, so it is reset to 25.
            if (SmtpPort == 0)
                SmtpPort = 25;
        }

        /// <summary>
        /// save settings
        /// </summary>
        public void Save()
        {
            // Persists the whole object before listeners are notified, so Saved handlers see the
            // stored state.
            SettingsDataManager data = new SettingsDataManager();
            data.SaveCommonSettings(this);

            OnSaved();
        }

        private void OnSaved()
        {
            if (Saved != null)
                Saved(this, EventArgs.Empty);
        }

        private static CommonSettings _defaultInstance = null;

        /// <summary>
        /// One instance per DatabaseScope; the dictionary is not synchronized, so access must stay
        /// on one thread.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, CommonSettings> _scopeInstances = new System.Collections.Generic.Dictionary<string, CommonSettings>();

        /// <summary>
        /// get current user account settings
        /// </summary>
        public static CommonSettings Instance
        {
            // The scope is read on every access, so switching DataStore.DatabaseScope switches
            // which cached instance is returned.
            get
            {
                // application runs without account connected
                if (string.IsNullOrEmpty(DataStore.DatabaseScope))
                {
                    if (_defaultInstance == null)
                        _defaultInstance = CreateSettingsInstance();

                    return _defaultInstance;
                }

                // application runs with tenant from serial number, load account spceific settings
                else
                {
                    CommonSettings sett = null;
                    _scopeInstances.TryGetValue(DataStore.DatabaseScope, out sett);

                    if (sett == null)
                    {
                        sett = CreateSettingsInstance();
                        // Cached even when loading found nothing, so a first-time tenant keeps its
                        // defaults until Save or Refresh.
                        _scopeInstances[DataStore.DatabaseScope] = sett;
                    }

                    return sett;
                }
            }
        }

        /// <summary>
        /// Loads the stored settings for the current scope, falls back to constructor defaults when
        /// none exist, and then fixes zero values.
        /// </summary>
        private static CommonSettings CreateSettingsInstance()
        {
            SettingsDataManager data = new SettingsDataManager();
            CommonSettings sett = data.LoadCommonSettings();

            if (sett == null)
                sett = new CommonSettings();

            // properties with default values
            sett.SetDefaults();

            return sett;
        }

        /// <summary>
        /// Drops only the current scope's cached copy, so the next Instance access reloads from
        /// storage. Handlers attached to the old copy are not moved.
        /// </summary>
        public static void Refresh()
        {
            if (string.IsNullOrEmpty(DataStore.DatabaseScope))
            {
                _defaultInstance = null;
            }
            else
            {
                if (_scopeInstances.ContainsKey(DataStore.DatabaseScope))
                    _scopeInstances.Remove(DataStore.DatabaseScope);
            }
        }

        /// <summary>
        /// called when version is changed and db is converted,
        /// Reload the common settings
        /// </summary>
        public static void Reload()
        {
            // GetInvocationList throws when Saved has no handlers, so Reload needs at least one
            // subscriber. The handlers are captured before the cached instance is dropped.
            var listeners = Instance.Saved.GetInvocationList();

            Refresh();

            foreach (var listener in listeners)
            {
                // Instance here builds the fresh copy on its first access, and every captured
                // handler is attached to it.
                Instance.Saved += (EventHandler)listener;
            }
        }
    }

}
