using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;

using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Accounts
{
    /// <summary>
    /// Class of data manager of AccountInterest object.
    /// </summary>
    public class DataManagerAccountInterest : DataManager
    {
        /// <summary>
        /// Loads whole AccountInterest object into specified tables/data rows.
        /// </summary>
        public void LoadAccountInterest(EntityAccountInterest ds, int accountInterestId)
        {
            // The interest row is loaded first, and its items are then loaded by the same
            // AccountInterestID in the callback.
            RunLoadEntityTables(ds.TableInterest, ds.TableInterest.colAccountInterestID, accountInterestId,
                (Database db, DbConnection conn, DbDataAdapter adp) =>
                {
                    LoadRelatedTable(db, conn, adp, accountInterestId, ds, ds.TableItems, ds.TableItems.colAccountInterestID);
                });
        }

        /// <summary>
        /// Save loaded AccountInterest object.
        /// </summary>
        public void SaveAccountInterest(EntityAccountInterest ds)
        {
            // Both tables are written in one transaction, so a failure in either leaves neither
            // saved.
            RunInDataContextTransaction((DataContext ctx) =>
            {
                // The parent interest row goes before its items, so that items are never written
                // ahead of the row they refer to.
                DataManager.UpdateEntityTable(ds.TableInterest, ds.TableInterest.colAccountInterestID, ctx);
                DataManager.UpdateEntityTable(ds.TableItems, ds.TableItems.colAccountInterestItemID, ctx);
            });
        }

        /// <summary>
        /// Mark loaded AccountInterest object as deleted and save. 
        /// </summary>
        public void DeleteAccountInterest(EntityAccountInterest ds)
        {
            // Only the interest row is marked deleted here. Item rows are written with whatever
            // state they already hold.
            ds.TableInterest.EntityRow.Delete();
            SaveAccountInterest(ds);
        }

        /// <summary>
        /// Gets table of account IDs and names. Depending on specified account types. 
        /// </summary>
        public DataTable GetAccountIDs(bool isPeople, bool isAirplane, bool isOrganization, bool isOther)
        {
            DataTable tbl = new DataTable();

            List<string> accountTypes = new List<string>();

            if (isPeople) { accountTypes.Add(AccountTypes.People.ID); }
            if (isAirplane) { accountTypes.Add(AccountTypes.Airplane.ID); }
            if (isOrganization) { accountTypes.Add(AccountTypes.Organization.ID); }
            if (isOther) { accountTypes.Add(AccountTypes.Others.ID); }

            // With no type selected, no query runs and the returned table has no columns and no
            // rows.
            if (accountTypes.Count > 0)
            {
                RunInDataContext((DataContext ctx) =>
                {
                    // Three selected types give the clause IN ('p', 'a', 'o'), built from the
                    // AccountTypes IDs joined with "', '".
                    string sql = string.Format("SELECT AccountID, AccountName FROM tblAccount WHERE AccountType IN ('{0}')", string.Join("', '", accountTypes));
                    ctx.FillTable(sql, tbl);
                });
            }

            return tbl;
        }

        /// <summary>
        /// Gets table of accountIDs, AccountNames. Depending on specified account IDs <paramref name="accountIds"/>. 
        /// </summary>
        public DataTable GetAccountIDs(IEnumerable<int> accountIds)
        {
            DataTable tbl = new DataTable();

            string sql = "SELECT AccountID, AccountName FROM tblAccount";

            // A null or empty ID list leaves out the WHERE clause, so every account is returned.
            if (accountIds != null && accountIds.Count() > 0)
            {
                // IDs 3 and 7 give " WHERE AccountID IN (3, 7)".
                sql += string.Format(" WHERE AccountID IN ({0})", string.Join(", ", accountIds));
            }

            RunInDataContext((ctx) =>
            {
                ctx.FillTable(sql, tbl);
            });

            return tbl;
        }

        /// <summary>
        /// Delete items of specified account interest.
        /// </summary>
        public static void DeleteItems(int accountInterestId, DataContext ctx)
        {
            ctx.RunSql("DELETE FROM tblAccountInterestItem WHERE AccountInterestID=@AID", CommandParam.Int("@AID", accountInterestId));
        }

    }
}
