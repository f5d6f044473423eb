using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.BaseFeatureRules.Tests
{
    /// <summary>
    /// The delete-child-features rules as the feature-rule handler finds them through the part's plug-in file,
    /// and the default assign logic's "dissolution" choice that they fall back on: the largest new parent.
    /// </summary>
    public class DeleteChildFeaturesRulesTests
    {
        static DeleteChildFeaturesRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        private sealed class AssignLogic : DefaultFeatureAssignLogic
        {
            public int? Largest(params Geometry[] geometries) => FindLargestFeature(geometries);
        }

        private static Polygon Square(double size)
        {
            return new Polygon(new[] { new LinePoint(0, 0), new LinePoint(size, 0), new LinePoint(size, size), new LinePoint(0, size), new LinePoint(0, 0) });
        }

        [Fact]
        public void ThePlugInFileHandsTheDeleteChildRulesToTheFeatureRuleHandler()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(DeleteChildFeaturesRules));
            FeatureRuleDef[] defs = Assert.IsType<DeleteChildFeaturesRules>(plugIn.CreateInstance()).GetAllRules().OrderBy(d => d.FixedRuleDefId).ToArray();

            Assert.Equal(new long?[] { 10, 11 }, defs.Select(d => d.FixedRuleDefId).ToArray());
            Assert.All(defs, d => Assert.True(d.IsDefaultRule));
            Assert.Equal(RuleTriggerEvent.BeforeDelete, defs[0].AvailableEvents);
            Assert.Equal(RuleTriggerEvent.AfterDelete, defs[1].AvailableEvents);
        }

        [Fact]
        public void TheLargestNewParentTakesTheChildAndATieTakesNone()
        {
            var logic = new AssignLogic();
            // area first: the larger square wins over a longer line and a smaller square
            Assert.Equal(2, logic.Largest(Square(1), new LineString(new[] { new LinePoint(0, 0), new LinePoint(100, 0) }), Square(3)));
            // two parents of the same size: no choice
            Assert.Null(logic.Largest(Square(2), Square(2)));
        }
    }
}
