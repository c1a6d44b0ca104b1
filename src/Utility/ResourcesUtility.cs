/*
 * Looks up localized text by key in the FO.Properties.Resources resources of the executing
 * assembly, for example the backup file name.
 */
using System.Reflection;
using System.Resources;

namespace FO.Utility
{
    /// <summary>
    /// Resources utility
    /// 
    /// When localize specify DEFAULT_RESOURCEFILE_NAME
    /// </summary>
    public static class ResourcesUtility
    {
        const string DEFAULT_RESOURCEFILE_NAME = "FO.Properties.Resources";

        /// <summary>
        /// Creates a new ResourceManager on every call; GetString returns null when the key is
        /// absent.
        /// </summary>
        public static string GetGlobalString(string key)
        {
            ResourceManager rm = GetGlobalResourceManager();
            string val = rm.GetString(key);
            return val;
        }

        public static ResourceManager GetGlobalResourceManager()
        {
            return new ResourceManager(DEFAULT_RESOURCEFILE_NAME, Assembly.GetExecutingAssembly());
        }
    }
}
