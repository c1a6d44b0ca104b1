/*
 * Keeps organization records in memory as a DataTable named tblOrganization and answers lookups
 * against them. Each lookup scans every row with LINQ, matching on organization ID, account ID or
 * ICO, and returns the first match. When nothing matches, name lookups return null, the account
 * lookup returns 0 and the expiration lookups return DateTime.MinValue. The table must be filled
 * before any lookup can find a row.
 */
using System;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_Accounts
{
    public class TableOrganizationList : DataTable
    {
        public readonly DataColumn colOrganizationID = new DataColumn("OrganizationID", Type.GetType("System.Int32"));
        public readonly DataColumn colAccountID = new DataColumn("AccountID", Type.GetType("System.Int32"));
        public readonly DataColumn colOrganizationName = new DataColumn("OrganizationName", Type.GetType("System.String"));
        public readonly DataColumn colICO = new DataColumn("ICO", Type.GetType("System.String"));
        public readonly DataColumn colDIC = new DataColumn("DIC", Type.GetType("System.String"));
        public readonly DataColumn colSEEDIDExpiration = new DataColumn("SEEDIDExpiration", Type.GetType("System.DateTime"));
        public readonly DataColumn colAWNumberExpiration = new DataColumn("AWNumberExpiration", Type.GetType("System.DateTime"));
        public readonly DataColumn colProvideCamoData = new DataColumn("ProvideCamoData", Type.GetType("System.Boolean"));
        public readonly DataColumn colDownloadCamoData = new DataColumn("DownloadCamoData", Type.GetType("System.Boolean"));
        
        public TableOrganizationList()
        {
            // The array order sets the column ordinals, so OrganizationName sits at index 1 and
            // AccountID at index 2, unlike the order of the fields above.
            DataColumn[] cols = new DataColumn[] { colOrganizationID, colOrganizationName, colAccountID, colICO, colDIC, 
                colSEEDIDExpiration, colAWNumberExpiration, colProvideCamoData, colDownloadCamoData };

            Columns.AddRange(cols);

            TableName = "tblOrganization";
        }
        
        /// <summary>
        /// Returns the organization ID of every row whose AccountID is in the given array, one per
        /// matching row, so repeated organization IDs stay in the result. No match yields null
        /// rather than an empty array, so callers must check for null. Field&lt;int&gt; throws when
        /// AccountID or OrganizationID holds DBNull.
        /// </summary>
        public int[] ConvertAccountIdToOrgId(int[] accountIds)
        {
            var res = from r in this.AsEnumerable()
                      where accountIds.Contains(r.Field<int>(colAccountID))
                      select r.Field<int>(colOrganizationID);

            // Count() runs the query once and ToArray() runs it again, so a table with matches is
            // scanned twice.
            if (res.Count() > 0)
                return res.ToArray();
            else
                return null;
        }

        public string GetOrganizationName(int organizationId)
        {
            var res = from r in this.AsEnumerable()
                      where r.Field<int>(colOrganizationID) == organizationId
                      select r.Field<string>(colOrganizationName);

            return res.FirstOrDefault();
        }

        /// <summary>
        /// ICO is read through ConvertField rather than Field and compared with ==, which is an
        /// ordinal, case-sensitive match; only the first row with that ICO counts.
        /// </summary>
        public string GetOrganizationNameByIco(string ico)
        {
            var res = from r in this.AsEnumerable()
                      where r.ConvertField<string>(colICO) == ico
                      select r.ConvertField<string>(colOrganizationName);

            return res.FirstOrDefault();
        }

        public string GetOrganizationNameByAccountId(int accountId)
        {
            var res = from r in this.AsEnumerable()
                      where r.Field<int>(colAccountID) == accountId
                      select r.Field<string>(colOrganizationName);

            return res.FirstOrDefault();
        }
        /// <summary>
        /// Returns 0 when no row has this ICO, because FirstOrDefault of an int is 0.
        /// </summary>
        public int GetOrgnanizationAccountIdByIco(string ico)
        {
            var res = from r in this.AsEnumerable()
                      where r.ConvertField<string>(colICO) == ico
                      select r.Field<int>(colAccountID);

            return res.FirstOrDefault();
        }
        
    
        /// <summary>
        /// Returns DateTime.MinValue when no row has this account ID; when several rows share it,
        /// the first row in table order wins.
        /// </summary>
        public DateTime GetSeedIdExpiration(int accountId)
        {
            var res = from r in this.AsEnumerable()
                      where r.Field<int>(colAccountID) == accountId
                      select r.ConvertField<DateTime>(colSEEDIDExpiration);

            return res.FirstOrDefault();
        }
        /// <summary>
        /// Same lookup as GetSeedIdExpiration, but it reads the AW number expiration column.
        /// </summary>
        public DateTime GetAwNumberExpiration(int accountId)
        {
            var res = from r in this.AsEnumerable()
                      where r.Field<int>(colAccountID) == accountId
                      select r.ConvertField<DateTime>(colAWNumberExpiration);

            return res.FirstOrDefault();
        }
    }
}
