/*
 * Loads the security part's tbp from the test output folder and creates its application plug-in
 * from the single ApplicationPlugIn definition. It then drives the plug-in as a host would:
 * PlugInInit first, then OnInitMenus with a menu collection that already holds a Tools/Admin menu.
 * The test application's login is a SysConnection on a new SQLite file, so the non-Oracle branch
 * runs, and the check is that the admin menu stays empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Security.Tests
{
    /// <summary>
    /// The menu plug-in as the part's tbp registers it, on an application whose login is not Oracle.
    /// </summary>
    public class ApplicationPlugInTests
    {
        /// <summary>
        /// Stub application whose Connection is whatever Login holds, and which exposes its
        /// protected Menus.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            public SysConnection Login;
            public override SysConnection Connection => Login;
            public Menus AppMenus => Menus;
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        static ApplicationPlugInTests()
        {
            // Tbp lookups go to the test output folder, the same folder the tbp file is read from
            // below.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        private static Menu InitMenus(ConnectionIdentifier login)
        {
            var application = new TestApplication { Login = new SysConnection(login) };
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Security.tbp")));
            var plugIn = Assert.IsType<ApplicationPlugIn>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single()).CreateInstance());
            plugIn.PlugInInit(application, nameof(ApplicationPlugIn), null);
            var menus = application.AppMenus;
            // Menus.Add for a menu type is non-public, so the Tools/Admin menu is created by
            // reflection before OnInitMenus runs, giving the plug-in a menu it could add entries
            // to.
            var toolsAdmin = (Menu)typeof(Menus).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ApplicationMenuType) }, null)
                .Invoke(menus, new object[] { ApplicationMenuType.ToolsAdmin });
            // The event arguments carry the same collection the admin menu was added to.
            plugIn.OnInitMenus(application, new Forms.Events.MenusEventArgs { Menus = menus });
            return toolsAdmin;
        }

        [Fact]
        public void TheShippedTbpStartsTheMenuPlugInWhichAddsNoEntryToALoginThatIsNotOracle()
        {
            // an Oracle login needs the Oracle provider's connection, so only the other branch runs here
            var file = SqliteFile.CreateNew();
            try
            {
                Assert.Empty(InitMenus(file).MenuItems.Cast<MenuItem>());
            }
            finally
            {
                // The SQLite file is removed even when the assertion fails.
                File.Delete(file.FileName);
            }
        }
    }
}
