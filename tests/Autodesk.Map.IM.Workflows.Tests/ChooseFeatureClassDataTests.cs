/*
 * Creates a document on an open connection over new SQLite files and drives ChooseFeatureClassData
 * through WorkflowSupport. The tests check the control that WorkflowUserControlFactory builds, the
 * instruction per mode, when DataComplete is true, and which arguments are refused. The static
 * constructor sets the product only if none is set, then forces WorkflowsTests' static constructor
 * to run, so that class's set-up happens first. Every choice is given an empty class list.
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
/// The feature-class step of a workflow (the non-split-point search of the utility modules opens it first):
/// the factory builds its desktop list on a document over a SQLite file the test makes, and a required choice
/// is complete only with a class chosen.
/// </summary>
public class ChooseFeatureClassDataTests : IDisposable
{
    /// <summary>
    /// The logout does nothing; the application serves only to supply the Documents list that the
    /// document is built on.
    /// </summary>
    private sealed class TestApplication : ApplicationImpl
    {
        protected override void LogOutSysConnection(bool ignoreErrors)
        {
        }
    }

    private readonly SqliteFile file = SqliteFile.CreateNew();
    private readonly SqliteFile sysFile = SqliteFile.CreateNew();
    private readonly TBConnection connection;
    private readonly SysConnection sysConnection;
    private readonly DocumentImplementation document;

    static ChooseFeatureClassDataTests()
    {
        if (ProductInfo.CurrentlyRunning == Product.Unknown)
            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WorkflowsTests).TypeHandle);
    }

    public ChooseFeatureClassDataTests()
    {
        sysConnection = new SysConnection(sysFile);
        connection = new TBConnection(file, sysConnection);
        connection.OpenSimple();
        // The document is built through its non-public constructor on a new application's document
        // list. Its private mConnection is then set to the open test connection.
        document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
        typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
    }

    public void Dispose()
    {
        connection.Dispose();
        sysConnection.Dispose();
        // Pooled SQLite handles are released so the deletes below can remove the files.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(file.FileName);
        File.Delete(sysFile.FileName);
    }

    [Fact]
    public void TheFactoryBuildsTheDesktopListAndARequiredChoiceWaitsForAClass()
    {
        var support = new WorkflowSupport(document, "Test");
        // (no classes: this test project's SQLite provider is a closed stand-in that makes no feature class)
        var data = new ChooseFeatureClassData(support, "CLASSES", new List<FeatureClass>(), true, true, true, null, null);

        // The factory returns the control for this data. It must be the desktop chooser, and it is
        // cast to a WinForms Control so its children can be searched.
        var control = (System.Windows.Forms.Control)WorkflowUserControlFactory.Create(data);
        Assert.IsType<ChooseFeatureClassControlDesktop>(control);
        // Forces the control and its children to be created before they are searched by name.
        control.CreateControl();

        // Find searches all nested children, and [0] takes the first match. The label shows the
        // instruction for choosing several classes.
        Assert.Equal("Select one or more Feature Class(es)", control.Controls.Find("_lblInstruction", true)[0].Text);
        Assert.Empty(((System.Windows.Forms.ListBox)control.Controls.Find("_lbFeatureClasses", true)[0]).Items);
        // A required choice with no class chosen is not complete.
        Assert.False(data.DataComplete);
        control.Dispose();
    }

    [Fact]
    public void TheInstructionFollowsTheModeAndAChoiceMayNotBeEmptyOrMissing()
    {
        var support = new WorkflowSupport(document, "Test");
        // The two choices differ only in their fourth argument, and their instruction texts must
        // differ.
        var one = new ChooseFeatureClassData(support, "ONE", new List<FeatureClass>(), false, null, null);
        var some = new ChooseFeatureClassData(support, "SOME", new List<FeatureClass>(), true, null, null);

        Assert.NotEqual(one.Instruction, some.Instruction);
        // an optional choice is complete with nothing chosen
        Assert.True(some.DataComplete);
        // An empty instruction is refused with ArgumentNullException, not a general
        // ArgumentException.
        Assert.Throws<ArgumentNullException>(() => one.Instruction = "");
        Assert.Throws<ArgumentNullException>(() => one.SelectedFeatureClasses = null);
        // The cast selects the overload taking an IList<FeatureClass>, and a null list is refused.
        Assert.Throws<ArgumentNullException>(() => new ChooseFeatureClassData(support, "NONE", (IList<FeatureClass>)null, true, null, null));
    }
}
