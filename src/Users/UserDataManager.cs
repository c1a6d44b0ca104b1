/*
 * Reads and writes users, their per-object permission rows, logins keyed by password hash, and XML
 * profiles that are shared by name. Most operations run through RunInDataContext or
 * RunInDataContextTransaction from the base class. Static overloads that take a DataContext let
 * callers chain several steps inside one context, as SaveUser and LoginUser do. A login resolves a
 * hash either to a user ID, which loads the stored user with profile and permissions, or to an
 * account ID, from which these are derived. Profile saving instead opens its own connection and
 * runs commands directly on the Database object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FO.Data;
using FO.Module_Accounts;

namespace FO.Users
{
	/// <summary>
	/// Class for managing User's DB layer.
	/// Contains methods for various User's manipulation.
	/// </summary>
   	public class UserDataManager : DataManagerSupport
	{
		#region user load,save & check

		/// <summary>
		/// Save user and its permissions, set UserId to user after save.
		/// </summary>
		/// <param name="user"></param>
		public int SaveUser(User user)
		{
			// The user row and its permission rows are written inside one transaction context.
			RunInDataContextTransaction(ctx =>
				{
					user.UserId = DataCommandHelper.RunUpdateOrInsert(ctx, "tblUser",
						FieldParam.String("UserName", "@UNAME", user.UserName),
						FieldParam.String("ProfileName", "@PNAME", user.ProfileName),
						FieldParam.String("Note", "@NOTE", user.Note),
						FieldParam.Bool("IsRoot", user.IsRoot),
						FieldParam.Int("UserID", user.UserId, true, true));

					// Must follow the assignment above, because permission rows are keyed by
					// user.UserId, which a new user only gets from the insert.
					SaveUserPermissions(user, ctx);
				}
			);

			return user.UserId;
		}

		public void LoadUser(User user, bool loadPermissions = true, bool loadProfile = true)
		{
			RunInDataContext(ctx =>
				{
					LoadUser(user, ctx, loadPermissions, loadProfile);
				});
		}

		public static void LoadUser(User user, DataContext ctx, bool loadPermissions = true, bool loadProfile = true)
		{
			DataTable tbl = new DataTable();
			ctx.FillTable("SELECT UserName, ProfileName, Note, IsRoot FROM tblUser WHERE UserID=@UID", tbl, 
				CommandParam.Int("@UID", user.UserId));

			// An unknown ID throws instead of leaving the user partly filled.
			if (tbl.Rows.Count == 0)
				throw new ApplicationException("UserDataManager.LoadUser User not found!");

			user.UserName = DataUtility.ConvertField<String>(tbl.Rows[0], "UserName");
		    user.ProfileName = DataUtility.ConvertField<String>(tbl.Rows[0], "ProfileName");
			user.Note = DataUtility.ConvertField<String>(tbl.Rows[0], "Note");
			user.IsRoot = DataUtility.ConvertField<bool>(tbl.Rows[0], "IsRoot");

            // The profile is looked up by the ProfileName just read, so this must come after the
            // field assignments.
            if (loadProfile)
                user.Profile = LoadUserProfile(user.ProfileName, ctx);

			if (loadPermissions)
				LoadUserPermissions(user, ctx);
		}

        public static void LoadUserPermissions(User user, DataContext ctx)
		{
			DataTable tbl = new DataTable();
			ctx.FillTable("SELECT ObjectID, [Level] FROM tblUserPermission WHERE UserID=@UID", tbl, CommandParam.Int("@UID", user.UserId));
			// Turning the ObjectID and Level rows into permissions is left to
			// User.LoadPermissions.
			user.LoadPermissions(tbl);
		}

        public static void SaveUserPermissions(User user, DataContext ctx)
		{
			// No permission rows are written for root users; any existing rows are left unchanged.
			if (user.IsRoot)
				return;

			// Only adds or updates rows; nothing here deletes rows for permissions missing from
			// user.Permissions.
			foreach (var perm in user.Permissions)
			{
				SaveUserPermission(user.UserId, perm, ctx);
			}
		}

		private static void SaveUserPermission(int userId, Permission perm, DataContext ctx)
		{
			// Count-then-write, keyed by UserID and ObjectID: a count above zero updates Level,
			// and zero inserts a new row.
			int recCount = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblUserPermission WHERE UserID=@UID AND ObjectID=@OID",
				CommandParam.Int("@UID", userId),
				CommandParam.Int("@OID", perm.PermissionObject.ObjectID));

			if (recCount > 0)
			{
				ctx.RunSql("UPDATE tblUserPermission SET [Level]=@LVL WHERE UserID=@UID AND ObjectID=@OID",
					CommandParam.Int("@LVL", (int)perm.PermissionLevel),
					CommandParam.Int("@UID", userId),
					CommandParam.Int("@OID", perm.PermissionObject.ObjectID));

			}
			else
			{
				ctx.RunSql("INSERT INTO tblUserPermission (UserID, ObjectID, [Level]) VALUES(@UID, @OID, @LVL)",
					CommandParam.Int("@UID", userId),
					CommandParam.Int("@OID", perm.PermissionObject.ObjectID),
					CommandParam.Int("@LVL", (int)perm.PermissionLevel));
			}
		}

		#endregion // user load,save & check

		#region login

		public IList<LoginInfo> GetAllLoginInfos()
		{
			List<LoginInfo> infos = new List<LoginInfo>();
			DataTable tbl = new DataTable();
			// Reads every login row into memory; each row becomes a LoginInfo through FromDataRow.
			RunInDataContext(ctx => ctx.FillTable("SELECT LoginID, UserID, AccountID, PWD FROM tblLogin", tbl));

			foreach (DataRow row in tbl.Rows)
			{
				var info = LoginInfo.FromDataRow(row);
				infos.Add(info);
			}
			return infos;
		}

        public void SaveAccountLogin(int accountId, string pwdHash)
        {
            // UserID is written as 0, so LoginUser, which checks UserID first, sends this row down
            // the account branch.
            RunInDataContext(ctx =>
            DataCommandHelper.RunUpdateOrInsert(ctx, "tblLogin",
					FieldParam.String("PWD", pwdHash),
					FieldParam.Int("UserID", 0),
					FieldParam.Int("AccountID", accountId, true))
            );
        }

        public void SaveUserLogin(int userId, string pwdHash)
        {
            // Counterpart of SaveAccountLogin: AccountID is written as 0 and UserID holds the
            // user.
            RunInDataContext(ctx =>
            DataCommandHelper.RunUpdateOrInsert(ctx, "tblLogin",
					FieldParam.String("PWD", pwdHash),
					FieldParam.Int("AccountID", 0),
					FieldParam.Int("UserID", userId, true))
            );
        }

		public bool LoginUser(User user, string pwdHash)
		{
			bool bRet = false;

			DataTable tblLogin = new DataTable();
			RunInDataContext(ctx =>
			{
				// The hash alone finds the login and only the first matching row is read, so if
				// two logins shared a hash, row order would decide; the CheckPwdUnique methods
				// count such matches.
				ctx.FillTable("SELECT UserID, AccountID FROM tblLogin WHERE PWD=@PWD", tblLogin, CommandParam.String("@PWD", pwdHash));

				if (tblLogin.Rows.Count == 0)
				{
					bRet = false;
					return;
				}

				user.UserId = DataUtility.ConvertField<int>(tblLogin.Rows[0], "UserID");
				user.AccountId = DataUtility.ConvertField<int>(tblLogin.Rows[0], "AccountID");
				bRet = true;

				// UserID wins: a non-zero UserID loads the stored user; otherwise a non-zero
				// AccountID builds the user from the account; if both are 0, the result is false,
				// even though UserId and AccountId have already been set to 0.
				if (user.UserId != 0)
				{
                    LoadUser(user, ctx, true, true);
				}
				else if (user.AccountId != 0)
				{
					LoginByAccountID(user, ctx);
				}
				else
					bRet = false;
			});

			return bRet;
		}

		private static void LoginByAccountID(User user, DataContext ctx)
		{
		    // Account logins have no tblUser row, so the profile name and permissions come from
		    // the account, and the profile is then loaded by that name.
		    user.ProfileName = User.GetProfileNameByAccountId(user.AccountId);
            user.SetAccountPermissions();
            user.Profile = LoadUserProfile(user.ProfileName, ctx);
		}

        #endregion // login

        public static void LoadRelatedAccounts(User user)
        {
            DataManagerAccount dmAcc = new DataManagerAccount();
            // Runs in a DataManagerAccount context; the IDs found are appended to whatever
            // RelatedAccountIds already holds.
            dmAcc.RunInDataContext(uctx =>
                                   	{
                                   		var tbl = new DataTable();
                                   		uctx.FillTable("SELECT AccountID FROM tblAccountsRelated WHERE MasterAccountID = @AID", tbl,
                                   		               CommandParam.Int("@AID", user.AccountId));
										user.RelatedAccountIds.AddRange(tbl.AsEnumerable().Select(r => r.Field<int>("AccountID")));
                                   	});
        }

		public void DeleteUser(User user)
		{
			// The root user stays, with its login and permissions.
			if (user.IsRoot)
				return;

			// Permission and login rows are removed before the tblUser row, and the profile comes
			// last, so its usage count no longer includes this user.
			RunInDataContextTransaction(ctx =>
				{
					DeleteUserPermissions(user, ctx);
					DeleteUserLogin(user, ctx);
					// The IsRoot condition repeats the early return in SQL, so a row flagged as
					// root in the database is not deleted, whatever the passed object says.
					ctx.RunSql("DELETE FROM tblUser WHERE UserID=@UID AND IsRoot <> @TRUE", 
                               CommandParam.Int("@UID", user.UserId),
                               CommandParam.Bool("@TRUE", true));
					DeleteUserProfile(user.ProfileName, ctx);
				});
		}

		private static void DeleteUserLogin(User user, DataContext ctx)
		{
			ctx.RunSql("DELETE FROM tblLogin WHERE UserID=@UID", CommandParam.Int("@UID", user.UserId));
		}

		private static void DeleteUserPermissions(User user, DataContext ctx)
		{
			ctx.RunSql("DELETE FROM tblUserPermission WHERE UserID=@UID", CommandParam.Int("@UID", user.UserId));
		}

		public static void DeleteAccountLogin(int accountId, DataContext ctx)
		{
			ctx.RunSql("DELETE FROM tblLogin WHERE AccountID=@AID", CommandParam.Int("@AID", accountId));
		}

	    public bool CheckPwdUniqueForAccount(string pwdHash, int accountId)
		{
			int count = 0;

			RunInDataContext(ctx =>
				{
					string sql = "SELECT COUNT (*) FROM tblLogin WHERE PWD=@PWD";
					var pars = new List<CommandParam> { CommandParam.String("@PWD", pwdHash) };
					// An accountId of 0 or less counts every login with this hash; a positive one
					// leaves out that account's own login. For example, re-saving account 7 with
					// its current hash gives a count of 0 and returns true.
					if (accountId > 0)
					{
						sql += " AND (AccountID <> @AID)";
						pars.Add(CommandParam.Int("@AID", accountId));
					}

					count = ctx.RunSqlGetScalar<int>(sql, pars.ToArray());
				});

			return (count == 0);
		}

        public bool CheckPwdUniqueForUser(string pwdHash, int userId)
        {
            int count = 0;

            RunInDataContext(ctx =>
            {
                string sql = "SELECT COUNT (*) FROM tblLogin WHERE PWD=@PWD";
                var pars = new List<CommandParam> { CommandParam.String("@PWD", pwdHash) };
                // Same rule for users: a positive userId leaves out that user's own login row.
                if (userId > 0)
                {
                    sql += " AND (UserID <> @UID)";
                    pars.Add(CommandParam.Int("@UID", userId));
                }

                count = ctx.RunSqlGetScalar<int>(sql, pars.ToArray());
            });

            return (count == 0);
        }

		public bool HasAccountPassword(int accountId)
		{
			bool isPwd = false;

			RunInDataContext(ctx =>
				{
					// A null or empty result counts as no password.
					string hash = ctx.RunSqlGetScalar<string>("SELECT PWD FROM tblLogin WHERE AccountID=@AID",
					                                          CommandParam.Int("@AID", accountId));
					isPwd = !String.IsNullOrEmpty(hash);
				});

			return isPwd;
		}

		#region profiles DB methods

		/// <summary>
		/// Save user profile row to DB
		/// </summary>
		public void SaveUserProfile(UserProfile profile)
		{
			// Opens its own connection and runs the existence check and the write on it, outside
			// any DataContext.
			var db = DB;
			using (DbConnection con = db.CreateConnection())
			{
				con.Open();

				// Exists-then-write, keyed by ProfileName: an existing row is updated, otherwise a
				// new row is inserted.
				if (ProfileExists(db, con, profile))
				{
					UpdateUserProfile(db, con, profile);
				}
				else
				{
					InsertUserProfile(db, con, profile);
				}
			}
		}

		/// <summary>
		/// Load user profile row from DB
		/// </summary>
		public UserProfile LoadUserProfile(string profileName)
		{
			UserProfile profile = null;
			RunInDataContext(ctx => { profile = LoadUserProfile(profileName, ctx); });
			return profile;
		}

        public static UserProfile LoadUserProfile(string profileName, DataContext ctx)
        {
            string strProfile = ctx.RunSqlGetScalar<string>("SELECT ProfileData FROM tblUserProfile WHERE ProfileName=@PROFILENAME",
                                                    CommandParam.String("@PROFILENAME", profileName));

            UserProfile profile = null;
            // With no stored data, a fresh default UserProfile is returned, so a missing profile
            // row is not an error.
            if (String.IsNullOrEmpty(strProfile))
                profile = new UserProfile();
            else
                profile = UserProfile.LoadFromXml(strProfile);

            // The name is set only on a non-null profile; a null from LoadFromXml is returned
            // unchanged.
            if (profile != null)
                profile.ProfileName = profileName;

            return profile;
        }

		public static void DeleteUserProfile(string profileName, DataContext ctx)
		{
			// Profiles are shared by name, so the row is deleted only when no tblUser row still
			// refers to it.
			int count = ctx.RunSqlGetScalar<int>("SELECT COUNT(*) FROM tblUser WHERE ProfileName=@PFN", CommandParam.String("@PFN", profileName));
			if (count == 0) //only if not used
				ctx.RunSql("DELETE FROM tblUserProfile WHERE ProfileName=@PFN", CommandParam.String("@PFN", profileName));
		}

		/// <summary>
		/// Check if there is a row for the specified user profile.
		/// </summary>
		public bool ProfileExists(Database db, DbConnection conn, UserProfile profile)
		{
			const string sql = "SELECT COUNT(*) FROM tblUserProfile WHERE ProfileName=@PROFILENAME";
			var cmd = db.GetSqlStringCommand(sql);
			cmd.Connection = conn;

			db.AddInParameter(cmd, "@PROFILENAME", DbType.String, profile.ProfileName);
			var result = cmd.ExecuteScalar();

			// ExecuteScalar returns the COUNT(*) value boxed, and the int cast matches the integer
			// that SQL COUNT produces.
			if (result != null)
			{
				int count = (int)result;
				if (count > 0)
					return true;
			}

			return false;
		}

		private void UpdateUserProfile(Database db, DbConnection conn, UserProfile profile)
		{
			// The whole profile is stored as the XML string from GetXml, which LoadUserProfile
			// reads back with LoadFromXml.
			string strProfile = profile.GetXml();
			const string sql = "UPDATE tblUserProfile SET ProfileData=@PROFILEDATA" +
							   " WHERE ProfileName=@PROFILENAME";

			var cmd = db.GetSqlStringCommand(sql);
			cmd.Connection = conn;

			db.AddInParameter(cmd, "@PROFILEDATA", DbType.String, strProfile);
			db.AddInParameter(cmd, "@PROFILENAME", DbType.String, profile.ProfileName);

			cmd.ExecuteNonQuery();
		}

		private void InsertUserProfile(Database db, DbConnection conn, UserProfile profile)
		{
			// Same XML format as UpdateUserProfile, stored under a new ProfileName row.
			string strProfile = profile.GetXml();
			string sql = "INSERT INTO tblUserProfile(ProfileName, ProfileData)" +
						 " VALUES (@PROFILENAME, @PROFILEDATA)";

			var cmd = db.GetSqlStringCommand(sql);
			cmd.Connection = conn;

			db.AddInParameter(cmd, "@PROFILENAME", DbType.String, profile.ProfileName);
			db.AddInParameter(cmd, "@PROFILEDATA", DbType.String, strProfile);

			cmd.ExecuteNonQuery();
		}

		#endregion // profiles DB methods
	}
}
