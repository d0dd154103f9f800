/*
 * Reflects over the settings assembly's generated Resources class. It checks that there are
 * exactly 19 string resources, that none is null or empty, and that the overlay size message keeps
 * a {0} placeholder for formatting.
 */
using System.Linq;
using System.Reflection;
using LockdownSetting;
using Xunit;

namespace LockdownSetting.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void EveryMessageKeyResolves()
        {
            var resources = typeof(ApplicationSettingsData).Assembly.GetType("LockdownSetting.Properties.Resources");
            var keys = resources.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(p => p.PropertyType == typeof(string)).ToList();

            // This count must change whenever a string resource is added or removed.
            Assert.Equal(19, keys.Count);
            Assert.All(keys, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name));
            // Only non-public properties are searched here, so the lookup expects the message
            // property to be non-public.
            Assert.Contains("{0}", (string)resources.GetProperty("MSG_LOCKDOWN_ERROR_OVERLAY_SIZE_OVER", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        }
    }
}
