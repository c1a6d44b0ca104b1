/*
 * Extension helpers that read a scheduler appointment's custom fields as typed values and decide
 * whether a given account may see its details. The permission checks build on the typed readers,
 * which all go through GetCustomValue and ConvertValue. AccountHasPermissionToDetails sends
 * airplane reservations to the reservation rule and every other label to the generic-event rule.
 */
using System;
using System.Linq;
using DevExpress.XtraScheduler;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Calendar
{
    public static class AppointmentExtensions
    {
        /// <summary>
        /// Dispatches on the label only; the publicity level is judged inside the chosen rule.
        /// </summary>
        public static bool AccountHasPermissionToDetails(this Appointment apt, int accountId)
        {
            if (apt.GetLabelId() == EntityCalendarEvent.LabelIdAirplaneReservation)
            {
                return apt.AccountHasPermissionToReservationDetails(accountId);
            }
            else
            {
                return apt.AccountHasPermissionToGenericEventDetails(accountId);
            }
        }

        public static bool AccountHasPermissionToReservationDetails(this Appointment apt, int accountId)
        {
            // Publicity above OnlyInvolvedAccounts opens the details to everyone. At exactly that
            // level only the creator, either pilot or an account listed among the resources may
            // see them. Any lower level denies everyone. For example, at that level account 5
            // passes if PilotAccountID is 5, even when it is not a resource.
            if (apt.GetPublicityLevel() > PublicityLevel.OnlyInvolvedAccounts.Level)
            {
                return true;
            }
            else if (apt.GetPublicityLevel() == PublicityLevel.OnlyInvolvedAccounts.Level)
            {
                if (apt.GetCreateAccountID() == accountId
                    || apt.GetPilotAccountID() == accountId
                    || apt.GetPilot2AccountID() == accountId 
                    || apt.ResourceIds.Contains(accountId))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool AccountHasPermissionToGenericEventDetails(this Appointment apt, int accountId)
        {
            // Any level above None is needed first. Then either self-insert is enabled, which
            // opens the event to every account, or the account must already be a resource.
            if (apt.GetPublicityLevel() > PublicityLevel.None.Level)
            {
                if (apt.EnableSelfInsert() || apt.ResourceIds.Contains(accountId))
                {
                    return true;
                }
            }

            return false;
        }

        public static int GetId(this Appointment apt)
        {
            // A null or non-numeric id yields 0 instead of throwing, so 0 doubles as "no usable
            // id".
            int id = 0;
            if(apt.Id != null)
                int.TryParse(apt.Id.ToString(), out id);
            return id;
        }

        public static int GetId(this Resource res)
        {
            int id = 0;
            if(res.Id != null)
                int.TryParse(res.Id.ToString(), out id);
            return id;
        }

        public static int GetLabelId(this Appointment apt)
        {
            return apt.LabelKey.ConvertValue<int>();
        }

        public static int RelatedRecordId(this Appointment apt)
        {
            return apt.GetCustomValue<int>("RelatedRecordId");
        }

        public static bool IsConfirmed(this Appointment apt)
        {
            return apt.GetCustomValue<bool>("IsConfirmed");
        }

        public static bool IsRefused(this Appointment apt)
        {
            return apt.GetCustomValue<bool>("IsRefused");
        }

        public static bool IsExceedLimitsAirplane(this Appointment apt)
        {
            return apt.GetCustomValue<bool>("ExceedLimitsAirplane");
        }

        public static bool IsExceedLimitsLicence(this Appointment apt)
        {
            return apt.GetCustomValue<bool>("ExceedLimitsLicence");
        }

        public static bool IsExceedLimitsAccount(this Appointment apt)
        {
            return apt.GetCustomValue<bool>("ExceedLimitsAccount");
        }

        public static int GetAirplaneId(this Appointment apt)
        {
            return apt.GetCustomValue<int>("AirplaneID");
        }

        public static int GetPilotAccountID(this Appointment apt)
        {
            return apt.GetCustomValue<int>("PilotAccountID");
        }

        public static int GetPilot2AccountID(this Appointment apt)
        {
            return apt.GetCustomValue<int>("Pilot2AccountID");
        }

        public static int GetCreateAccountID(this Appointment apt)
        {
            return apt.GetCustomValue<int>("CreateAccountID");
        }

        public static int GetPublicityLevel(this Appointment apt)
        {
            return apt.GetCustomValue<int>("PublicityLevel");
        }

        public static bool EnableSelfInsert(this Appointment apt)
        {
            return apt.GetCustomValue<bool>("EnableResourcesSelfInsert");
        }

        public static bool IsInternal(this Appointment apt)
        {
            return apt.GetCustomValue<bool>("IsInternal");
        }

        public static string CustomColor(this Appointment apt)
        {
            return apt.GetCustomValue<string>("CustomColor");
        }

        public static T GetCustomValue<T>(this Appointment apt, string key)
        {
            // Reads the custom field by name and converts it to T; each typed getter above is a
            // thin wrapper over this with a fixed key.
            var value = apt.CustomFields[key];
            return value.ConvertValue<T>();
        }

        public static bool ResourcesContainsAirplanes(this Appointment apt, params int[] airplanesIds)
        {            
            // A null or empty id list returns false. Each airplane id is first translated to its
            // account id, because the resource list holds account ids, and the method stops at the
            // first match. Cast<int> requires every resource id to be a boxed int when it is
            // enumerated.
            if (airplanesIds != null)
            {
                var accountIds = apt.ResourceIds.Cast<int>();
                foreach (int airplaneId in airplanesIds)
                {
                    var accountId = GlobalLists.AirplaneLookupList.TableAirplanes.GetAccountIdByAirplaneId(airplaneId);
                    if (accountIds.Contains(accountId))
                        return true;
                }
            }            
            return false;
        }
    }
}
