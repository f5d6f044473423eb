using Autodesk.DataManagement.Addin.Vault;
using Xunit;

public class EntryTests
{
    [Fact]
    public void StartedAddinKnowsWhichPathsLieInItsWorkingFolder()
    {
        Entry.Init("Vault", "Autodesk Vault");
        Assert.True(Entry.Startup());
        Assert.Equal("Autodesk.DataManagement.Addin.Vault.config", Entry.ConfigFile);
        Assert.NotNull(Entry.CmdManager);

        Assert.False(Entry.IsUnderWorkingFolder(@"C:\Work\a.dwg"));
        Entry.WorkingFolder = @"C:\Work\";
        Assert.True(Entry.IsUnderWorkingFolder(@"c:\work\Designs\a.dwg"));
        Assert.True(Entry.IsUnderWorkingFolder(@"C:\Work"));
        Assert.False(Entry.IsUnderWorkingFolder(@"C:\Workshop\a.dwg"));
        Assert.False(Entry.IsUnderWorkingFolder(@"D:\Work\a.dwg"));

        Entry.Shutdown();
        Assert.Null(Autodesk.DataManagement.Addin.Vault.Services.Root.SharedInstance.DataController);
    }
}
