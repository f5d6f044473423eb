using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Schematics.UI.Tests
{
    /// <summary>
    /// The schematics UI joins the program through its plug-in file: the topology feature rule that keeps
    /// the schematic plans in step and the dialog plug-in are created from it.
    /// </summary>
    public class PlugInTbpTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheTopologyRuleThatTakesPartInOnlineModeAndTheDialogPlugIn()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Schematics.UI.tbp")));

            var updater = Assert.IsType<TopologyUpdaterPlugin>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.FeatureRulePlugIn).Single()).CreateInstance());
            // it takes part in online mode for every topology, so deletions reach the plans, and leaves initializing to others
            Assert.True(updater.HandleOnlineModeOf(null));
            Assert.False(updater.HandleInitializationOf(null));
            Assert.Empty(updater.GetSupportedFeatureClasses(null));

            Assert.IsType<DialogPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DialogPlugIn).Single()).CreateInstance());
        }

        [Fact]
        public void ThePlugInFileCreatesTheDocumentPlugInThatHandsDrawingFeaturesToTheirRealWorldFeatures()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Schematics.UI.tbp")));

            Assert.IsType<DocumentPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());
        }
    }
}
