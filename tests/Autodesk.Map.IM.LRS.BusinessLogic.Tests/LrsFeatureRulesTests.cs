using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.LRS.BusinessLogic.Tests
{
    /// <summary>
    /// The LRS feature rules join the program through their plug-in file; the update's LRS definitions
    /// (146) then look the rules up by name in Autodesk.Map.IM.LRS.BusinessLogic.dll / LrsFeatureRules.
    /// </summary>
    public class LrsFeatureRulesTests
    {
        static LrsFeatureRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsTheLrsRulesToTheFeatureRuleHandlerUnderTheNamesTheUpdateAsksFor()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(LrsFeatureRules));

            var rules = Assert.IsType<LrsFeatureRules>(plugIn.CreateInstance());
            var names = rules.GetRules().Select(d => d.Name).ToList();
            // one rule of each family the LRS definitions attach ...
            Assert.Contains("LrsAxisSegmentFeature_UpdateMeasure_AU", names);
            Assert.Contains("LrsAxisAssetFeature_UpdateAsset_BIU", names);
            Assert.Contains("LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BIU", names);
            Assert.Contains("LrsSegmentFeature_SplitSegments_BD", names);
            // ... and none of those the structure update removes as obsolete
            Assert.DoesNotContain("LrsAxisSegmentFeature_UpdateAxisGeometry_BD", names);
            Assert.DoesNotContain("LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BI", names);
        }

        [Fact]
        public void ARuleDeclaredForBothSidesLoadsOnTheSideOfItsAttribute()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var rules = (LrsFeatureRules)handler.LoadedPlugIns.Single(p => p.ClassName == nameof(LrsFeatureRules)).CreateInstance();
            var defs = rules.GetRules().ToDictionary(d => d.Name);

            // Insert | Update on an after attribute, Insert and Update on before attributes
            Assert.Equal(RuleTriggerEvent.AfterInsertUpdate, defs["LrsRouteSegmentFeature_UpdateGeometry_AIU"].AvailableEvents);
            Assert.Equal(RuleTriggerEvent.BeforeInsert, defs["LrsAxisSegmentFeature_ValidateData_BI"].AvailableEvents);
            Assert.Equal(RuleTriggerEvent.BeforeUpdate, defs["LrsAxisSegmentFeature_PreventReferenceFidUpdates_BU"].AvailableEvents);
        }
    }
}
