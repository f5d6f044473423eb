/*
 * Runs a batch script embedded in the test assembly against a new SQLite file. It counts the
 * commands the connection executes, so only the two real commands may run, and none may run for
 * the separator lines.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Data.Provider;
using Xunit;
using SqliteFile = Autodesk.Map.IM.Data.DAL.SqLite.Tests.SqliteFile;

namespace Autodesk.Map.IM.DataModel.SqLite.Tests
{
    public class SqlBatchTests
    {
        static SqlBatchTests()
        {
            // Plug-in files are looked up in the test output folder.
            TbpReader.TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void BatchWithLeadingAndDoubledSeparatorsRunsOnlyItsCommands()
        {
            var file = SqliteFile.CreateNew();
            using (var connection = new Connection(file))
            {
                connection.Open();
                int executed = 0;
                // The counter goes up once for every ExecutingNonQuery event the connection
                // raises.
                connection.ExecutingNonQuery += (sender, e) => executed++;
                // SqlBatch.sql: "go", a create, "go", "go", an insert.
                Extensions.LoadAndExecuteManifestBatchSql(connection, typeof(SqlBatchTests).Assembly, "SqlBatch.sql", "go");

                // No empty command runs for the separator lines.
                Assert.Equal(2, executed);
            }
            // Clearing the SQLite pools after the connection is disposed lets the file be deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }
    }
}
