/*
 * Checks VersionGraph.Load on a small in-memory data model with one update version and one topic.
 * Document builds the XML with a chosen file version. The first test reads back the update
 * version, its description and its topic with file version 2.6.0.0. The second test expects a file
 * with major version 3 to be refused with InvalidXmlDataModelException.
 */
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class VersionGraphLoadTests
    {
        /// <summary>
        /// Only the file version in the Version element changes between calls; the content stays
        /// the same.
        /// </summary>
        private static MemoryStream Document(string fileVersion) =>
            new MemoryStream(Encoding.UTF8.GetBytes(
                "<StructureVersioning>" +
                "<Version>" + fileVersion + "</Version>" +
                "<UpdateVersions>" +
                "<UpdateVersionNode Version=\"1.0.0.0\">" +
                "<Description>First version</Description>" +
                "<Topics><TopicNode Name=\"WATER\" /></Topics>" +
                "</UpdateVersionNode>" +
                "</UpdateVersions>" +
                "</StructureVersioning>"));

        [Fact]
        public void Load_ReadsUpdateVersionsAndTheirTopics()
        {
            VersionGraph graph = VersionGraph.Load(Document("2.6.0.0"));

            UpdateVersionNode version = Assert.Single(graph.UpdateVersions);
            // VersionElement gives the version as the string written in the XML.
            Assert.Equal("1.0.0.0", version.VersionElement);
            Assert.Equal("First version", version.Description.Text);
            Assert.Equal("WATER", Assert.Single(version.Topics).Name);
        }

        [Fact]
        public void Load_RefusesAFileOfANewerMajorVersion()
        {
            Assert.Throws<InvalidXmlDataModelException>(() => VersionGraph.Load(Document("3.0.0.0")));
        }
    }
}
