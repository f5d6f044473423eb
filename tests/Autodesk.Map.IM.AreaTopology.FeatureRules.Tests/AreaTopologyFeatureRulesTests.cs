/*
 * Checks the area topology feature rules plug-in file from both sides that read it. The feature
 * rule handler must find the rules class and get ten rule definitions from it. Read directly, the
 * tbp file must give exactly one dialog plug-in, two document plug-ins in order, and one
 * structure-update plug-in. The static constructor points TbpFile at the test's base directory, so
 * the tbp files copied beside the tests are the ones found.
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

namespace Autodesk.Map.IM.AreaTopology.FeatureRules.Tests
{
    public class AreaTopologyFeatureRulesTests
    {
        static AreaTopologyFeatureRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsTheAreaTopologyRulesToTheFeatureRuleHandler()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Single fails if the rules class is registered not at all or more than once.
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(AreaTopologyRules));

            var rules = Assert.IsType<AreaTopologyRules>(plugIn.CreateInstance());
            FeatureRuleDef[] defs = rules.GetRules();

            // boundary lines and centroids each get a rule for every edit, before at 75 and after at 115
            Assert.Equal(10, defs.Length);
            foreach (FeatureRuleDef def in defs)
            {
                // Every rule must belong to one of the two prefixes, so a name that is
                // line-related is exactly one that starts with the LS prefix.
                bool line = def.Name.StartsWith("UpdateAreaTopoLS_");
                Assert.True(line || def.Name.StartsWith("UpdateAreaTopoCE_"), def.Name);
                Assert.Equal(line ? "AreaTopologyLine" : "AreaTopologyCentroid", def.Group);
                // Single also requires each rule to name exactly one feature class type.
                Assert.Equal(line ? FeatureClassType.LineString : FeatureClassType.Point, def.FeatureClassTypeDefs.Single().Type);
                // A name ending in _BU or _BD must have priority 75; every other rule must have
                // 115. For example, UpdateAreaTopoLS_BU expects 75.
                Assert.Equal(def.Name.EndsWith("_BU") || def.Name.EndsWith("_BD") ? 75 : 115, def.DefaultPriority);
                Assert.False(string.IsNullOrEmpty(def.Description));
            }
            // Of the ten rules, five are line rules, so the other five are centroid rules.
            Assert.Equal(5, defs.Count(d => d.Name.StartsWith("UpdateAreaTopoLS_")));
        }

        [Fact]
        public void ThePlugInFileRegistersTheDialogAndTheRedrawPlugIns()
        {
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.AreaTopology.FeatureRules.tbp");
            var dialog = file.GetPlugInDefinitions(PlugInType.DialogPlugIn, true).Single();
            // The file declares exactly one dialog plug-in, and it must be exactly of type
            // DialogPlugIn.
            Assert.IsType<DialogPlugIn>(dialog.CreateInstance(dialog.GetOrLoadAssembly()));
            var documents = file.GetPlugInDefinitions(PlugInType.DocumentPlugIn, true).Select(d => d.CreateInstance(d.GetOrLoadAssembly()).GetType()).ToArray();
            // The array is ordered, so the regenerating document plug-in must come before
            // DocumentPlugIn in the file.
            Assert.Equal(new[] { typeof(RegeneratingFeaturesDocumentPlugIn), typeof(DocumentPlugIn) }, documents);
        }

        [Fact]
        public void ThePlugInFileRegistersTheStructureUpdatePlugInThatKeepsTheJobLockingOfAreaTopologyClasses()
        {
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.AreaTopology.FeatureRules.tbp");
            var update = file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn, true).Single();
            var plugIn = Assert.IsType<AreaTopologyStructureUpdatePlugIn>(update.CreateInstance(update.GetOrLoadAssembly()));
            // it updates no data model of its own: it only sets up the helper while the update runs
            Assert.Null(plugIn.DataModelCode);
            Assert.Null(plugIn.DataModelCodeText);
        }
    }
}
