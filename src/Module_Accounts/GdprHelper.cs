/*
 * Erases personal data of a person or an organization account. Name columns get ANNONYM_STR and
 * other identifying columns get DBNull. Access and registration flags are set to false. For a
 * person, the licence, expertness and instructor certificate rows are also deleted. Both paths
 * then call AnnonymizeFlights with the account id on a separate DataManagerMainBook, not through
 * the entity.
 */
using System;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Erases personal data in place on loaded entities; the caller must persist a passed entity
    /// afterwards (the overload by account id saves its own).
    /// </summary>
    public static class GdprHelper
    {
        /// <summary>
        /// Written into name columns instead of DBNull, so those columns keep a non-null value.
        /// </summary>
        public const string ANNONYM_STR = "XXXX";

        //----------------------------------------------------------------------------------
        public static void AnnonymizePeople( int accountId )
        {
            // Loads, anonymizes and saves in one call. The other overloads leave saving to the
            // caller.
            var peDs = new PeopleEntity();
            peDs.LoadEntity( accountId );
            AnnonymizePeople( peDs );
            peDs.SaveEntity();
        }

        //----------------------------------------------------------------------------------
        public static void AnnonymizePeople( PeopleEntity ds )
        {
            // The account name is replaced as well as the person's own columns.
            ds.TableAccount.colName.Value = ANNONYM_STR;

            ds.TablePeople.colBirthDate.Value = DBNull.Value;
            ds.TablePeople.colBirthPlace.Value = DBNull.Value;
            ds.TablePeople.colCity.Value = DBNull.Value;
            ds.TablePeople.colDIC.Value = DBNull.Value;
            ds.TablePeople.colEmail.Value = DBNull.Value;
            ds.TablePeople.colEmailMobil.Value = DBNull.Value;
            ds.TablePeople.colEmployerName.Value = DBNull.Value;
            ds.TablePeople.colEmployerPhone.Value = DBNull.Value;
            ds.TablePeople.colEmployerPhone2.Value = DBNull.Value;
            ds.TablePeople.colFirstName.Value = ANNONYM_STR;
            ds.TablePeople.colFooLoginName.Value = DBNull.Value;
            ds.TablePeople.colICO.Value = DBNull.Value;
            // Boolean flag columns are set to false, not DBNull.
            ds.TablePeople.colIsFooAccess.Value = false;
            ds.TablePeople.colLastName.Value = ANNONYM_STR;
            ds.TablePeople.colMobil.Value = DBNull.Value;
            ds.TablePeople.colPassportID.Value = DBNull.Value;
            ds.TablePeople.colPersonalID.Value = DBNull.Value;
            ds.TablePeople.colPhone.Value = DBNull.Value;
            ds.TablePeople.colProfession.Value = DBNull.Value;
            ds.TablePeople.colStreet.Value = DBNull.Value;
            ds.TablePeople.colTitle.Value = DBNull.Value;
            ds.TablePeople.colZip.Value = DBNull.Value;

            // ToList takes a snapshot first, so Delete is not called while the filtered row
            // sequence is still being read. Rows already deleted are excluded by UndeletedRows.
            ds.TableLicences.UndeletedRows().ToList().ForEach( r => r.Delete() );
            ds.TableExpertness.UndeletedRows().ToList().ForEach( r => r.Delete() );
            ds.TableInstrCert.UndeletedRows().ToList().ForEach( r => r.Delete() );

            // The account id is read from the entity, so the flights call runs separately from the
            // entity and from whenever the caller saves it.
            new DataManagerMainBook().AnnonymizeFlights( ds.TableAccount.colAccountID.GetValue<int>() );
        }

        //----------------------------------------------------------------------------------
        public static void AnnonymizeOrg( EntityOrganization ds )
        {
            // Unlike the person path, no child rows are deleted for an organization.
            ds.TableAccount.colName.Value = ANNONYM_STR;

            ds.TableOrganization.colCity.Value = DBNull.Value;
            ds.TableOrganization.colDIC.Value = DBNull.Value;
            ds.TableOrganization.colEmail.Value = DBNull.Value;
            ds.TableOrganization.colEmailCAMO.Value = DBNull.Value;
            ds.TableOrganization.colFax.Value = DBNull.Value;
            ds.TableOrganization.colFooLoginName.Value = DBNull.Value;
            ds.TableOrganization.colICO.Value = DBNull.Value;
            ds.TableOrganization.colIsFooAccess.Value = false;
            ds.TableOrganization.colMobil.Value = DBNull.Value;
            ds.TableOrganization.colOrganizationName.Value = ANNONYM_STR;
            ds.TableOrganization.colPhone.Value = DBNull.Value;
            ds.TableOrganization.colStreet.Value = DBNull.Value;
            ds.TableOrganization.colZip.Value = DBNull.Value;

            // Each registration number is cleared together with its expiration, and its Is flag is
            // set to false.
            ds.TableOrganization.colSEEDID.Value = DBNull.Value;
            ds.TableOrganization.colSEEDIDExpiration.Value = DBNull.Value;
            ds.TableOrganization.colIsSEEDID.Value = false;
            ds.TableOrganization.colAWNumber.Value = DBNull.Value;
            ds.TableOrganization.colAWNumberExpiration.Value = DBNull.Value;
            ds.TableOrganization.colIsAWNumber.Value = false;
            
            // Flight anonymization uses the account id here, just as in the person path.
            new DataManagerMainBook().AnnonymizeFlights( ds.TableAccount.colAccountID.GetValue<int>() );
        }
    }
}
