/*
 * Builds the subjects and bodies of notification emails about account changes and about changed
 * organization messages. Each text template is read from FooChangeTextsSettings, or from a
 * built-in Czech default when the setting is null or empty. Placeholder tags such as #ACCOUNTNAME#
 * are then replaced with the values the caller passes in. ComposeAccountChangeBody writes a
 * header, the change lines allowed by a FooUserEmailSelection and a footer into a caller's
 * StringBuilder. ComposeMessagesChangeEmailBody builds the message-change body as a new string.
 */
using FO.Online;
using FO.Settings;
using FO.Utility;
using System;
using System.Linq;
using System.Text;

namespace FO.Module_Accounts {

    public class AccountFooChangeTexts {
        /// <summary>
        /// The defaults embed the tag constants declared below. Constants are fixed at compile
        /// time, so these initializers see their values despite coming first in the class.
        /// </summary>
        public static readonly string defaultAccountChangeSubject =  string.Format("Flight Office ONLINE: Změna stavu konta {0}", tagAccountName);
        public static readonly string defaulAccountChangeHeaderText = string.Format("Dobrý den{0}", Environment.NewLine);
        public static readonly string defaultAmountChangeText = string.Format("Byl změněn stav Vašeho konta. Aktuální stav: {0}", tagAmountCurrent);
        public static readonly string defaultEngHoursChangeText = string.Format("Byl změněn Váš nálet v motorové knize. Aktuální stav: {0}", tagEngHoursCurrent);
        public static readonly string defaultGldHoursChangeText = string.Format("Byl změněn Váš nálet v plachtařské knize. Aktuální stav: {0}", tagGldHoursCurrent);
        public static readonly string defaultWorkHoursChangeText = string.Format("Byl změněn počet Vašich odpracovaných brigádnických hodin. Aktuální stav: {0}", tagWorkHoursCurrent);
        public static readonly string defaultAccountChangeFooterText = string.Format("Podrobnosti a změna nastavení odběru těchto oznámení na {0}", tagFooLink);
        public static readonly string defaultMsgChangeSubject = string.Format("Flight Office ONLINE: Změna informací provozovatele {0}", tagOrganizationName);
        public static readonly string defaultMsgChangeHeaderText = string.Format("Na webu Flight Office ONLINE provozovatele {0} byly změněny následující informace:", tagOrganizationName);
        public static readonly string defaultMsgChangeFooterText = string.Format("Podrobnosti a změna nastavení odběru těchto oznámení na {0}", tagFooLink);

        /// <summary>
        /// Tags are matched by exact, case-sensitive String.Replace, so a custom template must
        /// spell them exactly as given here.
        /// </summary>
        public const string tagAccountName = "#ACCOUNTNAME#";
        public const string tagOrganizationName = "#MYORGANIZATION#";
        public const string tagFooLink = "#FOOURL#";
        public const string tagAmountCurrent = "#AMOUNTCURRENT#";
        public const string tagEngHoursCurrent = "#ENGHOURS#";
        public const string tagGldHoursCurrent = "#GLDHOURS#";
        public const string tagWorkHoursCurrent = "#WORKHOURS#";

        /// <summary>
        /// Settings come from the shared CommonSettings instance. If they are missing, an empty
        /// settings object is used instead, so GetSettingsOrDefault always has an object to read.
        /// </summary>
        public AccountFooChangeTexts() {
            _settings = CommonSettings.Instance.FooChangeTextsSettings;
            if (_settings == null) {
                _settings = new FooChangeTextsSettings();
            }
        }

        /// <summary>
        /// A null argument is handled the same way as in the parameterless constructor.
        /// </summary>
        public AccountFooChangeTexts(FooChangeTextsSettings sett) {
            _settings = sett;
            if (_settings == null) {
                _settings = new FooChangeTextsSettings();
            }
        }

        /// <summary>
        /// Each text property returns the configured template when it is non-empty, and the
        /// matching default otherwise. The result still contains the raw tags.
        /// </summary>
        public string AccountChangeSubject {
            get {
                return GetSettingsOrDefault(s => s.AccountChangeSubject, defaultAccountChangeSubject);
            }
        }

        public string AccountChangeHeaderText {
            get {
                return GetSettingsOrDefault(s => s.AccountChangeHeader, defaulAccountChangeHeaderText);
            }
        }

        public string AmountChangeText {
            get {
                return GetSettingsOrDefault(s => s.AmountChangeText, defaultAmountChangeText);
            }
        }

        public string EngHoursChangeText {
            get {
                return GetSettingsOrDefault(s => s.EngHoursChangeText, defaultEngHoursChangeText);
            }
        }

        public string GldHoursChangeText {
            get {
                return GetSettingsOrDefault(s => s.GldHoursChangeText, defaultGldHoursChangeText);
            }
        }

        public string WorkHoursChangeText {
            get {
                return GetSettingsOrDefault(s => s.WorkHoursChangeText, defaultWorkHoursChangeText);
            }
        }

