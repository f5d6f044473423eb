/*
 * Builds a workflow document over two new SQLite files, then checks the trace-options step through
 * the panel that the factories create for it. The constructor opens a connection on a data file
 * and a system file, creates the document through its non-public constructor, and sets the
 * connection into the document's private field. Dispose closes both connections, clears the SQLite
 * pools and deletes the files. Each test builds the step data and asks the factories for a
 * container and a panel. It hosts both on a shown form and reads the panel's child controls by
 * name.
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

/// <summary>
/// The trace-options step of the select-features workflow: the factory builds its desktop panel, which offers
/// this version's three trace directions with downstream (forward) chosen, and the step is complete only with a
/// tracing template.
/// </summary>
public class TraceOptionsDataTests : IDisposable
{
    /// <summary>
    /// An application whose system-connection logout does nothing. Only its Documents collection is
    /// used, as the owner handed to the document's constructor.
    /// </summary>
    private sealed class TestApplication : ApplicationImpl
    {
        protected override void LogOutSysConnection(bool ignoreErrors)
        {
        }
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own empty data file and
    /// system file, and Dispose deletes both.
    /// </summary>
    private readonly SqliteFile file = SqliteFile.CreateNew();
    private readonly SqliteFile sysFile = SqliteFile.CreateNew();
    private readonly TBConnection connection;
    private readonly SysConnection sysConnection;
    private readonly DocumentImplementation document;

    /// <summary>
    /// The product is set only when none is set yet, so a product chosen earlier in the run stays.
    /// Forcing the WorkflowsTests static constructor to run sets the plug-in folders before any
    /// test here opens a connection.
    /// </summary>
    static TraceOptionsDataTests()
    {
        if (ProductInfo.CurrentlyRunning == Product.Unknown)
            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WorkflowsTests).TypeHandle);
    }

    public TraceOptionsDataTests()
    {
        // The system connection comes first because the data connection is built on top of it.
        sysConnection = new SysConnection(sysFile);
        connection = new TBConnection(file, sysConnection);
        connection.OpenSimple();
        // The document's constructor is not public, so it is reached through Activator with the
        // non-public instance flags.
        document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
        // The connection goes straight into the private field, so the document works over the test
        // file without a logon.
        typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
    }

    public void Dispose()
    {
        // Both connections close before the pools are cleared, and the pools are cleared before
        // the deletes; a pooled SQLite connection can keep its file open and make File.Delete
        // fail.
        connection.Dispose();
        sysConnection.Dispose();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(file.FileName);
        File.Delete(sysFile.FileName);
    }

    /// <summary>
    /// With no topology in the new model, the panel has no tracing template to offer. The direction
    /// list still holds its three entries with Forward selected, but it stays disabled, and the
    /// step reports itself incomplete.
    /// </summary>
    [Fact]
    public void TheFactoryBuildsThePanelWithForwardChosenAndTheStepWaitsForATemplate()
    {
        var support = new WorkflowSupport(document, "Test");
        var data = new TraceOptionsData(support, "WF_TraceOptionsData", null, null);

        // The container is cast to the desktop type because the static constructor runs the tests
        // as IMEditor.
        var container = (WorkflowContainerDesktop)WorkflowContainerFactory.Create(support, ContainerButtons.OkCancel, "Test");
        var control = (System.Windows.Forms.Control)WorkflowUserControlFactory.Create(data);
        Assert.IsType<TraceOptionsControlDesktop>(control);
        container.AddUserControl((IWorkflowUserControl)control);
        var form = new System.Windows.Forms.Form();
        form.Controls.Add(container);
        form.Show();

        // Find searches all nested controls, and [0] throws if the panel has no control of that
        // name.
        var directions = (System.Windows.Forms.ComboBox)control.Controls.Find("cbxDirections", true)[0];
        Assert.Equal(3, directions.Items.Count);
        // SelectedValue holds the enum value itself, not its display text.
        Assert.Equal(Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate.TraceDirection.Forward, directions.SelectedValue);
        // no topology yet: no template to list, so no direction to choose
        Assert.Empty(((System.Windows.Forms.ComboBox)control.Controls.Find("cbxTracingTemplate", true)[0]).Items);
        Assert.False(directions.Enabled);
        Assert.False(data.DataComplete);
        Assert.Equal("Tracing template:", control.Controls.Find("lblTracingTemplate", true)[0].Text);
        form.Dispose();
    }

    /// <summary>
    /// A property change on the data must reach the panel: the check box follows it. The refill
    /// that the change causes must still leave the data with no template, because none exists to
    /// choose.
    /// </summary>
    [Fact]
    public void AChangeWithNoTemplateToListLeavesTheStepWithoutATemplate()
    {
        var support = new WorkflowSupport(document, "Test");
        var data = new TraceOptionsData(support, "WF_TraceOptionsData", null, null);
        var container = (WorkflowContainerDesktop)WorkflowContainerFactory.Create(support, ContainerButtons.OkCancel, "Test");
        var control = (System.Windows.Forms.Control)WorkflowUserControlFactory.Create(data);
        container.AddUserControl((IWorkflowUserControl)control);
        var form = new System.Windows.Forms.Form();
        form.Controls.Add(container);
        form.Show();

        // no topology: the panel refills from the change and finds no template to choose
        data.IncludeStopFeatures = true;

        // The check box shows the value that was set on the data, not one entered in the panel.
        Assert.True(((System.Windows.Forms.CheckBox)control.Controls.Find("checkIncludeStopFeatures", true)[0]).Checked);
        Assert.Null(data.SelectedTraceTemplate);
        form.Dispose();
    }
}
