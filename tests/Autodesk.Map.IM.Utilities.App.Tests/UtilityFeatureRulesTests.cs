using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Utilities.App.FeatureRules;
using Xunit;

namespace Autodesk.Map.IM.Utilities.App.Tests
{
    /// <summary>
    /// The utilities' feature rules as the feature-rule handler finds them through the part's plug-in file: each
    /// plug-in offers the rules that the modules' update steps attach to their classes by name.
    /// </summary>
    public class UtilityFeatureRulesTests
    {
        static UtilityFeatureRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        private static string[] RuleNames<T>() where T : FeatureRulePlugIn
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var rules = Assert.IsType<T>(handler.LoadedPlugIns.Single(p => p.ClassName == typeof(T).Name).CreateInstance());
            return rules.GetRules().Select(d => d.Name).ToArray();
        }

        [Fact]
        public void ThePlugInFileHandsTheUtilityRulesToTheFeatureRuleHandler()
        {
            // the names the gas module's 1.0.2 step looks up
            Assert.Contains("CreateStartEndNode", RuleNames<UtilityLineFeatureRules>());
            Assert.Contains("AutoSoftSplitAtVertex_BIU", RuleNames<UtilityLineFeatureRules>());
            var point = RuleNames<UtilityPointFeatureRules>();
            foreach (var name in new[] { "SetPointOrientation_BI", "SetPointOrientation_BU", "MoveConnectedLines_BU", "MoveConnectedLines_AU", "AutoSoftSplitLines_BIU", "AutoSoftSplitLines_AIU" })
                Assert.Contains(name, point);
            // the geometry rules are declared by their attributes
            Assert.Contains("DeleteAttribute_BD", RuleNames<GeometryFeatureRules>());
        }
    }
}
