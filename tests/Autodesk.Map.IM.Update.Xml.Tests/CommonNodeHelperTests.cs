/*
 * Checks that CommonNodeHelper follows common-class inheritance through more than one level. The
 * data model is loaded from an in-memory XML string. The helper is then asked which classes
 * implement the base common class, and which common attributes reach the feature class.
 */
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Update.Xml.Utils;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class CommonNodeHelperTests
    {
        // PIPE inherits MID, which inherits BASE; BASE holds the one common attribute.
        private const string Xml =
            "<StructureVersioning><Version>2.6.0.0</Version><UpdateVersions>" +
            "<UpdateVersionNode Version=\"1.0.0.0\">" +
            "<CommonClasses>" +
            "<CommonClassNode Name=\"BASE\"><Attributes><TableAttributeNode Name=\"OWNER\" /></Attributes></CommonClassNode>" +
            "<CommonClassNode Name=\"MID\"><CommonClasses><CommonNodeReference>BASE</CommonNodeReference></CommonClasses></CommonClassNode>" +
            "</CommonClasses>" +
            "<Topics><TopicNode Name=\"WATER\"><FeatureClasses>" +
            "<FeatureClassNode Name=\"PIPE\"><CommonClasses><CommonNodeReference>MID</CommonNodeReference></CommonClasses></FeatureClassNode>" +
            "</FeatureClasses></TopicNode></Topics>" +
            "</UpdateVersionNode></UpdateVersions></StructureVersioning>";

        [Fact]
        public void InheritanceIsFollowedThroughIntermediateCommonClasses()
        {
            // The XML string is encoded as UTF-8 and loaded as a version graph.
            VersionGraph graph = VersionGraph.Load(new MemoryStream(Encoding.UTF8.GetBytes(Xml)));
            var helper = new CommonNodeHelper();
            // The data model must be registered before the helper can answer any query.
            helper.RegisterDataModelInfo(graph);

            // PIPE references only MID, so finding it under BASE shows the chain PIPE→MID→BASE is
            // walked; MID itself is not listed.
            Assert.Equal(new[] { "PIPE" }, helper.GetCommonNodeImplementations("BASE").ToArray());
            FeatureClassNode pipe = graph.UpdateVersions.Single().Topics.Single().FeatureClasses.Single();
            // OWNER is declared only on BASE, yet it comes back as a common attribute of PIPE.
            Assert.Equal("OWNER", Assert.Single(helper.GetCommonAttributes(pipe)).Name);
        }
    }
}
