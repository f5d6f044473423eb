/*
 * Tests a profile document plug-in, created from the single document plug-in definition in the tbp
 * file in the build folder, against a document made by reflection over two new SQLite files. xUnit
 * builds a new instance for each test, so each test gets its own data file, sys file, connections,
 * document named PROFILES and initialized plug-in. Tests that need data call OpenProfileClass
 * first. It opens the connection, creates the meta tables and a profile table holding profile 11,
 * then replaces the connection's cached lists. Dispose closes both connections, clears the SQLite
 * pool and deletes both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;

namespace Autodesk.Map.IM.Profile.Tests
{
    /// <summary>
    /// The document plug-in the tbp names joins a document: it offers the profile manager in the
    /// document's menu and as a command, keeps profile classes from being cloned while loaded, and
    /// its list forms show the document's profiles and invalid main features.
    /// </summary>
    public class ProfileDocumentPluginTests : IDisposable
    {
        /// <summary>
        /// An application whose Connection is whatever Login holds and whose sys logout does
        /// nothing, so a test can hand it the fixture's sys connection without a real logon.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            /// <summary>
            /// Null until the command test sets it; Connection returns this field as it stands.
            /// </summary>
            public SysConnection Login;
            public override SysConnection Connection => Login;
            /// <summary>
            /// Nothing to log out here; the fixture disposes sysConnection itself in Dispose.
            /// </summary>
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        private readonly TestApplication application = new TestApplication();
        /// <summary>
        /// The data file behind the document's TBConnection, new for every test instance and
        /// deleted in Dispose.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        /// <summary>
        /// A separate file for the SysConnection, so sys data and document data never share one
        /// file.
        /// </summary>
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly SysConnection sysConnection;
        private readonly TBConnection connection;
        private readonly DocumentImplementation document;
        private readonly ProfileDocumentPlugin plugIn;

        /// <summary>
        /// Runs once, before any constructor reads a tbp: TbpFile's default directories become the
        /// build output folder.
        /// </summary>
        static ProfileDocumentPluginTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ProfileDocumentPluginTests()
        {
            // The sys connection must exist first, because the TBConnection is built on top of it.
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            // a document as the application's document list makes it (its constructor is the forms framework's own)
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            // The command test asks the registry for this document under the name PROFILES.
            typeof(DocumentImplementation).GetField("mName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, "PROFILES");
            // The document uses the test TBConnection, which stays closed until OpenProfileClass
            // opens it.
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);

            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Profile.tbp")));
            // Single throws if the tbp declares no document plug-in or more than one.
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            // IsType checks the created instance's type and returns it typed, so the fields used
            // by the tests can be read.
            plugIn = Assert.IsType<ProfileDocumentPlugin>(new Forms.PlugIn(definition).CreateInstance());
            // Binds the plug-in to the document before any test raises menu, load or unload
            // handlers on it.
            plugIn.PlugInInit(document, nameof(ProfileDocumentPlugin), null);
        }

        /// <summary>
        /// Connections are closed before the files are deleted. ClearAllPools drops pooled SQLite
        /// handles, which would otherwise keep the files open and make File.Delete fail.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void ThePlugInOffersTheProfileManagerInTheDocumentMenu()
        {
            // Menus is created through its non-public constructor with the document, as the
            // document would create it.
            var menus = (Menus)Activator.CreateInstance(typeof(Menus), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { document }, null);

            // Calls the handler directly, in place of the document raising its menu event.
            plugIn.OnInitMenus(document, new MenusEventArgs { Menus = menus });

            // The items of the Document context menu in order: the plug-in's item must be first
            // and its separator second.
            var items = menus.Item(DocumentContextMenuType.Document).MenuItems.Cast<MenuItem>().ToList();
            Assert.Same(plugIn.launchProfileManagerMenuItem, items[0]);
            Assert.Equal("Profile Manager", items[0].Text);
            Assert.Same(plugIn.MiSeparator, items[1]);
        }

        [Fact]
        public void TheProfileListShowsTheDocumentsProfilesAndHandsOnThePickedOne()
        {
            // The list form reads its profiles from the document's connection, so profile 11 must
            // exist first.
            OpenProfileClass();

            using (var form = new ProfileListForm(plugIn))
            {
                // Passing true to Find searches nested controls as well, so the list view is found
                // wherever it sits in the form.
                var list = form.Controls.Find("profileListView", true).OfType<ListView>().Single();
                var item = list.Items.Cast<ListViewItem>().Single();
                // One row per profile, with the FID first and the title second: 11 and "Main
                // street" from the inserted row.
                Assert.Equal(new[] { "11", "Main street" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                // a profile whose geometry is not drawn yet
                Assert.Equal("Profiles without profile features", item.Group.Header);
                // The only profile is selected on opening, so OK can hand it on without any user
                // pick.
                Assert.True(item.Selected);

                API.Profile picked = null;
                // The handler must be attached before the click, because the click raises
                // ProfileSelected.
                form.ProfileSelected += (sender, args) => picked = args.selectedProfile;
                // The form is shown before the click so that its buttons are live.
                form.Show();
                form.Controls.Find("okButton", true).OfType<System.Windows.Forms.Button>().Single().PerformClick();
                // OK hands on the selected profile, FID 11, and the form is disposed afterwards.
                Assert.Equal(11, picked.FID);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void TheInvalidMainFeaturesListShowsEachFeatureWithItsInvalidPoints()
        {
            OpenProfileClass();
            // The main feature is the single row of the profile class, FID 11, read through the
            // connection's feature class list.
            var invalid = new API.InvalidMainFeature { MainFeature = connection.FeatureClasses[API.Profile.FEATURE_CLASS_NAME].GetFeatures(true).Cast<Feature>().Single() };
            // Points are kept in the order they are added; a child node per point is expected in
            // that order.
            invalid.InvalidPoints.Add(new Graphic.Point(1.5, 2));
            invalid.InvalidPoints.Add(new Graphic.Point(3, 4));

            using (var form = new InvalidMainFeaturesListForm(plugIn, new List<API.InvalidMainFeature> { invalid }))
            {
                form.Launch();
                // launched again, the tree is built anew
                form.Launch();

                var tree = form.Controls.Find("invalidMainFeaturesTreeView", true).OfType<TreeView>().Single();
                var node = tree.Nodes.Cast<TreeNode>().Single();
                // Node text is the class name and the FID, with the count of invalid points in
                // parentheses: TB_PROFILE, 11 and the 2 points added above.
                Assert.Equal("TB_PROFILE[FID:11 (2)]", node.Text);
                // The node's Tag carries the feature itself, the same instance as the list entry.
                Assert.Same(invalid.MainFeature, node.Tag);
                Assert.Equal(new[] { "X:1.5,Y:2", "X:3,Y:4" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void WhileLoadedThePlugInOffersItsCommandAndRefusesToCloneProfileClasses()
        {
            OpenProfileClass();
            // the login's document list, which the command registry follows for renames (none here)
            application.Login = sysConnection;
            // The private documents field gets a new, empty Documents list built on the sys
            // connection.
            typeof(SysConnection).GetField("documents", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sysConnection, new Data.Sys.Documents(sysConnection));
            var registry = new DefaultCommandRegistry(application);
            // The registry is registered as an application service so the plug-in can reach it on
            // load.
            application.Services.RegisterService(registry, true, false);
            var profileClass = connection.FeatureClasses[API.Profile.FEATURE_CLASS_NAME];

            // Loading registers the command and the cloning veto; both are checked now and again
            // after unload.
            plugIn.OnLoad(document, EventArgs.Empty);
            Assert.True(registry.CreateCommandExecutable("TBPROFILEMANAGEROPEN", "PROFILES", out _));
            var cloning = new Events.FeatureClassModelEnablerAllowedEventArgs(profileClass);
            // Raising the cloning-allowed event asks the handlers; while loaded, the plug-in
            // leaves Allowed false for the profile class.
            connection.OnFeatureClassCloningAllowed(cloning);
            Assert.False(cloning.Allowed);

            // After unload, the command can no longer be created and cloning the profile class is
            // allowed again.
            plugIn.OnUnload(document, EventArgs.Empty);
            Assert.False(registry.CreateCommandExecutable("TBPROFILEMANAGEROPEN", "PROFILES", out _));
            cloning = new Events.FeatureClassModelEnablerAllowedEventArgs(profileClass);
            connection.OnFeatureClassCloningAllowed(cloning);
            Assert.True(cloning.Allowed);
        }

        /// <summary>
        /// Opens the document's connection with the profile feature class holding the profile 11.
        /// </summary>
        private void OpenProfileClass()
        {
            // The connection must be open before the schema can create tables on the file.
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // Key first, then 5 text and 17 number columns, 23 in all. The positional insert into
            // TB_DICTIONARY below depends on this column order.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // Keyed by FID, so Table adds a nullable GEOM column; the profile row below leaves it
            // empty.
            Table(schema, API.Profile.FEATURE_CLASS_NAME, new[] { API.Profile.ATTRIBUTE_PROFILE_TITLE }, new string[0], "FID");
            // Topic 1 is the TOPIC_ID that the dictionary row below points to.
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'PROFILE', 'Profile')");
            // Read in column order: F_CLASS_ID 7 and class TB_PROFILE, then READ_ONLY 0, ACTIVE 1,
            // TABLE_DOES_NOT_EXIST 0 and TOPIC_ID 1. The extent runs from 0,0,0 to 100,100,0, then
            // TOLERANCE 0.001, DIMENSION 2 and MODEL_F_CLASS_ID 7. The number columns have scale
            // 3, so 0.001 is kept.
            Execute("insert into TB_DICTIONARY values (7, 'TB_PROFILE', 'Profile', 'P', 'N', 'P', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
            Execute("insert into TB_PROFILE (FID, PROFILE_TITLE) values (11, 'Main street')");
            // Each field receives a new instance of its own field type built on the connection.
            // The feature class, topic and unit type lists then come from the tables just written,
            // not from state made before they existed.
            foreach (var field in new[] { "_featureClasses", "_topics", "_unitTypes" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
        }

        /// <summary>
        /// Builds a table in a fixed column order: a non-null key of Number(10,0), then GEOM when
        /// the key is FID, then text columns as Varchar2(100), then number columns as Number(10,3).
        /// The primary key is named after the table plus _PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            if (key == "FID")
                attributes.Add(schema.CreateAttribute("GEOM", true, DataType.Geometry, null, null, null, null));
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 3, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Runs one statement on the test connection and disposes the command afterwards.
        /// </summary>
        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }
    }
}
