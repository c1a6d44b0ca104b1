/*
 * Reflects over every class named Resources in the assembly holding EntityDataSet and fails with
 * the full name of any static string property that returns null. It then requires each permission
 * key to resolve through the global string lookup.
 */
using System.Linq;
using System.Reflection;
using FO.Data;
using Xunit;

namespace FO.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryStringOfEveryResourceClassResolves()
        {
            var missing = typeof(EntityDataSet).Assembly.GetTypes()
                .Where(t => t.Name == "Resources")
                .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)))
                .Where(p => p.GetValue(null) == null)
                .Select(p => p.DeclaringType.FullName + "." + p.Name).ToList();
            Assert.True(missing.Count == 0, "No value: " + string.Join(", ", missing));
            Assert.All(FO.Users.PermissionObject.List, p => Assert.NotNull(FO.Utility.ResourcesUtility.GetGlobalString(p.Key)));
        }
    }
}
