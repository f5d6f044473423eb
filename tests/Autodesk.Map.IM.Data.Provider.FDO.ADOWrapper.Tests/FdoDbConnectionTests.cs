/*
 * Tests the ADO-style wrapper over an FDO SQLite connection, each against its own new database
 * file. The constructor creates the data store through FDO's connection manager, opens a wrapper
 * connection to it and creates a ROADS table; Dispose disposes the connection and deletes the
 * file. Execute and Bind turn flat name, type and value triples into command parameters for the
 * tests. The tests cover parameter binding with geometry, the literal fallback when parameters are
 * not supported, transactions, error details and connection string parsing.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Common;
using Autodesk.Map.IM.Graphic;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Commands.DataStore;
using Xunit;
using IDbCommand = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbCommand;
using IDbConnection = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbConnection;

public class FdoDbConnectionTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own GUID-named file and
    /// no test sees another's rows.
    /// </summary>
    private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
    private readonly IDbConnection connection;

    public FdoDbConnectionTests()
    {
        // The FDO connection only creates the file and is disposed at once. The wrapper cannot
        // open a file that does not exist, as AMalformedConnectionStringLeavesTheConnectionClosed
        // checks.
        using (var store = FeatureAccessManager.GetConnectionManager().CreateConnection("OSGeo.SQLite"))
        {
            var create = (ICreateDataStore)store.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_CreateDataStore);
            create.DataStoreProperties.SetProperty("File", file);
            create.Execute();
        }
        connection = new CommonDbProviderFactory().CreateAppropriateConnection();
        // The versioned provider name given here is the one that
        // AFailingStatementReportsTheProviderAndItsNativeCode expects back in the exception's
        // ProviderName.
        connection.ConnectionString = "Provider=OSGeo.SQLite.4.2;File=" + file;
        connection.Open();
        Execute("CREATE TABLE ROADS (ID INTEGER PRIMARY KEY, NAME TEXT, GEOM GEOMETRY)");
    }

    public void Dispose()
    {
        // The connection is disposed first, so the file is no longer in use by it when it is
        // deleted.
        connection.Dispose();
        File.Delete(file);
    }

    /// <summary>
    /// Returns the row count from ExecuteNonQuery, which is 1 for a single-row insert.
    /// </summary>
    private int Execute(string sql, params object[] nameTypeValue)
    {
        using (IDbCommand command = connection.CreateCommand())
        {
            Bind(command, sql, nameTypeValue);
            return command.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// The array is read in steps of three: name, DbDataType, value. For example, { "id", Int64, 7L
    /// } becomes one parameter matched by ":id" in the SQL. A length that is not a multiple of
    /// three makes the last step index past the end and throw.
    /// </summary>
    private static void Bind(IDbCommand command, string sql, object[] nameTypeValue)
    {
        command.CommandText = sql;
        for (int i = 0; i < nameTypeValue.Length; i += 3)
        {
            // The cast to the wrapper's Parameter type gives access to the DbDataType property set
            // below.
            var parameter = (Parameter)command.CreateParameter();
            parameter.ParameterName = (string)nameTypeValue[i];
            parameter.DbDataType = (DbDataType)nameTypeValue[i + 1];
            parameter.Value = nameTypeValue[i + 2];
            command.Parameters.Add(parameter);
        }
    }

    [Fact]
    public void RowsWrittenWithParametersAreReadBackWithTheirGeometry()
    {
        // The second point's Y of 4 is the value checked after the round trip.
        var line = new LineString(new[] { new LinePoint(0, 0), new LinePoint(3, 4) });
        Assert.Equal(1, Execute("INSERT INTO ROADS (ID, NAME, GEOM) VALUES (:id, :name, :geom)",
            "id", DbDataType.Int64, 7L, "name", DbDataType.String, "Main", "geom", DbDataType.Geometry, new GenericFgfDatabaseValues(FgfGeometryConverter.ConvertToFgf(line, 2))));

        using (IDbCommand command = connection.CreateCommand())
        {
            Bind(command, "SELECT ID, NAME, GEOM FROM ROADS WHERE NAME = :name", new object[] { "name", DbDataType.String, "Main" });
            using (var reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                // The column is looked up as "id" although the query selects ID, so this also
                // checks that GetOrdinal ignores case.
                Assert.Equal(7L, reader.GetInt64(reader.GetOrdinal("id")));
                Assert.Equal("Main", reader.GetString(1));
                Assert.True(reader.IsGeometryType(2));
                // The geometry comes back as database values and is rebuilt into a LineString.
                // Index 1 is its second point, (3, 4).
                var back = (LineString)reader.GetDatabaseValues(2).BuildGeometry();
                Assert.Equal(4, back[1].Y);
                // Exactly one row matches the name.
                Assert.False(reader.Read());
            }
        }
    }

    [Fact]
    public void WithoutProviderParametersTextAndDecimalNumbersAreWrittenAsLiterals()
    {
        // a provider without parameter support: the values are written into the statement
        connection.GetType().GetField("supportsParameters", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, false);
        // The thread culture is saved here and restored in the finally block, so the German
        // culture cannot leak into later tests on the same thread.
        var culture = Thread.CurrentThread.CurrentCulture;
        // de-DE writes 6.5 as "6,5". The literal must still come out as 6.5, or the WHERE clause
        // would not match ID 7.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (IDbCommand command = connection.CreateCommand())
            {
                // The name holds a single quote and a dollar sign. Both must survive being written
                // into the statement text, because the next query expects the exact string back.
                Bind(command, "INSERT INTO ROADS (ID, NAME) VALUES (:id, :name)", new object[] { "id", DbDataType.Int64, 7L, "name", DbDataType.String, "O'Brien $1" });
                ((Parameter)command.Parameters[1]).DbType = DbType.AnsiString;
                // With parameters switched off, this insert only succeeds if the values were
                // written into the statement as valid literals.
                Assert.Equal(1, command.ExecuteNonQuery());
            }
            using (IDbCommand command = connection.CreateCommand())
            {
                Bind(command, "SELECT NAME FROM ROADS WHERE ID > :low", new object[] { "low", DbDataType.Double, 6.5 });
                ((Parameter)command.Parameters[0]).DbType = DbType.Double;
                // ExecuteScalar returns the first column of the first row. ID 7 is greater than
                // 6.5, so that row is the inserted one.
                Assert.Equal("O'Brien $1", command.ExecuteScalar());
            }
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ARolledBackTransactionLeavesNoRowsAndACommittedOneKeepsThem()
    {
        using (var transaction = connection.BeginTransaction())
        {
            // The insert runs through Execute, so it joins the open transaction only through the
            // shared connection.
            Execute("INSERT INTO ROADS (ID, NAME) VALUES (1, 'a')");
            transaction.Rollback();
        }
        using (var transaction = connection.BeginTransaction())
        {
            Execute("INSERT INTO ROADS (ID, NAME) VALUES (2, 'b')");
            transaction.Commit();
        }

        using (IDbCommand command = connection.CreateCommand())
        {
            command.CommandText = "SELECT COUNT(*) FROM ROADS";
            // Only row 2 from the committed transaction remains. Convert.ToInt64 accepts whatever
            // numeric type the count comes back as.
            Assert.Equal(1L, Convert.ToInt64(command.ExecuteScalar()));
        }
    }

    [Fact]
    public void AFailingStatementReportsTheProviderAndItsNativeCode()
    {
        // NOWHERE does not exist, so the provider fails the statement and the wrapper wraps the
        // failure.
        var error = Assert.Throws<AdoNetWrapperException>(() => Execute("INSERT INTO NOWHERE VALUES (1)"));
        Assert.Equal(1L, error.NativeErrorCode);
        Assert.Equal("OSGeo.SQLite.4.2", error.ProviderName);
    }

    [Fact]
    public void AMalformedConnectionStringLeavesTheConnectionClosed()
    {
        var other = new CommonDbProviderFactory().CreateAppropriateConnection();
        // "File" has no '=' here. Open returns without throwing and leaves the connection Closed.
        other.ConnectionString = "Provider=OSGeo.SQLite;File";
        other.Open();
        Assert.Equal(ConnectionState.Closed, other.State);

        // A well-formed string that names a missing file throws, in contrast to the malformed one
        // above.
        other.ConnectionString = "Provider=OSGeo.SQLite;File=" + file + ".missing";
        Assert.Throws<AdoNetWrapperException>(() => other.Open());
    }

    [Fact]
    public void AConnectionStringEndingWithASeparatorOpens()
    {
        var other = new CommonDbProviderFactory().CreateAppropriateConnection();
        // The trailing ';' leaves an empty last segment, which the parser has to ignore.
        other.ConnectionString = "Provider=OSGeo.SQLite.4.2;File=" + file + ";";
        other.Open();
        Assert.Equal(ConnectionState.Open, other.State);
        // Disposed here because Dispose only handles the shared connection.
        other.Dispose();
    }

    [Fact]
    public void ATransactionBegunAfterReopeningRollsBack()
    {
        // This transaction is left open while the connection is closed. After reopening, a new
        // transaction must begin and its rollback must still take effect, which leaves 0 rows.
        connection.BeginTransaction();
        connection.Close();
        connection.Open();

        using (var transaction = connection.BeginTransaction())
        {
            Execute("INSERT INTO ROADS (ID, NAME) VALUES (3, 'c')");
            transaction.Rollback();
        }

        using (IDbCommand command = connection.CreateCommand())
        {
            command.CommandText = "SELECT COUNT(*) FROM ROADS";
            Assert.Equal(0L, Convert.ToInt64(command.ExecuteScalar()));
        }
    }
}
