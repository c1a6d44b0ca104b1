/*
 * Reads and writes account rows in tblAccount and related tables through DataContext. It covers
 * index allocation, stored balances, name and email lookups, related-account loading and a
 * periodic snapshot of per-account figures. Many lookups come in pairs: a static or context-taking
 * method runs the SQL, and an instance wrapper opens a context with RunInDataContext and forwards
 * to it, so callers already inside a context or transaction can reuse theirs. Email lookups first
 * read each account's AccountType and then query tblPeople or tblOrganization to match.
 * SetFooAccountsChanges shifts the current Foo columns into the previous ones before recomputing
 * them, and GetAllAccountsFooChange reads both sets back.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Text;

using CommandParam = FO.Data.CommandParam;
using FO.Data;
using FO.Gen;
using FO.Module_MainBooks;
#endregion


namespace FO.Module_Accounts
{
  /// <summary>
  /// Inherits DB and the RunInDataContext helpers from DataManager; the instance wrappers below use
  /// them to open a context for a single call.
  /// </summary>
  public class DataManagerAccount : DataManager
  {
    /// <summary>
    /// Column names reused by LoadRelatedAccountInfo when it copies account dates into a row of
    /// another table.
    /// </summary>
    public const string INSERT_DATE_FIELD = "InsertDate";
    public const string ENDING_DATE_FIELD = "EndingDate";


    #region Static Methods

    /// <summary>
    /// Returns the lowest free index that is accountType.IndexLength digits long. It checks against
    /// the indexes of all accounts regardless of type, because GetAllIndexes is given null. With
    /// IndexLength 3 the candidates run from 001 to 999, and if 001, 002 and 004 exist the result
    /// is 003. When every candidate is taken the empty string is returned, so callers must treat
    /// that as no index available.
    /// </summary>
    public string GenerateNewIndex(AccountTypeInfo accountType)
    {
      string newIndex = string.Empty;

      string[] existIndexes = GetAllIndexes(null);

      var maxIndx = (int)Math.Pow(10, accountType.IndexLength) - 1;
      for (int a = 0; a < maxIndx; a++)
      {
        // Candidates are zero-padded so they compare equal to stored text values such as 007; an
        // unpadded 7 would never match.
        string indx = (a + 1).ToString().PadLeft(accountType.IndexLength, '0');

        if (!existIndexes.Contains(indx))
        {
          newIndex = indx;
          break;
        }
      }

      return newIndex;
    }


    #region Initial Amount
    /// <summary>
    /// Reverses the initial-amount bookings for the account in tbl through
    /// AccountingManager.Discard. It works on a copy reloaded from the database by ID, so what gets
    /// discarded is the stored state, not any unsaved edits held in tbl.
    /// </summary>
    public void DiscardInitialAmount(TableAccount tbl, DataContext ctx)
    {
      if (!tbl.IsLoaded)
        return;
      // Reading column values from a deleted DataRow throws, so deleted rows are skipped before
      // colAccountID is read.
      if (tbl.EntityRow.RowState == DataRowState.Deleted)
        return;

      var accMgr = new AccountingManager();


      var accountId = tbl.colAccountID.GetValue<int>();
      var accTbl = LoadAccountTable(accountId, ctx);
      // Discard runs only when the reload filled the table; for IDs of zero or less
      // LoadAccountTable runs no query at all.
      if (accTbl.IsLoaded)
      {
        accMgr.Discard(accTbl, ctx);
      }
    }

    /// <summary>
    /// Books the initial amount from the in-memory tbl through AccountingManager.Apply, unlike
    /// DiscardInitialAmount, which works on the stored copy.
    /// </summary>
    public void SetInitialAmount(TableAccount tbl, DataContext ctx)
    {
      if (!tbl.IsLoaded)
        return;
      if (tbl.EntityRow.RowState == DataRowState.Deleted)
        return;

      var accMgr = new AccountingManager();

      accMgr.Apply(tbl, ctx);
    }
    #endregion


    #region Account Amount
    /// <summary>
    /// Overwrites AmountActual for one account with the given value rather than adding to it; no
    /// other column changes.
    /// </summary>
    public static void SetAccountAmount(int accountId, decimal amount, DataContext ctx)
    {
      const string sqlUpdate = "UPDATE tblAccount SET AmountActual=@AMT WHERE AccountID=@AID";
      ctx.RunSql(sqlUpdate, CommandParam.Currency("@AMT", amount), CommandParam.Int("@AID", accountId));
    }

    public static decimal GetAccountAmount(int accountId, DataContext ctx)
    {
      const string sqlSelect = "SELECT AmountActual FROM tblAccount WHERE AccountID=@AID";
      var amount = ctx.RunSqlGetScalar<decimal>(sqlSelect, CommandParam.Int("@AID", accountId));
      return amount;
    }

    public decimal GetAccountAmount(int accountId)
    {
      decimal amount = 0.0m;
      RunInDataContext(ctx =>
      {
        amount = GetAccountAmount(accountId, ctx);
      });
      return amount;
    }

    /// <summary>
    /// Sums AmountActual across every row of tblAccount, with no filter by type or date.
    /// </summary>
    public static decimal GetAllAccountAmount(DataContext ctx)
    {
      const string sqlSelect = "SELECT SUM(AmountActual) FROM tblAccount";
      var amount = ctx.RunSqlGetScalar<decimal>(sqlSelect);
      return amount;
    }

    public decimal GetAllAccountAmount()
    {
      return RunInDataContextReturnValue<decimal>(ctx => GetAllAccountAmount(ctx));
    }
    #endregion


    /// <summary>
    /// The table is returned after its context has closed, which works because a DataTable keeps
    /// its rows in memory.
    /// </summary>
    public TableAccount LoadAccountTable(int accountId)
    {
      TableAccount tbl = null;
      RunInDataContext(ctx =>
      {
        tbl = LoadAccountTable(accountId, ctx);
      });
      return tbl;
    }

    /// <summary>
    /// Fills a new TableAccount with the single row whose colAccountID matches. It uses the
    /// context's connection and transaction, so the read sees changes made earlier in the same
    /// transaction. For IDs of zero or less no query runs and the empty table is returned.
    /// </summary>
    public TableAccount LoadAccountTable(int accountId, DataContext ctx)
    {
      var tbl = new TableAccount();
      if (accountId > 0)
      {
        var da = ctx.DB.GetDataAdapter();

        var bldr = new DataTableCommandBuilder(ctx.DB, tbl, tbl.colAccountID);
        bldr.SetSelectCommand(tbl.colAccountID, accountId);

        da.SelectCommand = bldr.CommandSelect;
        bldr.SetDataAdapterSelect(ref da, ctx.Conn, ctx.Trans);

        da.Fill(tbl);
      }

      return tbl;
    }

    public string GetAccountName(int accountId)
    {
      var accountName = string.Empty;
      RunInDataContext(ctx =>
      {
        accountName = GetAccountName(accountId, ctx);
      });
      return accountName;
    }

    /// <summary>
    /// Fills tbl with the listed accounts, selecting only the columns tbl defines. An empty ID list
    /// returns before any query and leaves tbl as it was. Otherwise the IDs are written into the
    /// statement, so {3, 7} gives WHERE AccountID IN (3, 7).
    /// </summary>
    public void LoadAccountList(AccountListTable tbl, IEnumerable<int> accountIDs)
    {
      if (accountIDs.Count() == 0)
        return;

      var idsStr = string.Join(", ", accountIDs);
      var fieldsStr = DataUtility.CreateFieldString(tbl);
      var sql = string.Format("SELECT {0} FROM tblAccount WHERE AccountID IN ({1})", fieldsStr, idsStr);

      RunInDataContext(ctx =>
      {
        ctx.FillTable(sql, tbl);
      });
    }

    /// <summary>
    /// Same column selection as the overload above, but for every account.
    /// </summary>
    public void LoadAccountList(AccountListTable tbl)
    {
      var fieldsStr = DataUtility.CreateFieldString(tbl);
      var sql = string.Format("SELECT {0} FROM tblAccount", fieldsStr);

      RunInDataContext(ctx =>
      {
        ctx.FillTable(sql, tbl);
      });
    }


    public static string GetAccountName(int accountId, DataContext ctx)
    {
      const string sqlSelect = "SELECT AccountName FROM tblAccount WHERE AccountID=@AID";
      var accountName = ctx.RunSqlGetScalar<string>(sqlSelect, CommandParam.Int("@AID", accountId));
      return accountName;
    }


    /// <summary>
    /// Searches only tblPeople, so only accounts that have a people record can be found by email.
    /// </summary>
    public int GetAccountIdByEmail(string email)
    {
      int accID = 0;

      RunInDataContext(ctx =>
      {
        const string sqlSelect = "SELECT AccountID FROM tblPeople WHERE Email=@E";
        accID = ctx.RunSqlGetScalar<int>(sqlSelect, CommandParam.String("@E", email));
      });

      return accID;
    }


    public IEnumerable<int> LoadRelatedAccountsId(params int[] masterIds)
    {
      return RunInDataContextReturnValue<IEnumerable<int>>(ctx => LoadRelatedAccountsId(ctx, masterIds));
    }

    /// <summary>
    /// Returns the AccountID of each tblAccountsRelated row whose MasterAccountID is one of
    /// masterIds; masters 1 and 2 give IN (1, 2). Null or empty input returns null rather than an
    /// empty sequence, so callers must check for null. The Select is lazy but runs over an already
    /// filled DataTable, so enumerating it after the context ends reads only in-memory rows.
    /// </summary>
    public static IEnumerable<int> LoadRelatedAccountsId(DataContext ctx, params int[] masterIds)
    {
      if (masterIds == null || masterIds.Length == 0)
        return null;

      var tblReAccRel = new DataTable();

      var mIds = string.Join(", ", masterIds);
      var sql = "SELECT AccountID FROM tblAccountsRelated WHERE MasterAccountID IN (" + mIds + ")";

      ctx.FillTable(sql, tblReAccRel);

      return tblReAccRel.AsEnumerable().Select(r => r.ConvertField<int>("AccountID"));
    }

    /// <summary>
    /// Joins tblAccountsRelated to tblAccount to fill table with each related account's link ID,
    /// master ID and account details. The select list names the columns that table must accept.
    /// Null or empty masterIds leave table unchanged.
    /// </summary>
    public static void LoadRelatedAccounts(DataContext ctx, TableAccountsRelated table, params int[] masterIds)
    {
      if (masterIds == null || masterIds.Length == 0)
        return;

      var mIds = string.Join(", ", masterIds);
      var sql = "SELECT AccountsRelatedID, MasterAccountID, tblAccount.AccountID, tblAccount.Indx, AmountActual, InsertDate, EndingDate, AccountType "
        + "FROM tblAccount INNER JOIN tblAccountsRelated ON tblAccountsRelated.AccountID=tblAccount.AccountID "
        + "WHERE tblAccountsRelated.MasterAccountID IN (" + mIds + ")";

      ctx.FillTable(sql, table);
    }

    /// <summary>
    /// Copies Indx, AmountActual, InsertDate and EndingDate of one account into an existing row of
    /// another table, which must already have columns with those names. If no account matches, row
    /// is left untouched.
    /// </summary>
    public static void LoadRelatedAccountInfo(DataContext ctx, int accountId, DataRow row)
    {
      var indxCols = new string[] { "Indx", "AmountActual", INSERT_DATE_FIELD, ENDING_DATE_FIELD };
      var cols = string.Join(", ", indxCols);
      var sql = "SELECT " + cols + " FROM tblAccount WHERE AccountID=@AID";

      var tbl = new DataTable();
      ctx.FillTable(sql, tbl, CommandParam.Int("@AID", accountId));

      if (tbl.Rows.Count > 0)
      {
        foreach (var col in indxCols)
        {
          row[col] = tbl.Rows[0][col];
        }
      }
    }

    public void LoadRelatedAccountInfo(int accountId, DataRow row)
    {
      RunInDataContext(ctx =>
      {
        LoadRelatedAccountInfo(ctx, accountId, row);
      });
    }

    #endregion


    #region Private Methods

    /// <summary>
    /// Reads every Indx value, or only those of accountType when one is given, sorted by Indx. The
    /// type filter binds accountType.ID as a string parameter. It works through the DataManager's
    /// DB directly rather than through a DataContext.
    /// </summary>
    private string[] GetAllIndexes(AccountTypeInfo accountType)
    {
      List<string> indxList = new List<string>(100);

      StringBuilder sb = new StringBuilder("SELECT Indx FROM tblAccount");
      IDataReader r = null;

      if (accountType != null)
      {
        sb.Append(" WHERE AccountType=@AT");
      }

      sb.Append(" ORDER BY Indx");

      try
      {
        var cmd = DB.GetSqlStringCommand(sb.ToString());
        if (accountType != null)
        {
          DB.AddInParameter(cmd, "@AT", DbType.String, accountType.ID);
        }
        r = DB.ExecuteReader(cmd);
        while (r.Read())
        {
          indxList.Add(r.GetString(0));
        }
      }
      finally
      {
        r.Close();
      }

      return indxList.ToArray();
    }

    /// <summary>
    /// Collects distinct, non-empty emails for the given accounts. One query reads every account's
    /// AccountType, and then each ID gets its email from tblPeople or tblOrganization according to
    /// that type. IDs of any other type, or not found, add nothing. Order follows accountIds, and
    /// an email shared by two accounts appears once, at the first account's position.
    /// </summary>
    public string[] GetAccountsEmails(IEnumerable<int> accountIds)
    {
      if (accountIds == null || accountIds.Count() == 0)
        return new string[0];

      var emails = new List<string>();

      var tblAccTypes = new DataTable();
      var sql = string.Format("SELECT AccountID, AccountType FROM tblAccount WHERE AccountID IN ({0})", string.Join(", ", accountIds));

      RunInDataContext(ctx =>
      {
        ctx.FillTable(sql, tblAccTypes);

        foreach (var accountId in accountIds)
        {
          var email = string.Empty;

          var accRow = tblAccTypes.AsEnumerable().Where(r => r.Field<int>("AccountID") == accountId);
          var accType = accRow.Select(r => r.Field<string>("AccountType")).FirstOrDefault();
          if (accType == AccountTypes.People.ID)
          {
            email = GetPeopleEmailByAccountId(accountId, ctx);
          }
          else if (accType == AccountTypes.Organization.ID)
          {
            email = GetOrganizationEmailByAccountId(accountId, ctx);
          }

          if (!string.IsNullOrEmpty(email) && !emails.Contains(email))
          {
            emails.Add(email);
          }
        }
      });

      return emails.ToArray();
    }

    /// <summary>
    /// Builds one AccountEmailInfo per distinct email and keeps the first account found with it.
    /// Unlike GetAccountsEmails it walks the rows the query returns, so order follows the database
    /// and duplicate IDs in accountIds add nothing. If accounts 5 and 9 share an email, only the
    /// one read first is returned.
    /// </summary>
    public AccountEmailInfo[] GetAccountEmailInfos(IEnumerable<int> accountIds)
    {
      if (accountIds == null || accountIds.Count() == 0)
        return new AccountEmailInfo[0];

      var list = new List<AccountEmailInfo>();

      var tblAccTypes = new DataTable();
      var sql = string.Format("SELECT AccountID, AccountType, Indx, AccountName FROM tblAccount WHERE AccountID IN ({0})", string.Join(", ", accountIds));

      RunInDataContext(ctx =>
      {
        ctx.FillTable(sql, tblAccTypes);

        var accRows = tblAccTypes.AsEnumerable().Select(r => new
        {
          AccountId = r.Field<int>("AccountID"),
          Index = r.ConvertField<string>("Indx"),
          AccountName = r.ConvertField<string>("AccountName"),
          AccountType = r.ConvertField<string>("AccountType")
        });

        foreach (var accRow in accRows)
        {
          var email = string.Empty;
          if (accRow.AccountType == AccountTypes.People.ID)
          {
            email = GetPeopleEmailByAccountId(accRow.AccountId, ctx);
          }
          else if (accRow.AccountType == AccountTypes.Organization.ID)
          {
            email = GetOrganizationEmailByAccountId(accRow.AccountId, ctx);
          }

          if (!string.IsNullOrEmpty(email) && list.Where(i => i.Email == email).Count() == 0)
          {
            var info = new AccountEmailInfo()
            {
              AccountId = accRow.AccountId,
              Index = accRow.Index,
              AccountType = accRow.AccountType,
              Name = accRow.AccountName,
              Email = email
            };
            list.Add(info);
          }
        }
      });

      return list.ToArray();
    }

    /// <summary>
    /// Both lookups query by AccountID, this one against tblPeople and the next against
    /// tblOrganization; callers choose between them from AccountType.
    /// </summary>
    public static string GetPeopleEmailByAccountId(int accountId, DataContext ctx)
    {
      var email = ctx.RunSqlGetScalar<string>("SELECT Email FROM tblPeople WHERE AccountID=@AID", CommandParam.Int("@AID", accountId));
      return email;
    }
    public static string GetOrganizationEmailByAccountId(int accountId, DataContext ctx)
    {
      var email = ctx.RunSqlGetScalar<string>("SELECT Email FROM tblOrganization WHERE AccountID=@AID", CommandParam.Int("@AID", accountId));
      return email;
    }
    #endregion

    /// <summary>
    /// Reads the instructor price type for one account from a column chosen by book type:
    /// EngineBook uses InstructorPriceTypeEngineBook, and every other value uses
    /// InstructorPriceTypeGliderBook. The integer is cast straight to InstructorPriceType, so
    /// stored values must match the enum's numbers.
    /// </summary>
    public InstructorPriceSetting GetInstructorPriceSetting(int accountId, MainBookType mainBookType)
    {
      var set = new InstructorPriceSetting();

      var sql = string.Format("SELECT {0} FROM tblAccount WHERE AccountID=@AID",
        (mainBookType == MainBookType.EngineBook) ? "InstructorPriceTypeEngineBook" : "InstructorPriceTypeGliderBook");
      RunInDataContext(ctx =>
      {
        var instrPrcType = ctx.RunSqlGetScalar<int>(sql, CommandParam.Int("@AID", accountId));
        set.PriceType = (InstructorPriceType)instrPrcType;
      });

      return set;
    }


    /// <summary>
    /// Takes a snapshot of per-account figures inside one transaction. First every current Foo
    /// column is copied into its previous counterpart, then FooCurrentAmount is set from
    /// AmountActual, and finally flight times and voluntary hours are recomputed per account. The
    /// copy must come first, because running it after the updates would overwrite the previous
    /// values with the new ones.
    /// </summary>
    public void SetFooAccountsChanges()
    {
      RunInDataContextTransaction(ctx =>
      {
        ctx.RunSql("UPDATE tblAccount SET FooPrevAmount=FooCurrentAmount, FooPrevFlightTimeEng=FooCurrentFlightTimeEng, FooPrevFlightTimeGld=FooCurrentFlightTimeGld, FooPrevVoluntaryHours=FooCurrentVoluntaryHours");

        ctx.RunSql("UPDATE tblAccount SET FooCurrentAmount=AmountActual");

        var tblAcc = new DataTable();
        ctx.FillTable("SELECT AccountID, AccountType FROM tblAccount", tblAcc);
        var accRows = tblAcc.AsEnumerable().Select(r => new
        {
          AccountId = r.Field<int>("AccountID"),
          AccountType = r.Field<string>("AccountType")
        });

        foreach (var accRow in accRows)
        {
          var flightTimeEng = DataManagerMainBook.GetTotalFlightTimeForAccount(ctx, accRow.AccountId, EntityMainBookRecord.EngineBookParam);
          var flightTimeGld = DataManagerMainBook.GetTotalFlightTimeForAccount(ctx, accRow.AccountId, EntityMainBookRecord.GliderBookParam);
          // Voluntary hours are computed only for people accounts with a non-zero people ID; every
          // other account stores NULL.
          decimal? voluntaryHours = null;
          if (accRow.AccountType == AccountTypes.People.ID)
          {
            var peopleId = DataManagerPeople.GetPeopleIdByAccountId(accRow.AccountId, ctx);
            if (peopleId != 0)
            {
              voluntaryHours = DataManagerPeople.GetWorkActivityHoursCompletedInLastPeriod(ctx, peopleId);
            }
          }
          SetFooAccountCurrentValues(ctx, accRow.AccountId, flightTimeEng, flightTimeGld, voluntaryHours);
        }
      });
    }

    /// <summary>
    /// Writes the three recomputed figures for one account and turns null values into DBNull, so
    /// those columns are stored as NULL rather than zero.
    /// </summary>
    private static void SetFooAccountCurrentValues(DataContext ctx, int accountId, int? flightTimeEng, int? flightTimeGld, decimal? voluntaryHours)
    {
      const string sqlUpdate = "UPDATE tblAccount SET FooCurrentFlightTimeEng=@FTENG, FooCurrentFlightTimeGld=@FTGLD, FooCurrentVoluntaryHours=@VH WHERE AccountID=@AID";
      ctx.RunSql(sqlUpdate,
        new CommandParam("@FTENG", DbType.Int32, flightTimeEng.HasValue ? (object)flightTimeEng.Value : DBNull.Value),
        new CommandParam("@FTGLD", DbType.Int32, flightTimeGld.HasValue ? (object)flightTimeGld.Value : DBNull.Value),
        new CommandParam("@VH", DbType.Currency, voluntaryHours.HasValue ? (object)voluntaryHours.Value : DBNull.Value),
        CommandParam.Int("@AID", accountId));
    }

    /// <summary>
    /// Reads the current and previous Foo columns for every account and wraps each row in an
    /// AccountFooChange. The projection is lazy, but the table is filled before returning, so
    /// enumerating it touches no database.
    /// </summary>
    public IEnumerable<AccountFooChange> GetAllAccountsFooChange()
    {
      var tbl = new DataTable();
      RunInDataContext(ctx =>
      {
        ctx.FillTable("SELECT AccountID, AccountType, FooCurrentAmount, FooCurrentFlightTimeEng, FooCurrentFlightTimeGld, FooCurrentVoluntaryHours, FooPrevAmount, FooPrevFlightTimeEng, FooPrevFlightTimeGld, FooPrevVoluntaryHours FROM tblAccount", tbl);
      });

      return tbl.AsEnumerable().Select(r => new AccountFooChange(r));
    }
  }
}
