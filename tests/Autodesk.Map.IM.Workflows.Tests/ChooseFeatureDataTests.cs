/*
 * Builds a document the same way as the feature-class test and checks ChooseFeatureData through
 * its IFeatureChooserData view. The tests cover the document, type and class filter it reports,
 * when its requirements are fulfilled, and that assigning ChosenFeatures raises DataChanged once.
 * They also cover which constructor arguments and assignments are refused.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureChooser;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Xunit;

/// <summary>
/// A workflow's feature choice as 171's feature chooser control reads it: through IFeatureChooserData,
/// which ChooseFeatureData implements on the workflow's document.
/// </summary>
public class ChooseFeatureDataTests : IDisposable
{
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

    /// <summary>
    /// Sets the product only if none is set, then forces WorkflowsTests' static constructor to run
    /// first.
    /// </summary>
    static ChooseFeatureDataTests()
    {
        if (ProductInfo.CurrentlyRunning == Product.Unknown)
            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WorkflowsTests).TypeHandle);
    }

    public ChooseFeatureDataTests()
    {
        sysConnection = new SysConnection(sysFile);
        connection = new TBConnection(file, sysConnection);
        connection.OpenSimple();
        // The document comes from its non-public constructor on a new application's document list,
        // with the test connection set into its private field.
        document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
        typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
    }

    public void Dispose()
    {
        connection.Dispose();
        sysConnection.Dispose();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(file.FileName);
        File.Delete(sysFile.FileName);
    }

    [Fact]
    public void TheChooserSeesTheWorkflowsChoiceAndHearsOfEachNewList()
    {
        var support = new WorkflowSupport(document, "Test");
        // With the arguments false and true, the asserts below read MultipleFeaturesAllowed as
        // false and FeatureRequired as true. The only filter is the Point type.
        IFeatureChooserData data = new ChooseFeatureData(support, "CHOOSE_POLE", false, true, FeatureClassType.Point);
        // Counts DataChanged events so the test can check that one assignment raises exactly one.
        int changed = 0;
        data.DataChanged += (sender, e) => changed++;

        Assert.Same(document, data.Document);
        Assert.Equal(FeatureClassType.Point, data.TargetFeatureClassType);
        // With only a type filter given, no class list is reported.
        Assert.Null(data.TargetFeatureClasses);
        Assert.False(data.MultipleFeaturesAllowed);
        Assert.True(data.FeatureRequired);
        // A required choice with nothing chosen is not fulfilled.
        Assert.False(data.RequirementsFulfilled);

        // Assigning the cleaned-up empty list raises DataChanged once. The choice stays
        // unfulfilled because it is still empty.
        data.ChosenFeatures = data.CleanUpChosenFeatures(new FeatureList());
        Assert.Equal(1, changed);
        Assert.False(data.RequirementsFulfilled);
        // without a type or class filter no type is reported; a choice that is not required is fulfilled empty
        IFeatureChooserData optional = new ChooseFeatureData(support, "CHOOSE_ANY", true, false);
        Assert.Null(optional.TargetFeatureClassType);
        Assert.True(optional.RequirementsFulfilled);
    }

    [Fact]
    public void AttributeClassesAndAnEmptyClassListCannotBeChosenFrom()
    {
        var support = new WorkflowSupport(document, "Test");
        // The Attribute type is refused with ArgumentException, as is an empty class array. A null
        // array, with the cast selecting the array overload, is refused with
        // ArgumentNullException.
        Assert.Throws<ArgumentException>(() => new ChooseFeatureData(support, "CHOOSE", false, true, FeatureClassType.Attribute));
        Assert.Throws<ArgumentException>(() => new ChooseFeatureData(support, "CHOOSE", false, true, new FeatureClass[0]));
        Assert.Throws<ArgumentNullException>(() => new ChooseFeatureData(support, "CHOOSE", false, true, (FeatureClass[])null));
        // Assigning null to ChosenFeatures is refused even on a choice without any filter.
        Assert.Throws<ArgumentNullException>(() => new ChooseFeatureData(support, "CHOOSE", false, true).ChosenFeatures = null);
    }
}
