/*
 * Loads the feature rule plug-ins named in the plug-in files and checks which feature class types
 * two plot rules cover and what priority they have. It also reads the plot data tbp and checks
 * that it declares exactly one document plug-in and one structure update plug-in.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    /// <summary>
    /// The plot feature rules reach the feature rule handler through the plug-in file, each rule
    /// for the feature class types it guards.
    /// </summary>
    public class PlotFeatureRulesTests
    {
        static PlotFeatureRulesTests()
        {
            // Plug-in files are looked up in the test output directory.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsThePlotRulesToTheFeatureRuleHandler()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Single fails the test unless exactly one loaded plug-in has this class name.
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(FeatureRules.FeatureRules));

            var rules = Assert.IsType<FeatureRules.FeatureRules>(plugIn.CreateInstance());
            FeatureRuleDef[] defs = rules.GetRules();

            // the template-instance guard covers every kind of plot part, lines and areas included
            FeatureRuleDef preventInsert = defs.Single(d => d.Name == "PLT_PreventInsertOnTemlateInstances_BI");
            FeatureClassType[] guarded = preventInsert.FeatureClassTypeDefs.Select(t => t.Type).ToArray();
            Assert.Contains(FeatureClassType.Point, guarded);
            Assert.Contains(FeatureClassType.LineString, guarded);
            Assert.Contains(FeatureClassType.Polygon, guarded);
            Assert.Contains(FeatureClassType.Label, guarded);
            // The default priority of this rule is 15.
            Assert.Equal(15, preventInsert.DefaultPriority);

            // the library groups are validated before they are stored
            FeatureRuleDef validateGroup = defs.Single(d => d.Name == "PLT_ValidatePlotGroup_BIU");
            // Single also checks that the group rule covers exactly one type, Collection.
            Assert.Equal(FeatureClassType.Collection, validateGroup.FeatureClassTypeDefs.Single().Type);
        }

        [Fact]
        public void ThePlugInFileRegistersTheDocumentAndTheDataModelUpdatePlugIns()
        {
            // The tbp is picked by file name from the files found in the default directories.
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.Plot.Data.tbp");
            var document = file.GetPlugInDefinitions(PlugInType.DocumentPlugIn, true).Single();
            // The definition's assembly is loaded first and the instance is created from it.
            Assert.IsType<PlotDocumentPlugIn>(document.CreateInstance(document.GetOrLoadAssembly()));
            var update = file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn, true).Single();
            var plugIn = Assert.IsType<PlotUpdatePlugIn>(update.CreateInstance(update.GetOrLoadAssembly()));
            // The fallback caption prefix ends with a space.
            Assert.Equal("PLT ", plugIn.CaptionPrefixFallback);
        }
    }
}
