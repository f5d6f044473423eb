/*
 * Drives the add-in's WinForms option dialogs for check-in, check-out, undo check-out and update
 * properties, with no person at the keyboard. Each test first schedules an answer with WhenShown
 * and then calls the method that shows the dialog. A timer polls for the newest visible form,
 * writes its comment box and clicks a named button. The files lie outside the controller's working
 * folder, so no server is asked. Each graph links one root file to a single child. The checks
 * cover which tree nodes appear and stay checked, what options OK returns, and that Cancel returns
 * null options.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Addin.Vault;
using Xunit;

public class DataServicesTests
{
    class LocalFile : IFile
    {
        public string FullName { get; set; }
        public string Name => Path.GetFileName(FullName);
    }

    // files outside the working folder: no Vault holds them, so no server is asked
    static readonly string Outside = Path.Combine(Path.GetTempPath(), "addin-vault-tests", "Outside");
    /// <summary>
    /// The three files share one outside folder; Other is used only as a different root for the
    /// undo dialog.
    /// </summary>
    static readonly IFile Assembly = new LocalFile { FullName = Path.Combine(Outside, "a.iam") };
    static readonly IFile Part = new LocalFile { FullName = Path.Combine(Outside, "b.ipt") };
    static readonly IFile Other = new LocalFile { FullName = Path.Combine(Outside, "c.ipt") };

    /// <summary>
    /// Each call builds a new DataController whose working folder "Work" is a sibling of Outside,
    /// so none of the files lie under it.
    /// </summary>
    static DataController Controller() => new DataController { WorkingFolder = Path.Combine(Path.GetTempPath(), "addin-vault-tests", "Work") };

    /// <summary>
    /// The graph holds exactly one edge, root to child, which the check-in dialog shows as one root
    /// node with one child node.
    /// </summary>
    static FileAssociationGraph Graph(IFile root, IFile child)
    {
        var graph = new FileAssociationGraph(root);
        graph.Add(root, child);
        return graph;
    }

    /// <summary>Runs the action on the dialog once it shows.</summary>
    static void WhenShown(Action<Form> act)
    {
        // A WinForms timer ticks on this thread's message loop, so it only fires once the dialog
        // under test pumps messages. The 50 ms interval sets the polling rate.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // The last entry in OpenForms is the most recently opened form; while it is missing or
            // still hidden, the tick returns and waits for the next one.
            Form form = Application.OpenForms.OfType<Form>().LastOrDefault();
            if (form == null || !form.Visible)
                return;
            // The timer is stopped and disposed before the action runs, so a click that pumps more
            // messages cannot start the action a second time.
            timer.Stop();
            timer.Dispose();
            act(form);
        };
        timer.Start();
    }

    /// <summary>
    /// Find with true searches all nested controls. Single throws unless exactly one control has
    /// the name, so a renamed control fails the test here.
    /// </summary>
    static void Answer(Form form, string comment, string button)
    {
        form.Controls.Find("commentTextBox", true).Single().Text = comment;
        ((Button)form.Controls.Find(button, true).Single()).PerformClick();
    }

    [Fact]
    public void CheckInDialogTakesTheNewFilesTheRequestedOnesUseAndTheComment()
    {
        WhenShown(form =>
        {
            var tree = (TreeView)form.Controls.Find("fileTree", true).Single();
            // Single asserts that the dialog shows exactly one root node, the requested assembly.
            TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("a.iam", root.Text);
            Assert.Equal("b.ipt", root.Nodes.Cast<TreeNode>().Single().Text);
            // a new file that the check-in needs cannot be left out
            root.Checked = false;
            // Unchecking the root does not stick, because the check-in needs it.
            Assert.True(root.Checked);
            Answer(form, "first version", "okButton");
        });
        CheckInOptions options;
        // Only the assembly is requested, yet the result returns the part too, in graph order:
        // assembly first, then part.
        Assert.True(DataServices.GetCheckInOptions(out options, Controller(), useAdvancedOptions: true,
            fileGraphSource: Graph(Assembly, Part), requestedFiles: new[] { Assembly }));
        Assert.Equal("first version", options.Comment);
        Assert.Equal(new object[] { Assembly, Part }, options.SelectedIds);
    }

    [Fact]
    public void CheckOutDialogOffersNoFileTheServerDoesNotHoldAndCancelGivesNoOptions()
    {
        // The check-out dialog gets the comment "edit" and is confirmed with OK.
        WhenShown(form => Answer(form, "edit", "okButton"));
        CheckOutOptions options;
        Assert.True(DataServices.GetCheckOutOptions(Controller(), Graph(Assembly, Part), new[] { Assembly }, out options));
        Assert.Equal("edit", options.Comment);
        // No file is offered, because the server holds none of them, so the selection comes back
        // empty even though OK was pressed.
        Assert.Empty(options.SelectedIds);

        var defaults = new UndoCheckOutOptions { Comment = "kept" };
        WhenShown(form => Answer(form, "changed", "cancelButton"));
        UndoCheckOutOptions undo;
        // Cancel makes the call return false and leaves the out parameter null.
        Assert.False(DataServices.GetUndoCheckOutOptions(Controller(), Graph(Other, Part), new[] { Other }, out undo, defaults));
        Assert.Null(undo);
        // the dialog edits the caller's options in place, also when cancelled
        Assert.Equal("changed", defaults.Comment);
    }

    [Fact]
    public void UpdatePropertiesAsksOnceAndTakesEveryFile()
    {
        // The provider's controller has the same outside working folder, so no server is asked
        // here either.
        var provider = new Autodesk.DataManagement.Addin.Vault.Command.UpdatePropertiesDataProvider { DataController = Controller() };
        WhenShown(form => Answer(form, "properties", "okButton"));
        var options = provider.GetOptions(Graph(Assembly, Part), new[] { Assembly });
        Assert.Equal("properties", options.Comment);
        // Even after OK, no files are selected.
        Assert.Empty(options.SelectedFiles);
        // the answer is kept: no second dialog
        Assert.Equal("properties", provider.GetOptions(Graph(Assembly, Part), new[] { Assembly }).Comment);
        // The part was not in the requested list, but the provider still allows updating its
        // properties.
        Assert.True(provider.CanUpdateProperties(Part));
    }
}
