/*
 * Extension methods for DevExpress report binding and calculated-field events. Each replaces a
 * numeric ID in the event value with display text from the global lookup lists. Each method
 * converts the ID to int with DataUtility.ConvertValue, looks it up and writes the result into
 * e.Value. Most leave the value untouched when the ID is 0. AggregateKindIdToName,
 * AggregateActivityIdToName, GetLicenceTypeName and GetQualificationTypeName look up every ID,
 * including 0. The GetValueEventArgs overloads read the ID from a named field through
 * AggregateReportUtility.GetId instead of from e.Value.
 */
using DevExpress.XtraReports.UI;

namespace FO.Module_Accounts.Reports
{
    public static class AccountReportUtility
    {
        /// <summary>
        /// On entry e.Value holds the organization ID, and on exit it holds the name. An ID of 0
        /// leaves the raw value in place.
        /// </summary>
        public static void OrganizationIdToName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.OrganizationList.TableList.GetOrganizationName(id);
            }
        }

        /// <summary>
        /// The ID here is an account ID, resolved through the organization list's lookup by account
        /// ID.
        /// </summary>
        public static void OrganizationAccountIdToName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.OrganizationList.TableList.GetOrganizationNameByAccountId(id);
            }
        }

        public static void AccountIdToAccountName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountName(id);
            }
        }

        /// <summary>
        /// Unlike the binding overload, this one calls GetFriendlyAccountName, so the text can
        /// differ from AccountIdToAccountName on a BindingEventArgs.
        /// </summary>
        public static void AccountIdToAccountName(this GetValueEventArgs e, string idField)
        {
            int id = AggregateReportUtility.GetId(e, idField);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AccountLookupList.TableList.GetFriendlyAccountName(id);
            }
        }

        /// <summary>
        /// Swaps the ID for the account's index from the account lookup list.
        /// </summary>
        public static void AccountIdToIndex(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountIndex(id);
            }
        }

        public static void AirplaneIdToRegistration(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(id);
            }
        }

        /// <summary>
        /// Calculated-field variant: the ID comes from idField of the current row, and the
        /// registration is written into e.Value.
        /// </summary>
        public static void AirplaneIdToRegistration(this GetValueEventArgs e, string idField)
        {
            int id = AggregateReportUtility.GetId(e, idField);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AirplaneLookupList.TableAirplanes.GetRegistration(id);
            }
        }

        public static void AirplaneKindIdToName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AirplaneKindList.TableList.GetKindName(id);
            }
        }

        public static void AirplaneTypeIdToName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AirplaneTypeList.TableList.GetTypeName(id);
            }
        }

        /// <summary>
        /// Resolves the type through the airplane list, so the input is an airplane ID, not a type
        /// ID as in AirplaneTypeIdToName.
        /// </summary>
        public static void AirplaneIdToTypeName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.AirplaneLookupList.TableAirplanes.GetTypeName(id);
            }
        }

        /// <summary>
        /// There is no zero check: 0 is passed to the lookup, and the value becomes whatever the
        /// list returns for it.
        /// </summary>
        public static void AggregateKindIdToName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            e.Value = Module_Lists.GlobalLists.AggregateKindList.TableList.GetAggregateKindName(id);
        }

        public static void AggregateActivityIdToName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            e.Value = Module_Lists.GlobalLists.AggregateActivityList.TableList.GetActivityName(id);
        }

        public static void ParachuteTypeIdToName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            if (id != 0)
            {
                e.Value = Module_Lists.GlobalLists.ParachuteTypeList.TableList.GetParachuteTypeName(id);
            }
        }

        /// <summary>
        /// There is no zero check, as in AggregateKindIdToName.
        /// </summary>
        public static void GetLicenceTypeName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            e.Value = Module_Lists.GlobalLists.LicenceTypeList.TableList.GetLicenceTypeName(id);
        }

        /// <summary>
        /// There is no zero check, as in AggregateKindIdToName.
        /// </summary>
        public static void GetQualificationTypeName(this BindingEventArgs e)
        {
            int id = FO.Data.DataUtility.ConvertValue<int>(e.Value);
            e.Value = Module_Lists.GlobalLists.QualificationTypeList.TableList.GetQualificationTypeName(id);
        }
    }
}
