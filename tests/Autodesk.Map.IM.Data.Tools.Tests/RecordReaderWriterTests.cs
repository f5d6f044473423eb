/*
 * Tests the record reader, writer and buffer of the data tools, along with ConnectionTools, each
 * on a new SQLite file. The constructor opens a connection and creates PIPE and PIPE_COPY with the
 * same ID, NAME and LENGTH columns. Dispose closes the connection, clears the SQLite pools and
 * deletes the file, so each test starts from empty tables.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Xunit;

namespace Autodesk.Map.IM.Data.Tools.Tests
{
    public partial class RecordReaderWriterTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own connection and
        /// file.
        /// </summary>
        private readonly Connection connection;

        static RecordReaderWriterTests()
        {
            // Set once for the class, so the connection looks for its tbp files in the test output
            // folder.
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public RecordReaderWriterTests()
        {
            connection = new Connection(SqliteFile.CreateNew());
            connection.Open();
            // Both tables get the same columns, so a record read from PIPE can be written to
            // PIPE_COPY unchanged.
            foreach (var name in new[] { "PIPE", "PIPE_COPY" })
            {
                var schema = connection.GetSchemaInfo();
                var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
                var text = schema.CreateAttribute("NAME", true, DataType.Varchar2, null, null, 20, null);
                var length = schema.CreateAttribute("LENGTH", true, DataType.Number, 10, 2, null, null);
                schema.CreateTable(name, new List<IAttribute> { id, text, length }, name + "_PK", new[] { id }, null);
            }
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            // The connection is disposed and the pools are cleared first, since a pooled handle
            // would keep the file open.
            System.IO.File.Delete(((SqliteFile)connection.Identifier).FileName);
        }

        [Fact]
        public void WriterInsertsWithNextIdAndUpdatesByKeyAndReaderReadsBack()
        {
            var writer = new RecordWriter(connection, "PIPE");
            // WriteNext asks for the next ID value; on the empty table the test expects it to be
            // 1.
            writer.WriteNext("ID");
            writer.Write("NAME", "main");
            writer.Write("LENGTH", 12.5);
            writer.Insert();

            writer = new RecordWriter(connection, "PIPE");
            writer.WriteKey("ID", 1L);
            writer.Write("NAME", "renamed");
            // With ID 1 already present, UpdateOrInsert updates that row; only NAME changes, and
            // LENGTH keeps 12.5.
            writer.UpdateOrInsert();

            using (var reader = new RecordReader(connection))
            {
                reader.Open("select ID, NAME, LENGTH from PIPE");
                Assert.True(reader.Read());
                Assert.Equal(1L, reader.LngValue("ID"));
                Assert.Equal("renamed", reader.StrValue("NAME"));
                Assert.Equal(12.5, reader.DblValue("LENGTH"));
                // A second Read that returns false proves the update did not insert a second row.
                Assert.False(reader.Read());
            }
        }

        [Fact]
        public void BufferedRecordIsCopiedWithItsColumnTypes()
        {
            var tools = new ConnectionTools(connection);
            tools.Execute("insert into PIPE (ID, NAME, LENGTH) values (7, 'branch', 3.25)");
            var buffer = new RecordBuffer();
            tools.BufferValue("select * from PIPE where ID = 7", buffer);
            Assert.True(buffer.IsRecordAvailable);

            var writer = new RecordWriter(connection, "PIPE_COPY");
            // The writer takes the buffered columns together with their types.
            writer.BufferValue(buffer);
            writer.Insert();

            Assert.Equal("branch", tools.StrValue("select NAME from PIPE_COPY where ID = 7"));
            Assert.Equal(3.25, tools.DblValue("select LENGTH from PIPE_COPY where ID = 7"));
        }

        [Fact]
        public void ABufferIsRefilledWithTheNextRow()
        {
            var tools = new ConnectionTools(connection);
            tools.Execute("insert into PIPE (ID, NAME, LENGTH) values (7, 'branch', 3.25)");
            tools.Execute("insert into PIPE (ID) values (8)");
            var buffer = new RecordBuffer();
            tools.BufferValue("select * from PIPE where ID = 7", buffer);
            // The second BufferValue call replaces the first row, so only ID 8 reaches PIPE_COPY.
            tools.BufferValue("select * from PIPE where ID = 8", buffer);

            var writer = new RecordWriter(connection, "PIPE_COPY");
            writer.BufferValue(buffer);
            writer.Insert();
            Assert.Equal(8L, tools.LngValue("select ID from PIPE_COPY"));
            // Row 8 has no NAME, and StrValue reads that null as an empty string.
            Assert.Equal("", tools.StrValue("select NAME from PIPE_COPY where ID = 8"));
        }

        [Fact]
        public void ATableReaderSortsWithoutWhereAndKnowsDateColumns()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("LAID", typeof(DateTime));
            table.Rows.Add("b", new DateTime(2020, 1, 1));
            table.Rows.Add("a", new DateTime(2021, 1, 1));
            var reader = new DataTableReader(table);
            // The reader applies the ORDER BY of the statement to the in-memory table, so 'a'
            // comes first though it was added second.
            reader.Open("select * from PIPES order by NAME");
            Assert.True(reader.Read());
            Assert.Equal("a", reader.StrValue("NAME"));
            Assert.Equal(DataType.DateTime, reader.DataType("LAID"));
        }

        [Fact]
        public void ARowsTrueBooleanIsWrittenAsTrue()
        {
            var tools = new ConnectionTools(connection);
            // SQLite stores booleans as integers, so true is read back as 1.
            tools.Execute("create table VALVE (ID integer primary key, OPEN boolean)");
            var table = new System.Data.DataTable();
            table.Columns.Add("ID", typeof(long));
            table.Columns.Add("OPEN", typeof(bool));
            table.Rows.Add(1L, true);

            var writer = new RecordWriter(connection, "VALVE");
            writer.Write(table.Rows[0]);
            writer.Insert();

            Assert.Equal(1L, tools.LngValue("select OPEN from VALVE"));
        }

        [Fact]
        public void InsertOfAnExistingKeyRaisesTheDatabaseError()
        {
            var tools = new ConnectionTools(connection);
            tools.Execute("insert into PIPE (ID, NAME) values (1, 'a')");
            var writer = new RecordWriter(connection, "PIPE");
            writer.WriteKey("ID", 1L);
            writer.Write("NAME", "b");
            // The duplicate key surfaces as UniqueConstraintViolatedException, and the existing
            // row keeps its name.
            Assert.Throws<UniqueConstraintViolatedException>(() => writer.Insert());
            Assert.Equal("a", tools.StrValue("select NAME from PIPE where ID = 1"));
        }
    }
}
