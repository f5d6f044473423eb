/*
 * Checks the logical topology rules plug-in and the split and join logic of the TopologyUpdater
 * base class. RecordingUpdater overrides only add and remove: it logs each call and reports a
 * change unless the feature is in Unchanged. This lets the tests see the order in which
 * SplitFeature and JoinFeatures call those two overrides and how they combine the flags. The last
 * test drives plug-in initialisation with hand-built definitions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.Tests
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class LogicalTopologyFeatureRulesTests
    {
        /// <summary>
        /// Plug-in files are looked up beside the test assembly, and this is set before any test
        /// loads plug-ins.
        /// </summary>
        static LogicalTopologyFeatureRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>An updater that reports, per feature, whether it changed the topology.</summary>
        private sealed class RecordingUpdater : TopologyUpdater
        {
            /// <summary>
            /// Calls keeps each call in order, naming a feature by its hash code because the blank
            /// features carry no data.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public readonly HashSet<TopologyFeature> Unchanged = new HashSet<TopologyFeature>();

            /// <summary>
            /// PlugInInit is exposed through Init so a test can pass in its own definitions.
            /// </summary>
            public void Init(PlugInDefinition definition) => PlugInInit(definition);

            public override void AddFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
            {
                Calls.Add("add " + feature.GetHashCode());
                // A feature counts as changing the topology unless the test has put it in
                // Unchanged.
                topologyUpdated = !Unchanged.Contains(feature);
            }

            public override void RemoveFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
            {
                Calls.Add("remove " + feature.GetHashCode());
                topologyUpdated = !Unchanged.Contains(feature);
            }

            /// <summary>
            /// Any split or join that went through ModifyFeature, or through live connections,
            /// would throw and fail the test.
            /// </summary>
            public override void ModifyFeature(TopologyFeature oldFeature, TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated) => throw new NotSupportedException();
            public override bool HandleInitializationOf(LogicalTopology topology) => false;
            public override bool HandleOnlineModeOf(LogicalTopology topology) => true;
            public override IList<Data.Attribute> GetNeededAttributes(LogicalTopology topology, FeatureClass fc) => new List<Data.Attribute>();
            public override void CreateLiveConnections(InMemoryDb db, Tolerance tolerance, FidGetter fidGetter, ref bool connectionsCreated) => throw new NotSupportedException();
        }

        // The split and join rules never look into a feature, so a blank one stands for each.
        private static TopologyFeature Feature() => (TopologyFeature)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(TopologyFeature));

        [Fact]
        public void ThePlugInFileHandsTheLogicalTopologyRulesToTheFeatureRuleHandler()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(LogicalTopologyRules));

            var rules = Assert.IsType<LogicalTopologyRules>(plugIn.CreateInstance());
            // The rules report a license as available in the test run.
            Assert.True(rules.LicenseAvailable());
            FeatureRuleDef[] defs = rules.GetRules();
            // The names are sorted first, so the order GetRules returns them in does not matter.
            Assert.Equal(new[] { "UpdateLogicalTopo_AD", "UpdateLogicalTopo_AI", "UpdateLogicalTopo_AU", "UpdateLogicalTopo_BD", "UpdateLogicalTopo_BU" },
                defs.Select(d => d.Name).OrderBy(n => n).ToArray());
            Assert.All(defs, d => Assert.Equal("LogicalTopology", d.Group));
            // before-rules run at 75, after-rules at 115
            Assert.All(defs, d => Assert.Equal(d.Name.EndsWith("_BU") || d.Name.EndsWith("_BD") ? 75 : 115, d.DefaultPriority));
        }

        [Fact]
        public void ASplitCountsAsUpdatedOnlyWhenTheRemovalAndEveryAdditionUpdated()
        {
            var updater = new RecordingUpdater();
            TopologyFeature old = Feature(), first = Feature(), second = Feature();
            bool updated = false;
            // Worked example: the removal and both additions all report a change, so updated ends
            // true. The calls run as remove old, add first, add second.
            updater.SplitFeature(old, new[] { first, second }, null, ref updated);
            Assert.True(updated);
            Assert.Equal(new[] { "remove " + old.GetHashCode(), "add " + first.GetHashCode(), "add " + second.GetHashCode() }, updater.Calls);

            // Once the second addition reports no change, the whole split reports false, even
            // though the removal and first addition changed.
            updater.Unchanged.Add(second);
            updated = false;
            updater.SplitFeature(old, new[] { first, second }, null, ref updated);
            Assert.False(updated);

            // a split already handled by an earlier updater is left alone
            updater.Calls.Clear();
            // When updated is already true on entry, SplitFeature calls neither override and
            // leaves the flag true.
            updated = true;
            updater.SplitFeature(old, new[] { first }, null, ref updated);
            Assert.True(updated);
            Assert.Empty(updater.Calls);
        }

        [Fact]
        public void AJoinRemovesEveryOldFeatureThenAddsTheNewOne()
        {
            var updater = new RecordingUpdater();
            TopologyFeature a = Feature(), b = Feature(), joined = Feature();
            // Even though removing a reports no change, every removal and the addition are still
            // called; the join as a whole reports false.
            updater.Unchanged.Add(a);
            bool updated = false;
            updater.JoinFeatures(new[] { a, b }, joined, null, ref updated);
            Assert.False(updated);
            Assert.Equal(new[] { "remove " + a.GetHashCode(), "remove " + b.GetHashCode(), "add " + joined.GetHashCode() }, updater.Calls);

            // When every call reports a change, the join reports true.
            updater.Unchanged.Clear();
            updated = false;
            updater.JoinFeatures(new[] { a, b }, joined, null, ref updated);
            Assert.True(updated);
        }

        [Fact]
        public void AnUpdaterDeclaredAsAnythingButAFeatureRulePlugInIsRefused()
        {
            var file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updater.tbp"));
            var updater = new RecordingUpdater();
            var defaults = new Dictionary<string, string>();

            // A FeatureRulePlugIn definition is accepted. The same class declared as a
            // DocumentPlugIn throws InvalidTbpFileException, whose message names the class.
            updater.Init(new PlugInDefinition(file, XElement.Parse("<U Type='FeatureRulePlugIn' Class='RecordingUpdater' />"), defaults));
            var ex = Assert.Throws<InvalidTbpFileException>(() =>
                updater.Init(new PlugInDefinition(file, XElement.Parse("<U Type='DocumentPlugIn' Class='RecordingUpdater' />"), defaults)));
            Assert.Contains("RecordingUpdater", ex.Message);
        }
    }
}
