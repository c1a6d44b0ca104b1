/*
 * Holds option groups that CommonSettings keeps as properties: which calendar and order events
 * trigger e-mails, which sections the online site shows, and the texts of change-notification
 * e-mails. The constructors set the defaults that a freshly created group starts with.
 */
using FO.Online;
using System.Xml.Serialization;

namespace FO.Settings
{
    /// <summary>
    /// Settings regarding automatic e-mail notifications for calendar
    /// </summary>
    public class CalendarEmailNotifications
    {
        public bool OnUploadToEventAccounts { get; set; }

        public bool OnWebChangeToOrganization { get; set; }

        public bool OnWebChangeToPilot2 { get; set; }
 
        /// <summary>
        /// All three calendar notifications default to on, so new settings send every kind until a
        /// user turns one off.
        /// </summary>
        public CalendarEmailNotifications()
        {
            OnUploadToEventAccounts = true;

            OnWebChangeToOrganization = true;

            OnWebChangeToPilot2 = true;
        }
    }

    #region ORDER

    public class OrderEmailNotifications
    {
        public bool NotifyToClients { get; set; }

        public bool NotifyToPilot { get; set; }

        /// <summary>
        /// Order notifications default to off, the opposite of the calendar ones.
        /// </summary>
        public OrderEmailNotifications()
        {
            NotifyToClients = false;

            NotifyToPilot = false;
        }
    }

    #endregion

    #region FO ONLINE CONTENT SETTINGS

    public class FooContentSettings
    {
        public bool ShowPilotLogBook { get; set; }

        public bool ShowPilotGliderLogBook { get; set; }
 
        public bool ShowParaLogBook { get; set; }

        public bool ShowActivity { get; set; }

        public bool ShowCalendar { get; set; }

        public bool ShowPersonalData { get; set; }

        public bool ShowMessages { get; set; }

        public bool ShowWorkActivity { get; set; }

        public bool ShowInvoices { get; set; }

        public bool ShowTechnicalLogBook { get; set; }

        public bool ShowEnglish { get; set; }

        public bool ShowSchool { get; set; }

        /// <summary>
        /// default menu of fo.online site when user logs in,
        /// </summary>
        public string DefaultPage { get; set; }

        /// <summary>
        /// Nine sections start visible, while technical log book, English and school start hidden;
        /// DefaultPage is left null.
        /// </summary>
        public FooContentSettings()
        {
            ShowPilotLogBook = true;
            ShowPilotGliderLogBook = true;
            ShowParaLogBook = true;
            ShowActivity = true;

            ShowCalendar = true;
            ShowPersonalData = true;
            ShowMessages = true;

            ShowWorkActivity = true;
            ShowInvoices = true;

            ShowTechnicalLogBook = false;
            ShowEnglish = false;
            ShowSchool = false;
        }
    }
    #endregion

    #region FO ONLINE EMAIL CHANGES SETTINGS

    /// <summary>
    /// There is no constructor, so every text stays null until it is set or copied in.
    /// </summary>
    public class FooChangeTextsSettings
    {

        #region ACTIVITY

        public string AccountChangeSubject { get; set; }

        public string AccountChangeHeader { get; set; }
        
        public string AmountChangeText { get; set; }

        public string EngHoursChangeText { get; set; }

        public string GldHoursChangeText { get; set; }

        public string WorkHoursChangeText { get; set; }

        public string AccountChangeFooter { get; set; }
        
        #endregion

        #region MESSAGES

        public string MsgChangeSubject { get; set; }

        public string MsgChangeHeader { get; set; }

        public string MsgChangeFooter { get; set; }

        
        #endregion

        /// <summary>
        /// Copies all ten text fields from sett into this instance, so any holder of this object
        /// sees the new texts. A null sett throws NullReferenceException on the first assignment.
        /// </summary>
        public void CopyFrom(FooChangeTextsSettings sett)
        {
            AccountChangeSubject = sett.AccountChangeSubject;
            AccountChangeHeader = sett.AccountChangeHeader;
            AmountChangeText = sett.AmountChangeText;
            EngHoursChangeText = sett.EngHoursChangeText;
            GldHoursChangeText = sett.GldHoursChangeText;
            WorkHoursChangeText = sett.WorkHoursChangeText;
            AccountChangeFooter = sett.AccountChangeFooter;

            MsgChangeSubject = sett.MsgChangeSubject;
            MsgChangeHeader = sett.MsgChangeHeader;
            MsgChangeFooter = sett.MsgChangeFooter;
        }

    }
    #endregion
}
