/*
 * Defines the person record: personal, contact, employer, tariff and access columns, with
 * AccountID tying the person to an account. Validate records error keys on individual columns
 * instead of throwing. It requires a last name, requires a login name when Foo access is on, and
 * asks DataManagerPeople whether that login is already taken. The address helpers build a single
 * display line from street, zip and city.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Lists;
using System.Text;

namespace FO.Module_Accounts
{
    public class PeopleTable : EntityDataTable
    {
        private const string TABLE_NAME = "tblPeople";

        public readonly EntityDataColumnAutoIncrement colPeopleID = new EntityDataColumnAutoIncrement("PeopleID");
        /// <summary>
        /// PeopleLicenceQualificationTable reads this value from EntityRow to run its
        /// right-restriction checks.
        /// </summary>
        public readonly EntityDataColumn colAccountID = new EntityDataColumn("AccountID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colFirstName = new EntityDataColumn("FirstName", typeof(string));
        public readonly EntityDataColumn colLastName = new EntityDataColumn("LastName", typeof(string));
        public readonly EntityDataColumn colTitle = new EntityDataColumn("Title", typeof(string));
        public readonly EntityDataColumn colBirthDate = new EntityDataColumn("BirthDate", typeof(DateTime));
        public readonly EntityDataColumn colBirthPlace = new EntityDataColumn("BirthPlace", typeof(string));
        public readonly EntityDataColumn colPersonalID = new EntityDataColumn("PersonalID", typeof(string));
        public readonly EntityDataColumn colPassportID = new EntityDataColumn("PassportID", typeof(string));
        public readonly EntityDataColumn colPhone = new EntityDataColumn("Phone", typeof(string));
        public readonly EntityDataColumn colMobil = new EntityDataColumn("Mobil", typeof(string));
        public readonly EntityDataColumn colEmail = new EntityDataColumn("Email", typeof(string));
        public readonly EntityDataColumn colEmailMobil = new EntityDataColumn("EmailMobil", typeof(string));
        public readonly EntityDataColumn colInsertDocument = new EntityDataColumn("InsertDocument", typeof(string));
        public readonly EntityDataColumn colEndingDocument = new EntityDataColumn("EndingDocument", typeof(string));
        public readonly EntityDataColumn colCity = new EntityDataColumn("City", typeof(string));
        public readonly EntityDataColumn colStreet = new EntityDataColumn("Street", typeof(string));
        public readonly EntityDataColumn colZip = new EntityDataColumn("Zip", typeof(string));
        public readonly EntityDataColumn colCountry = new EntityDataColumn("Country", typeof(string));
        public readonly EntityDataColumn colEmployerName = new EntityDataColumn("EmployerName", typeof(string));
        public readonly EntityDataColumn colEmployerPhone = new EntityDataColumn("EmployerPhone", typeof(string));
        public readonly EntityDataColumn colEmployerPhone2 = new EntityDataColumn("EmployerPhone2", typeof(string));
        public readonly EntityDataColumn colProfession = new EntityDataColumn("Profession", typeof(string));
        public readonly EntityDataColumn colTariffCode = new EntityDataColumn("TariffCode", typeof(string));
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        public readonly EntityDataColumn colPayInAdvance = new EntityDataColumn("PayInAdvance", typeof(bool));
        public readonly EntityDataColumn colMemberTariffCode = new EntityDataColumn("MemberTariffCode", typeof(string));
        public readonly EntityDataColumn colICO = new EntityDataColumn("ICO", typeof(string));
        public readonly EntityDataColumn colDIC = new EntityDataColumn("DIC", typeof(string));
        public readonly EntityDataColumn colParaTariffCode = new EntityDataColumn("ParaTariffCode", typeof(string));
        public readonly EntityDataColumn colParaPriceListTariffCode = new EntityDataColumn("ParaPriceListTariffCode", typeof(string));
        public readonly EntityDataColumn colParaUsePriceList = new EntityDataColumn("ParaUsePriceList", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colNoWatchLicences = new EntityDataColumn("NoWatchLicences", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// Turns on both login-name checks in Validate; with it false, FooLoginName is not checked.
        /// </summary>
        public readonly EntityDataColumn colIsFooAccess = new EntityDataColumn("IsFooAccess", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// Checked in Validate for presence and for duplicates whenever IsFooAccess is on.
        /// </summary>
        public readonly EntityDataColumn colFooLoginName = new EntityDataColumn("FooLoginName", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colFooAdminCalendar = new EntityDataColumn("FooAdminCalendar", typeof(bool));
        public readonly EntityDataColumn colParachuteTypeID = new EntityDataColumn("ParachuteTypeID", typeof(int));
        public readonly EntityDataColumn colFooOrders = new EntityDataColumn("FooOrders", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooAdminOrders = new EntityDataColumn("FooAdminOrders", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooGenericEvents = new EntityDataColumn("FooGenericEvents", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooTlb = new EntityDataColumn("FooTlb", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colTmgToEngLogbook = new EntityDataColumn("TmgToEngLogbook", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colTmgToGldLogbook = new EntityDataColumn("TmgToGldLogbook", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colImgSignature = new EntityDataColumn("ImgSignature", typeof(string)) { Copy = false };
        /// <summary>
        /// Defaults to true, unlike the other Foo flags, which default to false.
        /// </summary>
        public readonly EntityDataColumn colFooMessages = new EntityDataColumn("FooMessages", typeof(bool)) { DefaultValue = true };

        public PeopleTable()
            : base()
        {
            // The array order sets the order in which the columns appear in the table.
            EntityDataColumn[] columns = new EntityDataColumn[] {
                this.colPeopleID ,
                this.colAccountID ,
                this.colFirstName ,
                this.colLastName ,
                this.colTitle,
                this.colBirthDate,
                this.colBirthPlace,
                this.colPersonalID,
                this.colPassportID,
                this.colPhone,
                this.colMobil,
                this.colEmail,
                this.colEmailMobil,
                this.colInsertDocument,
                this.colEndingDocument,
                this.colCity,
                this.colStreet,
                this.colZip,
                this.colCountry ,
                this.colEmployerName,
                this.colEmployerPhone,
                this.colEmployerPhone2,
                this.colProfession,
                this.colTariffCode,
                this.colNote,
                this.colPayInAdvance,
                this.colMemberTariffCode,
                this.colICO,
                this.colDIC,
                this.colParaTariffCode,
                this.colParaPriceListTariffCode,
                this.colParaUsePriceList,
                this.colNoWatchLicences,
                this.colIsFooAccess,
                this.colFooLoginName,
                this.colFooAdminCalendar,
                this.colParachuteTypeID,
                this.colFooOrders,
                this.colFooAdminOrders,
                this.colFooGenericEvents,
                this.colFooTlb,
                this.colTmgToEngLogbook,
                this.colTmgToGldLogbook,
                this.colImgSignature,
                this.colFooMessages,
            };
            this.Columns.AddRange(columns);
            this.TableName = PeopleTable.TABLE_NAME;
            (this.colPayInAdvance).DefaultValue = false;
        }

        /// <summary>
        /// Errors are set as string keys on columns, so several can pile up in one call. The two
        /// FooLoginName errors exclude each other, because one needs a blank login and the other a
        /// non-blank one.
        /// </summary>
        public override void Validate()
        {
            // Null or empty last names are flagged; a last name made only of whitespace passes
            // this test.
            if (string.IsNullOrEmpty(this.colLastName.GetValue<string>()))
            {
                this.colLastName.Error = "error_setLastName";
            }

            var loginName = this.colFooLoginName.GetValue<string>();
            if (this.colIsFooAccess.GetValue<bool>() && string.IsNullOrWhiteSpace(loginName))
            {
                this.colFooLoginName.Error = "error_fooAccessEmail";
            }

            // kontrola duplicitního jména
            if (this.colIsFooAccess.GetValue<bool>() && !string.IsNullOrWhiteSpace(loginName))
            {
                // The check receives the login name and the person's own PeopleID; a false result
                // marks the login as a duplicate.
                var dm = new DataManagerPeople();
                bool cr = dm.CheckFooLoginNameDuplicity(this.colFooLoginName.GetValue<string>(), this.colPeopleID.GetValue<int>());
                if (!cr)
                {
                    this.colFooLoginName.Error = "error_fooAccessEmailDuplicity";
                }
            }
        }

        public int PeopleId { get { return this.colPeopleID.GetValue<int>(); } }

        /// <summary>
        /// With every row deleted, the result is an empty string; otherwise EntityRow is formatted.
        /// </summary>
        public string GetAddressString()
        {
            if (this.UndeletedRows().Count() > 0)
                return this.GetAddressLine(this.EntityRow);
            else
                return string.Empty;
        }

        /// <summary>
        /// Builds "street, zip, city", leaving out the blank parts. Example: street "Main 1", zip
        /// "12345", city "Town" gives "Main 1, 12345, Town"; city alone gives "Town"; zip alone
        /// gives "12345, " with the separator left in.
        /// </summary>
        public string GetAddressLine(DataRow row)
        {
            string street = DataUtility.ConvertField<string>(row, this.colStreet);
            string city = DataUtility.ConvertField<string>(row, this.colCity);
            string zip = DataUtility.ConvertField<string>(row, this.colZip);

            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(street))
            {
                sb.Append(street);
            }

            // The separator after the street appears only when a street was written and a zip or
            // city follows.
            if (sb.Length > 0)
            {
                if (!string.IsNullOrEmpty(city) || !string.IsNullOrEmpty(zip))
                {
                    sb.Append(", ");
                }
            }

            //v případě použití zip, ho dám jako první do řádku
            if (!string.IsNullOrEmpty(zip))
            {
                // The zip always carries a trailing ", ", even when no city follows.
                sb.AppendFormat("{0}, ", zip);
            }

            if (!string.IsNullOrEmpty(city))
            {
                sb.Append(city);
            }
            return sb.ToString();
        }
    }
}
