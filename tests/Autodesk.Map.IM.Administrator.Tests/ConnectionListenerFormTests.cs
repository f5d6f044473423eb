/*
 * Tests ConnectionListenerForm on a TBConnection over a new SQLite file that is opened with
 * OpenSimple for each test. Dispose closes the connection, clears SQLite's pooled connections and
 * deletes the file. Run executes statements through the same connection, and Protocol reads the
 * form's private text box by reflection.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Xunit;

namespace Autodesk.Map.IM.Administrator.Tests
{
    /// <summary>
    /// The SQL protocol lists the statements that the document's connection runs while it is open.
    /// </summary>
    public class ConnectionListenerFormTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static ConnectionListenerFormTests()
        {
            // The static constructor runs before the first test instance, so plug-in definition
            // files are looked up beside the test assembly.
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ConnectionListenerFormTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled connections can keep the file open, so the pools are cleared before the
            // delete.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(identifier.FileName);
        }

        private void Run(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                // Queries go through ExecuteScalar so that they actually run; every other
                // statement uses ExecuteNonQuery.
                if (sql.StartsWith("select", StringComparison.OrdinalIgnoreCase))
                    command.ExecuteScalar();
                else
                    command.ExecuteNonQuery();
            }
        }

        private static string Protocol(ConnectionListenerForm form)
        {
            var box = (RichTextBox)typeof(ConnectionListenerForm).GetField("rtbCommands", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            return box.Text;
        }

        [Fact]
        public void TheProtocolShowsTheDefinitionStatementsRunWhileItIsOpen()
        {
            // This statement runs before the form exists and must not appear in the protocol.
            Run("create table BEFORE_OPEN (ID integer)");
            using (var form = new ConnectionListenerForm(connection))
            {
                form.Show();
                Run("create table PIPE (ID integer primary key)");
                Run("insert into PIPE (ID) values (1)");
                Run("select count(*) from PIPE");
                // The trailing newline is trimmed first, otherwise Split would add an empty last
                // entry.
                var lines = Protocol(form).TrimEnd('\n').Split('\n');
                // By default only the create table is listed; the insert and the select are
                // filtered out.
                Assert.Single(lines);
                Assert.StartsWith("create table PIPE (ID integer primary key)", lines[0]);

                // with all statements chosen, queries are listed too
                var all = (RadioButton)typeof(ConnectionListenerForm).GetField("rbnAllStatements", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                all.Checked = true;
                Run("select count(*) from PIPE");
                lines = Protocol(form).TrimEnd('\n').Split('\n');
                // The earlier line stays, and the query is appended as the second line.
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("select count(*) from PIPE", lines[1]);
                form.Close();
            }

            // a closed protocol has let go of the connection
            Run("create table AFTER_CLOSE (ID integer)");
        }

        [Fact]
        public void TheProtocolNeedsAConnection()
        {
            // The constructor rejects a null connection with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new ConnectionListenerForm(null));
        }
    }
}
