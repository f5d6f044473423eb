/*
 * Checks the user-interface admin controls against SQLite meta tables: commands, toolbars, the
 * page that hosts the tabs, and per-group form layouts. The constructor opens a sys connection and
 * a document connection on two temp files and creates each meta table in the store its list reads.
 * It then injects the dialog, user group and functional item lists into the connections' private
 * fields, as a logged-in workspace would have them. Each test seeds rows, chooses a user group,
 * changes checks or picks and calls Save. It then reads the stored rows through freshly built
 * lists and switches groups to see the state load again.
 */
using System;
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
using Autodesk.Map.IM.Data.Sys.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.TBCommandsContainer;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.GroupAdmin.Tests
{
    /// <summary>
    /// The user-interface page's controls on an SQLite document whose meta tables hold the
    /// commands (functional items) and their per-group filters.
    /// </summary>
    public class UserInterfaceTests : IDisposable
    {
        /// <summary>
        /// Controls given this application get the test's sys connection through Connection;
        /// logging out does nothing.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            public SysConnection Login;
            public override SysConnection Connection => Login;
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Document and sys databases in separate files, deleted in Dispose.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        /// <summary>
        /// The product is set only while it is still Unknown, because it is process-wide and
        /// PositionFinderPageTests sets it the same way.
        /// </summary>
        static UserInterfaceTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public UserInterfaceTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // The document's constructor is not public, so it is called by reflection. Its
            // connection field is then filled directly instead of through a login.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);

            // User groups live in the sys file; commands and their filters live in the document
            // file.
            CreateTable(sysConnection.GetSchemaInfo(), "TB_USERGROUP", Text("ID"), Text("NAME"), Text("DESCRIPTION"));
            CreateTable(connection.GetSchemaInfo(), "TB_FUNCTIONALITEM", Text("ID"), Text("CMDGLOBALNAME"), Text("CMDLOCALNAME"));
            CreateTable(connection.GetSchemaInfo(), "TB_FUNCTIONALITEM_FILTER", Text("ID"), Text("FUNCTION_ID"), Text("USERGROUP_ID"));
            // the lists a logged-in workspace loads with its meta tables
            CreateTable(sysConnection.GetSchemaInfo(), "TB_GN_TOOLBAR", Number("ID"), Text("NAME"), Text("CAPTION"));
            CreateTable(sysConnection.GetSchemaInfo(), "TB_GN_TOOLBAR_ITEM", Text("ID"), Number("BAR_ID"), Text("NAME"), Text("CAPTION"), Text("PARENT_NAME"), Text("PICTUREFILE"));
            CreateTable(sysConnection.GetSchemaInfo(), "TB_GN_TOOLBAR_FILTER", Text("ID"), Number("BAR_ID"), Text("NAME"), Text("USERGROUP_ID"));
            // The first fifteen dialog columns are text and the next thirteen numeric, after the
            // numeric ID added below.
            var dialog = new[] { "DIALOGNAME", "TABLENAME", "KEYCOLUMNNAME", "CAPTION", "REGISTERNAMES", "TABGROUPSUSPEND", "MASTER_FIELDNAME", "DETAIL_FIELDNAME", "DEFAULTORDERBY", "HELPFILENAME", "HELPCONTEXT", "HELPURL", "LANGUAGE_GROUP", "CAPTION_LID", "DIALOGLAYOUTNAME" }.Select(Text)
                .Concat(new[] { "TOOLBAR_ID", "DEFAULTHEIGHT", "DEFAULTWIDTH", "DEFAULTLEFT", "DEFAULTTOP", "DEFAULTTAB", "DEFAULTISDOCKED", "DETAILHEIGHT", "AUTOTABORDER", "AUTOGRIDORDER", "DEFAULTMODE", "DEFAULTTABSVISIBLE", "STARTMODE" }.Select(Number));
            // ID comes first, so CreateTable makes it the primary key.
            CreateTable(connection.GetSchemaInfo(), "TB_GN_DIALOG", new[] { Number("ID") }.Concat(dialog).ToArray());
            CreateTable(connection.GetSchemaInfo(), "TB_GN_USERGROUP_DIALOG", Number("ID"), Text("USERGROUP_ID"), Number("DIALOG_ID"));
            // Saving a layout assignment writes TB_GN_USERGROUP_DIALOG rows; the sequence named
            // after that table is created here through the provider's structure support.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_GN_USERGROUP_DIALOG_S1", 1);
            // The lists are put into the connections' private fields after their tables exist,
            // each built on the connection whose tables it reads.
            typeof(TBConnection).GetField("_dialogList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Data.Doc.Forms.DialogList(connection));
            typeof(SysConnection).GetField("userGroups", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sysConnection, new UserGroups(sysConnection));
            typeof(TBConnection).GetField("_functionalItemList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new FunctionalItemList(connection));
            typeof(TBConnection).GetField("_functionalItemFilterList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new FunctionalItemFilterList(connection));
        }

        private IAttribute Text(string name)
        {
            // A Varchar2(100) column; the second argument is false only for ID.
            return connection.GetSchemaInfo().CreateAttribute(name, name != "ID", DataType.Varchar2, null, null, 100, null);
        }

        private IAttribute Number(string name)
        {
            // A Number(10,0) column; the second argument is false only for ID.
            return connection.GetSchemaInfo().CreateAttribute(name, name != "ID", DataType.Number, 10, 0, null, null);
        }

        private void Execute(string sql)
        {
            // Runs on the sys connection; the dialog rows in the layout test go through the
            // document connection instead.
            using (var command = new Command(sql, sysConnection))
                command.ExecuteNonQuery();
        }

        private static void CreateTable(ISchemaInfo schema, string name, params IAttribute[] columns)
        {
            // The first column becomes the primary key, with a constraint named after the table,
            // such as TB_GN_TOOLBAR_PK.
            schema.CreateTable(name, columns.ToList(), name + "_PK", new[] { columns[0] }, null);
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void ACommandUncheckedForAGroupIsDeniedToItAloneAndCheckedAgainIsAllowed()
        {
            var editors = sysConnection.UserGroups.Add("Editors", null);
            var viewers = sysConnection.UserGroups.Add("Viewers", null);
            Guid plot = Guid.NewGuid();
            connection.FunctionalItems.Add(plot, "Autodesk.Map.IM.Plot", "Plot");
            connection.FunctionalItems.Add(Guid.NewGuid(), "Autodesk.Map.IM.Export", "Export");

            using (var commands = new TBCommandsAdministrator { Document = document })
            {
                commands.UserGroup = editors;
                // No filter rows exist yet, so both commands start checked for the group.
                Assert.All(Enumerable.Range(0, 2), i => Assert.True(commands.ListCommands.GetItemChecked(i)));
                // The item is found by its display text, so the test does not rely on the list's
                // order.
                int index = commands.ListCommands.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf("Plot");
                commands.ListCommands.SetItemChecked(index, false);
                commands.Save();

                // read back as the command registry reads it: a fresh list on the stored rows
                var filters = new FunctionalItemFilterList(connection);
                // Only Editors lose Plot; Viewers keep it.
                Assert.False(filters.CheckPermission(plot, editors.ID));
                Assert.True(filters.CheckPermission(plot, viewers.ID));

                // Choosing the group again reloads the checks from the stored rows.
                commands.UserGroup = editors;
                Assert.False(commands.ListCommands.GetItemChecked(index));
                commands.ListCommands.SetItemChecked(index, true);
                commands.Save();
            }
            // Read after the control is disposed, so the permission comes from the rows the second
            // save wrote.
            Assert.True(new FunctionalItemFilterList(connection).CheckPermission(plot, editors.ID));
        }
    
        [Fact]
        public void AToolbarItemUncheckedForAGroupIsStoredAsItsFilterRowAndShownUncheckedAgain()
        {
            var editors = sysConnection.UserGroups.Add("Editors", null);
            var viewers = sysConnection.UserGroups.Add("Viewers", null);
            // One toolbar, MAIN, holds Plot and Export; ExportDxf sits under Export through
            // PARENT_NAME.
            Execute("insert into TB_GN_TOOLBAR (ID, NAME, CAPTION) values (1, 'MAIN', 'Main')");
            Execute("insert into TB_GN_TOOLBAR_ITEM (ID, BAR_ID, NAME, CAPTION) values ('a', 1, 'Plot', 'Plot')");
            Execute("insert into TB_GN_TOOLBAR_ITEM (ID, BAR_ID, NAME, CAPTION) values ('b', 1, 'Export', 'Export')");
            Execute("insert into TB_GN_TOOLBAR_ITEM (ID, BAR_ID, NAME, CAPTION, PARENT_NAME) values ('c', 1, 'ExportDxf', 'DXF', 'Export')");

            using (var toolbars = new AppToolbarControl { Application = new TestApplication { Login = sysConnection } })
            {
                toolbars.UserGroup = editors;
                // The tree has one node for the bar; its direct children are only the two
                // top-level items.
                var bar = Assert.Single(toolbars.TreeShow.Nodes.Cast<System.Windows.Forms.TreeNode>());
                Assert.Equal(new[] { "Export", "Plot" }, bar.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text).OrderBy(t => t));
                var export = bar.Nodes.Cast<System.Windows.Forms.TreeNode>().Single(n => n.Text == "Export");
                // unchecking an item hides its sub-items too
                export.Checked = false;
                toolbars.Save();

                // One filter row for Export and one for its child ExportDxf, both for Editors and
                // bar 1.
                var rows = new ToolBarItemFilterList(sysConnection).ToList();
                Assert.Equal(new[] { "Export", "ExportDxf" }, rows.Select(r => r.Name).OrderBy(n => n));
                Assert.All(rows, r => Assert.Equal(editors.ID.ToString(), r.UserGroupId));
                Assert.All(rows, r => Assert.Equal(1L, r.BarId));

                // Viewers have no filter rows, so all their items are checked; switching back to
                // Editors shows Export unchecked.
                toolbars.UserGroup = viewers;
                Assert.All(toolbars.TreeShow.Nodes[0].Nodes.Cast<System.Windows.Forms.TreeNode>(), n => Assert.True(n.Checked));
                toolbars.UserGroup = editors;
                Assert.False(toolbars.TreeShow.Nodes[0].Nodes.Cast<System.Windows.Forms.TreeNode>().Single(n => n.Text == "Export").Checked);
            }
        }
    
        [Fact]
        public void WithoutUserGroupsThePageOpensAndItsTabsShowNoTree()
        {
            // A filter row for group '7', while TB_USERGROUP stays empty, so no user group is
            // loaded.
            Execute("insert into TB_GN_TOOLBAR (ID, NAME, CAPTION) values (1, 'MAIN', 'Main')");
            Execute("insert into TB_GN_TOOLBAR_FILTER (ID, BAR_ID, NAME, USERGROUP_ID) values ('f', 1, 'Plot', '7')");
            // The menu item table is created only for this test, which opens the menu tab.
            CreateTable(sysConnection.GetSchemaInfo(), "TB_GN_MENU_ITEM", Text("ID"), Text("CAPTION"), Text("NAME"), Text("PARENT"));

            using (var page = new PageUserInterface())
            {
                page.PlugInInit(new TestApplication { Login = sysConnection }, null, null);
                page.OnActivatedFirstTime(page, EventArgs.Empty);
                // the tab control raises its index change once it has a window
                Assert.NotEqual(IntPtr.Zero, page.TabControl.Handle);
                // Tab 1 is the toolbar tab and tab 0 the menu tab; neither shows a tree without
                // user groups.
                page.TabControl.SelectedIndex = 1;
                Assert.Empty(page.CtrlToolbars.TreeShow.Nodes);
                page.TabControl.SelectedIndex = 0;
                Assert.Empty(page.CtrlMenu.TreeMenus.Nodes);
            }
        }

        [Fact]
        public void AFormLayoutChosenForAGroupIsAssignedToItAndShownAgain()
        {
            var editors = sysConnection.UserGroups.Add("Editors", null);
            var viewers = sysConnection.UserGroups.Add("Viewers", null);
            // PIPE has two dialog rows, the default and a "Field" layout; VALVE has one. They go
            // straight to the document connection because Execute uses the sys one.
            foreach (var sql in new[]
            {
                "insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, CAPTION) values (5, 'PIPE', 'PIPE', 'Pipe')",
                "insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, CAPTION, DIALOGLAYOUTNAME) values (6, 'PIPE', 'PIPE', 'Pipe', 'Field')",
                "insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, CAPTION) values (7, 'VALVE', 'VALVE', 'Valve')",
            })
                using (var command = new Command(sql, connection))
                    command.ExecuteNonQuery();

            using (var forms = new DocFormsControl { Document = document })
            {
                forms.UserGroup = editors;
                // only the form with two layouts is offered, at its default layout
                var box = Assert.Single(forms.LayoutBoxes);
                Assert.Equal("(default)", box.Text);
                // "Field" is picked by its text, at whatever index the box lists it.
                box.SelectedIndex = box.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf("Field");
                forms.Save();

                // Choosing "Field" for Editors stores one assignment on dialog 6, the Field
                // layout's row.
                Assert.Equal(new[] { editors.ID.ToString() }, new Data.Doc.Forms.DialogList(connection)[6L].UsergroupDialogs.Select(u => u.UsergroupId));

                // Viewers still see the default layout, and Editors see Field again after the
                // reload.
                forms.UserGroup = viewers;
                Assert.Equal("(default)", Assert.Single(forms.LayoutBoxes).Text);
                forms.UserGroup = editors;
                Assert.Equal("Field", Assert.Single(forms.LayoutBoxes).Text);
            }
        }
    }
}
