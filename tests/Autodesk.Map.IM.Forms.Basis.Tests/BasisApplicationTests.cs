/*
 * Exercises the Forms.Basis plug-ins as the shipped tbp registers them: the application plug-in,
 * its option page, the document plug-in, the add-ins page and the document options page. Each test
 * gets a fresh TestApplication with its settings in a TB_SETTINGS table in one SQLite file and its
 * login on another. Private fields that startup would fill are set by reflection. FromTbp builds
 * each plug-in from the tbp, and the test drives it through PlugInInit, OnLoad and OnUnload in the
 * order the application calls them. Dispose releases the connections and deletes the files and
 * directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Basis.Tests
{
    /// <summary>
    /// The application plug-in and its option page, as the part's tbp registers them, on an application whose
    /// settings are kept in an SQLite file.
    /// </summary>
    public sealed class BasisApplicationTests : IDisposable
    {
        /// <summary>
        /// The test supplies the settings and the login, and logging out does nothing. The login
        /// therefore stays open until Dispose closes it.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            public Settings.Database AppSettings;
            public override Settings.Database Settings => AppSettings;
            public SysConnection Login;
            public override SysConnection Connection => Login;
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// The document connection and the login each get their own new SQLite file, and Dispose
        /// deletes both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly SysConnection sysConnection;
        private readonly TBConnection connection;
        private readonly TestApplication application = new TestApplication();
        /// <summary>
        /// Directories made by NewDirectory, which Dispose removes.
        /// </summary>
        private readonly List<string> directories = new List<string>();

        /// <summary>
        /// Marks the product as IMEditor only if none is set yet. It also points default tbp
        /// lookups at the test assembly's directory, which FromTbp reads the shipped tbp from.
        /// </summary>
        static BasisApplicationTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// xUnit runs this constructor for every test, so each test gets its own files, a login, a
        /// document connection with TB_SETTINGS and its sequence, and a desktop wired to the
        /// application.
        /// </summary>
        public BasisApplicationTests()
        {
            sysConnection = new SysConnection(sysFile);
            application.Login = sysConnection;
            // what loading the meta tables gives the login: its document list (none here)
            typeof(SysConnection).GetField("documents", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sysConnection, new Data.Sys.Documents(sysConnection));
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { id };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 400, null)));
            // The table and its sequence are created before Settings.Database is made over the
            // connection below.
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            application.AppSettings = new Settings.Database((Data.Provider.Connection)connection, "user");
            // the desktop object keeps its options in the application's settings; its window is not made under Mono
            var desktop = (ApplicationDesktop)FormatterServices.GetUninitializedObject(typeof(ApplicationDesktop));
            // GetUninitializedObject runs no constructor, so the desktop holds only the
            // application set here. The application then gets the desktop back through its
            // mDesktop field.
            typeof(ApplicationDesktop).GetField("_mApplication", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(desktop, application);
            typeof(ApplicationImpl).GetField("mDesktop", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, desktop);
        }

        /// <summary>
        /// Connections are disposed and SQLite pools cleared first, so no pooled handle keeps the
        /// files open when they are deleted.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
            // Directory.Delete without recursion needs each directory to be empty, and throws
            // otherwise.
            foreach (var directory in directories)
                Directory.Delete(directory);
        }

        /// <summary>
        /// Runs a statement with no result rows on whichever connection is given, either the login
        /// or the document connection.
        /// </summary>
        private static void Execute(Data.Provider.Connection on, string sql)
        {
            using (var command = new Data.Provider.Command(sql, on))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the shipped tbp beside the test assembly and takes the one definition of the given
        /// kind whose class name is T's. Single throws on none or several matches, and IsType fails
        /// unless the instance is exactly T.
        /// </summary>
        private static T FromTbp<T>(PlugInType type)
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Basis.tbp")));
            var definition = tbp.GetPlugInDefinitions(type).Single(d => d.ClassName == typeof(T).Name);
            return Assert.IsType<T>(new PlugIn(definition).CreateInstance());
        }

        private string NewDirectory()
        {
            // The trailing separator is part of the value typed into the page and expected back
            // unchanged.
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(directory);
            directories.Add(directory);
            return directory;
        }

        private static WinForms.TextBox Text(BasisApplicationOptions page, string name)
        {
            // The text boxes are non-public properties found by name. A wrong name makes
            // GetProperty return null and this line throw.
            return (WinForms.TextBox)typeof(BasisApplicationOptions).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        /// <summary>
        /// Each call builds a new page instance from the tbp. A second page in a test therefore
        /// shows only what was stored, not what the first page held.
        /// </summary>
        private BasisApplicationOptions OpenPage()
        {
            var page = FromTbp<BasisApplicationOptions>(PlugInType.ApplicationOptionPage);
            page.PlugInInit(application, nameof(BasisApplicationOptions), null);
            page.OnLoad(page, EventArgs.Empty);
            return page;
        }

        [Fact]
        public void TheApplicationPlugInOffersItsCommandsWhileItIsLoaded()
        {
            var plugIn = FromTbp<BasisApplication>(PlugInType.ApplicationPlugIn);
            plugIn.PlugInInit(application, nameof(BasisApplication), null);
            // The registry must be registered as a service before OnLoad. The next test shows that
            // loading without one throws.
            var registry = new DefaultCommandRegistry(application);
            application.Services.RegisterService(registry, true, false);
            string[] commands = { "TBADMIN", "TBAPPOPTIONS", "TBPASSWORDCH", "TBHELP" };

            plugIn.OnLoad(application, EventArgs.Empty);
            // Every command must be creatable while the plug-in is loaded, and the command name
            // serves as the assertion message.
            Assert.All(commands, c => Assert.True(registry.CreateCommandExecutable(c, null, out _), c));

            // After unloading, none of the four can be created.
            plugIn.OnUnload(application, EventArgs.Empty);
            Assert.All(commands, c => Assert.False(registry.CreateCommandExecutable(c, null, out _), c));
        }

        [Fact]
        public void WithoutACommandRegistryTheApplicationPlugInDoesNotLoad()
        {
            var plugIn = FromTbp<BasisApplication>(PlugInType.ApplicationPlugIn);
            plugIn.PlugInInit(application, nameof(BasisApplication), null);

            Assert.Throws<InvalidOperationException>(() => plugIn.OnLoad(application, EventArgs.Empty));
        }

        [Fact]
        public void TheOptionPageStoresTheDirectoriesAndShowsThemTheNextTime()
        {
            string data = NewDirectory(), log = NewDirectory(), report = NewDirectory();
            using (var page = OpenPage())
            {
                Text(page, "TextDataDir").Text = data;
                Text(page, "TextLogDir").Text = log;
                Text(page, "TextReportRootDirectory").Text = report;
                // An uncancelled unload is what writes the three text boxes into the application's
                // directories.
                page.OnUnload(page, new Events.CancelEventArgs());
            }

            Assert.Equal(data, application.DataDirectory);
            Assert.Equal(log, application.LogDirectory);
            Assert.Equal(report, application.ReportDirectory);
            // A fresh page must show the stored values.
            using (var page = OpenPage())
            {
                Assert.Equal(data, Text(page, "TextDataDir").Text);
                Assert.Equal(log, Text(page, "TextLogDir").Text);
                Assert.Equal(report, Text(page, "TextReportRootDirectory").Text);
            }
        }

        [Fact]
        public void ACancelledOptionPageStoresNothing()
        {
            string before = application.DataDirectory;
            using (var page = OpenPage())
            {
                Text(page, "TextDataDir").Text = NewDirectory();
                // Cancel is true, so the unload must store nothing and DataDirectory keeps the
                // value read before.
                page.OnUnload(page, new Events.CancelEventArgs { Cancel = true });
            }

            Assert.Equal(before, application.DataDirectory);
        }

        [Fact]
        public void TheDocumentPlugInOffersTheDocumentsOptionsInItsMenuAndAsItsCommand()
        {
            var registry = new DefaultCommandRegistry(application);
            application.Services.RegisterService(registry, true, false);
            // Reflection builds the document through its non-public constructor, which takes the
            // application's document collection. Nothing is opened.
            var document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            // WATER is the document name the command registry is asked about below.
            typeof(DocumentImplementation).GetField("mName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, "WATER");
            var plugIn = FromTbp<BasisDocument>(PlugInType.DocumentPlugIn);
            plugIn.PlugInInit(document, nameof(BasisDocument), null);

            // as the document's Init: its context menu, then the plug-ins' menus, then Load
            typeof(Menus).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(DocumentContextMenuType) }, null).Invoke(document.ContextMenus, new object[] { DocumentContextMenuType.Document });
            // The plug-in adds its entry while the menus are initialised, after the document
            // context menu exists.
            plugIn.OnInitMenus(document, new Events.MenusEventArgs { Menus = document.ContextMenus });
            plugIn.OnLoad(document, EventArgs.Empty);

            // The document context menu must hold exactly one entry, and it must be the plug-in's
            // own menu item field.
            var entry = Assert.Single(document.ContextMenus.Item(DocumentContextMenuType.Document).MenuItems.Cast<MenuItem>());
            Assert.Same(plugIn.mnuProperies, entry);
            Assert.Equal("Options...", entry.Text);
            // TBDOCOPTIONS is available for this document's name only between OnLoad and OnUnload.
            Assert.True(registry.CreateCommandExecutable("TBDOCOPTIONS", "WATER", out _));

            plugIn.OnUnload(document, EventArgs.Empty);
            Assert.False(registry.CreateCommandExecutable("TBDOCOPTIONS", "WATER", out _));
        }
            [Fact]
        public void TheAddInsPageListsTheApplicationsAddInsWithTheirTbpEntries()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Basis.tbp")));
            // The application lists only the tbp's application plug-in, and Single throws if the
            // tbp holds more than one.
            application.PlugIns.Add(new PlugIn(tbp.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single()));
            // The page reads Application.Active, so this application is activated for the test.
            // The finally block restores the previous one even when an assertion fails.
            var active = Application.Active;
            Application.Activate(application);
            try
            {
                using (var page = FromTbp<OptionPagePlugIns>(PlugInType.ApplicationOptionPage))
                {
                    page.OnLoad(page, EventArgs.Empty);
                    // The tree is filled on first activation, under a single Add-ins root and one
                    // node level below it.
                    page.OnActivatedFirstTime(page, EventArgs.Empty);

                    var tree = (TreeView)typeof(OptionPagePlugIns).GetProperty("TreePlugIns", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                    var root = Assert.Single(tree.Nodes.Cast<TreeNode>());
                    Assert.Equal("Add-ins", root.Text);
                    var plugIn = Assert.Single(Assert.Single(root.Nodes.Cast<TreeNode>()).Nodes.Cast<TreeNode>());
                    Assert.Equal("Autodesk.Map.IM.Forms.Basis.BasisApplication ()", plugIn.Text);
                    // The plug-in node is expected to carry eight detail nodes, one of them its
                    // tbp type.
                    Assert.Equal(8, plugIn.Nodes.Count);
                    Assert.Contains(plugIn.Nodes.Cast<TreeNode>(), n => n.Text == "Type: ApplicationPlugIn");

                    // a second activation keeps the tree as it is
                    page.OnActivatedFirstTime(page, EventArgs.Empty);
                    Assert.Single(tree.Nodes.Cast<TreeNode>());
                }
            }
            finally
            {
                Application.Activate(active);
            }
        }
            [Fact]
        public void TheDocumentsOptionPageShowsItsIdAndConnection()
        {
            var document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            // The id, connection, keys and data model codes are written straight into the fields
            // the page reads.
            typeof(DocumentImplementation).GetField("mId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, "17");
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
            // what opening the document gives it: its keys and the codes of its data model
            typeof(DocumentImplementation).GetField("mKeys", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, new System.Collections.ArrayList { "WATER" });
            typeof(DocumentImplementation).GetField("mDMCodes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, new System.Collections.ArrayList { "WW", "EL" });
            // the versions of the system and the document data model
            Execute(sysConnection, "create table VERSION (VERSION_NUMBER varchar(20), CAPTION varchar(20), MIN_VERSION varchar(20), MIN_VERSION_REASON varchar(20))");
            Execute(sysConnection, "insert into VERSION (VERSION_NUMBER) values ('5.0.1')");
            Execute(connection, "create table TB_VERSION (ID integer, VERSION_NUMBER varchar(20), CAPTION varchar(20), MIN_VERSION varchar(20), MIN_VERSION_REASON varchar(20))");
            // The row gets the ID TBConnection.CURRENT_DATA_MODEL_VERSION_ID, so 4.2.0 is expected
            // as the data model version.
            Execute(connection, "insert into TB_VERSION (ID, VERSION_NUMBER) values (" + TBConnection.CURRENT_DATA_MODEL_VERSION_ID + ", '4.2.0')");
            using (var page = FromTbp<BasisDocumentOptions>(PlugInType.DocumentOptionPage))
            {
                page.PlugInInit(document, nameof(BasisDocumentOptions), null);
                page.OnLoad(page, EventArgs.Empty);

                // Looks up a label by property name, public or not.
                Label Box(string name) => (Label)typeof(BasisDocumentOptions).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(page);
                Assert.Equal("17", Box("TextDocId").Text);
                // The TextDBUser label holds the connection identifier's short connection string.
                Assert.Equal(((Data.Provider.Connection)connection).Identifier.ShortConnectionString, Box("TextDBUser").Text);
                Assert.Equal("Common", page.Text);
                Assert.Equal("5.0.1", Box("TextVersion").Text);
                Assert.Equal("4.2.0", Box("TextTBSysVersion").Text);
                var codes = (ListBox)typeof(BasisDocumentOptions).GetProperty("ListDMCodes", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(page);
                // There is one list entry per code set in mDMCodes, so two.
                Assert.Equal(2, codes.Items.Count);
            }
        }
    }
}
