/*
 * Loads the logical topology feature rules' tbp file and creates every document fly-in and dialog
 * plug-in it declares, expecting exactly one of each with the given types. The fly-in is disposed
 * once its never-shown state has been checked.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.Tests
{
    /// <summary>The connectivity fly-in and the feature dialogs' connectivity button, as the part's tbp registers them.</summary>
    public class ConnectivityFlyInTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheConnectivityFlyInAndItsDialogPlugIn()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.LogicalTopology.FeatureRules.tbp")));

            // ToList creates every fly-in right away, so Single counts real instances.
            var flyIns = tbp.GetPlugInDefinitions(PlugInType.DocumentFlyIn).Select(d => new Forms.PlugIn(d).CreateInstance()).ToList();
            using (var flyIn = Assert.IsType<ConnectivityFlyInDesktop>(Assert.Single(flyIns)))
            {
                // a fly-in that was never shown explores no feature
                Assert.Equal(FlyInMode.Hidden, flyIn.FlyInMode);
                Assert.Null(flyIn.RootFeature);
            }

            // Select is lazy here, so the dialog plug-in is only created when Assert.Single
            // enumerates it.
            var dialogPlugIns = tbp.GetPlugInDefinitions(PlugInType.DialogPlugIn).Select(d => new Forms.PlugIn(d).CreateInstance());
            Assert.IsType<DialogPlugIn>(Assert.Single(dialogPlugIns));
        }
    }
}
