using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Templates.Tests
{
    /// <summary>
    /// The templates join the program through their plug-in file: the structure update plug-in and the
    /// topology feature rule are created from it.
    /// </summary>
    public class PlugInTbpTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheStructureUpdateAndTheTopologyRule()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Templates.tbp")));

            Assert.IsType<DataModel.TemplateUpdatePlugin>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn).Single()).CreateInstance());
            Assert.IsType<TopologyUpdater>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.FeatureRulePlugIn).Single()).CreateInstance());
        }
    }
}
