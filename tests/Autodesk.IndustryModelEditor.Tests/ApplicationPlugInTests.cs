/*
 * Reads the tbp shipped beside the plug-in assembly and creates the single application plug-in it
 * defines. It initialises the plug-in against a test application and a ToolsAdmin menu built in
 * advance, then checks that menu initialisation adds the plug-in's structure-editor item as that
 * menu's only item.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.IndustryModelEditor.Tests
{
    /// <summary>
    /// The editor's menu plug-in as its tbp registers it in the desktop program.
    /// </summary>
    public class ApplicationPlugInTests
    {
        /// <summary>
        /// Exposes the protected Menus. The empty override does no log-out of a system connection.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            public Menus AppMenus => Menus;
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        [Fact]
        public void TheShippedTbpStartsTheMenuPlugInWhichAddsTheEditorToTheSystemToolsMenuOfTheDesktopProgram()
        {
            // The product is switched to Desktop only when another product is set.
            if (ProductInfo.CurrentlyRunning != Product.Desktop)
                ProductInfo.SetCurrentlyRunningProduct(Product.Desktop);
            var application = new TestApplication();
            var file = new TbpFile(new FileInfo(Path.Combine(Path.GetDirectoryName(typeof(ApplicationPlugIn).Assembly.Location), "Autodesk.IndustryModelEditor.tbp")));
            var plugIn = Assert.IsType<ApplicationPlugIn>(new Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single()).CreateInstance());
            plugIn.PlugInInit(application, nameof(ApplicationPlugIn), null);
            var menus = application.AppMenus;
            // The ToolsAdmin menu is created through the non-public Menus.Add, so OnInitMenus has
            // a menu to add its item to.
            var toolsAdmin = (Menu)typeof(Menus).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ApplicationMenuType) }, null)
                .Invoke(menus, new object[] { ApplicationMenuType.ToolsAdmin });

            plugIn.OnInitMenus(application, new Map.IM.Forms.Events.MenusEventArgs { Menus = menus });

            // Identity is compared, so the item must be the plug-in's own menuItemStructureEditor
            // and not a copy.
            Assert.Same(plugIn.menuItemStructureEditor, toolsAdmin.MenuItems.Cast<MenuItem>().Single());
        }
    }
}
