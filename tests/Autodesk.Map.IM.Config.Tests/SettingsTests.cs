/*
 * Checks how the installation information and the standalone settings find their files. The
 * constructor creates a registry key under the current user whose LocalRootFolder value points to
 * a fresh temporary folder. Each test writes, or leaves out, the identity file in the install root
 * that names that key. Dispose removes the key tree, the identity file and the folder, so every
 * test starts without them. The tests cover how the identity file is parsed, what happens without
 * one, and how user and application settings in the entry assembly's JSON settings file are read
 * and saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Microsoft.Win32;
using Xunit;

namespace Autodesk.Map.IM.Config.Tests
{
    /// <summary>
    /// The identity file in the install root names the registry root; its LocalRootFolder value
    /// holds the user's Data folder, where the settings file of the running program is read and saved.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// The same path is created in the registry and written into the identity file's Root line,
        /// so the lookup can follow one to the other.
        /// </summary>
        private const string Root = @"Software\IMConfigTests\Client:409";
        private readonly string identityFile = Path.Combine(InstallationInfo.RootDirectory.FullName, "Identityver.ini");
        /// <summary>
        /// A new GUID per test instance keeps the Data folders of separate runs apart.
        /// </summary>
        private readonly string localRoot = Path.Combine(Path.GetTempPath(), "IMConfigTests" + Guid.NewGuid().ToString("N"));

        public SettingsTests()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Root))
                key.SetValue("LocalRootFolder", localRoot);
        }

        public void Dispose()
        {
            // The false argument makes a missing key tree no error, so Dispose also works when a
            // test failed early.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\IMConfigTests", false);
            // File.Delete does not throw when the file is missing, which is the case after the
            // test that writes no identity file.
            File.Delete(identityFile);
            if (Directory.Exists(localRoot))
                Directory.Delete(localRoot, true);
        }

        /// <summary>
        /// Only the first case resolves. There the header matches exactly and starts in the first
        /// column, a blank line is skipped and the spaces around the Root line are tolerated. The
        /// other cases differ in header case, have a leading space, or put Root under another
        /// section while the client section stays empty.
        /// </summary>
        [Theory]
        [InlineData("[IMProductIdentity]\n\n  Root=" + Root + "  \n", true)]
        [InlineData("[improductidentity]\nRoot=" + Root + "\n", false)]
        [InlineData(" [IMProductIdentity]\nRoot=" + Root + "\n", false)]
        [InlineData("[IMAdminProductIdentity]\nRoot=" + Root + "\n[IMProductIdentity]\n\n", false)]
        public void TheFirstLineUnderTheExactClientSectionNamesTheRegistryRoot(string identity, bool found)
        {
            File.WriteAllText(identityFile, identity);

            // An unresolved root gives an empty string, not an exception.
            Assert.Equal(found ? localRoot : string.Empty, InstallationInfo.LocalRootFolder);
        }

        [Fact]
        public void WithoutAnIdentityFileTheInstallLocationIsUnknown()
        {
            // Without the identity file the two properties fail differently: AllUsersFolder gives
            // an empty string, while the install location throws.
            Assert.Equal(string.Empty, InstallationInfo.AllUsersFolder);
            Assert.Throws<InstallationInfoException>(() => InstallationInfo.CurrentProductInstallLocation);
        }

        [Fact]
        public void UserSettingsAreReadAndSavedWhileAppSettingsStayReadOnly()
        {
            File.WriteAllText(identityFile, "[IMProductIdentity]\nRoot=" + Root + "\n");
            Directory.CreateDirectory(InstallationInfo.DataDirectory);
            string file = Path.Combine(InstallationInfo.DataDirectory, Assembly.GetEntryAssembly().GetName().Name + ".settings.json");
            // The file holds both sections; the history entry "b,c" shows that list values are not
            // split on commas.
            File.WriteAllText(file, "{ \"userSettings\": { \"MenuShowLogCheckState\": true, \"FilterHistory\": [\"a\", \"b,c\"], \"FilterHistoryCount\": 3 }," +
                                    "  \"applicationSettings\": { \"ExtendedMenuItemsForDevelopers\": true } }");

            var user = new StandaloneSettingManager<User>();
            Assert.True(user.Get("MenuShowLogCheckState").ToBoolean());
            Assert.Equal(3, user.Get("FilterHistoryCount").ToInt32());
            Assert.Equal(new[] { "a", "b,c" }, user.Get("FilterHistory").ToList().Select(r => r.ToString()));
            // A key that is missing from the file reads as an empty string.
            Assert.Equal(string.Empty, user.Get("dlg_OpenFolder").ToString());

            user.Set("MenuShowLogCheckState", false);
            user.Set("FilterHistory", new[] { "d" });
            user.Set("dlg_OpenFolder", "/data");
            var app = new StandaloneSettingManager<App>();
            // The App manager accepts the call, but the fresh App manager below still reads true,
            // so application settings are not written back.
            app.Set("ExtendedMenuItemsForDevelopers", false);

            // A new User manager reads the file again, so false here proves the earlier Set was
            // saved.
            Assert.False(new StandaloneSettingManager<User>().Get("MenuShowLogCheckState").ToBoolean());
            Assert.Equal(3, user.Get("FilterHistory").ToList().Count);
            Assert.True(new StandaloneSettingManager<App>().Get("ExtendedMenuItemsForDevelopers").ToBoolean());
            string saved = File.ReadAllText(file);
            // The match includes the space after the colon, so it depends on the indented JSON
            // format the save writes.
            Assert.Contains("\"dlg_OpenFolder\": \"/data\"", saved);
            Assert.Contains("\"MenuShowLogCheckState\": false", saved);

            // A later save through the App manager, loaded before this change, keeps the user's change.
            user.Set("dlg_OpenFolder", "/other");
            app.Set("ExtendedMenuItemsForDevelopers", false);
            Assert.Contains("\"dlg_OpenFolder\": \"/other\"", File.ReadAllText(file));
        }
    }
}
