/*
 * Runs statements through SqlAssistent's SQL sheet against a new SQLite file with one table, PIPE,
 * which holds the single row (1, 'main'). The tests read what the sheet writes to its output box:
 * query rows, a filled-in parameter, an ASCIIFILE export to a text file, and an ERR> line for a
 * failing statement. xUnit builds a new instance per test, so each test gets its own file. Dispose
 * closes the connection, clears the pools and deletes that file.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Xunit;

namespace Autodesk.Map.IM.SqlSheet.Tests
{
    public class SqlAssistentTests : IDisposable
    {
        private readonly Connection connection;

        static SqlAssistentTests()
        {
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
            // Under MONO_IOMAP, Mono maps '\' in the paths of files it opens but not of folders it
            // creates, so the scripts folder the sheet writes its version file into is made here.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Config.InstallationInfo.DataDirectory, "SqlSheet\\Scripts").Replace('\\', '/'));
        }

        public SqlAssistentTests()
        {
            // A fresh file per test keeps the tests independent of each other's rows.
            connection = new Connection(SqliteFile.CreateNew());
            connection.Open();
            using (var command = new Command("create table PIPE (ID integer primary key, NAME varchar(20))", connection))
            {
                command.ExecuteNonQuery();
            }
            using (var command = new Command("insert into PIPE (ID, NAME) values (1, 'main')", connection))
            {
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled SQLite connections can keep the file open. Clearing every pool first lets the
            // delete succeed.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(((SqliteFile)connection.Identifier).FileName);
        }

        // The sheet runs a statement on its own thread and whitens the output when it is done.
        private static string Run(SqlAssistent assistent, string sql)
        {
            var output = assistent.SqlSheetControl.OutputTextBox;
            assistent.SqlSheetControl.Execute(sql);
            // Waits at most 20 seconds, pumping window messages so the sheet's thread can report
            // back. On timeout, whatever text is there is returned and the assertion decides.
            var until = DateTime.Now.AddSeconds(20);
            while (output.BackColor != System.Drawing.Color.White && DateTime.Now < until)
            {
                Application.DoEvents();
            }
            // One more pump after the colour turns white handles any messages still queued before
            // the text is read.
            Application.DoEvents();
            return output.Text;
        }

        [Fact]
        public void QueryRowsAreWrittenToTheOutput()
        {
            using (var assistent = new SqlAssistent(connection))
            {
                string output = Run(assistent, "select NAME from PIPE");
                Assert.Contains("main", output);
            }
        }

        [Fact]
        public void ParameterAfterAClosingBraceIsFilledIn()
        {
            using (var assistent = new SqlAssistent(connection))
            {
                assistent.Parameters.Add("{Id}", "1");
                // The literal '}' comes before {Id}, so filling in must go past the first closing
                // brace. ID 1 then selects the row 'main'.
                string output = Run(assistent, "select NAME from PIPE where NAME <> '}' and ID = {Id}");
                Assert.Contains("main", output);
            }
        }

        [Fact]
        public void AsciiFileCommandExportsTheQueryRows()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                using (var assistent = new SqlAssistent(connection))
                {
                    // The file is read only after the assistent is disposed.
                    Run(assistent, "ASCIIFILE " + file + " SELECT ID, NAME FROM PIPE");
                }
                Assert.Contains("main", System.IO.File.ReadAllText(file));
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void FailingStatementIsReportedAsError()
        {
            using (var assistent = new SqlAssistent(connection))
            {
                string output = Run(assistent, "select NAME from NO_SUCH_TABLE");
                // The error line echoes the failed statement after the ERR> prefix.
                Assert.Contains("ERR> select NAME from NO_SUCH_TABLE", output);
            }
        }
    }
}
