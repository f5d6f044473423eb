/*
 * Exercises the add-in root's life cycle. After Init and Startup the root reports its config file
 * and has a command manager. IsUnderWorkingFolder matches paths by whole folder segments and
 * ignores letter case. Shutdown clears the shared data controller. A fake host dispatcher then
 * shows that the host's system-started event starts the add-in only until the listener is
 * unhooked.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Services;
using Xunit;

[Collection("Addin root")]
public class EntryTests
{
    [Fact]
    public void StartedAddinKnowsWhichPathsLieInItsWorkingFolder()
    {
        Entry.Init("Vault", "Autodesk Vault");
        Assert.True(Entry.Startup());
        Assert.Equal("Autodesk.DataManagement.Addin.Vault.config", Entry.ConfigFile);
        Assert.NotNull(Entry.CmdManager);

        // Before any working folder is set, no path counts as under it.
        Assert.False(Entry.IsUnderWorkingFolder(@"C:\Work\a.dwg"));
        Entry.WorkingFolder = @"C:\Work\";
        // Letter case is ignored, and the folder was set with a trailing separator.
        Assert.True(Entry.IsUnderWorkingFolder(@"c:\work\Designs\a.dwg"));
        // The folder itself counts as under itself, even without the trailing separator.
        Assert.True(Entry.IsUnderWorkingFolder(@"C:\Work"));
        // "Workshop" starts with the same letters but is a different folder segment, so it does
        // not match.
        Assert.False(Entry.IsUnderWorkingFolder(@"C:\Workshop\a.dwg"));
        // The same folder path on another drive does not match.
        Assert.False(Entry.IsUnderWorkingFolder(@"D:\Work\a.dwg"));

        Entry.Shutdown();
        Assert.Null(Autodesk.DataManagement.Addin.Vault.Services.Root.SharedInstance.DataController);
    }

    /// <summary>The host's part: it raises its system events to the add-in.</summary>
    private sealed class HostEvents : IEventDispatcher
    {
        public event SystemEventHandler SystemStarted;

        /// <summary>
        /// With no handler attached, the null-conditional call returns null; otherwise it returns
        /// the handler's answer.
        /// </summary>
        public bool? RaiseStarted()
        {
            return SystemStarted?.Invoke(Autodesk.DataManagement.Addin.Vault.Services.Root.SharedInstance, null, null);
        }
    }

    [Fact]
    public void HostSystemStartStartsTheAddinUntilTheListenerIsUnhooked()
    {
        Entry.Init("Vault", "Autodesk Vault");
        var host = new HostEvents();
        var listener = new SystemEventListener(host);

        // While the listener is hooked, raising the event starts the add-in and a connection
        // object exists.
        Assert.True(host.RaiseStarted());
        Assert.NotNull(Entry.ActiveConnection);

        listener.UnhookEvents();
        Entry.Shutdown();
        // After UnhookEvents, no handler remains, so raising the event gives null.
        Assert.Null(host.RaiseStarted());
        Assert.Null(Entry.ActiveConnection);
        // Unhooking also drops the listener's reference to the dispatcher.
        Assert.Null(listener.EventDispatcher);
        // the start-up workflow fails outside a root
        Assert.False((bool)new Autodesk.DataManagement.Addin.Workflow.Startup().Execute(new ExecutionParam()));
    }
}
