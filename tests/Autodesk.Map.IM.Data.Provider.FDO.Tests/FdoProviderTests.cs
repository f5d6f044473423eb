/*
 * Integration tests of the FDO data provider over a real SQLite file. The constructor points tbp
 * lookup at the test output directory, creates the data store through FDO, opens a Connection with
 * an FdoSQLiteConnectionIdentifier and creates a PIPES table; Dispose closes the connection and
 * deletes the file. The tests cover parameterised writes and reads, a login's property round trip,
 * the lookup of specifics, inserts and schema reads through the data access layer, error
 * classification, and sequences under rollback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using System.IO;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.FDO;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;
using Autodesk.Map.IM.Data.Provider.FDO.SqLite;
using Autodesk.Map.IM.TbpReader;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Commands.DataStore;
using Xunit;

public class FdoProviderTests : IDisposable
{
    /// <summary>
    /// A new file per test instance, since xUnit creates one instance for each test.
    /// </summary>
    private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
    private readonly Connection connection;

    public FdoProviderTests()
    {
        // The provider's plug-ins come from the tbp file that ships beside its assembly.
        TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        // The data store has to exist before the provider's connection opens it.
        using (var store = FeatureAccessManager.GetConnectionManager().CreateConnection("OSGeo.SQLite"))
        {
            var create = (ICreateDataStore)store.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_CreateDataStore);
            create.DataStoreProperties.SetProperty("File", file);
            create.Execute();
        }
        connection = new Connection(new FdoSQLiteConnectionIdentifier { FileName = file });
        connection.Open();
        connection.ExecuteNonQuery("CREATE TABLE PIPES (FID INTEGER PRIMARY KEY, MATERIAL TEXT, LENGTH REAL)");
    }

    public void Dispose()
    {
        // Closed before the delete so the connection no longer uses the file.
        connection.Close();
        File.Delete(file);
    }

    [Fact]
    public void AQueryOverTheSqliteProviderReadsWhatWasWritten()
    {
        // The SQL refers to parameters as :fid and so on, while the DataParameter names carry no
        // colon.
        connection.ExecuteNonQuery("INSERT INTO PIPES (FID, MATERIAL, LENGTH) VALUES (:fid, :material, :length)", new[]
        {
            new DataParameter("fid", DbDataType.Int64, 3L, ParameterDirection.Input),
            new DataParameter("material", DbDataType.String, "PE", ParameterDirection.Input),
            new DataParameter("length", DbDataType.Double, 12.5, ParameterDirection.Input),
        });

        using (Command command = connection.CreateCommand())
        {
            command.CommandText = "SELECT MATERIAL, LENGTH FROM PIPES WHERE FID = 3";
            using (DataReader reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                Assert.Equal("PE", reader.GetString(0));
                // 12.5 is exact in binary floating point, so plain equality holds.
                Assert.Equal(12.5, reader.GetDouble(1));
            }
        }
    }

    [Fact]
    public void ATopobaseLoginKeepsItsPasswordThroughTheFdoConnectionProperties()
    {
        var login = new FdoTopobaseConnectionIdentifier { UserName = "MAP", Password = "secret", ServiceName = "ORCL" };
        var loaded = new FdoTopobaseConnectionIdentifier();
        // The properties built from one identifier are loaded into an empty one, and the password
        // must come through with the user name.
        loaded.LoadFdoConnectionProperties(login.BuildFdoConnectionProperties());
        Assert.Equal("MAP", loaded.UserName);
        Assert.Equal("secret", loaded.Password);
    }

    [Fact]
    public void TheSqliteProviderSpecificsAreFoundThroughTheirPlugIn()
    {
        IFdoProviderSpecifics specifics = FdoProviderSpecificsFactory.GetInstance(connection);

        // The real plug-in next to the assembly supplies the SQLite specifics, and the second call
        // returns the cached instance.
        Assert.IsType<SqLiteProviderSpecifics>(specifics);
        Assert.Same(specifics, FdoProviderSpecificsFactory.GetInstance(connection));
        Assert.Throws<ArgumentNullException>(() => FdoProviderSpecificsFactory.GetInstance((Autodesk.Map.IM.Data.Provider.Common.CommonConnection)null));
    }

    [Fact]
    public void ATableOfTheDataAccessLayerInsertsAndReadsOverTheFdoConnection()
    {
        var schema = connection.GetSchemaInfo();
        var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
        var name = schema.CreateAttribute("NAME", true, DataType.Varchar2, null, null, 5, null);
        // Creates VALVE with ID as its primary key through the schema info rather than through
        // SQL.
        ITable table = schema.CreateTable("VALVE", new List<IAttribute> { id, name }, "VALVE_PK", new[] { id }, null);

        // the provider's insert command comes from the feature service that its plug-in registers
        table.Insert(new[] { table.GetAttribute("ID"), table.GetAttribute("NAME") }, new object[] { 7L, "gate" });

        // Reads back with plain SQL to confirm that the data access layer's insert reached the
        // file.
        using (Command command = connection.CreateCommand())
        {
            command.CommandText = "SELECT NAME FROM VALVE WHERE ID = 7";
            Assert.Equal("gate", command.ExecuteScalar());
        }
    }

    [Fact]
    public void ATableThatSqlCreatedIsReadWithItsColumnsOverTheFdoConnection()
    {
        // the columns come from the provider's table information, whose default values are null for columns without one
        ITable pipes = connection.GetSchemaInfo().GetTable("PIPES");

        // Columns come back in CREATE TABLE order, and the INTEGER PRIMARY KEY column is reported
        // as the primary key.
        Assert.Equal(new[] { "FID", "MATERIAL", "LENGTH" }, pipes.Attributes.Select(a => a.Name));
        Assert.Equal(new[] { "FID" }, pipes.PrimaryKey.Select(a => a.Name));
    }

    [Fact]
    public void AMissingTableOrColumnIsClassifiedByTheSqliteFactory()
    {
        // the callers' fallbacks catch these types (a system table that an older database lacks)
        Assert.Throws<Autodesk.Map.IM.Exception.DbException.TableViewNotExistsException>(() => connection.ExecuteNonQuery("INSERT INTO NOWHERE VALUES (1)"));
        // An unknown column in an UPDATE is classified separately from an unknown table.
        Assert.Throws<Autodesk.Map.IM.Exception.DbException.MissingOrInvalidColumnNameException>(() => connection.ExecuteNonQuery("UPDATE PIPES SET COLOUR = 'red'"));
    }

    [Fact]
    public void ASequenceHandsOutItsValuesOverTheFdoConnection_ARolledBackValueComesAgain()
    {
        // Structure support comes from the factory for this connection.
        var structure = Factory.GetInstance(connection).CreateStructureSupport(connection);
        structure.CreateSequence("pipe_s", 10);
        // A new sequence starting at 10 hands out 10 first.
        Assert.Equal(10, structure.GetSequenceValueAndIncrement("pipe_s"));

        using (Transaction transaction = connection.BeginTransaction())
        {
            Assert.Equal(11, structure.GetSequenceValueAndIncrement("pipe_s"));
            // Rolling back undoes the increment to 11, so the sequence is transactional over this
            // connection.
            transaction.Rollback();
        }
        Assert.Equal(11, structure.GetSequenceValueAndIncrement("pipe_s"));
        // After the repeated 11, values continue at 12.
        Assert.Equal(12, structure.GetSequenceValueAndIncrement("pipe_s"));
    }
}
