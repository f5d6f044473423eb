/*
 * Drives the position finder admin page on two SQLite files, one for the document and one for the
 * sys connection. The constructor creates a document object by reflection, points it at the
 * document connection and creates the TB_POSITION_FINDER table. It then injects the PositionFinder
 * list into the connection, so the page sees the definitions without a login. StartPage creates
 * the page from the tbp and runs its init, load and first-activation steps in order. Answering
 * lets a WinForms timer click through the modal message boxes that delete and validation raise.
 * The tests insert rows with plain SQL and compare the page with the stored rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Autodesk.Map.IM.GroupAdmin.Tests
{
    /// <summary>
    /// The feature search (position finder) page, started from the shipped tbp on an SQLite
    /// document whose TB_POSITION_FINDER table holds the definitions. The stored definitions have
    /// GUITYPE 0, a type no editor tab is shown for: the three editors bind through 171's
    /// validation wrapper, and the page's create and rename look up the name column through
    /// 068's rule attribute; both derive from 054's WPF-typed validation bases, which Mono
    /// cannot load.
    /// </summary>
    public class PositionFinderPageTests : IDisposable
    {
        /// <summary>
        /// Logging out does nothing, so disposing the test application touches no sys login.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Separate files for the document and the sys connection, each deleted in Dispose.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        /// <summary>
        /// The product is set only while it is still Unknown, because it is process-wide and
        /// UserInterfaceTests sets it the same way.
        /// </summary>
        static PositionFinderPageTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public PositionFinderPageTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The document's constructor is not public, so it is called by reflection with the
            // test application's document collection. Its connection field is then filled directly
            // instead of through a login.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);

            var schema = connection.GetSchemaInfo();
            var numbers = new[] { "ID", "GUITYPE", "PRIORITY", "INPUTTYPE_1", "INPUTTYPE_2", "INPUTTYPE_3", "INPUTTYPE_4" };
            var texts = new[] { "ADDITIONAL_WHERE_CLAUSE", "GEOM_COLUMN", "GEOM_STMT_1", "GEOM_STMT_2", "GEOM_STMT_3", "GEOM_STMT_4", "INPUT_COLUMN_1", "INPUT_COLUMN_2", "INPUT_COLUMN_3", "INPUT_COLUMN_4", "INPUT_COLUMN_5",
                "NOTFOUND_MSG_1", "NOTFOUND_MSG_2", "NOTFOUND_MSG_3", "NOTFOUND_MSG_4", "ORDER_COLUMN", "PK_COLUMN", "SELECT_STMT_1", "SELECT_STMT_2", "SELECT_STMT_3", "SELECT_STMT_4",
                "STMT_TITLE_1", "STMT_TITLE_2", "STMT_TITLE_3", "STMT_TITLE_4", "STMT_TITLE_5", "TABLE_NAME" };
            // The second argument is false only for ID and NAME. The numeric columns are
            // Number(10,0), NAME is Varchar2 of 20 and the other text columns are Varchar2 of 400.
            var columns = numbers.Select(n => schema.CreateAttribute(n, n != "ID", DataType.Number, 10, 0, null, null))
                .Concat(new[] { schema.CreateAttribute("NAME", false, DataType.Varchar2, null, null, 20, null) })
                .Concat(texts.Select(n => schema.CreateAttribute(n, true, DataType.Varchar2, null, null, 400, null))).ToList();
            // columns[0], the ID column, becomes the primary key.
            schema.CreateTable(PositionFinder.TABLE_NAME, columns, "TB_POSITION_FINDER_PK", new[] { columns[0] }, null);
            // the list a logged-in document loads with its meta tables
            typeof(TBConnection).GetField("_positionFinder", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(connection, Activator.CreateInstance(typeof(PositionFinder), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null));
        }

        public void Dispose()
        {
            // The connection is disposed before the sys connection it was built on, then the pools
            // are cleared so the files can be deleted.
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private DocPagePositionFinder StartPage()
        {
            // The same shipped tbp as the plug-in test; the page is picked by its class name.
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.GroupAdmin.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single(d => d.ClassName == "DocPagePositionFinder");
            var plugIn = new Forms.PlugIn(definition);
            var page = Assert.IsType<DocPagePositionFinder>(plugIn.CreateInstance());
            // The page needs its document from PlugInInit before OnLoad. OnActivatedFirstTime is
            // what fills the definition list, which stays empty until then.
            page.PlugInInit(document, "DocPagePositionFinder", plugIn);
            page.OnLoad(page, EventArgs.Empty);
            page.OnActivatedFirstTime(page, EventArgs.Empty);
            return page;
        }

        /// <summary>
        /// Runs <paramref name="action"/> while a timer answers each modal window: the button
        /// whose text is <paramref name="answer"/> is clicked (the window is closed if it has
        /// none), and the window's texts are recorded.
        /// </summary>
        private static List<string> Answering(string answer, Action action)
        {
            var windows = new List<string>();
            // A WinForms timer ticks on the UI thread's message loop, so it also fires while a
            // modal box runs its own loop inside action. It is disposed when action returns.
            using (var timer = new WinForms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList takes a snapshot, because closing or answering a form changes
                    // OpenForms during the loop.
                    foreach (var form in WinForms.Application.OpenForms.Cast<WinForms.Form>().Where(f => f.Modal).ToList())
                    {
                        // The texts of the form and all its child controls are joined, so callers
                        // can look for any word shown in the box.
                        windows.Add(string.Join(" ", Descendants(form).Select(c => c.Text)));
                        // Ampersands are removed so a mnemonic caption such as "&Yes" matches
                        // "Yes".
                        var button = Descendants(form).OfType<WinForms.Button>().FirstOrDefault(b => b.Text.Replace("&", "") == answer);
                        if (button != null)
                            button.PerformClick();
                        else
                            form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return windows;
        }

        private static IEnumerable<WinForms.Control> Descendants(WinForms.Control control)
        {
            // Depth-first list of the control itself followed by every nested child.
            return new[] { control }.Concat(control.Controls.Cast<WinForms.Control>().SelectMany(Descendants));
        }

        private void Execute(string sql)
        {
            // Runs on the document connection, where TB_POSITION_FINDER lives.
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        private List<object[]> StoredRows()
        {
            var rows = new List<object[]>();
            // Sorted by name, so the result order does not depend on insertion order.
            using (var command = new Command("select NAME, PRIORITY from TB_POSITION_FINDER order by NAME", connection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    rows.Add(new[] { reader.GetValue(0), reader.GetValue(1) });
            return rows;
        }

        [Fact]
        public void TheStoredDefinitionsAreListedAndOneDeletedOnThePageLosesItsRow()
        {
            Execute("insert into TB_POSITION_FINDER (ID, NAME, GUITYPE, PRIORITY) values (1, 'Parcels', 0, 1)");
            Execute("insert into TB_POSITION_FINDER (ID, NAME, GUITYPE, PRIORITY) values (2, 'Streets', 0, 2)");
            using (var page = StartPage())
            {
                // Both rows are listed; the names are sorted, so the list's own order does not
                // matter.
                Assert.Equal(new[] { "Parcels", "Streets" }, page.ListDefinitions.Items.Cast<PositionFinderEntry>().Select(p => p.Name).OrderBy(n => n));
                var first = (PositionFinderEntry)page.ListDefinitions.SelectedItem;
                Assert.True(page.ButtonDelete.Enabled);

                var asked = Answering("Yes", () => page.ButtonDelete.PerformClick());

                // The confirmation text includes the name of the selected definition.
                Assert.Contains(asked, t => t.Contains(first.Name));
                // Exactly one row remains, it is not the deleted one, and the page's list holds
                // just that row.
                var left = Assert.Single(StoredRows());
                Assert.NotEqual(first.Name, left[0]);
                Assert.Equal(left[0], Assert.Single(page.ListDefinitions.Items.Cast<PositionFinderEntry>()).Name);
            }
        }

        [Fact]
        public void APriorityIsStoredWhenItsBoxIsLeftAndTextThatIsNoNumberIsRefused()
        {
            Execute("insert into TB_POSITION_FINDER (ID, NAME, GUITYPE, PRIORITY) values (1, 'Parcels', 0, 3)");
            using (var page = StartPage())
            {
                Assert.Equal("3", page.TextBoxPriority.Text);

                // "high" is no number: a warning box is shown and the text goes back to the stored
                // "3".
                var warnings = Answering("OK", () => page.TextBoxPriority.Text = "high");
                Assert.NotEmpty(warnings);
                Assert.Equal("3", page.TextBoxPriority.Text);

                page.TextBoxPriority.Text = "7";
                // OnLeave is protected, so it is invoked by reflection to act as focus leaving the
                // box, which is what stores the priority.
                typeof(WinForms.Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page.TextBoxPriority, new object[] { EventArgs.Empty });

                // Convert.ToInt64 accepts whatever numeric type the reader returns for PRIORITY.
                Assert.Equal(7L, Convert.ToInt64(Assert.Single(StoredRows())[1]));
            }
        }
    }
}
