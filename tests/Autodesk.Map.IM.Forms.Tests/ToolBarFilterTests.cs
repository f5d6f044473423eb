/*
 * Tests that registering an application toolbar twice under the same name leaves one TB_GN_TOOLBAR
 * row and one item row that points at its ID. Each test gets two new SQLite files, one for data
 * and one for the sys connection, builds both tables in the constructor and deletes the files in
 * Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    /// <summary>
    /// The registration of an application toolbar and its buttons in TB_GN_TOOLBAR and
    /// TB_GN_TOOLBAR_ITEM, on an SQLite file holding both tables.
    /// </summary>
    public class ToolBarFilterTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own files and sees no
        /// rows from another test.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        static ToolBarFilterTests()
        {
            // Touching File runs TestTbpFolder's static constructor before any connection opens,
            // setting the running product and the tbp search folders, which include the build
            // folder's data access plug-in files.
            _ = TestTbpFolder.File;
        }

        public ToolBarFilterTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The toolbar ID is a 10-digit number and the item ID a 40-character text, and each is
            // its table's primary key.
            ISchemaInfo schema = connection.GetSchemaInfo();
            var barId = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            schema.CreateTable("TB_GN_TOOLBAR", new List<IAttribute>
            {
                barId,
                schema.CreateAttribute("NAME", true, DataType.Varchar2, null, null, 100, null),
                schema.CreateAttribute("CAPTION", true, DataType.Varchar2, null, null, 100, null),
            }, "TB_GN_TOOLBAR_PK", new[] { barId }, null);
            var itemId = schema.CreateAttribute("ID", false, DataType.Varchar2, null, null, 40, null);
            schema.CreateTable("TB_GN_TOOLBAR_ITEM", new List<IAttribute>
            {
                itemId,
                schema.CreateAttribute("BAR_ID", true, DataType.Number, 10, 0, null, null),
                schema.CreateAttribute("CAPTION", true, DataType.Varchar2, null, null, 100, null),
                schema.CreateAttribute("NAME", true, DataType.Varchar2, null, null, 100, null),
                schema.CreateAttribute("PARENT_NAME", true, DataType.Varchar2, null, null, 100, null),
                schema.CreateAttribute("PICTUREFILE", true, DataType.Varchar2, null, null, 100, null),
            }, "TB_GN_TOOLBAR_ITEM_PK", new[] { itemId }, null);
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite connections can keep a file open, so the pool is cleared after the
            // connections are disposed and before the files are deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(file.FileName);
            System.IO.File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Runs a scalar query and converts its result to Int64, as used for counts and IDs.
        /// </summary>
        private long Long(string sql)
        {
            using (var command = new Command(sql, connection))
                return Convert.ToInt64(command.ExecuteScalar());
        }

        [Fact]
        public void ANewBarIsStoredOnceWithItsButtonsUnderItsId()
        {
            using (var bar = new ToolBar { SetName = "Plot" })
            using (var button = new ToolBarButton())
            {
                // This is the name the item row stores in NAME.
                button._Internal.Name = "PRINT";
                bar.Buttons.Add(button, "", "Print");
                var items = new Hashtable();
                var filters = new Hashtable();
                var bars = new Data.Sys.Forms.ToolBarList(connection);

                // a second application toolbar of the same name meets the tables the first one filled
                bar.InitFilterApplication(new ConnectionTools(connection), items, filters, bars);
                // The second call shares the hashtables and the bar list with the first, and it
                // must add neither a second bar nor a second item.
                bar.InitFilterApplication(new ConnectionTools(connection), items, filters, bars);

                // The bar got a nonzero ID, and its single item refers to it through BAR_ID.
                long id = Long("select ID from TB_GN_TOOLBAR where NAME='Plot'");
                Assert.NotEqual(0L, id);
                Assert.Equal(1L, Long("select count(*) from TB_GN_TOOLBAR_ITEM"));
                Assert.Equal(id, Long("select BAR_ID from TB_GN_TOOLBAR_ITEM where NAME='PRINT'"));
            }
        }
    }
}
