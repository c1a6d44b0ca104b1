/*
 * Pairs a permission object with an access level, and supplies a shared default set of account
 * permissions.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace FO.Users {
    public class Permission {
        public PermissionObject PermissionObject { get; set; }
        public PermissionLevel PermissionLevel { get; set; }
        /// <summary>
        /// Exposes the level as its underlying integer; the setter casts any int to PermissionLevel
        /// without checking it.
        /// </summary>
        public int PermissionLevelInt {
            get { return (int)PermissionLevel; }
            set { PermissionLevel = (PermissionLevel)value; }
        }

        public Permission(PermissionObject obj, PermissionLevel level) {
            PermissionObject = obj;
            PermissionLevel = level;
        }

        /// <summary>
        /// Nine defaults: Export is ReadAllRecords, and every other object is ReadOwnRecords.
        /// </summary>
        static Permission[] _accountPermissions = new Permission[] {
                                                                 new Permission(PermissionObject.MainBooks, PermissionLevel.ReadOwnRecords),
                                                                 new Permission(PermissionObject.WorkHours, PermissionLevel.ReadOwnRecords),
                                                                 new Permission(PermissionObject.People, PermissionLevel.ReadOwnRecords),
                                                                 new Permission(PermissionObject.Export, PermissionLevel.ReadAllRecords),
                                                                 new Permission(PermissionObject.Alerts, PermissionLevel.ReadOwnRecords),
                                                                 new Permission(PermissionObject.Calendar, PermissionLevel.ReadOwnRecords),
                                                                 new Permission(PermissionObject.Organizations, PermissionLevel.ReadOwnRecords),
                                                                 new Permission(PermissionObject.OtherAccounts, PermissionLevel.ReadOwnRecords),
                                                                 new Permission(PermissionObject.Airplanes, PermissionLevel.ReadOwnRecords),
                                                                 };
        /// <summary>
        /// Every caller receives the same array and the same Permission instances, so changing a
        /// level through one caller changes it for all callers.
        /// </summary>
        public static IList<Permission> AccountPermissions {
            get { return _accountPermissions; }
        }
    }
}
