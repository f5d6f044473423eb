/*
 * Tests for the add-in's Vault commands, run against the shared static add-in root, Entry. Each
 * test calls Init and Startup, then calls Shutdown in a finally block so the next test starts from
 * a cleared root. The first test runs check-out with no sign-in and shows that it refuses both an
 * empty selection and a path outside the working folder. The second test installs an in-process
 * server and signs in through a Connection. It then shows that check-out, get-latest and
 * get-revision each reach the server's latest-file-by-path lookup.
 */
using System;
using System.IO;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServices.Server;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, so tests sharing the static Entry
/// never overlap.
/// </summary>
[Collection("Addin root")]
public class CommandTests
{
    /// <summary>
    /// A minimal IFile whose Name is the last segment of FullName; for example, a FullName ending
    /// in "Designs\a.dwg" gives "a.dwg".
    /// </summary>
    class LocalFile : IFile
    {
        public string FullName { get; set; }
        public string Name => Path.GetFileName(FullName);
    }

    static readonly string WorkingFolder = Path.Combine(Path.GetTempPath(), "addin-vault-tests", "Work");

    /// <summary>
    /// Non-interactive and with no result report, so no dialog or message box shows. With no paths,
    /// Files is an empty array.
    /// </summary>
    static ExecutionParam Run(params string[] paths) =>
        new ExecutionParam { Files = Array.ConvertAll(paths, p => (IFile)new LocalFile { FullName = p }), Interactive = false, ReportResult = false };

    [Fact]
    public void VaultCheckOutFailsOnAnEmptySelectionAndOnFilesOutsideTheWorkingFolder()
    {
        Entry.Init("Vault", "Autodesk Vault");
        Assert.True(Entry.Startup());
        try
        {
            Entry.WorkingFolder = WorkingFolder;
            var checkOut = new VdfCheckOut { Quick = true };
            // An empty selection makes the command return false.
            Assert.False((bool)checkOut.Execute(Run()));
            // a file outside the working folder is no Vault file: nothing is reserved, and without a sign-in no server is asked
            Assert.False((bool)checkOut.Execute(Run(Path.Combine(Path.GetTempPath(), "Elsewhere", "a.dwg"))));
            // Even for a path inside the working folder, the status lookup throws
            // InvalidOperationException while no connection is set.
            Assert.Throws<InvalidOperationException>(() => Entry.ActiveConnection.GetFileStatus(new LocalFile { FullName = Path.Combine(WorkingFolder, "a.dwg") }));
        }
        finally
        {
            Entry.Shutdown();
        }
    }

    [Fact]
    public void CheckOutGetLatestAndGetRevisionAskTheSignedInServerForTheFileAtItsVaultPath()
    {
        // The in-process server is installed before the add-in starts and before the
        // WebServiceManager below is built.
        WebServiceManager.VaultServices = new InProcessVaultServer("TestServer");
        Entry.Init("Vault", "Autodesk Vault");
        Assert.True(Entry.Startup());
        var identities = new ServerIdentities { DataServer = "localhost", FileServer = "localhost" };
        using (var manager = new WebServiceManager(new AnonymousCredentials(identities)))
        {
            try
            {
                Entry.WorkingFolder = WorkingFolder;
                // Signs the add-in in as user "designer" on "localhost" with standard
                // authentication. The string and number arguments go to the Connection constructor
                // as shown.
                Entry.ActiveConnection.Connection = new Connection(manager, "Vault", 1, "designer", "localhost", AuthenticationFlags.Standard);
                string file = Path.Combine(WorkingFolder, "Designs", "a.dwg");
                // the question about the file's latest version reaches the server, which refuses it without a licence
                foreach (Id id in new[] { Id.CheckOut, Id.GetLatest, Id.GetRevision })
                {
                    // Record.Exception returns the thrown exception instead of failing. Its
                    // ToString includes the stack, so the server method name found there shows how
                    // far the call got.
                    Exception refused = Record.Exception(() => Entry.CmdManager.Execute(id, Run(file)));
                    Assert.Contains("No licence", refused.Message);
                    Assert.Contains("FindLatestFilesByPaths", refused.ToString());
                }
                // With a signed-in server, an empty selection still returns false for
                // get-revision.
                Assert.False((bool)Entry.CmdManager.Execute(Id.GetRevision, Run()));
            }
            finally
            {
                // Shutdown runs inside the using block, so the root is stopped before the manager
                // is disposed.
                Entry.Shutdown();
            }
        }
    }
}
