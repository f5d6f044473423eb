/*
 * Tests how FdoProviderSpecificsFactory chooses provider specifics for a connection from plug-ins
 * listed in tbp files. The constructor writes a tbp file into a new temp directory, naming
 * TestSpecificsFactory from this assembly as an RdbmsCoordinator plug-in, and makes that directory
 * the only default directory. TestSpecificsFactory answers for database type "SQLite" and builds
 * TestSpecifics. TestIdentifier and TestConnection are minimal stubs, and OtherIdentifier changes
 * only the database type. The tests check that specifics are cached per connection instance and
 * that unmatched or null connections are refused.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.TbpReader;
using Xunit;

public class FdoProviderSpecificsFactoryTests
{
    public FdoProviderSpecificsFactoryTests()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        // The assembly's absolute location and the class name are formatted into single-quoted XML
        // attributes.
        File.WriteAllText(Path.Combine(dir.FullName, "specifics.tbp"), string.Format(
            "<PlugIn><F Type='RdbmsCoordinator' Assembly='{0}' Class='{1}' /></PlugIn>",
            typeof(TestSpecificsFactory).Assembly.Location, nameof(TestSpecificsFactory)));
        // A static assignment, so the search directories change for everything in the process, not
        // just this test class.
        TbpFile.DefaultDirectories = new[] { dir };
    }

    [Fact]
    public void EachConnectionGetsTheSpecificsRegisteredForItsDatabaseTypeOnce()
    {
        var connection = new TestConnection(new TestIdentifier());

        IFdoProviderSpecifics specifics = FdoProviderSpecificsFactory.GetInstance(connection);

        Assert.IsType<TestSpecifics>(specifics);
        // The same connection gets the same object back.
        Assert.Same(specifics, FdoProviderSpecificsFactory.GetInstance(connection));
        // A new connection with an equal identifier gets a new object, so caching follows the
        // connection instance and not the database type.
        Assert.NotSame(specifics, FdoProviderSpecificsFactory.GetInstance(new TestConnection(new TestIdentifier())));
    }

    [Fact]
    public void AnUnregisteredDatabaseTypeOrNoConnectionIsRefused()
    {
        // No registered factory answers for "Other", so the lookup throws
        // ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => FdoProviderSpecificsFactory.GetInstance(new TestConnection(new OtherIdentifier())));
        // The cast selects the CommonConnection overload for the null argument.
        Assert.Throws<ArgumentNullException>(() => FdoProviderSpecificsFactory.GetInstance((CommonConnection)null));
    }
}

/// <summary>
/// Matched to connections through DatabaseType. Its constructor function ignores the connection and
/// makes a new TestSpecifics on every call, so any reuse seen in the tests comes from the factory's
/// cache.
/// </summary>
public class TestSpecificsFactory : FdoProviderSpecificsFactory
{
    protected override string DatabaseType => "SQLite";

    protected override Func<CommonConnection, IFdoProviderSpecifics> GetProviderSpecificsConstructor() => c => new TestSpecifics();
}

/// <summary>
/// User management is not supported, and every table maps to schema "Default".
/// </summary>
public class TestSpecifics : IFdoProviderSpecifics
{
    public void CreateUser(CommonConnection dbaConnection, IDatabaseSettings databaseSettings) => throw new NotSupportedException();
    public void DropUser(CommonConnection dbaConnection) => throw new NotSupportedException();
    public string GetFdoSchemaName(ITable table) => "Default";
    public string GetFdoSchemaName(Autodesk.Map.IM.Data.Table table) => "Default";
}

/// <summary>
/// Derives from ConnectionIdentifier.SQLite. Factory throws, so any path through it would fail the
/// tests.
/// </summary>
public class TestIdentifier : ConnectionIdentifier.SQLite
{
    public override CommonDbFactory Factory => throw new NotSupportedException();
    public override string FdoProviderName => "OSGeo.SQLite";
    public override string FdoSchemaName => "Default";
    public override string LocalizedConnectionType => "SQLite";
    public override void Clear() { }
    public override KeyValuePair<string, string>[] BuildFdoConnectionProperties() => new KeyValuePair<string, string>[0];
    public override void LoadFdoConnectionProperties(IEnumerable<KeyValuePair<string, string>> namesAndValues) { }
    public override ConnectionIdentifier Clone() => new TestIdentifier();
}

/// <summary>
/// Differs from TestIdentifier only in its database type.
/// </summary>
public class OtherIdentifier : TestIdentifier
{
    public override string DatabaseType => "Other";
}

/// <summary>
/// Open does nothing, and commands and transactions throw, so only the identifier passed to the
/// base matters to the factory.
/// </summary>
public class TestConnection : CommonConnection
{
    public TestConnection(ConnectionIdentifier identifier) : base(identifier) { }
    protected override void Dispose(bool disposing) { }
    public override bool IsDisposed => false;
    public override IDbConnection IDbConnection => null;
    public override CommonTransaction Transaction => null;
    public override bool Pooling { get; set; }
    public override string ServerVersion => string.Empty;
    public override int MaxUserNameLength => 0;
    public override void CreateUser(CommonConnection dbaConnection, IDatabaseSettings databaseSettings) => throw new NotSupportedException();
    public override void DropUser(CommonConnection dbaConnection) => throw new NotSupportedException();
    public override bool ExistsUser(string userName) => false;
    public override CommonTransaction BeginTransaction(IsolationLevel il) => throw new NotSupportedException();
    public override CommonTransaction BeginTransaction() => throw new NotSupportedException();
    public override CommonCommand CreateCommand() => throw new NotSupportedException();
    public override string FeatureSource => string.Empty;
    public override void Open() { }
}
