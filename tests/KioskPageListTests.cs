/*
 * Checks how ApplicationSettingsData prepares the kiosk browser's page list.
 * CreateCustomWEBBrowserSettings filters and normalizes entries and default values. An XML file
 * written with the tool's settings type is read back through the browser's own settings type.
 * DeepCopy is expected to produce an independent list. Each test builds settings in memory through
 * the Page helper and asserts on the resulting strings, counts and seconds.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LockdownSetting;
using Xunit;

namespace LockdownSetting.Tests
{
    public class KioskPageListTests
    {
        private static CustomWEBBrowserSettingViewModel Page(string uri, int sec)
        {
            return new CustomWEBBrowserSettingViewModel() { URIData = uri, DisplaySec = sec };
        }

        [Fact]
        public void CreateCustomWEBBrowserSettings_KeepsUrlSchemesAndClampsSeconds()
        {
            var settings = new ApplicationSettingsData();
            settings.customWEBBrowserSetting.DefaultDisplayTime = "90";
            settings.customWEBBrowserSetting.BrowserEmulation = "edge";
            // These six entries cover a plain http URL, an unsupported ftp scheme, a bare drive
            // path, an upper-case scheme with 0 seconds, a file URI with 61 seconds and a valid
            // entry at exactly 60 seconds.
            settings.customWEBBrowserSetting.Data = new ObservableCollection<CustomWEBBrowserSettingViewModel>()
            {
                Page("http://example.test/a", 5),
                Page("ftp://example.test/b", 5),
                Page(@"C:\kiosk\page.html", 5),
                Page("HTTPS://example.test/c", 0),
                Page(@"file://C:\kiosk\image.png", 61),
                Page("https://example.test/d", 60),
            };

            Assert.True(settings.CreateCustomWEBBrowserSettings());

            // A default of 90 is stored back as 60, and the unrecognised emulation text is
            // replaced by the numeric default.
            Assert.Equal("60", settings.customWEBBrowserSetting.DefaultDisplayTime);
            Assert.Equal(ApplicationSettingsData.INT_DEF_BROWSEREMULATION.ToString(), settings.customWEBBrowserSetting.BrowserEmulation);
            var data = settings.customWEBBrowserSetting.Data;
            Assert.Equal(new[] { "http://example.test/a", "HTTPS://example.test/c", @"C:\kiosk\image.png", "https://example.test/d" }, data.Select(x => x.URIData));
            // Entries with 0 and 61 seconds both come out as 60, while 5 and 60 are kept as they
            // were.
            Assert.Equal(new[] { 5, 60, 60, 60 }, data.Select(x => x.DisplaySec));
        }

        [Fact]
        public void CreateCustomWEBBrowserSettings_ExaminesAtMostSixtyEntries()
        {
            var settings = new ApplicationSettingsData();
            settings.customWEBBrowserSetting.DefaultDisplayTime = "abc";
            // Entry 0 gets -1 seconds and every other entry gets 10, so only the first entry has
            // an invalid time.
            for (int i = 0; i < 70; i++)
            {
                settings.customWEBBrowserSetting.Data.Add(Page("http://example.test/" + i, i == 0 ? -1 : 10));
            }

            Assert.True(settings.CreateCustomWEBBrowserSettings());

            // A non-numeric default such as "abc" becomes "30".
            Assert.Equal("30", settings.customWEBBrowserSetting.DefaultDisplayTime);
            Assert.Equal(CustomWEBBrowserSettings.MAX_URLS, settings.customWEBBrowserSetting.Data.Count);
            // Only entries 0 through 59 remain, which is sixty entries; entries 60 to 69 are not
            // kept.
            Assert.Equal("http://example.test/59", settings.customWEBBrowserSetting.Data.Last().URIData);
            Assert.Equal(ApplicationSettingsData.INT_DEF_DISPLAY_TIME, settings.customWEBBrowserSetting.Data[0].DisplaySec);
        }

        [Fact]
        public void SettingsFileWrittenByTheTool_ReadsBackInCustomBrowser()
        {
            var settings = new ApplicationSettingsData();
            settings.customWEBBrowserSetting.DefaultDisplayTime = "15";
            settings.customWEBBrowserSetting.Data.Add(Page("https://example.test/", 20));
            // CreateCustomWEBBrowserSettings is not called here, so the %EXECUTEPATH% file URI is
            // written exactly as built and must read back unchanged.
            settings.customWEBBrowserSetting.Data.Add(Page(@"file://%EXECUTEPATH%\image.png", 45));
            string path = Path.GetTempFileName();
            try
            {
                // UTF8Encoding(false) writes no byte-order mark, and the read below uses the same
                // encoding.
                using (var sw = new StreamWriter(path, false, new UTF8Encoding(false)))
                {
                    new XmlSerializer(typeof(ApplicationSettingsData)).Serialize(sw, settings);
                }

                CustomBrowser.ApplicationSettingsDataForCustomBrowser read;
                // Reading with CustomBrowser's own type means this test passes only while both
                // types agree on the XML element names.
                using (var reader = XmlReader.Create(new StreamReader(path, new UTF8Encoding(false))))
                {
                    read = (CustomBrowser.ApplicationSettingsDataForCustomBrowser)new XmlSerializer(typeof(CustomBrowser.ApplicationSettingsDataForCustomBrowser)).Deserialize(reader);
                }

                Assert.Equal("15", read.CustomWEBBrowserSetting.DefaultDisplayTime);
                Assert.Equal(new[] { "https://example.test/", @"file://%EXECUTEPATH%\image.png" }, read.CustomWEBBrowserSetting.Data.Select(x => x.URIData));
                Assert.Equal(new[] { 20, 45 }, read.CustomWEBBrowserSetting.Data.Select(x => x.DisplaySec));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DeepCopy_KeepsPageListAndStartupKind()
        {
            var settings = new ApplicationSettingsData();
            // Kind is stored as the enum's number in string form, so CustomBrowser is expected to
            // serialize as "1".
            settings.startupSettings.application.Kind = ((int)StartupAppKind.CustomBrowser).ToString();
            settings.customWEBBrowserSetting.Data.Add(Page("https://example.test/", 20));

            var copy = settings.DeepCopy();

            // The copy must hold a new collection, not the same list reference.
            Assert.NotSame(settings.customWEBBrowserSetting.Data, copy.customWEBBrowserSetting.Data);
            Assert.Equal("1", copy.startupSettings.application.Kind);
            Assert.Equal("https://example.test/", Assert.Single(copy.customWEBBrowserSetting.Data).URIData);
            Assert.Equal(20, copy.customWEBBrowserSetting.Data[0].DisplaySec);
        }

        [Fact]
        public void NewSettings_StoreStartupKindAsNumber()
        {
            // A new settings object defaults Kind to Desktop's number, not to the enum name.
            Assert.Equal(((int)StartupAppKind.Desktop).ToString(), new ApplicationSettingsData().startupSettings.application.Kind);
        }
    }
}
