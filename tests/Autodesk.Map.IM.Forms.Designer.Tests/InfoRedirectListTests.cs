/*
 * Runs InfoRedirectList against fresh SQLite databases. Each test instance creates its own data
 * file and system file, opens a TBConnection over both, and seeds a redirect table with one row
 * for WA_PIPE and one for WA_VALVE. The tests check that a list loads only its own table's rows,
 * that Remove deletes the matching database row, and that Add stores a row that a newly built list
 * reads back. Dispose closes both connections and clears the SQLite pools before deleting the
 * files.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Designer.Tests
{
    /// <summary>
    /// The info redirects of one feature class table, as the designer's info redirect window reads, adds and removes them.
    /// </summary>
    public class InfoRedirectListTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        /// <summary>
        /// Runs once, before the first instance is built. The product is set only while it is still
        /// Unknown, so a product already chosen elsewhere is kept.
        /// </summary>
        static InfoRedirectListTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
            // Plug-in files are looked for in the test output folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public InfoRedirectListTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // Only ID, F_TABLE_NAME and DIALOG_TABLE_NAME are filled by the seed rows below; every
            // other column stays null.
            Execute("create table TB_GN_INFO_REDIRECT (ID integer primary key, F_TABLE_NAME varchar(30), F_COLUMN_NAME varchar(30), DIALOG_DOCUMENT_NAME varchar(255), DIALOG_TABLE_NAME varchar(30), DIALOG_COLUMN_NAME varchar(30), INFO_FILTER varchar(4000))");
            Execute("insert into TB_GN_INFO_REDIRECT (ID, F_TABLE_NAME, DIALOG_TABLE_NAME) values (1, 'WA_PIPE', 'WA_PIPE_DETAIL')");
            Execute("insert into TB_GN_INFO_REDIRECT (ID, F_TABLE_NAME, DIALOG_TABLE_NAME) values (2, 'WA_VALVE', 'WA_VALVE_DETAIL')");
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Counts rows in the database itself, not in a list's items, so it shows what Remove and
        /// Add really wrote.
        /// </summary>
        private long Count(string table)
        {
            using (var command = new Command("select count(*) from TB_GN_INFO_REDIRECT where F_TABLE_NAME = '" + table + "'", connection))
            {
                // Convert turns the scalar object into a long, whatever numeric type the provider
                // returns for count(*).
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite connections can keep the files open, so the pools are cleared before
            // File.Delete.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void TheListHoldsTheRedirectsOfItsTableAndRemovingOneDeletesItsRow()
        {
            var list = new InfoRedirectList(connection, "WA_PIPE");

            // The WA_VALVE row is filtered out, so exactly one redirect is in the list.
            var redirect = Assert.Single(list.Cast<InfoRedirect>());
            Assert.Equal("WA_PIPE_DETAIL", redirect.DialogTableName);

            Assert.True(list.Remove(redirect));
            Assert.Equal(0, Count("WA_PIPE"));
            // The WA_VALVE row survives the removal.
            Assert.Equal(1, Count("WA_VALVE"));
        }

        [Fact]
        public void AnAddedRedirectIsStoredForTheListsTable()
        {
            var list = new InfoRedirectList(connection, "WA_VALVE");
            var redirect = new InfoRedirect("WA_VALVE") { DialogTableName = "WA_VALVE_REPAIR" };

            list.Add(redirect);

            // One seeded row plus the added one gives 2.
            Assert.Equal(2, Count("WA_VALVE"));
            // A new list reads the database again, so this proves the redirect was stored. The
            // names are sorted because load order isn't checked.
            Assert.Equal(new[] { "WA_VALVE_DETAIL", "WA_VALVE_REPAIR" },
                new InfoRedirectList(connection, "WA_VALVE").Cast<InfoRedirect>().Select(r => r.DialogTableName).OrderBy(n => n));
        }
    }
}
