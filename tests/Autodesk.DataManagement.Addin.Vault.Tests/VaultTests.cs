/*
 * Unit tests for the add-in's Vault data types that need no server. VaultInfo derives a local
 * copy's status from its local and latest server versions, and FileBackup moves a file aside and
 * puts it back. The other types covered are server editions with their features and names, the
 * session cache that stores only when enabled, automation replaying inputs by space and key, and
 * options sharing settings. Version and Info build the web-service records: every version has
 * master id 7 and the name "a.dwg", so all are versions of one file, and Info places it in folder
 * "$/Designs".
 */
using System.Drawing;
using System.IO;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using FileInfo = Autodesk.DataManagement.Addin.Vault.FileInfo;
using Xunit;
using WsFile = Autodesk.Connectivity.WebServices.File;

public class VaultTests
{
    /// <summary>
    /// Every instance has the same name, "a.dwg", which also serves as its full name.
    /// </summary>
    class LocalFile : IFile { public string Name => "a.dwg"; public string FullName => Name; }

    /// <summary>
    /// The arguments are file id, version number, highest checked-in version number and revision
    /// record.
    /// </summary>
    static WsFile Version(long id, int verNum, int maxCkIn, FileRev rev) =>
        new WsFile { Id = id, MasterId = 7, Name = "a.dwg", VerNum = verNum, MaxCkInVerNum = maxCkIn, FileRev = rev,
                     FileLfCyc = new FileLfCyc { LfCycStateId = -1 }, Cat = new CatInfo { CatId = -1 } };

    /// <summary>
    /// By default the expected path equals the folder, so the file is not moved; passing another
    /// path makes it count as moved or renamed.
    /// </summary>
    static VaultInfo Info(WsFile local, WsFile latest, string expectedPath = "$/Designs") =>
        new VaultInfo("a.dwg", 1) { ExpectedPath = expectedPath, Folder = new Folder { FullName = "$/Designs" },
                                    LocalVersion = local, LatestVersion = latest };

    [Fact]
    public void LocalCopyStatusFollowsServerVersions()
    {
        // Revision 3 is also the highest revision, and its newest file is id 12, the latest
        // version.
        var rev = new FileRev { RevId = 3, MaxRevId = 3, MaxFileId = 12, MaxConsumeFileId = -1, Label = "A" };
        var info = Info(Version(10, 6, 5, rev), Version(12, 6, 5, rev));

        Assert.True(info.Exists);
        // The local copy counts as latest although its id 10 differs from the latest id 12; both
        // records carry version number 6.
        Assert.True(info.LocalIsLatestVersion);
        Assert.True(info.LocalIsConsumable);
        Assert.Equal("A", info.LocalRevisionLabel);
        // The result is 5, the highest checked-in version number, not the version number 6.
        Assert.Equal(5, info.EffectiveLocalCommittedVersionNumber);
        // The full path is the folder path, a slash, then the name.
        Assert.Equal("$/Designs/a.dwg", info.FullPathName);
    }

    /// <summary>
    /// Trace: the local copy belongs to revision 2, below the highest revision 3, and that
    /// revision's newest file is id 11. With no consumable file recorded (-1), only id 11
    /// qualifies, so 11 gives true and 12 gives false. With 11 recorded, id 11 qualifies.
    /// </summary>
    [Theory]
    [InlineData(-1, 11, true)]   // no consumable version recorded: only the revision's newest file
    [InlineData(-1, 12, false)]
    [InlineData(11, 11, true)]   // else the recorded consumable file
    public void OlderLocalCopyIsConsumableByItsRevision(long maxConsume, long localId, bool expected)
    {
        var localRev = new FileRev { RevId = 2, MaxRevId = 3, MaxFileId = 11, MaxConsumeFileId = maxConsume, Label = "A" };
        var latestRev = new FileRev { RevId = 3, MaxRevId = 3, MaxFileId = 20, MaxConsumeFileId = -1, Label = "B" };
        var info = Info(Version(localId, 2, 2, localRev), Version(20, 6, 6, latestRev));

        // Local version 2 against latest version 6.
        Assert.False(info.LocalIsLatestVersion);
        Assert.Equal(expected, info.LocalIsConsumable);
    }

    [Fact]
    public void MovedFileAndOtherUsersCheckOutAreSeen()
    {
        var rev = new FileRev { RevId = 3, MaxRevId = 3 };
        var latest = Version(12, 6, 5, rev);
        latest.CheckedOut = true;
        latest.CkOutUserId = 2;
        latest.Comm = "editing";
        // There is no local version, and the expected path "$/Old" differs from the folder
        // "$/Designs".
        var info = Info(null, latest, "$/Old");

        Assert.True(info.LocalIsUnknown);
        Assert.True(info.IsMovedOrRenamed);
        Assert.False(info.LocalIsConsumable);
        // Checked out with user id 2, which counts as another user's check-out here.
        Assert.True(info.CheckedOutByOtherUser);
        Assert.Equal("editing", info.CheckOutComment);
        // With no local copy, the effective number still comes from the latest version's highest
        // check-in, 5.
        Assert.Equal(5, info.EffectiveLocalCommittedVersionNumber);
        // With no versions at all, the file does not exist.
        Assert.False(new VaultInfo("x", 1).Exists);
    }