        public string AccountChangeFooterText {
            get {
                return GetSettingsOrDefault(s => s.AccountChangeFooter, defaultAccountChangeFooterText);
            }
        }

        public string MsgChangeSubject {
            get {
                return GetSettingsOrDefault(s => s.MsgChangeSubject, defaultMsgChangeSubject);
            }
        }

        public string MsgChangeHeaderText {
            get {
                return GetSettingsOrDefault(s => s.MsgChangeHeader, defaultMsgChangeHeaderText);
            }
        }

        public string MsgChangeFooterText {
            get {
                return GetSettingsOrDefault(s => s.MsgChangeFooter, defaultMsgChangeFooterText);
            }
        }

        private FooChangeTextsSettings _settings;


        /// <summary>
        /// Copies the effective texts, not the raw settings, so any blank setting comes out filled
        /// with its default.
        /// </summary>
        public FooChangeTextsSettings GetNewSettings() {
            return new FooChangeTextsSettings() {
                AccountChangeSubject = AccountChangeSubject,
                AccountChangeHeader = AccountChangeHeaderText,
                AmountChangeText = AmountChangeText,
                EngHoursChangeText = EngHoursChangeText,
                GldHoursChangeText = GldHoursChangeText,
                WorkHoursChangeText = WorkHoursChangeText,
                AccountChangeFooter = AccountChangeFooterText,
                MsgChangeSubject = MsgChangeSubject,
                MsgChangeHeader = MsgChangeHeaderText,
                MsgChangeFooter = MsgChangeFooterText
            };
        }

        /// <summary>
        /// Only the three common tags are replaced here. Any value tag such as #AMOUNTCURRENT#
        /// placed in this template stays literal.
        /// </summary>
        public string GetAccountChangeSubject(string accountName, string orgName, string fooUrl) {
            return AccountChangeSubject.ReplaceCommonTags(accountName, orgName, fooUrl);
        }

        public string GetAccountChangeHeaderText(string accountName, string orgName, string fooUrl) {
            return AccountChangeHeaderText.ReplaceCommonTags(accountName, orgName, fooUrl);
        }

        /// <summary>
        /// The value tag is replaced first and the common tags afterwards. A null amount is shown
        /// as zero, formatted with two decimals plus the currency symbol.
        /// </summary>
        public string GetAmountChangeText(decimal? amount, string accountName, string orgName, string fooUrl) {
            return AmountChangeText.Replace(tagAmountCurrent,FormatAmount(amount)).ReplaceCommonTags(accountName, orgName, fooUrl);
        }

        /// <summary>
        /// The hours value is read as minutes by FormatFlightHours, so 125 becomes "2:05".
        /// </summary>
        public string GetEngHoursChangeText(int? hours, string accountName, string orgName, string fooUrl) {
            return EngHoursChangeText.Replace(tagEngHoursCurrent, FormatFlightHours(hours)).ReplaceCommonTags(accountName, orgName, fooUrl);
        }

        public string GetGldHoursChangeText(int? hours, string accountName, string orgName, string fooUrl) {
            return GldHoursChangeText.Replace(tagGldHoursCurrent, FormatFlightHours(hours)).ReplaceCommonTags(accountName, orgName, fooUrl);
        }

        /// <summary>
        /// Work hours are a decimal shown with one decimal place, unlike the minute-based flight
        /// times above.
        /// </summary>
        public string GetWorkHoursChangeText(decimal? hours, string accountName, string orgName, string fooUrl) {
            return WorkHoursChangeText.Replace(tagWorkHoursCurrent, FormatWorkHours(hours)).ReplaceCommonTags(accountName, orgName, fooUrl);
        }

        public string GetAccountChangeFooterText(string accountName, string orgName, string foolUrl) {
            return AccountChangeFooterText.ReplaceCommonTags(accountName, orgName, foolUrl);
        }

        /// <summary>
        /// Only the organization and link tags are replaced here. An account tag in a custom
        /// message template is left as is.
        /// </summary>
        public string GetMsgChangeSubject(string orgName,string fooUrl) {
            return MsgChangeSubject.Replace(tagOrganizationName, orgName).Replace(tagFooLink,fooUrl);
        }

        public string GetMsgChangeHeader(string orgName, string fooUrl) {
            return MsgChangeHeaderText.Replace(tagOrganizationName, orgName).Replace(tagFooLink, fooUrl);
        }

        public string GetMsgChangeFooter(string orgName, string fooUrl) {
            return MsgChangeFooterText.Replace(tagOrganizationName, orgName).Replace(tagFooLink, fooUrl);
        }

