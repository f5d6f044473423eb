using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Explorer.Tests
{
    /// <summary>
    /// The explorer's administrator page, as the shipped tbp registers it with the administrator's document pages.
    /// (Its first activation sets up the statement page's validators from 054, whose WPF base Mono cannot load.)
    /// </summary>
    public class ExplorerAdminPageTests
    {
        [Fact]
        public void TheTbpRegistersTheExplorerConfiguratorAndTheExplorerManagerAsDocumentAdminPages()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Explorer.tbp")));
            var definitions = file.GetPlugInDefinitions(PlugInType.DocumentAdminPage).ToArray();
            Assert.Equal(2, definitions.Length);

            using (var page = Assert.IsType<Administrator.MainForm>(new PlugIn(definitions[0]).CreateInstance()))
            {
                var tabs = page.tabControl1.TabPages.Cast<System.Windows.Forms.TabPage>().Select(t => t.Name);
                Assert.Equal(new[] { "tpDefinitions", "tpStatements", "tpCategories", "tpPreview" }, tabs);
            }
            // the explorer manager page (profiles, their definitions and user groups) is the second
            using (var page = Assert.IsType<Configuration.MainForm>(new PlugIn(definitions[1]).CreateInstance()))
            {
                Assert.Equal("Explorer Manager", page.Text);
            }
        }
    }
}
