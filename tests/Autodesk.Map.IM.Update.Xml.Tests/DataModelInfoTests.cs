/*
 * Checks that a data model with no UpdateVersions element still loads through TryLoadSimple, keeps
 * its code, and has a null MaxVersion.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class DataModelInfoTests
    {
        [Fact]
        public void ADataModelWithoutUpdateVersionsHasNoLatestVersion()
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(
                "<StructureVersioning><Version>2.6.0.0</Version><DataModelCode>1001.2002.3003</DataModelCode></StructureVersioning>"));

            Assert.True(VersionGraph.TryLoadSimple(stream, out IDataModelInfo info));
            // Each part of the code keeps its full value when read back: 1001.2002.3003.
            Assert.Equal("1001.2002.3003", info.DataModelCode.ToString());
            Assert.Null(info.MaxVersion);
        }
    }
}
