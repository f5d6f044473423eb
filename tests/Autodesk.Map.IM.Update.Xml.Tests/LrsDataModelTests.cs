/*
 * Checks LrsDataModel against the LRS data model file shipped next to its assembly. The first test
 * builds the version graph and checks the event args, the description, and the topic, feature
 * class and domain names made for this LRS. The second test moves the file away to get a
 * FileNotFoundException, then moves it back. The third test checks the resource manager and the
 * placeholder replacement. Tests in one xUnit class run one at a time, so moving the file does not
 * affect the other tests.
 */
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Update.Xml.DataModels.LRS;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class LrsDataModelTests
    {
        /// <summary>
        /// The path is fixed once for the class; the missing-file test renames this exact file.
        /// </summary>
        private static readonly string file = Path.Combine(
            Path.GetDirectoryName(typeof(LrsDataModel).Assembly.Location), LrsDataModel.DataModelFileName);

        [Fact]
        public void GetVersionGraph_ReadsTheShippedLrsDataModelWithTheNamesOfThisLrs()
        {
            var model = new LrsDataModel("Roads", "R1", "Road network", OffsetSystem.Measured);
            StructureEventArgs raised = null;
            // Captures the event args so the graph they carry can be compared with the returned
            // one.
            model.BeforeCreateStructure += (s, e) => raised = e;

            VersionGraph graph = model.GetVersionGraph();

            Assert.Same(graph, raised.VersionGraph);
            // The description is the third constructor argument followed by the offset system in
            // parentheses.
            Assert.Equal("Road network (Measured)", graph.Description.Text);
            // the full version the editor merges into the version it edits: one topic of this LRS with the classes
            // that 068's Lrs names after its prefix
            UpdateVersionNode full = graph.GetFullVersion(false, true, false);
            // The full version holds one top topic, which in turn holds exactly one topic.
            TopicNode lrs = Assert.Single(Assert.Single(full.Topics).Topics);
            Assert.Equal("LRS_R1", lrs.Name);
            // Each class name is LRS_ plus the second constructor argument "R1", followed by the
            // class role, in this order.
            Assert.Equal(new[] { "LRS_R1_AXIS", "LRS_R1_AXIS_SEGMENT", "LRS_R1_AXIS_ASSET", "LRS_R1_ROUTE", "LRS_R1_ROUTE_SEGMENT" },
                lrs.FeatureClasses.Select(f => f.Name));
            // The domain table name does not carry the LRS prefix.
            Assert.Contains(full.DomainTables, d => d.Name == "LRS_BEHAVIOR_TBD");
        }

        [Fact]
        public void GetVersionGraph_FailsWithoutTheLrsDataModel()
        {
            var model = new LrsDataModel("Roads", "R1", null, OffsetSystem.Measured);
            // Renaming the file makes the load fail; the finally block always renames it back.
            File.Move(file, file + ".away");
            try
            {
                // The exception names the exact path that was looked for.
                Assert.Equal(file, Assert.Throws<FileNotFoundException>(() => model.GetVersionGraph()).FileName);
            }
            finally
            {
                File.Move(file + ".away", file);
            }
        }

        [Fact]
        public void ResourceManager_ReadsTextsWithTheValuesOfTheLrs()
        {
            var model = new LrsDataModel("Roads", "R1", null, OffsetSystem.Measured);
            TagReplaceResourceManager resources = LrsDataModel.GetResourceManager();
            // Each text is passed through ReplacePlaceHolders; when that finds nothing to replace,
            // the text is returned unchanged.
            resources.ReplacePlaceholder = s => LrsDataModel.ReplacePlaceHolders(s, model, out string r) ? r : s;

            // A key that is not in the resources gives null, not an exception.
            Assert.Null(resources.GetString("NoSuchText"));
            Assert.True(LrsDataModel.ReplacePlaceHolders("{name}: {Caption}", model, out string text));
            // Both {name} and {Caption} become "Roads", the first constructor argument.
            Assert.Equal("Roads: Roads", text);
            // Text without a placeholder returns false.
            Assert.False(LrsDataModel.ReplacePlaceHolders("AXIS", model, out text));
        }
    }
}
