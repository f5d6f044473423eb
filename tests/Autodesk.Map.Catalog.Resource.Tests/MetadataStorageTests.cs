/*
 * Tests MetadataStorage, which keys metadata by resource name and standard and round-trips it
 * through XML strings and files, and the Util helpers that store it per resource URI and type.
 * Content builds a Metadata from a standard name and the root element of parsed XML.
 */
using System.IO;
using System.Xml;
using Autodesk.Map.Catalog.Resource;
using Xunit;
using MapMetadata = Autodesk.Map.Metadata.Metadata;

namespace Autodesk.Map.Catalog.Resource.Tests
{
    public class MetadataStorageTests
    {
        private static MapMetadata Content(string standard, string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return new MapMetadata(standard, doc.DocumentElement);
        }

        [Fact]
        public void AddedMetadataIsFoundAgainAfterTheXmlIsReadBack()
        {
            MetadataStorage storage = new MetadataStorage();
            // Add reports true for a key that is not yet stored.
            Assert.True(storage.Add(new MetadataKey("roads", "FGDC"), Content("FGDC", "<metadata><title>Roads</title></metadata>")));

            // The storage is rebuilt from its own ToXml string, so the lookup exercises parsing,
            // not the in-memory dictionary.
            MetadataStorage readBack = new MetadataStorage(storage.ToXml());
            MapMetadata found = readBack.Find(new MetadataKey("roads", "FGDC"));

            Assert.Equal("FGDC", found.Standard);
            Assert.Equal("Roads", found.Content.InnerText);
            // The standard is part of the key, so the same resource under ISO is not found.
            Assert.Null(readBack.Find(new MetadataKey("roads", "ISO")));
        }

        [Fact]
        public void SaveMetadataReplacesTheEntryOfItsKeyAndAppendsNewKeys()
        {
            string file = Path.GetTempFileName();
            // SaveMetadata gets a file that already holds an empty collection root.
            File.WriteAllText(file, "<MetadataCollection></MetadataCollection>");
            MetadataKey key = new MetadataKey("rivers", "FGDC");

            MetadataStorage.SaveMetadata(file, key, Content("FGDC", "<metadata>old</metadata>"));
            // Saving again under the same key overwrites "old" instead of adding a second entry.
            MetadataStorage.SaveMetadata(file, key, Content("FGDC", "<metadata>new</metadata>"));
            MetadataStorage.SaveMetadata(file, new MetadataKey("lakes", "FGDC"), Content("FGDC", "<metadata>lakes</metadata>"));

            Assert.Equal("new", MetadataStorage.FindMetadata(file, key).Content.InnerText);
            // Three saves give two entries: rivers, replaced once, and lakes, appended.
            Assert.Equal(2, new MetadataStorage(new FileInfo(file)).MetadataDictionary.Count);
            File.Delete(file);
        }

        [Fact]
        public void AKeyWithAnApostropheStillMatchesInXPathLookups()
        {
            string xml = "<MetadataCollection></MetadataCollection>";
            // The string is passed by ref and replaced with the updated XML.
            MetadataStorage.SaveMetadataToXML(ref xml, new MetadataKey("o'hare", "FGDC"), Content("FGDC", "<metadata>airport</metadata>"));

            // An apostrophe would end a single-quoted XPath literal; the lookup must still match
            // "o'hare".
            Assert.Equal("airport", MetadataStorage.FindMetadataFromXML(xml, new MetadataKey("o'hare", "FGDC")).Content.InnerText);
        }

        [Fact]
        public void MalformedMetadataIsRejected()
        {
            Assert.Throws<XmlException>(() => new MetadataStorage("<MetadataCollection>"));
        }

        [Fact]
        public void UtilSavesAndReadsMetadataByPathStandardAndType()
        {
            string file = Path.GetTempFileName();
            ResourceURI uri = new ResourceURI("Local", "", "data/a.shp", file);

            XmlDocument doc = Util.SaveMetadata(uri, Content("FGDC", "<metadata>a</metadata>"), ResourceType.SHP);

            Assert.Equal("a", Util.GetMetadata(doc, uri, "FGDC", ResourceType.SHP).Content.InnerText);
            // The resource type also takes part in the lookup: the same URI and standard under
            // Raster find nothing.
            Assert.Null(Util.GetMetadata(doc, uri, "FGDC", ResourceType.Raster));
            // The sidecar path is the full file path with ".mtd" appended.
            Assert.Equal(file + ".mtd", Util.GetMetadataFilePath(file));
            File.Delete(file);
        }

        [Fact]
        public void ResourceTextsComeFromTheAssemblyAndUnknownNamesGiveEmpty()
        {
            Assert.Equal("Maps Resources", ConstantValue.MAPSRESOURCES);
            // An unknown resource name gives an empty string, not null or an exception.
            Assert.Equal(string.Empty, ResourceMgr.Instance.GetString("NoSuchText"));
        }
    }
}