    [Fact]
    public void FileBackupFreesThePathAndRestoresReadOnlyFile()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        System.IO.File.WriteAllText(path, "original");
        // The original is made read-only so the restore can be checked to bring the attribute
        // back.
        System.IO.File.SetAttributes(path, FileAttributes.ReadOnly);

        var backup = new FileBackup(path);
        // Creating the backup frees the path at once.
        Assert.False(System.IO.File.Exists(path));
        System.IO.File.WriteAllText(path, "download");
        // Restore replaces the "download" contents with the original.
        backup.Restore();

        Assert.Equal("original", System.IO.File.ReadAllText(path));
        Assert.True((System.IO.File.GetAttributes(path) & FileAttributes.ReadOnly) != 0);
        // The read-only flag is cleared first, because File.Delete refuses read-only files.
        System.IO.File.SetAttributes(path, FileAttributes.Normal);
        System.IO.File.Delete(path);
    }

    [Fact]
    public void FileBackupKeepsTheBackupBesideTheFile()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "a.dwg");
        System.IO.File.WriteAllText(path, "original");

        var backup = new FileBackup(path);
        // The listing is taken while the backup exists. A single file means the original was moved
        // to a backup in the same folder, not copied.
        string[] kept = Directory.GetFiles(folder);
        backup.Restore();

        Assert.Single(kept);
        Assert.Equal("original", System.IO.File.ReadAllText(path));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void EditionsInheritFeaturesAndNames()
    {
        var professional = new ProfessionalServer();
        Assert.Equal(ServerType.Professional, professional.Type);
        // The Professional edition lists four features in this order.
        Assert.Equal(new[] { Feature.DocumentManagement, Feature.AutoFileNaming, Feature.JobServer, Feature.Item }, professional.SupportedFeatures);
        // The base server type supports no features.
        Assert.Empty(new VaultServer().SupportedFeatures);
        Assert.Equal("Vault Professional", professional.LocalizedName);
        Assert.Equal("Autodesk Vault Workgroup", new WorkgroupServer().RegistryName);
    }

    [Fact]
    public void SessionCacheStoresOnlyWhenEnabled()
    {
        var file = new LocalFile();
        var cache = new SessionCache();
        // While disabled, AddOrUpdate returns false and nothing is stored.
        Assert.False(cache.AddOrUpdate(new FileInfo { File = file }));
        Assert.Null(cache.Get(file));

        cache.IsEnabled = true;
        // Once enabled, Update still returns false for a file the cache does not yet hold.
        Assert.False(cache.Update(new FileInfo { File = file }));
        var info = new FileInfo { File = file };
        Assert.True(cache.AddOrUpdate(info));
        Assert.Same(info, cache.Get(file));
        // Clear with null returns true, and the file is gone afterwards.
        Assert.True(cache.Clear(null));
        Assert.False(cache.Contains(file));
    }

    [Fact]
    public void AutomationReplaysRecordedInputsPerSpace()
    {
        var automation = new AddinAutomation();
        // Both inputs are recorded under the space "CheckIn", one as an int and one as a bool.
        automation.AddInput("CheckIn", "Count", 3);
        automation.AddInput("CheckIn", "KeepOut", true);

        Assert.Equal(3, automation.RetrieveInt("CheckIn", "Count"));
        Assert.True(automation.RetrieveBool("CheckIn", "KeepOut"));
        // The same key under another space gives null.
        Assert.Null(automation.RetrieveString("Other", "Count"));
    }

    [Fact]
    public void OptionsShareFontAndStatusIconSetting()
    {
        // The constructor sets the ConfigFile name on its own; SystemOptions is given explicitly
        // so the font can be written through below.
        var options = new Options { SystemOptions = new Autodesk.DataManagement.Addin.Framework.Configuration.Options() };
        Assert.Equal("Autodesk.DataManagement.Addin.Vault.config", options.ConfigFile);
        options.UseLargeStatusIcons = true;
        // Constructing any new Options resets the shared large-icon flag, which the first instance
        // then reads as false.
        new Options();
        Assert.False(options.UseLargeStatusIcons);

        var font = new Font(FontFamily.GenericSansSerif, 9f);
        options.AppFont = font;
        // AppFont writes through to the system options and to the global message box font.
        Assert.Same(font, options.SystemOptions.Font);
        Assert.Same(font, Connectivity.Common.SystemFonts.MessageBoxFont);

        options.HelpDomainId = "vault";
        Assert.Equal("vault", options.HelpDomainId);
    }
}
