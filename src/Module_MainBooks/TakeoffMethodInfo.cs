/*
 * Defines a fixed set of takeoff methods as static instances and looks them up either by short key
 * or by external key. Both lookups search only List and fall back to Unknown, so callers always
 * get an instance back, never null. The private constructor means that the static fields are the
 * only instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FO.Module_MainBooks {
    public class TakeoffMethodInfo {

        /// <summary>
        /// Unknown is not in List, so it is returned only as the fallback from the two lookups.
        /// </summary>
        public static readonly TakeoffMethodInfo Unknown = new TakeoffMethodInfo() 
            { Key = String.Empty, Name = "?" };

        public static readonly TakeoffMethodInfo Tow = new TakeoffMethodInfo() 
            { Key = "A", Name = Resources.TakeoffMethod_Tow, ExternalKey="AEROTOW" };

        public static readonly TakeoffMethodInfo Winch = new TakeoffMethodInfo() 
            { Key = "N", Name = Resources.TakeoffMethod_Winch, ExternalKey = "WINCH" };

        public static readonly TakeoffMethodInfo TMG = new TakeoffMethodInfo() 
            { Key = "M", Name = Resources.TakeoffMethod_TMG };

        public static readonly TakeoffMethodInfo CarLaunch = new TakeoffMethodInfo() 
            { Key = "C", Name = Resources.TakeoffMethod_CarLaunch };

        public static readonly TakeoffMethodInfo BungeeLaunch = new TakeoffMethodInfo() 
            { Key = "B", Name = Resources.TakeoffMethod_BungeeLaunch };

        public static readonly TakeoffMethodInfo SelfLaunch = new TakeoffMethodInfo() 
            { Key = "S", Name = Resources.TakeoffMethod_SelfLaunch, ExternalKey = "SELF" };

        /// <summary>
        /// The order of List decides which entry wins when more than one external key matches.
        /// </summary>
        public static readonly TakeoffMethodInfo[] List = { 
            Tow, Winch, TMG, CarLaunch, BungeeLaunch, SelfLaunch
        };

        public static TakeoffMethodInfo FindTakeoffMethod( string key ) {
            // Keys are compared exactly and case-sensitively, so "A" gives Tow but "a" gives
            // Unknown.
            TakeoffMethodInfo item = List.Where( i => i.Key == key ).FirstOrDefault();
            if (item == null) {
                item = Unknown;
            }
            return item;
        }

        public static TakeoffMethodInfo FindByExternalKey( string key ) {
            // Matches by case-insensitive substring, so "tow" finds Tow through "AEROTOW". An
            // empty key matches Tow, the first entry with an ExternalKey.
            TakeoffMethodInfo item = List.Where( i => !String.IsNullOrEmpty( i.ExternalKey ) )
                                        .Where( i => i.ExternalKey.ToUpper().Contains(key.ToUpper()) )
                                        .FirstOrDefault();
            if ( item == null ) {
                item = Unknown;
            }
            return item;
        }

        private TakeoffMethodInfo() {
            // no op
        }

        public string Key { get; private set; }
        public string Name { get; private set; }
        public string ExternalKey { get; private set; }
    }
}
