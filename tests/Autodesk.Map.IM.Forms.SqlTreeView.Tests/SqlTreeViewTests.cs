/*
 * Builds a real SqlTreeView over a fresh SQLite model and checks the nodes it shows and how its
 * search moves the selection. The constructor creates the tables and fills the explorer meta
 * tables with one statement and one definition. It then loads a TreeExplorer and, in place of a
 * workspace load, plants it and the connection into private fields by reflection. BuildTree hands
 * the tree the document and definition 1 and refreshes it, and every test calls it first. Dispose
 * closes the tree and both connections before it deletes the two database files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using WinButton = System.Windows.Forms.Button;
using WinCheckBox = System.Windows.Forms.CheckBox;
using WinTextBox = System.Windows.Forms.TextBox;
using WinTreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Forms.SqlTreeView.Tests
{
    /// <summary>
    /// The SQL tree on an SQLite model whose explorer lists the model's tables: one definition with
    /// one statement that selects the table names.
    /// </summary>
    public class SqlTreeViewTests : IDisposable
    {
        /// <summary>
        /// Logging out of the system connection is left empty, so the application this test creates
        /// does nothing there.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly SqlTreeView tree = new SqlTreeView();
        private readonly DocumentImplementation document;

        /// <summary>
        /// Runs once for the class: it marks the running product as Admin only when none is set
        /// yet, and makes the test's build folder the place where tbp files are looked up.
        /// </summary>
        static SqlTreeViewTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public SqlTreeViewTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The statement returns each matching table name in all three columns. LIKE 'WA%'
            // keeps WA_PIPE and WA_VALVE and drops the TB_EXPLORER tables, and order by name puts
            // WA_PIPE first. Statement 1 is typed as a table node and tied to definition 1, the
            // one BuildTree picks.
            Execute(
                "create table WA_PIPE (ID integer primary key)",
                "create table WA_VALVE (ID integer primary key)",
                "create table TB_EXPLORER_NODE_TYPE (ID integer primary key, NAME varchar(255), DESIGNER varchar(255), PARENT_NODE_TYPE_NAME varchar(255))",
                "create table TB_EXPLORER_STMT (ID integer primary key, ACTIVE integer, CATEGORY_ID integer, DESIGNER varchar(255), DESKTOP_ICON varchar(255), DRAW_ALL_RECORDS integer, EXPANDED integer, ITEM_NAME varchar(255), NAME varchar(255), PRIORITY integer, SEARCH_ATTR_NAME varchar(255), SELECT_STMT varchar(4000), WEB_ICON varchar(255))",
                "create table TB_EXPLORER_STMT_STMT (ID integer primary key, PARENT_STMT_ID integer, CHILD_STMT_ID integer)",
                "create table TB_EXPLORER_STMT_TYPE (ID integer primary key, STMT_ID integer, TYPE_NAME varchar(255))",
                "create table TB_EXPLORER_DEF (ID integer primary key, NAME varchar(255), PRIORITY integer)",
                "create table TB_EXPLORER_DEF_STMT (ID integer primary key, DEF_ID integer, STMT_ID integer)",
                "create table TB_EXPLORER_CATEGORY (ID integer primary key, CATEGORY_ID integer, DESKTOP_ICON varchar(255), EXPANDED integer, NAME varchar(255), WEB_ICON varchar(255))",
                "create table TB_EXPLORER_CAT_TYPE (ID integer primary key, CATEGORY_ID integer, TYPE_NAME varchar(255))",
                "create table TB_EXPLORER_GROUP_DEF (ID integer primary key, DEF_ID integer, GROUP_ID integer, PRIORITY integer)",
                "insert into TB_EXPLORER_NODE_TYPE (ID, NAME) values (1, 'Autodesk.Map.IM.Data.Table')",
                "insert into TB_EXPLORER_NODE_TYPE (ID, NAME) values (2, 'Autodesk.Map.IM.Forms.DocumentContextMenuType.Document')",
                "insert into TB_EXPLORER_STMT (ID, ACTIVE, NAME, PRIORITY, SELECT_STMT) values (1, 1, 'Tables', 1, "
                    + "'select name, name, name from sqlite_master where type = ''table'' and name like ''WA%'' order by name')",
                "insert into TB_EXPLORER_STMT_TYPE (ID, STMT_ID, TYPE_NAME) values (1, 1, 'Autodesk.Map.IM.Data.Table')",
                "insert into TB_EXPLORER_DEF (ID, NAME, PRIORITY) values (1, 'Model', 1)",
                "insert into TB_EXPLORER_DEF_STMT (ID, DEF_ID, STMT_ID) values (1, 1, 1)");
            // the explorer part of the meta tables the connection loads when it opens a workspace
            var explorer = new Data.Explorer.TreeExplorer(connection, null);
            explorer.Load();
            // The field is set after Load, so BuildTree reaches this loaded explorer's definitions
            // through connection.TreeExplorer.
            typeof(TBConnection).GetField("_treeExplorer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, explorer);
            // the workspace's document the administrator hands the tree
            var application = new TestApplication();
            // The constructor is non-public, hence Activator with NonPublic binding; the document
            // joins the test application's document collection, and its private mConnection is
            // then pointed at the test connection.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
        }

        private void Execute(params string[] statements)
        {
            foreach (var sql in statements)
            {
                // Each statement runs as its own command and is disposed before the next; a
                // failing statement throws and the later ones do not run.
                using (var command = new Command(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            tree.Dispose();
            connection.Dispose();
            sysConnection.Dispose();
            // The pool is cleared after disposal so that no pooled SQLite connection keeps the
            // files open while File.Delete runs.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private void BuildTree()
        {
            tree.Document = document;
            // The definition is looked up by its ID, 1, from TB_EXPLORER_DEF; RefreshTree then
            // builds one node per row of its statement.
            tree.Definitions.Add(connection.TreeExplorer.Definitions[1L]);
            tree.RefreshTree(false);
        }

        private static T Field<T>(object owner, string name)
        {
            // The field is looked up on the runtime type only, so a private field declared in a
            // base class is not found, and the null FieldInfo then fails with
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void TheTreeShowsANodeForEachRowTheDefinitionsStatementSelects()
        {
            BuildTree();

            Assert.Equal(new[] { "WA_PIPE", "WA_VALVE" }, tree.RootNode.Nodes.Cast<WinTreeNode>().Select(n => n.Text));
            Assert.True(tree.RootNode.IsExpanded);

            tree.SelectedNode = tree.RootNode.Nodes[1];
            Assert.Equal("WA_VALVE", tree.SelectedTreeItem.Name);
            // a table item: the selected object is the tree item itself, its name the table's
            Assert.Same(tree.SelectedTreeItem, tree.SelectedTBItem);
        }

        [Fact]
        public void SearchingFindsTheNextNodeByWildcardOrWholeText()
        {
            BuildTree();
            tree.SelectedNode = tree.RootNode;

            // The lowercase pattern still finds the uppercase WA_VALVE, so this call matches
            // regardless of case.
            Assert.True(tree.SelectNode("*valve", false, false, false));
            Assert.Equal("WA_VALVE", tree.SelectedNode.Text);

            // the whole text, case-insensitively, from the top again
            Assert.True(tree.SelectNode("wa_pipe", true, false, true));
            Assert.Equal("WA_PIPE", tree.SelectedNode.Text);

            // a dot is a plain character in a wildcard pattern, " /r" marks a regular expression
            Assert.True(tree.SelectNode("WA.V /r", false, true, true));
            Assert.Equal("WA_VALVE", tree.SelectedNode.Text);
        }

        [Fact]
        public void TheSearchFormSearchesFromTheTopAndThenGoesOnFromTheHit()
        {
            BuildTree();
            tree.SelectedNode = tree.RootNode.Nodes[1];
            // The form's controls are private, so Field reads them by their field names.
            using (var form = new SearchNodeForm(tree))
            {
                form.Show();
                var text = Field<WinTextBox>(form, "tbxSearchText");
                var next = Field<WinButton>(form, "btnSearchNext");
                var fromTop = Field<WinCheckBox>(form, "cbxBeginSearchOnTop");
                Assert.False(next.Enabled);

                text.Text = "WA_*";
                Assert.True(next.Enabled);
                fromTop.Checked = true;
                // The selection starts on WA_VALVE, so the WA_PIPE hit shows that the search began
                // at the top; the form then clears the from-top box.
                next.PerformClick();

                Assert.Equal("WA_PIPE", tree.SelectedNode.Text);
                Assert.False(fromTop.Checked);

                // With the box cleared, the search goes on after WA_PIPE and reaches WA_VALVE.
                next.PerformClick();
                Assert.Equal("WA_VALVE", tree.SelectedNode.Text);
            }
        }
    }
}
