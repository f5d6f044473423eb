/*
 * Tests the workflow core on a document built over two new SQLite files. The constructor opens the
 * connections, creates the document through its non-public constructor and sets the connection
 * into the document's private field; Dispose releases everything and deletes the files. The tests
 * read the module's plug-in file from the output folder and check the fly-in and the admin page it
 * registers. They check which desktop container and panels the factories build, and the argument
 * rules of the data types and of the support object. The product is IMEditor, so the factories
 * return desktop types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Xunit;
using ButtonData = Autodesk.Map.IM.Workflows.Forms.GeneralWorkflowContainerData.ButtonData;

/// <summary>
/// The workflow core on a document over a SQLite model the test makes: the support object a module
/// builds, the general container the factory picks for the running product, and the rules they rest on.
/// </summary>
public class WorkflowContainerTests : IDisposable
{
    /// <summary>
    /// An application whose system-connection logout does nothing. Only its Documents collection is
    /// used, as the owner of the document.
    /// </summary>
    private sealed class TestApplication : ApplicationImpl
    {
        protected override void LogOutSysConnection(bool ignoreErrors)
        {
        }
    }

    /// <summary>
    /// xUnit creates an instance for each test, so every test gets its own empty data file and
    /// system file.
    /// </summary>
    private readonly SqliteFile file = SqliteFile.CreateNew();
    private readonly SqliteFile sysFile = SqliteFile.CreateNew();
    private readonly TBConnection connection;
    private readonly SysConnection sysConnection;
    private readonly DocumentImplementation document;

    /// <summary>
    /// The product is set only if nothing else has set it yet, so a product chosen earlier in the
    /// run stays in place.
    /// </summary>
    static WorkflowContainerTests()
    {
        if (ProductInfo.CurrentlyRunning == Product.Unknown)
            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
        // One set of plug-in folders for the whole run: the provider plug-ins load once.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WorkflowsTests).TypeHandle);
    }

    public WorkflowContainerTests()
    {
        sysConnection = new SysConnection(sysFile);
        connection = new TBConnection(file, sysConnection);
        connection.OpenSimple();
        // The constructor is non-public, so it is reached through Activator with the non-public
        // instance flags.
        document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
        // Sets the test connection straight into the private field so the document needs no logon.
        typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
    }

    public void Dispose()
    {
        // Connections close first, then the pools are cleared; a pooled SQLite connection can keep
        // a file open and make the deletes fail.
        connection.Dispose();
        sysConnection.Dispose();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(file.FileName);
        File.Delete(sysFile.FileName);
    }

    [Fact]
    public void WorkflowsFindTheExplorerFlyInTheTbpRegistersAmongTheDocumentsPlugIns()
    {
        // The plug-in file is read from the test output folder.
        var tbp = new Autodesk.Map.IM.TbpReader.TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Workflows.tbp")));
        // Single throws unless the file defines exactly one document fly-in.
        var plugIn = new PlugIn(System.Linq.Enumerable.Single(tbp.GetPlugInDefinitions(Autodesk.Map.IM.TbpReader.PlugInType.DocumentFlyIn)));
        var flyIn = Assert.IsType<WorkflowExplorerDesktopFlyIn>(plugIn.CreateInstance());
        // the document starts its plug-ins and keeps each instance on its entry
        typeof(PlugIn).GetProperty("PlugInObject").SetValue(plugIn, flyIn);
        var support = new WorkflowSupport(document, "Test");
        // Until the plug-in joins the document, the support object finds no desktop explorer
        // fly-in.
        Assert.False(support.WorkflowExplorerFlyIn is WorkflowExplorerDesktopFlyIn);

        // Once added, the support returns the very same instance. It looks the fly-in up among the
        // document's plug-ins when asked, not when it is built.
        document.PlugIns.Add(plugIn);

        Assert.Same(flyIn, support.WorkflowExplorerFlyIn);
        // a switch fly-in: the document hides the other switch fly-ins when a workflow activates it
        Assert.Equal(DocumentFlyInCategory.Switch, flyIn.Category());
        flyIn.Dispose();
    }

    [Fact]
    public void TheTbpRegistersTheWorkflowAdministrationAsADocumentAdminPage()
    {
        var tbp = new Autodesk.Map.IM.TbpReader.TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Workflows.tbp")));
        // Single throws unless the file defines exactly one document admin page.
        var definition = System.Linq.Enumerable.Single(tbp.GetPlugInDefinitions(Autodesk.Map.IM.TbpReader.PlugInType.DocumentAdminPage));

        // The page is a form, so the using block disposes it.
        using (var page = Assert.IsType<WorkflowAdminForm>(new PlugIn(definition).CreateInstance()))
        {
            // The search runs through all nested controls of the page.
            Assert.NotNull(page.Controls.Find("ButtonSave", true));
        }
    }

    [Fact]
    public void TheFactoryBuildsTheDesktopContainerWithOkAndCancel()
    {
        var support = new WorkflowSupport(document, "Test");

        // Asks the factory for a container with OK and Cancel buttons.
        var container = WorkflowContainerFactory.Create(support, ContainerButtons.OkCancel, "Test");

        // Under IMEditor the factory picks the general desktop container.
        Assert.IsType<GeneralWorkflowContainerDesktop>(container);
        // The container keeps the same support object it was built with.
        Assert.Same(support, container.WorkflowSupport);
        ((IDisposable)container).Dispose();
    }

    [Fact]
    public void TheFactoryBuildsTheDesktopCheckBoxPanelForCheckBoxData()
    {
        var support = new WorkflowSupport(document, "Test");
        // The key and caption come first; the two nulls after them are left unset.
        var data = new CheckBoxData(support, "OPTIONS", "Options", null, null);

        var control = WorkflowUserControlFactory.Create(data);

        // The factory chooses the panel type from the data type, and the panel holds that same
        // data object.
        Assert.IsType<CheckBoxControlDesktop>(control);
        Assert.Same(data, control.Data);
        ((IDisposable)control).Dispose();
    }

    [Fact]
    public void TheFactoryBuildsTheDesktopTextBoxAndTypingSetsTheContent()
    {
        var support = new WorkflowSupport(document, "Test");
        var data = new TextBoxData(support, "NAME", "Name", null, null);

        var control = WorkflowUserControlFactory.Create(data);

        Assert.IsType<TextBoxControlDesktop>(control);
        var box = (System.Windows.Forms.TextBox)((System.Windows.Forms.Control)control).Controls.Find("textBoxValue", true)[0];
        // Setting the box's text writes through to the data's Content at once, with no separate
        // save step.
        box.Text = "Main street";
        Assert.Equal("Main street", data.Content);
        // An empty caption is refused with the same exception type as a null one.
        Assert.Throws<ArgumentNullException>(() => new TextBoxData(support, "NAME", "", null, null));
        ((IDisposable)control).Dispose();
    }

    [Fact]
    public void TheLabelPanelGrowsWithALongerText()
    {
        var support = new WorkflowSupport(document, "Test");
        var data = new LabelData(support, "NOTE", "One line");
        var control = (LabelControlDesktop)WorkflowUserControlFactory.Create(data);
        var label = control.Controls.Find("label", true)[0];
        // The height is taken with one line of text before the label text changes.
        int oneLine = control.Height;

        // Three lines are set on the data, not on the label; the panel picks up the change and
        // resizes.
        data.LabelText = "One line" + Environment.NewLine + "two" + Environment.NewLine + "three";

        Assert.True(control.Height > oneLine);
        // The panel's height is exactly the label's height, so it grows with the label and adds no
        // margin.
        Assert.Equal(control.Height, label.Height);
        control.Dispose();
    }

    [Fact]
    public void DataNeedsAKeyAndAControlToShowIt()
    {
        var support = new WorkflowSupport(document, "Test");

        // An empty key is refused like a null key.
        Assert.Throws<ArgumentNullException>(() => new CheckBoxData(support, "", "Options", null, null));
        Assert.Throws<ArgumentNullException>(() => WorkflowUserControlFactory.Create(null));
        // A data type that the factory has no panel for is refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => WorkflowUserControlFactory.Create(new UnshownData(support)));
    }

    /// <summary>
    /// The smallest possible concrete workflow data, with empty save and retrieve. The factory
    /// knows no panel for it.
    /// </summary>
    private sealed class UnshownData : WorkflowData
    {
        public UnshownData(WorkflowSupport support) : base(support, "UNSHOWN", null, null)
        {
        }

        public override void SaveSettings()
        {
        }

        public override void RetrieveSettings()
        {
        }
    }

    [Fact]
    public void ButtonKeysMustBeUniqueIgnoringCase()
    {
        var support = new WorkflowSupport(document, "Test");
        // "ok" and "OK" differ only in case, so the container data refuses them as duplicate keys.
        var buttons = new List<ButtonData> { new ButtonData { Key = "ok" }, new ButtonData { Key = "OK" } };

        Assert.Throws<ArgumentException>(() => new GeneralWorkflowContainerData(support, buttons));
        // An empty button list is refused too; a container data needs at least one button.
        Assert.Throws<ArgumentException>(() => new GeneralWorkflowContainerData(support, new List<ButtonData>()));
        Assert.Single(new GeneralWorkflowContainerData(support, new List<ButtonData> { new ButtonData { Key = "GO" } }).ButtonDataList);
    }

    [Fact]
    public void AHandledExceptionStopsThereAndTheSupportNeedsADocument()
    {
        var support = new WorkflowSupport(document, "Test");
        Exception seen = null;

        // The handler marks the exception handled through its ref flag, so HandleException returns
        // true and the exception goes no further.
        Assert.True(support.HandleException(new InvalidOperationException("x"), (Exception ex, ref bool handled) => { seen = ex; handled = true; }));
        Assert.IsType<InvalidOperationException>(seen);
        // A null exception is refused; so is a support object with no document.
        Assert.Throws<ArgumentNullException>(() => support.HandleException(null));
        Assert.Throws<ArgumentNullException>(() => new WorkflowSupport(null));
    }
}
