/*
 * Tests the resource package writer and the site connection checks. PackageWriter is given a file
 * and a description, resources are added as streams, and Close finishes the zip, which is then
 * opened with SharpZipLib to read the manifest and the entries it points to. The connection tests
 * pass bad input to SiteManager.CreateConnection and check the status it returns.
 */
using System.IO;
using System.Text;
using System.Xml;
using Autodesk.MisaLor.Studio.Site;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Autodesk.MisaLor.Studio.Site.Tests
{
    public class PackageWriterTests
    {
        /// <summary>
        /// Wraps text as UTF-8 bytes in a memory stream, in the form the writer's Add methods take
        /// as resource content.
        /// </summary>
        private static MemoryStream Text(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Reads a zip entry as text. The entry name is either fixed or taken from a manifest
        /// parameter value.
        /// </summary>
        private static string Entry(ZipFile zip, string name)
        {
            using (StreamReader reader = new StreamReader(zip.GetInputStream(zip.GetEntry(name))))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void APackageHoldsEachResourceAsADeleteAndASetOperationWithItsContentAndHeader()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The second argument becomes the manifest's Description.
                PackageWriter writer = new PackageWriter(file, "Parcels");
                writer.AddMap("Library://Samples/Town", Text("<MapDefinition/>"));
                writer.AddLayer("Library://Samples/Parcels", Text("<LayerDefinition><GridLayerDefinition/></LayerDefinition>"), null);
                writer.Close();

                using (ZipFile zip = new ZipFile(file))
                {
                    XmlDocument manifest = new XmlDocument();
                    manifest.LoadXml(Entry(zip, "MgResourcePackageManifest.xml"));
                    Assert.Equal("Parcels", manifest.SelectSingleNode("/ResourcePackageManifest/Description").InnerText);
                    XmlNodeList operations = manifest.SelectNodes("//Operation/Name");
                    // Each added resource produces a delete operation followed by a set operation,
                    // so two resources give four operations in this order.
                    Assert.Equal(new[] { "DELETERESOURCE", "SETRESOURCE", "DELETERESOURCE", "SETRESOURCE" },
                        new[] { operations[0].InnerText, operations[1].InnerText, operations[2].InnerText, operations[3].InnerText });
                    // AddMap was given the id without a type, and the manifest id ends in
                    // .MapDefinition.
                    Assert.Equal("Library://Samples/Town.MapDefinition",
                        manifest.SelectSingleNode("//Operation[1]/Parameters/Parameter[Name='RESOURCEID']/Value").InnerText);

                    // The CONTENT value names the zip entry that holds the map XML exactly as it
                    // was given.
                    string content = manifest.SelectSingleNode("//Operation[2]/Parameters/Parameter[Name='CONTENT']/Value").InnerText;
                    Assert.Equal("<MapDefinition/>", Entry(zip, content));
                    // The map's set operation has no HEADER parameter, while the layer's set
                    // operation checked below has one.
                    Assert.Null(manifest.SelectSingleNode("//Operation[2]/Parameters/Parameter[Name='HEADER']"));

                    string header = manifest.SelectSingleNode("//Operation[4]/Parameters/Parameter[Name='HEADER']/Value").InnerText;
                    XmlDocument headerDoc = new XmlDocument();
                    headerDoc.LoadXml(Entry(zip, header));
                    // The header's icon name is LayerDefinitionGrid, which matches the
                    // GridLayerDefinition inside the layer content that was given.
                    Assert.Equal("LayerDefinitionGrid", headerDoc.SelectSingleNode("//General/IconName").InnerText);
                    Assert.Equal("true", headerDoc.SelectSingleNode("//Security/Inherited").InnerText);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Checks that writing over a file longer than the package leaves no old bytes after the
        /// package.
        /// </summary>
        [Fact]
        public void APackageWrittenOverALongerFileEndsWithThePackage()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Fills the file with 1 << 20 (1,048,576) zero bytes before the writer opens it.
                File.WriteAllBytes(file, new byte[1 << 20]);
                PackageWriter writer = new PackageWriter(file, "Parcels");
                writer.AddMap("Library://Samples/Town", Text("<MapDefinition/>"));
                writer.Close();

                // A smaller length shows the file was cut back to the package. ZipFile then finds
                // its central directory at the real end of the file.
                Assert.True(new FileInfo(file).Length < 1 << 20);
                using (ZipFile zip = new ZipFile(file))
                {
                    Assert.Contains("Parcels", Entry(zip, "MgResourcePackageManifest.xml"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    /// <summary>
    /// Checks that CreateConnection returns no connection and sets the expected status for a
    /// malformed URL, a mapagent endpoint URL, or a null password.
    /// </summary>
    public class SiteManagerTests
    {
        [Theory]
        [InlineData("not a url", "secret", ConnectionStatus.InvalidSiteUrlSyntax)]
        [InlineData("http://localhost/mapagent/mapagent.fcgi", "secret", ConnectionStatus.InvalidSiteUrlSyntax)]
        [InlineData("http://localhost/site", null, ConnectionStatus.UnknownUserNameOrPassword)]
        public void AConnectionIsRefusedBeforeAnyRequestForABadUrlOrAMissingPassword(string url, string password, ConnectionStatus expected)
        {
            ConnectionStatus status;
            SiteConnection connection = SiteManager.GetInstance().CreateConnection(url, "Administrator", password, out status);

            Assert.Equal(expected, status);
            Assert.Null(connection);
        }
    }
}
