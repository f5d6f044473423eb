/*
 * Checks two settings stores of the vault forms layer: preference files kept per server and vault,
 * and the folder picker's list of future folders. The static constructor points the forms
 * library's application folder at a uniquely named temp folder before any test in the class runs,
 * so the files the save test writes land there. The preference test writes through one service
 * instance and reads through new ones, so the value must travel through the saved file rather than
 * in-memory state.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The per-vault preference files and the folder picker's settings.</summary>
    public class SettingsTests
    {
        static SettingsTests()
        {
            // The N format gives 32 hex digits with no hyphens, so each run gets its own folder
            // name.
            string folder = Path.Combine(Path.GetTempPath(), "adms-vaultforms-tests-" + Guid.NewGuid().ToString("N"));
            // The trailing separator makes the value read as a folder path.
            FormsLibrary.ApplicationConfiguration.ApplicationFolderPath = new FolderPathAbsolute(folder + Path.DirectorySeparatorChar);
        }

        [Fact]
        public void VaultPreferences_AreKeptPerServerAndVault()
        {
            var preferences = new VaultApplicationPreferencesService("srv", "Vault", "Preferences.xml");
            preferences.Set("Grid", "Layout", "compact");
            preferences.Save();

            // A second instance with the same server, vault and file name has to call Load before
            // Get, since the value only reaches it through the file.
            var again = new VaultApplicationPreferencesService("srv", "Vault", "Preferences.xml");
            again.Load();
            Assert.Equal("compact", again.Get("Grid", "Layout", "none"));

            var otherVault = new VaultApplicationPreferencesService("srv", "Other", "Preferences.xml");
            otherVault.Load();
            // The same file name under another vault gives the default, so the vault name is part
            // of where preferences are stored.
            Assert.Equal("none", otherVault.Get("Grid", "Layout", "none"));
        }

        [Fact]
        public void SelectFolder_FutureFoldersAreListedUnderEachParentPath()
        {
            var settings = new SelectVaultFolderSettings(null);
            Assert.False(settings.AreFutureFoldersEnabled);

            // Quiz is passed twice; the listing below expects only Quiz and Rig, so duplicates
            // collapse.
            settings.AddFutureFolders(new[] { "$/Designs/Quiz", "$/Designs/Rig", "$/Designs/Quiz" });

            Assert.True(settings.AreFutureFoldersEnabled);
            Assert.Equal(new[] { "Designs" }, settings.GetFutureFolderNames("$").ToArray());
            // Lower-case designs still finds the children added under Designs, so the parent
            // lookup ignores case; the order isn't fixed, hence the sort.
            Assert.Equal(new[] { "Quiz", "Rig" }, settings.GetFutureFolderNames("$/designs").OrderBy(n => n).ToArray());
            // A folder with no future children gives null, not an empty sequence.
            Assert.Null(settings.GetFutureFolderNames("$/Designs/Quiz"));
        }
    }
}
