/*
 * Defines the organization table: its columns with their defaults and copy flags, its table name,
 * and a Validate check that reads values through the columns' GetValue. Validation records errors
 * on individual columns rather than throwing. The name must be present, and when the access flag
 * is on, the login name must be non-blank and must pass a duplicity check made through
 * DataManagerOrganization.
 */
using System;
using System.ComponentModel;
using System.Data;
using FO.Data;

namespace FO.Module_Accounts
{
    public class OrganizationTable : EntityDataTable
    {
        /// <summary>
        /// Assigned to TableName in the constructor.
        /// </summary>
        private const string TABLE_NAME = "tblOrganization";

        // Columns
        public readonly EntityDataColumnAutoIncrement colOrganizationID = new EntityDataColumnAutoIncrement("OrganizationID");
        /// <summary>
        /// AccountID, the login name, and the SEEDID and AWNumber fields with their flags are the
        /// columns marked Copy = false.
        /// </summary>
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colOrganizationName = new EntityDataColumn("OrganizationName", typeof(string));
        public readonly EntityDataColumn colICO = new EntityDataColumn("ICO", typeof(string));
        public readonly EntityDataColumn colDIC = new EntityDataColumn("DIC", typeof(string));
        public readonly EntityDataColumn colEmail = new EntityDataColumn("Email", typeof(string));
        public readonly EntityDataColumn colPhone = new EntityDataColumn("Phone", typeof(string));
        public readonly EntityDataColumn colFax = new EntityDataColumn("Fax", typeof(string));
        public readonly EntityDataColumn colMobil = new EntityDataColumn("Mobil", typeof(string));
        public readonly EntityDataColumn colCity = new EntityDataColumn("City", typeof(string));
        public readonly EntityDataColumn colStreet = new EntityDataColumn("Street", typeof(string));
        public readonly EntityDataColumn colZip = new EntityDataColumn("Zip", typeof(string));
        public readonly EntityDataColumn colCountry = new EntityDataColumn("Country", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        public readonly EntityDataColumn colEmailCAMO = new EntityDataColumn("EmailCAMO", typeof(string));
        /// <summary>
        /// When this flag is true, Validate requires FooLoginName to be non-blank and to pass the
        /// duplicity check.
        /// </summary>
        public readonly EntityDataColumn colIsFooAccess = new EntityDataColumn("IsFooAccess", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooLoginName = new EntityDataColumn("FooLoginName", typeof(string)) { Copy = false };
        /// <summary>
        /// New rows start with the calendar, message and airplane flags on, and with FooOrders,
        /// FooAdminOrders, the calendar airplane filter, the CAMO data flags and FooTlb off.
        /// </summary>
        public readonly EntityDataColumn colFooAdminCalendar = new EntityDataColumn("FooAdminCalendar", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colFooShowCalendar = new EntityDataColumn("FooShowCalendar", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colFooShowMessages = new EntityDataColumn("FooShowMessages", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colFooOwnerAirplanes = new EntityDataColumn("FooOwnerAirplanes", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colFooOperatorAirplanes = new EntityDataColumn("FooOperatorAirplanes", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colFooServiceAirplanes = new EntityDataColumn("FooServiceAirplanes", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colFooCAMOAirplanes = new EntityDataColumn("FooCAMOAirplanes", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colFooOrders = new EntityDataColumn("FooOrders", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooAdminOrders = new EntityDataColumn("FooAdminOrders", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colSEEDID = new EntityDataColumn("SEEDID", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colAWNumber = new EntityDataColumn("AWNumber", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colIsSEEDID = new EntityDataColumn("IsSEEDID", typeof(bool)) { Copy = false, DefaultValue = false };
        public readonly EntityDataColumn colIsAWNumber = new EntityDataColumn("IsAWNumber", typeof(bool)) { Copy = false, DefaultValue = false };
        /// <summary>
        /// The expiration dates have no default and are not checked by Validate.
        /// </summary>
        public readonly EntityDataColumn colSEEDIDExpiration = new EntityDataColumn("SEEDIDExpiration", typeof(DateTime));
        public readonly EntityDataColumn colAWNumberExpiration = new EntityDataColumn("AWNumberExpiration", typeof(DateTime));
        public readonly EntityDataColumn colFooCalendarAirplaneFilter = new EntityDataColumn("FooCalendarAirplaneFilter", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colProvideCamoData = new EntityDataColumn("ProvideCamoData", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colDownloadCamoData = new EntityDataColumn("DownloadCamoData", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooTlb = new EntityDataColumn("FooTlb", typeof(bool)) { DefaultValue = false };

        // Constructor

        public OrganizationTable()
            : base()
        {
            // The array order fixes the column ordinals, so ICO and DIC sit after Note rather than
            // where their fields are declared.
            EntityDataColumn[] entityDataColumns = new EntityDataColumn[] {
                this.colOrganizationID,
                this.colAccountID,
                this.colOrganizationName,
                this.colEmail,
                this.colPhone,
                this.colFax,
                this.colMobil,
                this.colCity,
                this.colStreet,
                this.colZip,
                this.colCountry,
                this.colNote,
                this.colICO,
                this.colDIC,
                this.colEmailCAMO,
                colIsFooAccess,
                colFooLoginName,
                colFooAdminCalendar,
                colFooShowCalendar,
                colFooShowMessages,
                colFooOwnerAirplanes,
                colFooOperatorAirplanes,
                colFooServiceAirplanes,
                colFooCAMOAirplanes,
                colFooOrders,
                colFooAdminOrders,
                colSEEDID,
                colAWNumber,
                colIsSEEDID,
                colIsAWNumber,
                colSEEDIDExpiration,
                colAWNumberExpiration,
                colFooCalendarAirplaneFilter,
                colProvideCamoData,
                colDownloadCamoData,
                colFooTlb
            };

            Columns.AddRange(entityDataColumns);
            TableName = TABLE_NAME;
        }

        // Data validation

        public override void Validate()
        {
            // IsNullOrEmpty lets a name made only of spaces pass, whereas the login name below is
            // tested with IsNullOrWhiteSpace. Errors are set on the column and validation
            // continues, so several columns can carry errors at once.
            if (string.IsNullOrEmpty(colOrganizationName.GetValue<string>()))
                colOrganizationName.Error = "err_setOrganizationName";

            var fooLoginName = colFooLoginName.GetValue<string>();

            // With access on, a blank login name gets the missing-value error. The next check
            // cannot run in that case because the two conditions exclude each other, so at most
            // one of the two login errors is set.
            if (colIsFooAccess.GetValue<bool>() && string.IsNullOrWhiteSpace(fooLoginName))
                colFooLoginName.Error = "error_fooAccessEmail";

            if (colIsFooAccess.GetValue<bool>() && !string.IsNullOrWhiteSpace(fooLoginName)) {
                // The data manager is queried only when access is on and a login name is given, so
                // other rows validate without it. The row's own OrganizationID is sent along with
                // the name, and a false result sets the duplicity error.
                var dm = new DataManagerOrganization();

                if (!dm.CheckFooLoginNameDuplicity(colFooLoginName.GetValue<string>(), colOrganizationID.GetValue<int>()))
                    colFooLoginName.Error = "error_fooAccessEmailDuplicity";
            }
        }
        /// <summary>
        /// Reads the auto-increment key through the column's GetValue&lt;int&gt;.
        /// </summary>
        public int OrganizationId
        {
            get { return colOrganizationID.GetValue<int>(); }
        }
    }
}
