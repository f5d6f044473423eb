/*
 * Checks the rule definitions that three feature-rule plug-ins hand the handler: the compound
 * rules, the polygon area rule and the truncated area rules. LoadRules loads all plug-ins from the
 * files in the test output folder and picks the one whose class name matches the type argument. It
 * creates that plug-in and returns its rules. The type check fails the test if the created
 * instance is of another type.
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

namespace Autodesk.Map.IM.BaseFeatureRules.Tests
{
    public class CompoundAndAreaRulesTests
    {
        static CompoundAndAreaRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        static FeatureRuleDef[] LoadRules<T>() where T : FeatureRulePlugIn
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Matches on the bare class name, so exactly one loaded plug-in may carry it.
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == typeof(T).Name);
            return Assert.IsType<T>(plugIn.CreateInstance()).GetAllRules();
        }

        [Fact]
        public void ThePlugInFileHandsTheCompoundRulesToTheFeatureRuleHandlerInTheirThreeGroups()
        {
            FeatureRuleDef[] defs = LoadRules<CompoundRules>();

            Assert.Equal(14, defs.Length);
            Assert.Equal(new[] { "Delete compound", "Generate compound linestring", "Generate compound polygon" },
                defs.Select(d => d.Group).Distinct().OrderBy(g => g, StringComparer.Ordinal).ToArray());
            // the two delete-compound rules run by default, the generating ones only where configured
            Assert.Equal(new[] { "Delete compound" }, defs.Where(d => d.IsDefaultRule).Select(d => d.Group).Distinct().ToArray());
            // Every rule has its own fixed rule definition id: the distinct count must equal the
            // rule count.
            Assert.Equal(defs.Length, defs.Select(d => d.FixedRuleDefId).Distinct().Count());
        }

        [Fact]
        public void ThePlugInFileHandsThePolygonAreaRuleToTheFeatureRuleHandlerOnTheGeometryColumn()
        {
            FeatureRuleDef def = Assert.Single(LoadRules<PolygonAreaRules>());

            Assert.Equal("PolygonArea_BIU", def.Name);
            Assert.Equal("GEOM", def.Column);
            Assert.True(def.IsDefaultRule);
            // The flags are combined, so the rule is offered for before-insert and before-update
            // and for no other event.
            Assert.Equal(RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, def.AvailableEvents);
        }

        [Fact]
        public void ThePlugInFileHandsTheTruncatedAreaRulesToTheFeatureRuleHandler()
        {
            // Sorted by fixed id so the names and ids line up position by position in the asserts.
            FeatureRuleDef[] defs = LoadRules<TruncatedPolygonArea>().OrderBy(d => d.FixedRuleDefId).ToArray();

            Assert.Equal(new[] { "Truncate area", "Truncate exact_area" }, defs.Select(d => d.Name).ToArray());
            Assert.Equal(new long?[] { 23, 24 }, defs.Select(d => d.FixedRuleDefId).ToArray());
            Assert.All(defs, d => Assert.Equal("GEOM", d.Column));
        }
    }
}
