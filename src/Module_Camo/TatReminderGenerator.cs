using System;
using System.Collections.Generic;
using System.Linq;
using FO.Module_Accounts;
using FO.Users;
using FO.Module_Lists;
using FO.Settings;
using FO.Data;

namespace FO.Module_Camo
{
    /// <summary>
    /// Class to generate enities of tat reminder emails.
    /// </summary>
    public static class TatReminderGenerator
    {
        public const string PLACEHOLDER_REGISTRATION = "#REGISTRATION#";
        public const string PLACEHOLDER_MYORGANIZATION = "#MYORGANIZATION#";
        public const string PLACEHOLDER_LASTFLIGHT = "#LASTFLIGHTDATE#";
        public const string PLACEHOLDER_CAMONUMBER = "#CAMONUMBER#";

        /// <summary>
        /// Generate entities of new tat reminder emails for airplanes
        /// </summary>
        /// <param name="airplanes">Collection of airplanes identifiers</param>
        /// <param name="days">days of last planned flight event, from last flight to today</param>
        /// <returns>Collection of tat reminder entity identifiers</returns>
        public static IEnumerable<int> GenerateEntities(IEnumerable<int> airplanes, int days)
        {
            List<int> entityIds = new List<int>();

            DataManagerTatReminder dm = new DataManagerTatReminder();
            dm.RunInDataContext(ctx =>
            {
                foreach (int id in airplanes)
                {
                    var LastFlightDate = DataManagerAirplane.GetLastFlightDate(ctx, id);     // from schedule
                    var LastReminder = DataManagerAirplane.GetTatRemindSentTime(ctx, id);    // from glTatRemind
                    var TatImportDate = DataManagerAirplane.GetLastCamoImportDate(ctx, id);  // fromm time camo import

                    DateTime dt = LastFlightDate;
                    // The newest of last flight, last reminder and last import counts, so a recent
                    // reminder or import restarts the idle period. Example: last flight 40 days
                    // ago but a reminder 5 days ago gives 5 days.
                    dt = new[] { LastFlightDate, LastReminder, TatImportDate }.Max();

                    // Whole days, truncated. Dates later than today give a negative count and
                    // never raise a reminder.
                    int d = (int)(DateTime.Today - dt).TotalDays;

                    // Strictly greater: with days = 30 an aircraft idle exactly 30 days gets no
                    // reminder.
                    if (d > days)
                    {
                        // Each reminder is saved as soon as it is made. The TAT date is the last
                        // flight, not the newer date used for the check.
                        var entity = CreateReminder(ctx, id, LastFlightDate);
                        entityIds.Add(entity.TableReminder.colTatReminderID.GetValue<int>());
                    }
                }
            });

            return entityIds;
        }

        /// <summary>
        /// Create a new reminder email entity and save it to database
        /// </summary>
        /// <param name="airplaneId">Airplane identifier</param>
        /// <param name="lastFlight">Last flight datetime</param>
        /// <returns>Tat Reminder entity</returns>
        public static EntityTatReminder CreateReminder(DataContext ctx, int airplaneId, DateTime lastFlight)
        {
            // NewEntity must run before the columns are set, since it creates the row they are
            // written to.
            var entity = new EntityTatReminder();

            entity.NewEntity();
            entity.TableReminder.colAirplaneID.Value = airplaneId;
            entity.TableReminder.colTatDate.Value = lastFlight;

            var airplane = new EntityAirplane();
            airplane.LoadByAirplaneId(ctx, airplaneId, AirplaneLoadingComplexity.Account);
            
            // The airplane is loaded with its account so its email addresses can be copied onto
            // the reminder.
            entity.LoadAirplaneEmails(ctx, airplane);

            entity.TableReminder.colSubject.Value = GetEmailSubject(airplaneId);
            entity.TableReminder.colBody.Value = GetEmailBody(airplaneId, lastFlight);

            entity.SaveEntity(ctx);
           
            return entity;
        }

        /// <summary>
        /// Generate email subject format for this airplane
        /// </summary>
        /// <param name="airplaneId">Airplane identifier</param>
        /// <returns>Email subject text assigned to this airplane.</returns>
        public static String GetEmailSubject(int airplaneId)
        {
            // The template comes from the current user's profile, so different users can produce
            // different texts. An empty or null template is returned as is.
            string emailSubject = User.Current.Profile.EmailSubjectTatReminder;
            if (!String.IsNullOrEmpty(emailSubject))    // emailSubject text may be optional
            {
                // Only the registration placeholder is replaced in the subject; any other
                // placeholder stays as literal text.
                emailSubject = emailSubject.Replace(PLACEHOLDER_REGISTRATION, GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(airplaneId));
            }

            return emailSubject;
        }

        /// <summary>
        /// Generate email body format for this airplane
        /// </summary>
        /// <param name="airplaneId">Airplane identifier</param>
        /// <returns>Email body text assigned to this airplane.</returns>
        public static String GetEmailBody(int airplaneId, DateTime lastFlightDate)
        {
            string emailBody = User.Current.Profile.EmailTextTatReminder;
            if (!String.IsNullOrEmpty(emailBody))    // emailBody text may be optional
            {
                emailBody = emailBody.Replace(PLACEHOLDER_REGISTRATION, GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(airplaneId));
                // The date uses the current culture's short date format.
                emailBody = emailBody.Replace(PLACEHOLDER_LASTFLIGHT, lastFlightDate.ToShortDateString());
                emailBody = emailBody.Replace(PLACEHOLDER_MYORGANIZATION, CommonSettings.Instance.OrganizationName);
                emailBody = emailBody.Replace(PLACEHOLDER_CAMONUMBER, CommonSettings.Instance.CAMOReferenceNumber);
            }

            return emailBody;
        }

    }
}
