/*
 * Runs the feature containers' administration page on a fresh SQLite model. Each test gets new
 * model and system files, a simply opened connection with the two container tables created, a
 * container base placed into the connection by reflection, and a document built by reflection
 * around that connection. Rows inserted into TB_FCONT appear in the page's tree, grouped under
 * their TARGET_KEY, each with three menu nodes. With no rows the tree is hidden and a text box
 * shows instead. The coordinate system combo is tested on the same connection; it loads in the
 * background and reports through an event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer.Administration;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    using Control = System.Windows.Forms.Control;
    using TextBox = System.Windows.Forms.TextBox;
    using TreeNode = System.Windows.Forms.TreeNode;
    using TreeView = System.Windows.Forms.TreeView;

    /// <summary>
    /// The feature containers' administration page as the group administration hosts it: the
    /// document is set first, then the user group, on an SQLite model's container table.
    /// </summary>
    public class FeatureContainersAdministratorTests : IDisposable
    {
        /// <summary>
        /// The override makes logging out of the system connection do nothing. The tests never log
        /// in through the application.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Each test instance gets two new SQLite files: one for the model and one for the system
        /// data that the SysConnection wraps. Dispose deletes both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        /// <summary>
        /// Runs once per class. A product is chosen only if none is set yet, because other test
        /// classes in the run set it the same way. TBP files are looked up beside the test
        /// assembly.
        /// </summary>
        static FeatureContainersAdministratorTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public FeatureContainersAdministratorTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_FCONT_MENU_ITEM links menu items to a container through FCONT_ID. No test inserts
            // into it, so every menu node stays unchecked.
            Table(schema, "TB_FCONT", new[] { "CAPTION", "IMAGE", "NAME", "TARGET_KEY" }, new string[0]);
            Table(schema, "TB_FCONT_MENU_ITEM", new[] { "CAPTION", "IMAGE", "KEY", "TOOLTIP", "TYPE" }, new[] { "FCONT_ID" });
            // the full open fills the container base; this model is opened simply
            typeof(TBConnection).GetField("_featureContainerBase", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(connection, Activator.CreateInstance(typeof(FeatureContainerBase), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null));
            var application = new TestApplication();
            // The document's constructor is non-public, so it is created by reflection with the
            // application's document collection. Its private connection field is then set
            // directly.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
        }

        public void Dispose()
        {
            // The connections are disposed and the SQLite pools cleared before the files are
            // deleted. A pooled connection can still hold a file open, and File.Delete could then
            // fail on platforms that lock open files.
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Creates a table keyed by a non-null Number(10,0) ID column. Text columns are nullable
        /// Varchar2 of length 100, and number columns are nullable Number(10,0). The primary key is
        /// named after the table with _PK appended, for example TB_FCONT_PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns)
        {
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Runs a statement that returns no rows on the model connection and disposes the command
        /// afterwards.
        /// </summary>
        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Walks all descendants of parent depth-first in pre-order and yields each control of type
        /// T; parent itself is excluded. The tests use it to find the page's tree and text boxes
        /// without knowing their names.
        /// </summary>
        private static IEnumerable<T> Controls<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T match)
                    yield return match;
                foreach (var inner in Controls<T>(child))
                    yield return inner;
            }
        }

        [Fact]
        public void TheContainersAreListedUnderTheirTargetWithTheirThreeMenus()
        {
            // Both containers share the target Water, so the tree gets a single target node
            // holding both.
            Execute("insert into TB_FCONT (ID, NAME, CAPTION, TARGET_KEY) values (1, 'WATER_PIPES', 'Pipes', 'Water')");
            Execute("insert into TB_FCONT (ID, NAME, CAPTION, TARGET_KEY) values (2, 'WATER_VALVES', 'Valves', 'Water')");
            using (var form = new Form())
            using (var admin = new FeatureContainersAdministrator())
            {
                form.Controls.Add(admin);
                form.Show();
                // The host's order is kept: document first, then user group. The tree is filled by
                // the time the user group is set, even when it is set to null.
                admin.Document = document;
                admin.UserGroup = null;

                var tree = Controls<TreeView>(admin).Single();
                Assert.True(tree.Visible);
                var target = Assert.Single(tree.Nodes.Cast<TreeNode>());
                Assert.Equal("Water", target.Text);
                // The target node is checked, while every menu node under its containers is not.
                Assert.True(target.Checked);
                Assert.Equal(new[] { "Pipes", "Valves" }, target.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                var pipes = target.Nodes.Cast<TreeNode>().Single(n => n.Text == "Pipes");
                // Each container node's Tag holds the same object that the connection's container
                // base keeps under the container's NAME.
                Assert.Same(connection.FeatureContainerBase.Containers["WATER_PIPES"], pipes.Tag);
                // a menu without items stays unchecked
                Assert.Equal(new[] { "New", "More", "Context Menu" }, pipes.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.All(pipes.Nodes.Cast<TreeNode>(), menu => Assert.False(menu.Checked));
            }
        }

        /// <summary>
        /// The same fill, without Show: the listing must not depend on the page being visible.
        /// </summary>
        [Fact]
        public void TheContainersAreListedBeforeThePageIsShown()
        {
            Execute("insert into TB_FCONT (ID, NAME, CAPTION, TARGET_KEY) values (1, 'WATER_PIPES', 'Pipes', 'Water')");
            using (var form = new Form())
            using (var admin = new FeatureContainersAdministrator())
            {
                form.Controls.Add(admin);
                admin.Document = document;
                admin.UserGroup = null;

                Assert.Single(Controls<TreeView>(admin).Single().Nodes.Cast<TreeNode>());
            }
        }

        [Fact]
        public void TheCoordinateSystemComboListsTheModelsSystemsBehindTheNoSystemEntry()
        {
            using (var form = new Form())
            using (var combo = new SpatialSettings.SrsComboBox())
            {
                form.Controls.Add(combo);
                form.Show();
                bool? loaded = null;
                combo.CoordinateSystemInformationLoaded += (s, e) => loaded = e.Loaded;
                // Filling loads the coordinate systems in the background and reports through
                // CoordinateSystemInformationLoaded. The loop pumps window messages for up to 60
                // seconds so that the completion can be delivered; if it never arrives, loaded
                // stays null and the assertion fails.
                combo.FillUpSRIDCombo(file, connection);
                var until = DateTime.Now.AddSeconds(60);
                while (loaded == null && DateTime.Now < until)
                    System.Windows.Forms.Application.DoEvents();

                Assert.True(loaded);
                Assert.True(combo.SrsInformationLoaded);
                // The first entry is the no-system entry, with a null coordinate system; the
                // model's systems come after it. Setting 4 dimensions is rejected with
                // ArgumentOutOfRangeException.
                var first = Assert.IsType<SpatialSettings.SrsComboBoxItem>(combo.Items[0]);
                Assert.Null(first.CoordinateSystem);
                Assert.Equal("<No coordinate system>", first.Display);
                Assert.Throws<ArgumentOutOfRangeException>(() => combo.NumberOfDimensions = 4);
            }
        }

        [Fact]
        public void WithoutContainersTheTreeGivesWayToTheMissingContainersText()
        {
            using (var form = new Form())
            using (var admin = new FeatureContainersAdministrator())
            {
                form.Controls.Add(admin);
                form.Show();
                admin.Document = document;
                admin.UserGroup = null;

                // With TB_FCONT empty, the tree is hidden and at least one text box is visible in
                // its place.
                Assert.False(Controls<TreeView>(admin).Single().Visible);
                Assert.Contains(Controls<TextBox>(admin), t => t.Visible);
            }
        }
    }
}
