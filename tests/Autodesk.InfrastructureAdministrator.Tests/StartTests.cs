using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Autodesk.IDM.RealDWGEmbedded;
using Autodesk.Map.IM.Config;
using Xunit;

namespace Autodesk.InfrastructureAdministrator.Tests
{
    public class StartTests
    {
        // Main's first step; the product is set once a process.
        static StartTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
        }

        /// <summary>
        /// The start behind the licence check (which refuses here): Main's steps after ASC.Initialize,
        /// reading the settings file shipped with the program, starting the drawing host, then the
        /// administration form.
        /// </summary>
        [Fact]
        public void BehindTheLicenceTheStartReadsItsSettingsAndOpensTheAdministrationForm()
        {
            string bin = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
            File.Copy(Path.Combine(bin, "Autodesk.InfrastructureAdministrator.settings.json"),
                      Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, Assembly.GetEntryAssembly().GetName().Name + ".settings.json"), true);

            string realDWGLocation = new StandaloneSettingManager<User>().Get("RealDWGRootFolder").ToString();
            EmbeddedHostService.Initialize(realDWGLocation);
            var app = new Autodesk.Map.IM.Forms.Init.Application();
            // app.SetCultureInfo(InstallationInfo.AdminCultureInfo) sets the WPF language, and WPF
            // does not run under Mono: the start is followed on from ShowAdmin.

            string shown = null;
            int menus = 0, menusOffered = 0;
            var timer = new Timer { Interval = 500 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "AdministratorForm");
                if (form != null && form.Visible)
                {
                    timer.Stop();
                    shown = form.Text;
                    ToolStripItem[] items = form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().ToArray();
                    menus = items.Length;
                    menusOffered = items.Count(i => i.Available);
                    form.Close();
                }
            };
            timer.Start();
            app.ShowAdmin();

            Assert.Equal(string.Empty, realDWGLocation);
            Assert.Equal(ProductInfo.CurrentProductName, shown);
            // File, Enterprise and Help are offered; Document and Setup wait for a login.
            Assert.Equal(5, menus);
            Assert.Equal(3, menusOffered);
        }

        /// <summary>
        /// The start's menus come from the plug-ins found by their tbp files in the program's own
        /// folder: the forms manager's start-form plug-in (065) fills File and Enterprise, and the
        /// form adds its Exit after them.
        /// </summary>
        [Fact]
        public void TheAdministrationFormsMenusAreFilledByThePlugInsBesideTheProgram()
        {
            var app = new Autodesk.Map.IM.Forms.Init.Application();

            string[] file = null, enterprise = null;
            var timer = new Timer { Interval = 500 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "AdministratorForm");
                if (form != null && form.Visible)
                {
                    timer.Stop();
                    ToolStripItem[] menus = form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().ToArray();
                    file = Offered(menus[0]);
                    enterprise = Offered(menus[1]);
                    form.Close();
                }
            };
            timer.Start();
            app.ShowAdmin();

            string bin = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
            var manager = new ResourceManager("Autodesk.Map.IM.Forms.Manager.Resources",
                                              Assembly.LoadFrom(Path.Combine(bin, "Autodesk.Map.IM.Forms.Manager.dll")));
            var forms = new ResourceManager("Autodesk.Map.IM.Forms.Resources", typeof(Autodesk.Map.IM.Forms.Init.Application).Assembly);
            // Save, Save as and Close wait for an open file, the other workspace commands for a connection.
            Assert.Equal(new[] { manager.GetString("MenuTextFileNew"), manager.GetString("MenuTextFileOpen"),
                                 manager.GetString("MenuSqlSheet"), forms.GetString("MenuFileExitAdmin") }, file);
            Assert.Equal(new[] { manager.GetString("MenuTextEnterpriseConnect") }, enterprise);
        }

        /// <summary>
        /// Enterprise > Connect opens the login dialog, which offers the enterprise databases of the
        /// FDO provider's connection identifiers found beside the program; Quit leaves the start page
        /// as it was.
        /// </summary>
        [Fact]
        public void ConnectOpensTheLoginDialogWithTheDatabasesOfTheProvidersBesideTheProgram()
        {
            var app = new Autodesk.Map.IM.Forms.Init.Application();

            string[] databases = null, enterpriseAfterQuit = null;
            // a timer does not tick again while its own Tick handler waits for the modal dialog
            var loginTimer = new Timer { Interval = 500 };
            loginTimer.Tick += (sender, e) =>
            {
                Form login = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "IndustryModelLoginDialog");
                if (login != null && login.Visible)
                {
                    loginTimer.Stop();
                    databases = All(login).OfType<ComboBox>().Single().Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    All(login).OfType<Button>().Single(b => b.Name == "quitButton").PerformClick();
                }
            };
            var timer = new Timer { Interval = 500 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "AdministratorForm");
                if (form != null && form.Visible)
                {
                    timer.Stop();
                    ToolStripMenuItem enterprise = (ToolStripMenuItem)form.Controls.OfType<MenuStrip>().Single().Items[1];
                    loginTimer.Start();
                    // returns once the login dialog is closed
                    enterprise.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Enabled).PerformClick();
                    enterpriseAfterQuit = Offered(enterprise);
                    form.Close();
                }
            };
            timer.Start();
            app.ShowAdmin();

            // the Oracle and SQL Server databases; an SQLite document is opened through the File menu
            Assert.NotNull(databases);
            Assert.Equal(2, databases.Length);
            Assert.Single(enterpriseAfterQuit);
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// The administrator's data model and document settings pages, registered by 044's tbp beside
        /// the program, are made as the document node's pages are: both hold the connected-users panel,
        /// whose list could not be filled under Mono.
        /// </summary>
        [Fact]
        public void TheDocumentPagesOfTheAdministratorAreMadeFromTheTbpBesideTheProgram()
        {
            var pages = Autodesk.Map.IM.TbpReader.TbpFile.GetTbpFiles()
                .SelectMany(f => f.GetPlugInDefinitions(Autodesk.Map.IM.TbpReader.PlugInType.DocumentAdminPage, true))
                .Where(d => d.Namespace.StartsWith("Autodesk.Map.IM.Administrator"))
                .Select(d => (Control)new Autodesk.Map.IM.Forms.PlugIn(d).CreateInstance()).ToArray();

            Assert.Equal(new[] { "DocumentAdminPageControl", "DocumentSettingsAdminPageControl" },
                         pages.Select(p => p.GetType().Name).OrderBy(n => n));
            foreach (Control page in pages)
            {
                page.Dispose();
            }
        }

        private static string[] Offered(ToolStripItem menu)
        {
            return ((ToolStripMenuItem)menu).DropDownItems.OfType<ToolStripMenuItem>()
                .Where(i => i.Available && i.Enabled).Select(i => i.Text).ToArray();
        }
    }
}
