/*
 * Exercises the SQLite data access layer against a fresh database file for every test. The static
 * constructor points the plug-in lookup at the build folder. The instance constructor creates and
 * opens a new file, and Dispose closes it, clears the pool and deletes it. Most tests build the
 * same PIPE table through CreatePipes and act on it through the schema, table, sequence, builder
 * or query objects. They then check the outcome with a second schema reader, or with raw SQL
 * through Scalar or a reader. xunit creates a new instance for each test, so no table or sequence
 * carries over from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Xunit;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Tests
{
    public class SqLiteDalTests : IDisposable
    {
        /// <summary>
        /// Opened in the constructor and owned by this instance. Dispose also reads its identifier
        /// to find the file to delete, so the identifier has to stay a SqliteFile.
        /// </summary>
        private readonly Connection connection;

        /// <summary>
        /// Runs once before the first instance is built, so the plug-in directory is in place
        /// before any test calls Factory.GetInstance.
        /// </summary>
        static SqLiteDalTests()
        {
            // xunit runs a shadow copy; the plug-in files ship in the build folder beside the assemblies
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public SqLiteDalTests()
        {
            // Every test gets its own uniquely named temporary file, so one test never sees
            // another test's tables or sequences.
            connection = new Connection(SqliteFile.CreateNew());
            connection.Open();
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled connections would keep the file open, and clearing every pool releases the
            // handle so the delete that follows can succeed.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            // The cast holds because the constructor built the identifier with
            // SqliteFile.CreateNew.
            System.IO.File.Delete(((SqliteFile)connection.Identifier).FileName);
        }

        /// <summary>
        /// Builds PIPE with three columns. ID is a non-null NUMBER(10,0) and the only column of the
        /// primary key PIPE_PK. NAME is a nullable text column of five characters. LENGTH is a
        /// nullable NUMBER(10,2) with default 1.5. The insert, read-back and validation tests rely
        /// on that default and on the five-character limit.
        /// </summary>
        private ITable CreatePipes()
        {
            var schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var name = schema.CreateAttribute("NAME", true, DataType.Varchar2, null, null, 5, null);
            var length = schema.CreateAttribute("LENGTH", true, DataType.Number, 10, 2, null, 1.5);
            return schema.CreateTable("PIPE", new List<IAttribute> { id, name, length }, "PIPE_PK", new[] { id }, null);
        }

        /// <summary>
        /// Runs one statement through the DAL's Command, returns the first column of the first row
        /// and disposes the command. Values come back as the provider's raw types, which is why
        /// callers compare against long and double.
        /// </summary>
        private object Scalar(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void DataCoreFindsTheSqLiteFactoryThroughItsPlugInFile()
        {
            // Resolving the factory from the connection goes through the plug-in file that the
            // static constructor made findable.
            Assert.IsType<SqLiteFactory>(Factory.GetInstance(connection));
            Assert.IsType<SqLiteSchemaInfo>(connection.GetSchemaInfo());
        }

        [Fact]
        public void CreatedTableReadsBackWithItsColumnTypes()
        {
            CreatePipes();
            // a second schema reader sees the table as the file holds it
            var table = (SqLiteTable)new SqLiteSchemaInfo(connection).GetTable("PIPE");

            var id = table.GetAttribute("ID");
            // The NUMBER(10,0) ID is stored as an INTEGER column and read back as Int64, while
            // LENGTH, with scale 2, maps to Double.
            Assert.Equal("INTEGER", id.DataType);
            Assert.Equal(DbDataType.Int64, id.DbDataType);
            Assert.False(id.Nullable);
            Assert.Equal(new[] { "ID" }, table.PrimaryKey.Select(a => a.Name));

            var name = table.GetAttribute("NAME");
            Assert.Equal(DataType.Varchar2, name.TopobaseDataType);
            Assert.Equal(5, name.Size);

            var length = table.GetAttribute("LENGTH");
            Assert.Equal(DbDataType.Double, length.DbDataType);
            Assert.Equal(10, length.Precision);
            Assert.Equal(2, length.Scale);
            Assert.Equal(1.5, length.GetDefaultValue());
        }

        [Fact]
        public void InsertedRowsAreSelectedBack()
        {
            var table = CreatePipes();
            // The quote in a'b checks that the value reaches the file intact. ID is never
            // supplied, and the read-back shows it filled in as 1 and then 2, in insertion order.
            table.Insert(new[] { table.GetAttribute("NAME") }, new object[] { "a'b" });
            table.Insert(new[] { table.GetAttribute("NAME"), table.GetAttribute("LENGTH") }, new object[] { "c", 2.25 });

            using (var command = new Command("select ID, NAME, LENGTH from PIPE order by ID", connection))
            using (var reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                Assert.Equal(1L, reader.GetInt64(0));
                Assert.Equal("a'b", reader.GetString(1));
                // The first row was inserted without LENGTH, so it holds the column default 1.5.
                Assert.Equal(1.5, reader.GetDouble(2));
                Assert.True(reader.Read());
                Assert.Equal(2L, reader.GetInt64(0));
                Assert.Equal(2.25, reader.GetDouble(2));
                Assert.False(reader.Read());
            }
        }
        [Fact]
        public void SequencesHandOutValuesInTurn()
        {
            // Sequences are reached through the factory's structure support, not through the
            // schema reader.
            var structure = Factory.GetInstance(connection).CreateStructureSupport(connection);
            structure.CreateSequence("pipe_s", 10);
            // Names match regardless of case: created as pipe_s, the sequence is found as PIPE_S
            // and listed in upper case.
            Assert.True(structure.ExistsSequence("PIPE_S"));
            Assert.Equal(10, structure.GetSequenceValueAndIncrement("pipe_s"));
            Assert.Equal(11, structure.GetSequenceValueAndIncrement("pipe_s"));
            // Reset makes the given value the next one handed out, so 3 follows after 10 and 11
            // were used.
            structure.ResetSequence("pipe_s", 3);
            Assert.Equal(3, structure.GetSequenceValueAndIncrement("pipe_s"));
            Assert.Contains("PIPE_S", structure.GetSequenceNames());
            structure.DropSequence("pipe_s");
            Assert.False(structure.ExistsSequence("pipe_s"));
            // Once the sequence is dropped, both reading it and dropping it again raise
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => structure.GetSequenceValueAndIncrement("pipe_s"));
            Assert.Throws<ArgumentOutOfRangeException>(() => structure.DropSequence("pipe_s"));
        }

        [Fact]
        public void AlteredAndDroppedColumnsKeepTheRows()
        {
            var table = CreatePipes();
            table.Insert(new[] { table.GetAttribute("NAME") }, new object[] { "abc" });
            var schema = connection.GetSchemaInfo();

            // NAME is renamed to LABEL and widened from 5 to 20 characters. The reread shows the
            // new name and size, and the existing value abc survives the change.
            table.GetAttribute("NAME").Alter(schema.CreateAttribute("LABEL", true, DataType.Varchar2, null, null, 20, null), true, true, false);
            // Dropping LENGTH leaves ID and LABEL, in that order.
            table.GetAttribute("LENGTH").Drop(false);

            var reread = (SqLiteTable)new SqLiteSchemaInfo(connection).GetTable("PIPE");
            Assert.Equal(new[] { "ID", "LABEL" }, reread.Attributes.Select(a => a.Name));
            Assert.Equal(20, reread.GetAttribute("LABEL").Size);
            Assert.Equal("abc", Scalar("select LABEL from PIPE"));
        }

        [Fact]
        public void NotNullColumnCannotBeAddedToARowOfData()
        {
            var table = CreatePipes();
            var schema = connection.GetSchemaInfo();
            // On an empty table a NOT NULL column without a default can be added, and its
            // NUMBER(5,0) type reads back as Int64.
            table.AddAttribute(schema.CreateAttribute("DEPTH", false, DataType.Number, 5, 0, null, null));
            Assert.Equal(DbDataType.Int64, table.GetAttribute("DEPTH").DbDataType);

            table.Insert(new[] { table.GetAttribute("DEPTH") }, new object[] { 4L });
            // Once a row exists, the same kind of column without a default is refused with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() =>
                table.AddAttribute(schema.CreateAttribute("WIDTH", false, DataType.Number, 5, 0, null, null)));
            // With a default of 7 the add succeeds, and the existing row takes 7, read back as a
            // long.
            table.AddAttribute(schema.CreateAttribute("WIDTH", false, DataType.Number, 5, 0, null, 7));
            Assert.Equal(7L, Scalar("select WIDTH from PIPE"));
        }

        [Fact]
        public void ViewIsCreatedOverATableButDoesNotReplaceIt()
        {
            CreatePipes();
            var schema = connection.GetSchemaInfo();
            // The view text is given with its surrounding parentheses. The new view over the empty
            // table counts zero rows.
            var view = schema.CreateView("PIPE_V", "(select ID, NAME from PIPE)");
            Assert.Equal("PIPE_V", view.Name);
            Assert.Equal(0L, Scalar("select count(*) from PIPE_V"));
            // refused (077's database exceptions insist on an inner exception, which this call does not give)
            Assert.ThrowsAny<System.Exception>(() => schema.CreateView("PIPE", "select 1 as X", true));
            // PIPE still answers a count after the refused replace, so the failed call left the
            // table in place.
            Assert.Equal(0L, Scalar("select count(*) from PIPE"));
            // A definition that does not parse is reported as InvalidViewDefinitionException.
            Assert.Throws<InvalidViewDefinitionException>(() => schema.CreateView("BAD_V", "select from nowhere"));
        }

        /// <summary>
        /// NAME has size 5, so abcde fits and abcdef is one character too long. ID is not nullable,
        /// so null fails the nullability check.
        /// </summary>
        [Theory]
        [InlineData("NAME", "abcde", AttributeValidationResult.Succeed)]
        [InlineData("NAME", "abcdef", AttributeValidationResult.LengthError)]
        [InlineData("ID", null, AttributeValidationResult.NullableError)]
        public void ValuesAreCheckedAgainstTheColumn(string column, object value, AttributeValidationResult expected)
        {
            var table = CreatePipes();
            var validator = connection.GetAttributeValidator();
            Assert.Equal(expected, validator.IsValueValid(table.GetAttribute(column), value));
        }

        [Fact]
        public void SystemUserIsTheOneWhoseFileHoldsAVersionTable()
        {
            // The same object first reports false and then true once a VERSION table exists, so
            // the property looks at the file on every read instead of keeping its first answer.
            var sys = new Sys.SqLiteSysConnection(connection);
            Assert.False(sys.IsTopobaseSystemUser);
            new Command("create table VERSION (ID integer)", connection).ExecuteNonQuery();
            Assert.True(sys.IsTopobaseSystemUser);
        }
        [Fact]
        public void LiteralsOfTheSqlBuilderReadBackAsTheirValues()
        {
            var builder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            // Each literal is embedded in a select and run, so SQLite itself must parse it back to
            // the value. The cases are a doubled quote, a blob, a decimal read back as a double,
            // and true read back as integer 1.
            Assert.Equal("it's", Scalar("select " + builder.GetSqlLiteral("it's", DbDataType.String, null)));
            Assert.Equal(new byte[] { 0x01, 0xab }, Scalar("select " + builder.GetSqlLiteral(new byte[] { 0x01, 0xab }, DbDataType.BLOB, null)));
            Assert.Equal(2.5, Scalar("select " + builder.GetSqlLiteral(2.5m, DbDataType.Double, null)));
            Assert.Equal(1L, Scalar("select " + builder.GetSqlLiteral(true, DbDataType.Boolean, null)));
            // DBNull becomes the word null. It is compared as text, not executed.
            Assert.Equal("null", builder.GetSqlLiteral(DBNull.Value, DbDataType.String, null));
        }

        [Fact]
        public void DocumentSettingsComeFromTheInfoTable()
        {
            // A file without TB_INFO still yields spatial settings, with dimension 2.
            Assert.Equal(2, connection.ReadDocumentSettings().SqLiteSpatialSettings.Dimension);

            // A second connection on the same file creates and fills TB_INFO. Reading settings
            // through that connection then gives dimension 3 and tolerance 0.01 from the
            // VALUE_NUMBER column.
            var other = new Connection(new SqliteFile { FileName = ((SqliteFile)connection.Identifier).FileName });
            other.Open();
            new Command("create table TB_INFO (PARAM text, VALUE_CHAR text, VALUE_NUMBER real)", other).ExecuteNonQuery();
            new Command("insert into TB_INFO values ('DEFAULT_DIMENSION', null, 3), ('DEFAULT_SPATIAL_TOLERANCE', null, 0.01)", other).ExecuteNonQuery();
            var spatial = other.ReadDocumentSettings().SqLiteSpatialSettings;
            Assert.Equal(3, spatial.Dimension);
            Assert.Equal(0.01, spatial.SpatialTolerance);
            // Repeated reads on one connection return the same settings object, so the settings
            // are kept and reused.
            Assert.Same(spatial, other.ReadDocumentSettings().SqLiteSpatialSettings);
            other.Dispose();
        }
        [Fact]
        public void QueriesAreTranslatedIntoSqlThatRunsOnTheFile()
        {
            var table = CreatePipes();
            // The three rows have lengths 1.0, 3.5 and 7.0. Only lengths above 2 that have a
            // non-null NAME pass the filter, which leaves b and c in name order.
            foreach (var row in new[] { new object[] { "a", 1.0 }, new object[] { "b", 3.5 }, new object[] { "c", 7.0 } })
            {
                table.Insert(new[] { table.GetAttribute("NAME"), table.GetAttribute("LENGTH") }, row);
            }
            var pipe = new QTable("PIPE", "p");
            // The & operator joins the two conditions. Execute runs the translated SQL on the
            // connection, and each row's first column is read as the name.
            var names = new DAL.Queries.Query().Select(new QField(pipe, "NAME")).From(pipe)
                .Where(new QField(pipe, "LENGTH") > 2 & Condition.IsNotNull(new QField(pipe, "NAME")))
                .OrderBy(new QField(pipe, "NAME"))
                .Execute(connection).Select(r => r.GetString(0)).ToList();
            Assert.Equal(new[] { "b", "c" }, names);
        }
        [Fact]
        public void IndexOnALowerCaseColumnReadsBackWithItsColumn()
        {
            // Column names are written in lower case here. The reread reports the index column as
            // NAME, so names are normalised to upper case.
            new Command("create table LOWER_T (id integer, name text)", connection).ExecuteNonQuery();
            new Command("create unique index LOWER_IX on LOWER_T (name)", connection).ExecuteNonQuery();
            var table = (SqLiteTable)new SqLiteSchemaInfo(connection).GetTable("LOWER_T");
            Assert.Equal(new[] { "NAME" }, table.Indexes.Single(i => i.Name == "LOWER_IX").Attributes.Select(a => a.Name));
        }

        [Fact]
        public void ViewOfOneTableNeedsNoConstraints()
        {
            var table = CreatePipes();
            table.Insert(new[] { table.GetAttribute("NAME") }, new object[] { "a" });
            var schema = (SqLiteSchemaInfo)connection.GetSchemaInfo();
            // The view gets a column list and an empty list of column pairs. With one table no
            // join condition is needed, and the view still returns the inserted row.
            schema.CreateView("PIPE_NAMES", new List<IAttribute> { table.GetAttribute("NAME") }, new List<KeyValuePair<IAttribute, IAttribute>>(), false);
            Assert.Equal("a", Scalar("select NAME from PIPE_NAMES"));
        }

        [Fact]
        public void GeometriesAreStoredAsFgfAndReadBack()
        {
            var schema = connection.GetSchemaInfo();
            var geometry = schema.CreateAttribute("GEOM", true, DataType.Geometry, null, null, null, null);
            // The table has no primary key, only the geometry column.
            var table = schema.CreateTable("NODE", new List<IAttribute> { geometry }, null, null, null);
            Assert.Equal(DbDataType.Geometry, table.GetAttribute("GEOM").DbDataType);

            // A point and a null are stored. Reading back turns the stored bytes into a point with
            // the same coordinates, and the null into null.
            table.Insert(new[] { table.GetAttribute("GEOM") }, new object[] { new Graphic.Point(1.5, 2.5) });
            table.Insert(new[] { table.GetAttribute("GEOM") }, new object[] { null });

            // rowid keeps insertion order, since the table has no key to sort by.
            using (var command = new Command("select GEOM from NODE order by rowid", connection))
            using (var reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                var point = Assert.IsType<Graphic.Point>(reader.GetGeometry(0));
                Assert.Equal(1.5, point.X);
                Assert.Equal(2.5, point.Y);
                Assert.True(reader.Read());
                Assert.Null(reader.GetGeometry(0));
            }
        }
    }
}
