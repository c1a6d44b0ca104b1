/*
 * Data access for organization accounts: it loads and saves the organization entity and runs
 * lookups against tblOrganization by account ID or ICO. Instance methods open their own context
 * through RunInDataContext. Static overloads take the caller's DataContext, so they can share an
 * existing connection or transaction. Loading fills the account table first and then the
 * organization and related accounts in the same context. Saving puts all table updates in one
 * transaction, with the initial-amount steps of DataManagerAccount before and after them. IN lists
 * are built by joining integer IDs into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;

namespace FO.Module_Accounts
{
	public class DataManagerOrganization : DataManager
	{
		#region Interface

		public void LoadOrganizationByAccountId ( int accountId, EntityOrganization ds )
		{
			RunInDataContext ( ctx => LoadOrganizationByAccountId ( ctx, accountId, ds ) );
		}

		public void LoadOrganizationByAccountId ( DataContext ctx, int accountId, EntityOrganization ds )
		{
			// The callback gets the adapter from the account load and reuses it for the
			// organization table. Related accounts are looked up by the loaded account table's
			// AccountId, not by the accountId argument.
			RunLoadEntityTables ( ds.TableAccount, ds.TableAccount.colAccountID, accountId, ctx, ( x, adp ) =>
			{
				LoadRelatedTable ( ctx, adp, accountId, ds, ds.TableOrganization, ds.TableOrganization.colAccountID );
				DataManagerAccount.LoadRelatedAccounts ( ctx, ds.TableAccountsRelated, ds.TableAccount.AccountId );
			});
		}

		public void SaveOrganization ( EntityOrganization ds )
		{
			var accM = new DataManagerAccount ();
			RunInDataContextTransaction ( ctx =>
			{
				// The initial amount is discarded before the row updates and set again after them.
				// Account, organization and related-account rows are written in that order on
				// ctx.Conn and ctx.Trans, inside one transaction.
				accM.DiscardInitialAmount ( ds.TableAccount, ctx );
				UpdateEntityTable ( ds.TableAccount, ds.TableAccount.colAccountID, ctx.Conn, ctx.Trans );
				UpdateEntityTable ( ds.TableOrganization, ds.TableOrganization.colOrganizationID, ctx.Conn, ctx.Trans );
				UpdateEntityTable ( ds.TableAccountsRelated, ds.TableAccountsRelated.colAccountsRelatedID, ctx.Conn, ctx.Trans );
				accM.SetInitialAmount ( ds.TableAccount, ctx );
			});
		}

		public static string GetOrgICOByAccountID ( int accountID, DataContext ctx )
		{
			string sql = "SELECT ICO FROM tblOrganization WHERE AccountID=@AID";
			return ctx.RunSqlGetScalar<string> ( sql, CommandParam.Int ( "@AID", accountID ) );
		}

		public static int GetOrgAccountIDByICO ( string ico, DataContext ctx )
		{
			string sql = "SELECT AccountID FROM tblOrganization WHERE ICO=@ICO";
			return ctx.RunSqlGetScalar<int> ( sql, CommandParam.String ( "@ICO", ico ) );
		}

		public int GetOrgAccountIDByICO ( string ico )
		{
			string sql = "SELECT AccountID FROM tblOrganization WHERE ICO=@ICO";
			// Runs the same query as the static overload, but in a context that this method opens
			// itself.
			return RunInDataContextReturnValue<int> ( ctx => ctx.RunSqlGetScalar<int> ( sql, CommandParam.String ( "@ICO", ico ) ) );
		}

		public static int GetOrgAccountIDByICO ( string ico, out bool provideCamoData, DataContext ctx )
		{
			DataTable tbl = new DataTable ();
			int accountID = 0;
			provideCamoData = false;
			ctx.FillTable ( "SELECT AccountID, ProvideCamoData FROM tblOrganization WHERE ICO=@ICO", tbl, CommandParam.String ( "@ICO", ico ) );
			// With no match the method returns 0 and provideCamoData stays false. With several
			// matches the first returned row is used.
			if ( tbl.Rows.Count > 0 )
			{
				accountID = tbl.Rows[0].Field<int> ( "AccountID" );
				provideCamoData = tbl.Rows[ 0 ].Field<bool> ( "ProvideCamoData" );
			}
			return accountID;
		}

		/// <summary>
		/// Vrati ids organizac.
		/// </summary>
		public static int[] GetAllOrganizationsIDs ( DataContext ctx )
		{
			DataTable tbl = new DataTable ();
			// The inner join leaves out organizations whose AccountID has no row in tblAccount.
			ctx.FillTable ( "SELECT tblAccount.AccountID FROM tblOrganization INNER JOIN tblAccount ON tblAccount.AccountID=tblOrganization.AccountID", tbl );
			int [] ids = tbl.AsEnumerable ().Select ( r => r.Field<int> ( "AccountID" ) ).ToArray ();
			return ids;
		}

		public static string GetOrganizationEmail ( DataContext ctx, int orgAccountID )
		{
			string email = string.Empty;
			// An account ID of 0 skips the query and returns an empty string.
			if ( orgAccountID != 0 ) email = ctx.RunSqlGetScalar<string> ( "SELECT Email FROM tblOrganization WHERE AccountID=@AID", CommandParam.Int ( "@AID", orgAccountID ) );
			return email;
		}

		/// <summary>
		/// Nemuze se rovnat uzivatelskemu jmenu uzivatele ani jineho foa.
		/// </summary>
		public bool CheckFooLoginNameDuplicity ( string fooLoginName, int organizationId )
		{
			bool check = true;
			RunInDataContext ( ctx =>
			{
				// Leaving out this organization's own ID lets it keep its login name when it is
				// saved again. The name must also be unused in tblPeople.
				int cnt = ctx.RunSqlGetScalar<int> ( "SELECT COUNT(*) FROM tblOrganization WHERE (OrganizationID <> @OID AND FooLoginName=@LGN)",
					CommandParam.Int ( "@OID", organizationId ), CommandParam.String ( "@LGN", fooLoginName ) );

				int cntPeople = ctx.RunSqlGetScalar<int> ( "SELECT COUNT(*) FROM tblPeople WHERE FooLoginName=@LGN",
					CommandParam.String ( "@LGN", fooLoginName ) );

				check = ( cnt == 0 && cntPeople == 0 );
			});
			return check;
		}

		/// <summary>
		/// Nahraje seznam organizaci.
		/// </summary>
		public void LoadOrganizationList ( PeopleListTable tblList, IEnumerable<int> accountIDs )
		{
			// The LEFT JOIN keeps organizations that have no account row; their account fields
			// come back null.
			string sqlTmp = "SELECT {0} FROM tblOrganization LEFT JOIN tblAccount ON tblAccount.AccountID = tblOrganization.AccountID";
			if ( accountIDs != null ) sqlTmp += " WHERE tblOrganization.AccountID IN ({1})";

			// Organizations are shaped like people rows: the name goes into FirstName and LastName
			// is an empty literal, so they fit PeopleListTable.
			string fields = "tblOrganization.AccountID, OrganizationName AS FirstName, '' AS LastName, Indx, AmountActual, Email, IsFooAccess, FooLoginName, FooAdminCalendar, FooAdminOrders, FooOrders, FooTlb, tblAccount.EndingDate";
			string ids = "";
			// A null accountIDs loads every organization. An empty sequence becomes IN (NULL),
			// which matches no rows, so null and empty give different results.
			if ( accountIDs != null ) ids = accountIDs.Any () ? string.Join ( ", ", accountIDs ) : "NULL";
			string sql = string.Format ( sqlTmp, fields, ids );

			RunInDataContext ( ctx => ctx.FillTable ( sql, tblList ) );
		}

		public OrganizationFooSettings GetFooSettings ( int accountId )
		{
			var ret = new OrganizationFooSettings ();
			var tbl = new DataTable ();
			RunInDataContext (
				ctx =>
				ctx.FillTable (
					"SELECT FooShowCalendar, FooShowMessages, FooOwnerAirplanes, FooOperatorAirplanes, FooServiceAirplanes, FooCAMOAirplanes FROM tblOrganization WHERE AccountID=@AID",
					tbl, CommandParam.Int ( "@AID", accountId ) ) );

			// When no organization matches, the settings object is returned without Init.
			if ( tbl.Rows.Count > 0 ) ret.Init ( tbl.Rows[0] );

			return ret;
		}

		public IList<int> GetRelatedAirplanesAccountIDs ( int orgAccountId, bool owner, bool oper, bool service, bool camo, bool onlyForFoo = false, bool onlyUnfinished = true )
		{
			var accIDs = new List<int> ();

			var sqlList = new List<string> ();
			// Each selected role adds one OR term on the same @AID parameter. When no role is
			// selected, the method returns an empty list without querying.
			if ( owner ) sqlList.Add ( "(OwnerOrgID=@AID)" );
			if ( oper ) sqlList.Add ( "(OperatorOrgID=@AID)" );
			if ( service ) sqlList.Add ( "(ServiceOrgID=@AID)" );
			if ( camo ) sqlList.Add ( "(CamoOrgID=@AID)" );

			if ( sqlList.Count > 0 )
			{
				string sql = string.Format ( "SELECT tblAirplane.AccountID FROM tblAirplane LEFT JOIN tblAccount ON tblAccount.AccountID=tblAirplane.AccountID WHERE ({0})",
											  string.Join ( "OR", sqlList ) );
				// The OR group is in parentheses, so the AND filters apply to all of it. Here
				// sqlList is never empty, so the " AND " prefix is always used. Example: owner and
				// camo with the defaults give WHERE ((OwnerOrgID=@AID)OR(CamoOrgID=@AID)) AND
				// (EndingDate IS NULL). Because of the LEFT JOIN, airplanes without an account row
				// have a null EndingDate and count as unfinished.
				if ( onlyForFoo ) sql += string.Format ( "{0}FooForOrganization=@TRUE", sqlList.Count > 0 ? " AND " : string.Empty );
				if ( onlyUnfinished ) sql += string.Format ( "{0}(EndingDate IS NULL)", sqlList.Count > 0 ? " AND " : string.Empty );

				var tbl = new DataTable ();
				RunInDataContext ( ctx => ctx.FillTable ( sql, tbl, CommandParam.Int ( "@AID", orgAccountId ), CommandParam.Bool ( "@TRUE", true ) ) );

				accIDs.AddRange ( tbl.AsEnumerable ().Select ( r => r.Field<int> ( "AccountID" ) ) );
			}

			return accIDs;
		}

		public string[] GetOrganizationIcoForCamoDownload ()
		{
			var tbl = new DataTable ();
			RunInDataContext ( ctx => ctx.FillTable ( "SELECT ICO FROM tblOrganization WHERE DownloadCamoData=@T", tbl, CommandParam.Bool ( "@T", true ) ) );

			// Null or empty ICO values are dropped after loading, so the array holds only
			// non-empty values.
			var list = tbl.AsEnumerable ()
			              .Where ( r => ! string.IsNullOrEmpty ( r.ConvertField<string> ( "ICO" ) ) )
			              .Select ( r => r.ConvertField<string> ( "ICO" ) ).ToArray ();
			return list;
		}

		#endregion
	}
}
