/*
 * Holds a user with its account, profile and permission set, and uses UserDataManager to persist
 * them. Login hashes the PIN and passes a fresh User to the data manager. On success it classifies
 * the user as operator or account owner by UserId and stores it as the static Current user.
 * Permissions live in a private list that LoadPermissions, SetAccountPermissions and
 * MergePermissionsWithCompleteSet rebuild or extend, and HasPermission checks against it. Root
 * users are granted Edit on every object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FO.Data;
using FO.Module_Accounts;
using FO.Security;

namespace FO.Users
{
    public class User
    {
        public static string DEFAULT_PASSWORD = "1234";

        public int UserId { get; set; }

        public int AccountId { get; set; }

        public List<int> RelatedAccountIds { get; private set; }

        public string UserName { get; set; }

        public UserType UserType { get; private set; }

        public bool IsRoot { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Created eagerly so ProfileName can be read or set before any profile is loaded;
        /// LoadProfile replaces this instance.
        /// </summary>
        private UserProfile _profile = new UserProfile();
        public string ProfileName
        {
            get { return _profile.ProfileName; }
            set { _profile.ProfileName = value; }
        }

        public UserProfile Profile
        {
            get { return _profile; }
            set {_profile = value; }
        }

        private List<Permission> _permissions = new List<Permission>();

        /// <summary>
        /// Set only by a successful Login and null until then; a failed Login leaves any previous
        /// user in place.
        /// </summary>
        private static User _currentUser = null;
        public static User Current
        {
            get { return _currentUser;}
        }

        public User()
        {
            RelatedAccountIds = new List<int>();
        }

        public static bool Login(string pin)
        {
            var user = new User();

            var dataManager = new UserDataManager();

            var pinHash = PwdHash.GetHash(pin);

            // On false the new instance is discarded and Current is not touched.
            if (dataManager.LoginUser(user, pinHash))
            {
                // A login with a user id is an operator; one by account (UserId 0) is an account owner.
                user.UserType = user.UserId != 0 ? UserType.Operator : UserType.AccountOwner;

                _currentUser = user;

                return true;
            }
            return false;
        }

        public IList<int> AllAccounts
        {
            // Builds a new list on each call with the related ids first and AccountId appended
            // last, so edits to the result do not reach RelatedAccountIds; with AccountId 0 the
            // list still ends in 0.
            get { return new List<int>(RelatedAccountIds) { AccountId }; }
        }

        public void LoadRelatedAccounts()
        {
            // A user with AccountId 0 skips the lookup, so RelatedAccountIds keeps whatever it
            // already held.
            if (AccountId != 0)
            {
                UserDataManager.LoadRelatedAccounts(this);
            }
        }

        public static string GetProfileNameByAccountId(int accountId)
        {
            // Pads the id to eight digits, so 42 becomes 00000042; ids with more digits are kept
            // whole.
            return string.Format("{0:00000000}", accountId);
        }

        public int Save()
        {
            // Falls back to UserName, so the saved profile name is blank only if UserName is blank
            // too.
            if (String.IsNullOrWhiteSpace(ProfileName))
                ProfileName = UserName;

            var dataManager = new UserDataManager();
            return dataManager.SaveUser(this);
        }

        public void Load()
        {
            var dataManager = new UserDataManager();
            dataManager.LoadUser(this, true, true);
        }

        public User Copy()
        {
            // Only Note and the permissions are copied; ids, names, accounts, the root flag and
            // the profile keep their defaults.
            var user = new User();

            user.Note = Note;
            foreach (var permission in _permissions)
            {
                // Each permission is recreated, so changing a level on the copy leaves the source
                // user untouched.
                var newPermission = new Permission(permission.PermissionObject, permission.PermissionLevel);
                user.Permissions.Add(newPermission);
            }

            return user;
        }

        public bool HasPermission(PermissionObject obj, PermissionLevel level)
        {
            var userLevel = GetPermissionLevel(obj);

            // Compares the enum values numerically, so the check passes whenever the user's level
            // is at least the requested one.
            if (userLevel < level)
                return false;

            return true;
        }

        public PermissionLevel GetPermissionLevel(PermissionObject obj)
        {
            // Root is tested before null, so a root user gets Edit even for a null object.
            if (IsRoot)
                return PermissionLevel.Edit;

            if (obj == null)
                return PermissionLevel.None;

            // Matches on ObjectID rather than by reference; if there are duplicates, the first
            // entry wins.
            var permission = _permissions.Where(p => p.PermissionObject.ObjectID == obj.ObjectID).FirstOrDefault();
            if (permission == null)
                return PermissionLevel.None;

            return permission.PermissionLevel;
        }

        public void SaveProfile()
        {
            var UdataManager = new UserDataManager();
            UdataManager.SaveUserProfile(Profile);
        }

        public void LoadProfile()
        {
            var UdataManager = new UserDataManager();
            Profile = UdataManager.LoadUserProfile(ProfileName);
        }

        public List<Permission> Permissions
        {
            get { return _permissions; }
        }

        public void LoadPermissions(DataTable tbl)
        {
            // Clearing first makes the table fully replace earlier permissions; rows whose
            // ObjectID resolves to no object are dropped.
            _permissions.Clear();

            var permissions = tbl.AsEnumerable().Select(r => new
            {
                objID = r.ConvertField<int>("ObjectID"),
                level = r.ConvertField<int>("Level"),
            });

            foreach (var p in permissions)
            {
                var obj = PermissionObject.GetObjectByID(p.objID);

                if (obj != null)
                {
                    // The level is cast without a range check, so any integer in the table becomes
                    // a PermissionLevel.
                    var permission = new Permission(obj, (PermissionLevel)p.level);
                    _permissions.Add(permission);
                }
            }
        }

        public void MergePermissionsWithCompleteSet()
        {
            // Adds a None entry (Edit for root) for each known object that has no entry yet and
            // leaves existing levels as they are, so a second call adds nothing.
            foreach (var obj in PermissionObject.List)
            {
                var count = _permissions.Where(p => p.PermissionObject.ObjectID == obj.ObjectID).Count();
                if (count == 0)
                {
                    var permission = new Permission(obj, PermissionLevel.None);
                    _permissions.Add(permission);
                    if (IsRoot)
                        permission.PermissionLevel = PermissionLevel.Edit;
                }
            }
        }

        public void SetAccountPermissions()
        {
            // The shared Permission.AccountPermissions instances are added themselves, not copies,
            // so changing a level on this user changes the shared entries too.
            _permissions.Clear();

            foreach (var permission in Permission.AccountPermissions)
            {
                _permissions.Add(permission);
            }
        }

        public static User CreateRootUser()
        {
            // IsRoot makes every permission lookup return Edit; this user has no ids or account.
            return new User
                       {
                           UserName = "Admin",
                           IsRoot = true,
                       }        ;
        }

        public string GetDisplayName()
        {
            var name = string.Empty;

            // An account user is shown by the account name read through DataManagerAccount; any
            // other user is shown by UserName.
            if (AccountId > 0)
            {
                var dm = new DataManagerAccount();
                var accountName = dm.GetAccountName(AccountId);

                name = string.Format("{0} - {1}", Properties.Resources.Account, accountName);
            }
            else name = UserName;

            return name;
        }
    }
}
