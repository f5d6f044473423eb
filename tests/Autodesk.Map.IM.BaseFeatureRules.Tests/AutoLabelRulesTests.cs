/*
 * Loads every feature-rule plug-in from the plug-in files in the test output folder, then checks
 * what the auto-label plug-in hands the handler. It must give exactly four rules, all in one
 * group, with fixed rule definition ids 140 to 143.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.BaseFeatureRules.Tests
{
    public class AutoLabelRulesTests
    {
        static AutoLabelRulesTests()
        {
            // Set in the static constructor so the plug-in files are looked up in the test output
            // folder before any test loads them.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsTheAutoLabelRulesToTheFeatureRuleHandler()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Single fails the test unless exactly one loaded plug-in has this class name.
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(AutoLabelRules));

            var rules = Assert.IsType<AutoLabelRules>(plugIn.CreateInstance());
            FeatureRuleDef[] defs = rules.GetAllRules();
            Assert.Equal(new[] { "AutoLabel_AIU", "AutoLabel_BIU", "AutoLabel_BUI_Statement", "AutoLabel_BU_Row" },
                defs.Select(d => d.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray());
            Assert.All(defs, d => Assert.Equal("AutoLabelGroup", d.Group));
            // each rule keeps the fixed rule definition id the database knows it by
            Assert.Equal(new long?[] { 140, 141, 142, 143 }, defs.Select(d => d.FixedRuleDefId).OrderBy(i => i).ToArray());
        }
    }
}
