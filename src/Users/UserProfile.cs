/*
 * Holds one user's persisted UI and application preferences and round-trips them through
 * XmlSerializer as a single XML string. The constructor sets the defaults. Deserialization runs
 * that constructor first, so any element missing from stored XML keeps its default. The form,
 * work-screen and nav-tree lookups find entries in shared lists by key, and the first two add a
 * new entry when none matches. The new entry is then saved with the profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FO.Data;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using FO.Gen;
using FO.Module_Stores;
using FO.Settings;
using FO.Module_Accounts;
using FO.Data.Filtering;

namespace FO.Users
{
    public class UserProfile
    {
        /// <summary>
        /// A single shared instance built once per process; every caller of DefaultProfile gets
        /// this same object, so changes to it are seen everywhere.
        /// </summary>
        private readonly static UserProfile _defaultProfile = new UserProfile{ ProfileName = "DefaultProfile"};

        public UserProfile()
        {
            // These defaults also apply when loading older XML. For example, a stored profile
            // without BackupReminderDays still gets 1, and LanguageUILCID falls back to the Czech
            // LCID.
            PilotsLicenceWatcher = new PilotsLicenceWatcherSettings();
            AirplaneWatcher = new AirplaneWatcherSettings();
            AccountsStateWatcher = new AccountsStateWatcherSettings();
            FilterDateInterval = new DateInterval();
            AggregateCheckParam = new AggregateCheckerParam();
            MainWindowProfile = new MainWindowProfile();
            PreviewWindowProfile = new PreviewWindowProfile();
            BackupReminderEnabled = false;
            BackupReminderDays = 1;
            UsePeriodDateFilter = true;
            UsePeriodDefaultInterval = true;
            TransportFindText = true;
            NavTreeSettings = new List<NavTreeItemSettings>();
            LanguageUILCID = Globalization.GlobalizationManager.LCID_CZECH;
            LanguageShowSelectionAtStartup = true;
            ZK50 = false;
            // Email bodies and subjects are copied from resource strings, so a profile that never
            // saved them uses the resource text in effect when it is created.
            EmailTextOperatorReportAggregates = Module_Accounts.Resources.aggLimitsOperatorReportBody;
            EmailTextReportForCamo = Module_Accounts.Resources.reportToCamoEmailBody;
            EmailSubjectTatReminder = Module_Camo.Resources.tatReminder_subject;
            EmailTextTatReminder = Module_Camo.Resources.tatReminder_body;
            TheorSyllabusExpandedChapters = new List<int>();
            CheckNewVersion = true;
            ServCalendarOnStartup = false;
            SchoolFlightRecordsAutoOfferSync = false;
        }

        public static UserProfile DefaultProfile {get { return _defaultProfile; }}
        public string ProfileName { get; set; }
        /// <summary>
        /// The property exposes only a getter, but XmlSerializer still fills a get-only List by
        /// calling Add on the existing instance, so forms survive a load.
        /// </summary>
        private List<FormProfileData> _forms = new List<FormProfileData>();
        public List<FormProfileData> Forms { get { return _forms; } }
        private List<WorkScreenProfile> _workScreenProfiles = new List<WorkScreenProfile>();
        public List<WorkScreenProfile> WorkScreenProfiles { get { return _workScreenProfiles; } }
        public string SkinName { get; set; }

        public PilotsLicenceWatcherSettings PilotsLicenceWatcher { get; set; }
        public AirplaneWatcherSettings AirplaneWatcher { get; set; }
        public AccountsStateWatcherSettings AccountsStateWatcher { get; set; }

        public DateInterval FilterDateInterval { get; set; }

        public ConsumTaxParam ConsumTaxParam { get; set; }

        public ConsumTaxParamMoveRecords ConsumTaxParamMoveRecords { get; set; }

        public string BackupFolder { get; set; }
        
        public bool BackupReminderEnabled { get; set; }
        
        public int BackupReminderDays { get; set; }

        public int PeriodYear { get; set; }

        public DateInterval PeriodDateInterval { get; set; }

        public bool UsePeriodDateFilter { get; set; }

        public bool UsePeriodDefaultInterval { get; set; }

        public AggregateCheckerParam AggregateCheckParam { get; set; }

        public MainWindowProfile MainWindowProfile { get; set; }

        public PreviewWindowProfile PreviewWindowProfile { get; set; }

        public bool TransportFindText { get; set; }

        public int LanguageUILCID { get; set; }

        public bool LanguageShowSelectionAtStartup { get; set; }

        public bool ZK50 { get; set; }

        public string LastCheckedVersion { get; set; }

        public bool CheckNewVersion { get; set; }

        public int CalendarViewType { get; set; }

        public CalendarFilter CalendarFilter { get; set; }

        public ServCalendarFilter ServCalendarFilter { get; set; }

        public List<NavTreeItemSettings> NavTreeSettings { get; set; }

        public string EmailTextOperatorReportAggregates { get; set; }

        public string EmailTextReportForCamo { get; set; }

        public string EmailTextTatReminder { get; set; }

        public string EmailSubjectTatReminder { get; set; }

        public List<int> TheorSyllabusExpandedChapters { get; set; }

        public bool UseAutomaticWorkingDate { get; set; }

        public bool ServCalendarOnStartup { get; set; }

        public bool SchoolFlightRecordsAutoOfferSync { get; set; }

        public string DefaultFlightTypeEng { get; set; }

        public string DefaultFlightTypeGld { get; set; }

        public string ServNumLinePickerFindText { get; set; }

        /// <summary>
        /// Get-or-create: returns the first stored form profile whose name matches and whose
        /// runtime type is exactly T. Otherwise it creates a fresh T with that name, adds it to
        /// _forms and returns it, so repeated calls return the same instance.
        /// </summary>
        public T GetFormProfile<T>(string formProfileName) where T : FormProfileData, new()
        {
            var result = default(T);
            // The exact-type check means a stored ParaFormProfileData named "X" is not returned
            // for GetFormProfile<FormProfileData>("X"). That call adds a second entry with the
            // same name instead.
            var fNew = _forms.Where(f => f.FormName == formProfileName && f.GetType() == typeof(T));
            if (fNew.Count() > 0) result = fNew.First() as T;
            if (result == null)
            {
                result = new T();
                result.FormName = formProfileName;
                _forms.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Same get-or-create pattern as GetFormProfile, keyed only by WAKey: an unknown key adds a
        /// new WorkScreenProfile, so calling with many keys grows the saved list.
        /// </summary>
        public WorkScreenProfile GetWorkScreenProfile(string waKey)
        {
            var result = _workScreenProfiles.Where(p => p.WAKey == waKey).FirstOrDefault();
            if (result == null)
            {
                result = new WorkScreenProfile { WAKey = waKey};
                _workScreenProfiles.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Modules are expanded by default. Only a stored entry with a matching key can return
        /// false. With duplicate keys, the first entry wins.
        /// </summary>
        public bool GetNavTreeModuleExpanded(string moduleKey)
        {
            var result = true;
            if (NavTreeSettings.Count > 0)
            {
                var set = NavTreeSettings.Where(i => i.Key == moduleKey).FirstOrDefault();
                if (set != null) result = set.Expanded;
            }
            return result;
        }

        /// <summary>
        /// Returns null both when nothing is stored and when the text does not parse. For example,
        /// "2.1.0" yields Version 2.1.0, but "2.x" yields null rather than throwing.
        /// </summary>
        public Version GetLastCheckVersion()
        {
            if(string.IsNullOrEmpty(LastCheckedVersion)) return null;
            Version result;
            if (Version.TryParse(LastCheckedVersion, out result)) return result;
            return null;
        }

        #region Xml serialization
        public string GetXml()
        {
            var memStream = new MemoryStream();
            var sw = new StreamWriter(memStream);
            // The XmlWriter wraps the StreamWriter, which wraps the memory stream. Flushing the
            // XmlWriter pushes buffered output through both layers into memStream.
            var xw = XmlWriter.Create(sw);

            SaveXml(xw);
            xw.Flush();

            var sr = new StreamReader( memStream);
            // Rewind after writing; without this, ReadToEnd starts at the end of the stream and
            // returns an empty string.
            memStream.Position = 0;
            return sr.ReadToEnd();
        }

        public void SaveXml(XmlWriter xw)
        {
            // Uses the runtime type, so serializing a derived profile writes that type's members
            // rather than only UserProfile's.
            var xs = new XmlSerializer(this.GetType());
            xs.Serialize(xw, this);
        }

        /// <summary>
        /// Writes the string into a memory stream with the StreamWriter's default encoding, rewinds
        /// it, then deserializes. Malformed XML makes Deserialize throw rather than return null.
        /// </summary>
        public static UserProfile LoadFromXml(string xml)
        {
            using (var mem = new MemoryStream())
            {
                var sw = new StreamWriter(mem);
                sw.Write(xml);
                sw.Flush();
                mem.Position = 0;
                var xr = new XmlTextReader(mem);
                xr.Normalization = false;
                // With no resolver, external entities or DTDs referenced by the XML are not
                // fetched during reading.
                xr.XmlResolver = null;
                var xs = new XmlSerializer(typeof(UserProfile));
                var res = xs.Deserialize(xr);
                return res as UserProfile;
                
            }
        }
        #endregion
    }

    /// <summary>
    /// XmlSerializer can write and read items of the Forms list only as these listed derived types.
    /// Adding a new FormProfileData subclass without an XmlInclude here makes serializing a profile
    /// containing it fail.
    /// </summary>
    [XmlInclude(typeof(FormPeopleDetailProfileData))]
    [XmlInclude(typeof(ParaFormProfileData))]
    [XmlInclude(typeof(ActivityFormProfileData))]
    [XmlInclude(typeof(FormStockPlaceDetailProfileData))]
    public class FormProfileData
    {
        public string FormName { get; set; }
        public RecordCommands DefaultCommand { get; set; }
    }

    public class ParaFormProfileData : FormProfileData
    {
        public int Height { get; set; }
        public string Task { get; set; }
        public int TaskId { get; set; }
        public int FreeFallSeconds { get; set; }
        public int ParachuteTypeId { get; set; }
    }

    public class ActivityFormProfileData : FormProfileData
    {
        public int SplitterFinStockMovesPos { get; set; }
        public int SplitterAPos { get; set; }
        public int SplitterBPos { get; set; }

        /// <summary>
        /// Splitter positions start at -1 rather than 0, so a value not yet stored is
        /// distinguishable from a stored zero position.
        /// </summary>
        public ActivityFormProfileData()
        {
            SplitterFinStockMovesPos = -1;
            SplitterAPos = -1;
            SplitterBPos = -1;
        }
    }

    public class FormPeopleDetailProfileData : FormProfileData
    {

        public int SplitterQualificationHoriz { get; set; }
        public int SplitterQualificationVert { get; set; }
        public int SplitterTariffsHoriz { get; set; }
        public int SplitterFlightTime { get; set; }

        public FormPeopleDetailProfileData()
        {
            // Chained assignment sets all four splitter positions to the same initial -1.
            SplitterQualificationHoriz = SplitterQualificationVert = SplitterTariffsHoriz = SplitterFlightTime = -1;
        }


    }

    public class FormStockPlaceDetailProfileData : FormProfileData
    {
        public bool ShowZerroItems { get; set; }
    }

    /// <summary>
    /// One expand or collapse state per navigation-tree module, looked up by Key in
    /// GetNavTreeModuleExpanded.
    /// </summary>
    public class NavTreeItemSettings
    {
        public string Key { get; set; }
        public bool Expanded { get; set; }
    }
}
