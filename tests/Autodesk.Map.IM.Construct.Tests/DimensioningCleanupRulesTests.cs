using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Construct.Tests
{
    /// <summary>
    /// The construction tools join the program through their plug-in file: the feature rule handler creates the
    /// dimension clean-up rules from it.
    /// </summary>
    public class DimensioningCleanupRulesTests
    {
        static DimensioningCleanupRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsTheDimensionCleanupRulesToTheFeatureRuleHandler()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(DimensioningCleanupRules));

            var rules = Assert.IsType<DimensioningCleanupRules>(plugIn.CreateInstance());
            Assert.True(rules.LicenseAvailable());
            FeatureRuleDef[] defs = rules.GetAllRules().OrderBy(d => d.Name, StringComparer.Ordinal).ToArray();
            // the before-delete rule records what the after-delete rule removes once the line or point is gone
            Assert.Equal(new[] { "DimensionCleanup_AD", "DimensionCleanup_BD" }, defs.Select(d => d.Name).ToArray());
            Assert.Equal(new[] { RuleTriggerEvent.AfterDelete, RuleTriggerEvent.BeforeDelete }, defs.Select(d => d.AvailableEvents).ToArray());
            Assert.Equal(new[] { 135, 75 }, defs.Select(d => d.DefaultPriority).ToArray());
            Assert.All(defs, d => Assert.Equal("DimensionCleanup", d.Group));
            Assert.All(defs, d => Assert.False(d.IsDefaultRule));
        }
    }
}
