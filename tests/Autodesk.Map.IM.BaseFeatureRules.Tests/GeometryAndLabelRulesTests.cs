/*
 * Checks, plug-in by plug-in, the rule definitions the feature-rule handler gets from the plug-in
 * files in the test output folder: names, groups, priorities, events, fixed ids and the feature
 * class types each rule is offered for. LoadRules loads every plug-in, picks the one named after
 * the type argument and returns the created instance's rules. Types turns a rule's class type list
 * into a sorted array. The asserts therefore compare contents rather than the order the plug-in
 * lists them in.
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
    /// <summary>
    /// The label regeneration, geometry rounding and validation and system-created rules, as the tbp hands
    /// them to the feature rule handler.
    /// </summary>
    public class GeometryAndLabelRulesTests
    {
        static GeometryAndLabelRulesTests()
        {
            // Set once in the static constructor so every test finds the plug-in files next to the
            // test assembly.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        static FeatureRuleDef[] LoadRules<T>() where T : FeatureRulePlugIn
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            // Single fails the test unless exactly one loaded plug-in has the type's name.
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == typeof(T).Name);
            return Assert.IsType<T>(plugIn.CreateInstance()).GetAllRules();
        }

        /// <summary>
        /// Sorting here and on the expected arrays makes the comparison independent of order, while
        /// a duplicated type would still show as an extra element.
        /// </summary>
        static FeatureClassType[] Types(FeatureRuleDef def) =>
            def.FeatureClassTypeDefs.Select(t => t.Type).OrderBy(t => t).ToArray();

        [Fact]
        public void ThePlugInFileHandsTheLabelRegenerationRulesToTheFeatureRuleHandler()
        {
            FeatureRuleDef[] defs = LoadRules<RegenerateLabelRules>();

            Assert.Equal(new[] { "RegenerateLabel_AD", "RegenerateLabel_AI", "RegenerateLabel_AU", "RegenerateLabel_BD", "RegenerateLabel_BU" },
                defs.Select(d => d.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray());
            Assert.All(defs, d => Assert.Equal("LabelRegeneration", d.Group));
            // the before-rules collect the labels at 75, the after-rules regenerate them at 155
            Assert.All(defs, d => Assert.Equal(d.Name.EndsWith("_BU") || d.Name.EndsWith("_BD") ? 75 : 155, d.DefaultPriority));
        }

        [Fact]
        public void ThePlugInFileHandsTheRoundingRuleToTheHandlerForTheGeometryClassesOfThisVersion()
        {
            FeatureRuleDef def = Assert.Single(LoadRules<RoundGeometry>());

            Assert.Equal("GEOM", def.Column);
            Assert.Equal(25, def.FixedRuleDefId);
            Assert.Equal(RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, def.AvailableEvents);
            // The expected list is sorted too so it lines up with Types. It names six class types
            // and leaves out the compound polygon class.
            Assert.Equal(new[] { FeatureClassType.Point, FeatureClassType.LineString, FeatureClassType.Polygon, FeatureClassType.Label,
                    FeatureClassType.CompoundLineString, FeatureClassType.Basic }.OrderBy(t => t).ToArray(), Types(def));
        }

        [Fact]
        public void ThePlugInFileHandsTheGeometryValidationRuleToTheHandlerOnInsertAndUpdate()
        {
            FeatureRuleDef def = Assert.Single(LoadRules<ValidateGeometry>());

            Assert.Equal(50, def.FixedRuleDefId);
            Assert.Equal(RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, def.AvailableEvents);
            // Unlike the rounding rule, validation covers compound polygons but not labels or
            // basic classes.
            Assert.Equal(new[] { FeatureClassType.Point, FeatureClassType.LineString, FeatureClassType.Polygon,
                    FeatureClassType.CompoundPolygon, FeatureClassType.CompoundLineString }.OrderBy(t => t).ToArray(), Types(def));
        }

        [Fact]
        public void ThePlugInFileHandsTheIntersectionValidationRulesToTheHandlerForPolygonsAndLines()
        {
            FeatureRuleDef[] defs = LoadRules<ValidateIntersectionGeometryRules>();

            Assert.Equal(6, defs.Length);
            // Each rule's type list must be exactly one type, so the six rules split into three
            // polygon-only and three line-only rules.
            Assert.Equal(3, defs.Count(d => Types(d).SequenceEqual(new[] { FeatureClassType.Polygon })));
            Assert.Equal(3, defs.Count(d => Types(d).SequenceEqual(new[] { FeatureClassType.LineString })));
            // No two of the six share a fixed rule definition id.
            Assert.Equal(defs.Length, defs.Select(d => d.FixedRuleDefId).Distinct().Count());
        }

        [Fact]
        public void ThePlugInFileHandsTheLineLengthAndLineSplitRulesToTheHandlerForLines()
        {
            FeatureRuleDef[] defs = LoadRules<LineLengthRules>();

            Assert.Equal(new[] { "AutomaticLineSplitAtVertex_BIU", "AutomaticLineSplit_BIU", "LineLength_BIU" },
                defs.Select(d => d.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray());
            // Contains rather than equality: a rule may also be offered for other class types as
            // long as line strings are among them.
            Assert.All(defs, d => Assert.Contains(FeatureClassType.LineString, Types(d)));
            // only the length is kept by default; splitting existing lines is configured where wanted
            Assert.Equal(new[] { "LineLength_BIU" }, defs.Where(d => d.IsDefaultRule).Select(d => d.Name).ToArray());
        }

        [Fact]
        public void ThePlugInFileHandsTheSystemCreatedRulesToTheHandlerForCompoundLines()
        {
            FeatureRuleDef[] defs = LoadRules<SetSystemCreated>();

            Assert.NotEmpty(defs);
            // Every rule is offered for the compound line class alone.
            Assert.All(defs, d => Assert.Equal(new[] { FeatureClassType.CompoundLineString }, Types(d)));
            Assert.All(defs, d => Assert.True(d.IsDefaultRule));
            // Single also fails if the before-insert name appears more than once.
            FeatureRuleDef insert = defs.Single(d => d.Name == "SetSystemCreated_BI");
            Assert.Equal(RuleTriggerEvent.BeforeInsert, insert.AvailableEvents);
        }
    }
}
