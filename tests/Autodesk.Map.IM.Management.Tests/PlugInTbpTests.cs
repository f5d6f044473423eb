/*
 * Loads the shipped management tbp and creates its application plug-in and its option page through
 * the Forms plug-in loader, checking their types and the page caption.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Management.Tests
{
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpStartsTheWorkspacePlugInAndTheExplorerOptionPage()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Management.tbp")));

            // Each Single call needs exactly one definition of that plug-in type in the tbp.
            var workspace = new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single()).CreateInstance();
            Assert.IsType<WorkspacePlugIn>(workspace);
            Assert.IsAssignableFrom<Forms.IWorkspacePlugIn>(workspace);

            using (var page = (ApplicationOptionForm)new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.ApplicationOptionPage).Single()).CreateInstance())
            {
                Assert.Equal("Document Explorer", page.Text);
            }
        }
    }
}