        /// <summary>
        /// The header is always appended. The amount line needs only its selection flag and its
        /// change flag. The three time lines also require the account type to be
        /// AccountTypes.People.ID. The footer follows a blank line and ends without a newline. The
        /// return value is true only when at least one change line was written, so false means the
        /// builder holds just the header and footer.
        /// </summary>
        public bool ComposeAccountChangeBody(FooUserEmailSelection sel, AccountFooChange changeInfo, string accountName, string orgName, string orgUrl, ref StringBuilder sb) {
            bool res = false;
            sb.AppendLine(GetAccountChangeHeaderText(accountName, orgName, orgUrl));
            if (sel.SendChangeAccountAmount && changeInfo.IsAmountChanged) { res = true; sb.AppendLine(GetAmountChangeText(changeInfo.CurrentAmount, accountName, orgName, orgUrl)); }
            if (changeInfo.AccountType == AccountTypes.People.ID && sel.SendChangeFlightTimeEng && changeInfo.IsFlightTimeEngChanged) { res = true; sb.AppendLine(GetEngHoursChangeText(changeInfo.CurrentFlightTimeEng, accountName, orgName, orgUrl)); }
            if (changeInfo.AccountType == AccountTypes.People.ID && sel.SendChangeFlightTimeGld && changeInfo.IsFlightTimeGldChanged) { res = true; sb.AppendLine(GetGldHoursChangeText(changeInfo.CurrentFlightTimeGld, accountName, orgName, orgUrl)); }
            if (changeInfo.AccountType == AccountTypes.People.ID && sel.SendChangeVoluntaryHours && changeInfo.IsVoluntaryHoursChanged) { res = true; sb.AppendLine(GetWorkHoursChangeText(changeInfo.CurrentVoluntaryHours, accountName, orgName, orgUrl)); }
            sb.AppendLine().Append(GetAccountChangeFooterText(accountName, orgName, orgUrl));
            return res;
        }

        /// <summary>
        /// Each message becomes one line of the form "Subject (orgUrl#M_Id)". For example, subject
        /// "Meeting", url "u" and id 5 give "Meeting (u#M_5)". With no messages, the body is the
        /// header, blank lines and the footer.
        /// </summary>
        public string ComposeMessagesChangeEmailBody(System.Collections.Generic.IEnumerable<FOMessage> messages, string orgName, string orgUrl) {
            StringBuilder res = new StringBuilder();
            res.Append(GetMsgChangeHeader(orgName, orgUrl));
            res.AppendLine().AppendLine();
            foreach (var msg in messages) {
                // The anchor is glued directly onto orgUrl, so the url is expected to end where a
                // fragment can start.
                res.AppendFormat("{0} ({1}#M_{2})", msg.Subject, orgUrl, msg.Id).AppendLine();
            }
            res.AppendLine().Append(GetMsgChangeFooter(orgName, orgUrl));
            return res.ToString();
        }

        /// <summary>
        /// A null value is formatted as 0. N2 uses the current culture's separators.
        /// </summary>
        public static string FormatAmount(decimal? amount) {
            return string.Format("{0:N2} {1}", amount ?? 0, CommonSettings.Instance.CurrencySymbol);
        }

        /// <summary>
        /// The value is a count of minutes, and null shows as "0:00" because emptyStringIfZero is
        /// false.
        /// </summary>
        public static string FormatFlightHours(int? hours) {
            return TotalTimeUtility.TotalMinutesToString(hours ?? 0, false);
        }

        public static string FormatWorkHours(decimal? hours) {
            return string.Format("{0:N1}", hours ?? 0);
        }

        /// <summary>
        /// Only null or empty triggers the default. A whitespace-only setting is kept and used as
        /// the template.
        /// </summary>
        private string GetSettingsOrDefault(Func<FooChangeTextsSettings, string> settingProc, string defaultString) {
            var res = settingProc(_settings);
            if (string.IsNullOrEmpty(res)) res = defaultString;
            return res;
        }
    }

    public class FooUserEmailSelection {
        public bool SendChangeAccountAmount {
            get;
            set;
        }

        public bool SendChangeFlightTimeEng {
            get;
            set;
        }

        public bool SendChangeFlightTimeGld {
            get;
            set;
        }

        public bool SendChangeVoluntaryHours {
            get;
            set;
        }

        public bool SendRelatedAccountChanges {
            get;
            set;
        }

        public bool SendMessageChanges {
            get;
            set;
        }


        /// <summary>
        /// The chained assignment sets all six switches to true, so a new selection opts into every
        /// notification.
        /// </summary>
        public FooUserEmailSelection() {
            SendChangeAccountAmount =
            SendChangeFlightTimeEng =
            SendChangeFlightTimeGld =
            SendChangeVoluntaryHours =
            SendRelatedAccountChanges =
            SendMessageChanges = true;
        }
    }

    public static class AccountFooChangeTextsExtensions {

        /// <summary>
        /// Replaces the account, organization and link tags in that order. String.Replace treats a
        /// null replacement as empty, so a null value simply removes its tag.
        /// </summary>
        public static string ReplaceCommonTags(this string text,string accountName, string orgName, string fooUrl) {
            return text.Replace(AccountFooChangeTexts.tagAccountName, accountName)
                .Replace(AccountFooChangeTexts.tagOrganizationName, orgName)
                .Replace(AccountFooChangeTexts.tagFooLink, fooUrl);
        }
    }
}
