/*
 * Loads the shipped management tbp from the test output directory, builds its one document fly-in
 * through the Forms plug-in loader, and checks the fly-in's caption, category, picture and single
 * child control.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Management.Controls;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Management.Tests
{
    public class DesktopFlyInTests
    {
        [Fact]
        public void TheShippedTbpCreatesTheDocumentExplorerAsTheSwitchFlyInHoldingTheViewControl()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Management.tbp")));

            // Single throws unless the tbp declares exactly one document fly-in, and the cast
            // fails if the created instance is not a DesktopFlyIn.
            using (var flyIn = (DesktopFlyIn)new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentFlyIn).Single()).CreateInstance())
            {
                Assert.Equal("Document Explorer", flyIn.Text);
                Assert.Equal(Forms.DocumentFlyInCategory.Switch, flyIn.Category());
                Assert.Equal("DocumentExplorer", flyIn.PictureFile());
                var view = Assert.IsType<DocumentViewControl>(flyIn.Controls.Cast<System.Windows.Forms.Control>().Single());
                Assert.Null(view.Document);
                Assert.True(view.UserRelevant);
            }
        }
    }
}
