using System.IO;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Update.Xml.DataModels.LRS;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class LrsDataModelTests
    {
        private static readonly string file = Path.Combine(
            Path.GetDirectoryName(typeof(LrsDataModel).Assembly.Location), LrsDataModel.DataModelFileName);

        [Fact]
        public void GetVersionGraph_ReadsTheLrsDataModelWithThePlaceholdersOfThisLrs()
        {
            File.WriteAllText(file,
                "<StructureVersioning><Version>2.6.0.0</Version><UpdateVersions>" +
                "<UpdateVersionNode Version=\"1.0.0.0\"><Description>{CAPTION} ({OFFSETSYSTEM})</Description>" +
                "<Topics><TopicNode Name=\"LRS_{PREFIX}\" /></Topics></UpdateVersionNode>" +
                "</UpdateVersions></StructureVersioning>");
            try
            {
                var model = new LrsDataModel("Roads", "R1", "Road network", OffsetSystem.Measured);
                StructureEventArgs raised = null;
                model.BeforeCreateStructure += (s, e) => raised = e;

                VersionGraph graph = model.GetVersionGraph();

                Assert.Same(graph, raised.VersionGraph);
                UpdateVersionNode version = Assert.Single(graph.UpdateVersions);
                Assert.Equal("Road network (Measured)", version.Description.Text);
                Assert.Equal("LRS_R1", Assert.Single(version.Topics).Name);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GetVersionGraph_FailsWithoutTheLrsDataModel()
        {
            var model = new LrsDataModel("Roads", "R1", null, OffsetSystem.Measured);
            Assert.Equal(file, Assert.Throws<FileNotFoundException>(() => model.GetVersionGraph()).FileName);
        }

        [Fact]
        public void ResourceManager_ReadsTextsWithTheValuesOfTheLrs()
        {
            var model = new LrsDataModel("Roads", "R1", null, OffsetSystem.Measured);
            TagReplaceResourceManager resources = LrsDataModel.GetResourceManager();
            resources.ReplacePlaceholder = s => LrsDataModel.ReplacePlaceHolders(s, model, out string r) ? r : s;

            Assert.Null(resources.GetString("NoSuchText"));
            Assert.True(LrsDataModel.ReplacePlaceHolders("{name}: {Caption}", model, out string text));
            Assert.Equal("Roads: Roads", text);
            Assert.False(LrsDataModel.ReplacePlaceHolders("AXIS", model, out text));
        }
    }
}
