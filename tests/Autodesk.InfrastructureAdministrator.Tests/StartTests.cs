using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.IDM.RealDWGEmbedded;
using Autodesk.Map.IM.Config;
using Xunit;

namespace Autodesk.InfrastructureAdministrator.Tests
{
    public class StartTests
    {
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
            ProductInfo.SetCurrentlyRunningProduct(Product.Admin);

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
    }
}
