/*
 * Covers the parts of the security model that need no Oracle server. These are the constructor's
 * refusal of other connections, argument checks, the Privileges rules for which privilege fits
 * which object type and how privilege names are parsed, Helper's version test and the embedded
 * SecDef templates. AccessControlTests drives the password panel inside a shown form, typing into
 * its text boxes and clicking its buttons to follow the edit, match and cancel states.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Security.UI;
using Autodesk.Map.IM.Security.UI.Win32;
using Xunit;

namespace Autodesk.Map.IM.Security.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void TheSecurityModelRefusesAConnectionThatIsNotOracle()
        {
            var file = SqliteFile.CreateNew();
            var connection = new Connection(file);
            try
            {
                // A temporary file path is passed as the second argument; a SQLite connection must
                // make the constructor throw with "Oracle only" in the message.
                var ex = Assert.Throws<NotSupportedException>(() => new Security(connection, System.IO.Path.GetTempFileName()));
                Assert.Contains("Oracle only", ex.Message);
            }
            finally
            {
                System.IO.File.Delete(file.FileName);
            }
        }

        [Fact]
        public void TheAdministratorOfAnApplicationNeedsThatApplication()
        {
            Assert.Throws<ArgumentNullException>(() => new SecurityAdmin(null));
        }

        [Fact]
        public void EachObjectTypeTakesOnlyItsOwnPrivileges()
        {
            var all = Enum.GetValues(typeof(PrivilegeType)).Cast<PrivilegeType>().ToArray();
            // Filters every PrivilegeType member through IsValidPrivilege in enum order, so each
            // expected array below is listed in declaration order too.
            PrivilegeType[] Valid(DbObjectType type) => all.Where(p => Privileges.IsValidPrivilege(type, p)).ToArray();

            Assert.Equal(new[] { PrivilegeType.Execute }, Valid(DbObjectType.Package));
            Assert.Equal(new[] { PrivilegeType.Execute }, Valid(DbObjectType.Function));
            Assert.Equal(new[] { PrivilegeType.Select, PrivilegeType.Alter }, Valid(DbObjectType.Sequence));
            // Tables, views and synonyms share the same four privileges.
            var tableLike = new[] { PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete };
            Assert.Equal(tableLike, Valid(DbObjectType.Table));
            Assert.Equal(tableLike, Valid(DbObjectType.View));
            Assert.Equal(tableLike, Valid(DbObjectType.Synonym));
        }

        [Fact]
        public void PrivilegeNamesFromTheDatabaseAreReadIgnoringCaseAndUnknownOnesFail()
        {
            // Parsing ignores case, and an unknown name such as DEBUG throws ArgumentException.
            Assert.Equal(PrivilegeType.Select, Privileges.GetPrivilegeType("SELECT"));
            Assert.Equal(PrivilegeType.Execute, Privileges.GetPrivilegeType("execute"));
            Assert.Throws<ArgumentException>(() => Privileges.GetPrivilegeType("DEBUG"));
        }

        [Fact]
        public void PublicSynonymsAreUsedOnlyOnOracle10()
        {
            // The 10g banner is recognised in upper or lower case, while an 11g banner is not.
            Assert.True(Helper.IsOracle10("Oracle Database 10g Enterprise Edition Release 10.2.0.1.0"));
            Assert.True(Helper.IsOracle10("oracle database 10g"));
            Assert.False(Helper.IsOracle10("Oracle Database 11g Enterprise Edition Release 11.2.0.1.0"));
        }

        [Fact]
        public void EveryTemplateTypeHasItsShippedTemplate()
        {
            var assembly = typeof(Security).Assembly;
            // Each TemplateType member must have an embedded resource named after it.
            foreach (TemplateType type in Enum.GetValues(typeof(TemplateType)))
            {
                // the name that DataUser.LoadSettings(TemplateType) asks for
                using (var stream = assembly.GetManifestResourceStream("Autodesk.Map.IM.Security.TemplateFiles." + type + ".SecDef"))
                {
                    Assert.NotNull(stream);
                    // Lines are trimmed, and blank lines and lines starting with * are dropped
                    // before checking.
                    var lines = new System.IO.StreamReader(stream).ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("*")).ToArray();
                    // If the enum had six members, each line would start with seven letters and
                    // its first space would sit at index 7.
                    Assert.NotEmpty(lines);
                    // one letter a privilege type, then the direct grant, then the object pattern
                    Assert.All(lines, l => Assert.Equal(Enum.GetValues(typeof(PrivilegeType)).Length + 1, l.IndexOf(' ')));
                }
            }
        }
    }

    /// <summary>
    /// The panel is hosted in a shown form so its child controls have handles while buttons are
    /// clicked and text is set.
    /// </summary>
    public class AccessControlTests
    {
        private static T Find<T>(Control control, string name) where T : Control
        {
            // Searches nested controls and demands exactly one match for the name.
            return (T)control.Controls.Find(name, true).Single();
        }

        [Fact]
        public void AGuestUsersNewPasswordCanBeSavedOnlyWhenBothEntriesMatch()
        {
            using (var form = new Form())
            using (var access = new AccessControl())
            {
                form.Controls.Add(access);
                form.Show();
                var password = Find<TextBox>(access, "textBoxPassword");
                var confirm = Find<TextBox>(access, "textBoxPasswordConfirm");
                var save = Find<Button>(access, "buttonSave");

                // Before Edit, the password box is read-only and nothing is pending.
                Assert.True(password.ReadOnly);
                Assert.False(access.HasPendingChanges());

                // Edit empties and unlocks the password box, and Save starts disabled.
                Find<Button>(access, "buttonEdit").PerformClick();
                Assert.False(password.ReadOnly);
                Assert.Equal("", password.Text);
                Assert.False(save.Enabled);

                // Entries that differ keep Save disabled and report no pending change.
                password.Text = "secret1";
                confirm.Text = "secret2";
                Assert.False(save.Enabled);
                Assert.False(access.HasPendingChanges());

                // Once both entries match, Save is enabled and a change is pending.
                confirm.Text = "secret1";
                Assert.True(save.Enabled);
                Assert.True(access.HasPendingChanges());

                // Cancel restores the masked text and the read-only state and drops the pending
                // change.
                Find<Button>(access, "buttonCancel").PerformClick();
                Assert.True(password.ReadOnly);
                Assert.Equal("*****", password.Text);
                Assert.False(access.HasPendingChanges());
            }
        }
    }
}
