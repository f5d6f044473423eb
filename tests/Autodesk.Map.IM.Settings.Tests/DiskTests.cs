/*
 * Writes settings through Disk into theme files and reads them back. It covers typed reads, key
 * matching, the Dependency scopes, number and boolean parsing, damaged, foreign and locked theme
 * files, and complex settings kept in files of their own. Each test uses a theme name made unique
 * by a GUID and deletes the files it made in a finally block, since they otherwise stay on disk
 * between runs.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Settings;
using Xunit;

namespace Autodesk.Map.IM.Settings.Tests
{
    public class DiskTests
    {
        /// <summary>
        /// xUnit creates a new test-class instance for each test, so every test gets its own Disk.
        /// </summary>
        private readonly Disk disk = new Disk();

        /// <summary>
        /// The GUID suffix keeps each test's theme file separate.
        /// </summary>
        private string NewTheme() => "Test" + Guid.NewGuid().ToString("N");

        [Fact]
        public void SettingsAreWrittenToTheThemeFileAndReadBackTyped()
        {
            string theme = NewTheme();
            disk.Write(theme, "Count", Dependency.CurrentUser, 42);
            disk.Write(theme, "Big", Dependency.CurrentUser, 5000000000L);
            disk.Write(theme, "Flag", Dependency.CurrentUser, true);
            disk.Write(theme, "Ratio", Dependency.CurrentUser, 0.25);
            disk.Write(theme, "Name", Dependency.AllUsers, "all");
            string file = disk.GetSettingsFileName(theme, Dependency.CurrentUser);
            try
            {
                Assert.True(File.Exists(file));
                // Keys match after trimming and ignoring case, so " count " finds Count.
                Assert.Equal(42, disk.ReadInt32(theme, " count ", Dependency.CurrentUser, 0));
                // CurrentMachineUser finds a value written only for CurrentUser.
                Assert.Equal(5000000000L, disk.ReadInt64(theme, "BIG", Dependency.CurrentMachineUser, 0));
                Assert.True(disk.ReadBoolean(theme, "flag", Dependency.CurrentUser, false));
                Assert.Equal(0.25, disk.ReadDouble(theme, "Ratio", Dependency.CurrentUser, 1));
                // CurrentMachine finds the value written for AllUsers, but CurrentUser does not
                // see it.
                Assert.Equal("all", disk.ReadString(theme, "Name", Dependency.CurrentMachine));
                Assert.False(disk.Exists(theme, "Name", Dependency.CurrentUser));
                // A missing key returns the given default, 7.
                Assert.Equal(7, disk.ReadInt32(theme, "Missing", Dependency.CurrentUser, 7));
                // A Dependency value of 0 is not a handled scope and throws
                // NotImplementedException.
                Assert.Throws<NotImplementedException>(() => disk.ReadString(theme, "Name", (Dependency)0));
            }
            finally
            {
                File.Delete(file);
                File.Delete(disk.GetSettingsFileName(theme, Dependency.AllUsers));
            }
        }

        /// <summary>
        /// A comma or slash is read as the decimal point, so "3,5" and "3/5" both give 3.5, while
        /// text with a thousands separator or only spaces cannot be read and gives the default
        /// -1.0.
        /// </summary>
        [Theory]
        [InlineData("3,5", 3.5)]
        [InlineData("3/5", 3.5)]
        [InlineData("1,234.5", -1.0)]
        [InlineData("  ", -1.0)]
        public void DoublesAcceptCommaAndSlashAsDecimalPoint(string text, double expected)
        {
            string theme = NewTheme();
            disk.Write(theme, "Value", Dependency.CurrentUser, text);
            try
            {
                Assert.Equal(expected, disk.ReadDouble(theme, "Value", Dependency.CurrentUser, -1.0));
            }
            finally
            {
                File.Delete(disk.GetSettingsFileName(theme, Dependency.CurrentUser));
            }
        }

        [Fact]
        public void BooleansReadNumbersAndWordsButIntegersRejectText()
        {
            string theme = NewTheme();
            disk.Write(theme, "Zero", Dependency.CurrentUser, "0");
            disk.Write(theme, "Word", Dependency.CurrentUser, "TRUE");
            try
            {
                // "0" reads as false and the word TRUE as true, but ReadInt32 on TRUE throws
                // FormatException instead of returning the default.
                Assert.False(disk.ReadBoolean(theme, "Zero", Dependency.CurrentUser, true));
                Assert.True(disk.ReadBoolean(theme, "Word", Dependency.CurrentUser, false));
                Assert.Throws<FormatException>(() => disk.ReadInt32(theme, "Word", Dependency.CurrentUser, 0));
            }
            finally
            {
                File.Delete(disk.GetSettingsFileName(theme, Dependency.CurrentUser));
            }
        }

        [Fact]
        public void AnUnreadableThemeFileStartsEmpty()
        {
            string theme = NewTheme();
            string file = disk.GetSettingsFileName(theme, Dependency.CurrentUser);
            // Text that is not a settings file is placed at the theme file's path before any read.
            File.WriteAllText(file, "not a settings file");
            try
            {
                // The damaged file reads as an empty theme, so the default comes back, and a later
                // write replaces the file's content.
                Assert.Null(disk.ReadString(theme, "Any", Dependency.CurrentUser, null));
                disk.Write(theme, "Any", Dependency.CurrentUser, "x");
                Assert.Equal("x", disk.ReadString(theme, "Any", Dependency.CurrentUser));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AThemeFileHoldingAnotherTypeIsRefused()
        {
            string theme = NewTheme();
            string file = disk.GetSettingsFileName(theme, Dependency.CurrentUser);
            // A Hashtable holding a string and a StringCollection, written with WriteComplex under
            // the theme file's name.
            var table = new System.Collections.Hashtable { { "KEPT", "yes" }, { "OTHER", new System.Collections.Specialized.StringCollection() } };
            disk.WriteComplex(Path.GetFileName(file), Dependency.CurrentUser, table);
            try
            {
                // The theme read refuses the file as a whole, so even the plain string entry KEPT
                // gives the default null.
                Assert.Null(disk.ReadString(theme, "Kept", Dependency.CurrentUser, null));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AThemeFileLockedAtFirstReadKeepsItsSettings()
        {
            string stored = NewTheme();
            string theme = NewTheme();
            disk.Write(stored, "Kept", Dependency.CurrentUser, "yes");
            string file = disk.GetSettingsFileName(theme, Dependency.CurrentUser);
            // The new theme file starts as a copy of a stored theme that holds Kept = yes.
            File.Copy(disk.GetSettingsFileName(stored, Dependency.CurrentUser), file);
            try
            {
                // While another stream holds the file with no sharing, the first read cannot load
                // it and returns the default.
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.Null(disk.ReadString(theme, "Kept", Dependency.CurrentUser, null));
                }
                // After the lock is released, a write followed by a read still shows Kept, so the
                // failed first read did not leave the theme empty.
                disk.Write(theme, "Other", Dependency.CurrentUser, "x");
                Assert.Equal("yes", disk.ReadString(theme, "Kept", Dependency.CurrentUser, null));
            }
            finally
            {
                File.Delete(file);
                File.Delete(disk.GetSettingsFileName(stored, Dependency.CurrentUser));
            }
        }

        [Fact]
        public void ComplexSettingsRoundTripThroughTheirFile()
        {
            string name = NewTheme() + ".xml";
            var value = new[] { "a", "b" };
            // Complex values go to a file named by the given name rather than by theme.
            disk.WriteComplex(name, Dependency.CurrentUser, value);
            try
            {
                Assert.True(disk.CheckSettingsFileExists(name, Dependency.CurrentUser));
                Assert.Equal(value, (string[])disk.ReadComplex(name, Dependency.CurrentUser));
                // No AllUsers file exists for this name, so reading it throws
                // FileNotFoundException.
                Assert.Throws<FileNotFoundException>(() => disk.ReadComplex(name, Dependency.AllUsers));
            }
            finally
            {
                // The complex file sits in the same folder as the CurrentUser theme files, so that
                // folder is taken from any theme's file name.
                File.Delete(Path.Combine(Path.GetDirectoryName(disk.GetSettingsFileName("x", Dependency.CurrentUser)), name));
            }
        }
    }
}
