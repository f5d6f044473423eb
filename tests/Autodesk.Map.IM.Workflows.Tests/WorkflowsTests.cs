/*
 * Makes the plug-in folders for the whole test run and tests workflow helpers that need no open
 * database. The static constructor writes a plug-in file into a new temporary folder; that file
 * registers the closed test factory as the database type. It then points the plug-in search at
 * that folder and at the output folder. The other test classes force this constructor to run
 * before they open any connection. The tests cover the feature update cache on empty or null
 * input, the workflow comparer's use of the script, and the rule that a progress result cannot
 * both succeed and carry an exception.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.FeatureRules.Tests;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Xunit;

public class WorkflowsTests
{
    static WorkflowsTests()
    {
        // A new GUID folder name keeps each run's plug-in file apart from earlier runs.
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        // The plug-in entry gives the assembly path, namespace and class name of the closed
        // factory.
        File.WriteAllText(Path.Combine(dir.FullName, "db.tbp"), string.Format(
            "<PlugIn><F Type='Type_Database' Assembly='{0}' Namespace='{1}' Class='{2}' /></PlugIn>",
            typeof(ClosedFactory).Assembly.Location, typeof(ClosedFactory).Namespace, nameof(ClosedFactory)));
        // The base directory too, for the SQLite provider the workflow container tests open.
        TbpFile.DefaultDirectories = new[] { dir, new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
    }

    /// <summary>
    /// Every workflow built here has the same id, name and settings, so only the script can make
    /// two of them differ.
    /// </summary>
    private static Workflow NewWorkflow(TBConnection connection, string script)
    {
        return new Workflow(connection, "WF_TEST", "Test", 0, null, 1, script);
    }

    [Fact]
    public void UpdatingAnEmptyCacheReportsItsStatusAndFillsTheBar()
    {
        var cache = new FeatureUpdateCache();
        var status = new DummyStatusDisplay();

        // Even with nothing queued, the update reports its status and leaves the bar at 100 of
        // 100, so nothing is left waiting on progress.
        cache.UpdateFeatures(status);

        Assert.Equal("Updating features in the database...", status.Status);
        Assert.Equal(100, status.Maximum);
        Assert.Equal(100, status.Value);
        Assert.Equal(0, cache.Count);
    }

    [Fact]
    public void CacheRefusesAMissingFeature()
    {
        var cache = new FeatureUpdateCache();
        Feature feature = null;
        // The cache refuses a null feature through each of its three lookups.
        Assert.Throws<ArgumentNullException>(() => cache.GetCachedItem(ref feature));
        Assert.Throws<ArgumentNullException>(() => cache.GetCachedObject(null));
        UtilityFeature utilityFeature = null;
        Assert.Throws<ArgumentNullException>(() => cache.GetCachedItem(ref utilityFeature));
    }

    [Fact]
    public void ScriptCacheKeyChangesWhenTheScriptIsEdited()
    {
        // The connection is never opened; the workflows only need it to be built.
        var identifier = new ClosedIdentifier { FileName = "workflows.sqlite" };
        var connection = new TBConnection(identifier, new SysConnection(identifier));
        var comparer = WorkflowEqualityComparer.Instance;

        var original = NewWorkflow(connection, "Sub Main()\nEnd Sub");
        var same = NewWorkflow(connection, "Sub Main()\nEnd Sub");
        var edited = NewWorkflow(connection, "Sub Main()\n' edited\nEnd Sub");

        // Two workflows with the same script are equal and give the same hash code. One changed
        // comment line in the script makes them unequal, so a cache keyed on the comparer does not
        // reuse an edited script.
        Assert.True(comparer.Equals(original, same));
        Assert.Equal(comparer.GetHashCode(original), comparer.GetHashCode(same));
        Assert.False(comparer.Equals(original, edited));
        // Null equals only null.
        Assert.False(comparer.Equals(original, null));
        Assert.True(comparer.Equals(null, null));
    }

    [Fact]
    public void ProgressResultCannotSucceedWithAnException()
    {
        var error = new InvalidOperationException("worker failed");
        // A result marked as succeeded cannot carry an exception; a failed result keeps the same
        // exception object.
        Assert.Throws<ArgumentException>(() => new WorkflowProgressBarEventArgs(true, error));

        var failed = new WorkflowProgressBarEventArgs(false, error);
        Assert.False(failed.Succeeded);
        Assert.Same(error, failed.Exception);
    }
}
