/*
 * Tests LocalResourceStorage against a fresh temporary folder. Each test starts with a folder that
 * holds a "sub" directory and notes.txt, and the storage's HostPath points at that folder. Dispose
 * deletes the folder. Shapefiles are built byte by byte from minimal headers, so the tests can
 * check listing, type detection, the .mtd metadata sidecar and attribute extraction without real
 * data. The Connect helper asserts that connecting succeeds before it looks up a resource by path
 * relative to the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Autodesk.Map.Catalog.Resource;
using Autodesk.Map.Catalog.Resource.Local;
using Autodesk.Map.Metadata.Ext;
using Xunit;

namespace Autodesk.Map.Catalog.Resource.Local.Tests
{
    public class LocalResourceStorageTests : IDisposable
    {
        /// <summary>
        /// GetRandomFileName only makes a name; nothing exists at this path until the constructor
        /// creates it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly LocalResourceStorage _storage = new LocalResourceStorage();

        public LocalResourceStorageTests()
        {
            // CreateDirectory builds the folder and its "sub" child in one call, so the root
            // listing always holds a Folder item named "sub".
            Directory.CreateDirectory(Path.Combine(_folder, "sub"));
            File.WriteAllText(Path.Combine(_folder, "notes.txt"), "notes");
            _storage.HostPath = _folder;
        }

        public void Dispose()
        {
            // Recursive delete is needed because tests leave shapefile parts and .mtd files in the
            // folder.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Writes a polygon shapefile with 3 records over (10,20)-(30,40), fields NAME and WIDTH.
        /// </summary>
        private void WriteShapefile(string name, string wkt)
        {
            // The .shp is exactly the 100-byte shapefile header with no records after it.
            byte[] shp = new byte[100];
            shp[2] = 0x27; shp[3] = 0x0A; // 9994, big-endian
            // Following the shapefile header layout, the version 1000 goes at byte 28 and shape
            // type 5 (polygon) at byte 32, written by BitConverter in the machine's byte order.
            BitConverter.GetBytes(1000).CopyTo(shp, 28);
            BitConverter.GetBytes(5).CopyTo(shp, 32);
            double[] box = { 10, 20, 30, 40 };
            // The bounding box is xmin, ymin, xmax, ymax as doubles at bytes 36 to 67, which gives
            // the west 10 and north 40 asserted later.
            for (int i = 0; i < 4; i++)
                BitConverter.GetBytes(box[i]).CopyTo(shp, 36 + 8 * i);
            File.WriteAllBytes(Path.Combine(_folder, name + ".shp"), shp);
            // An index of 100 header bytes plus 8 per record implies (124 - 100) / 8 = 3 records,
            // which matches ptvctcnt "3".
            File.WriteAllBytes(Path.Combine(_folder, name + ".shx"), new byte[100 + 3 * 8]);

            // The .dbf is a 32-byte header, two 32-byte field descriptors and one terminator byte:
            // 32 + 64 + 1 = 97.
            byte[] dbf = new byte[32 + 2 * 32 + 1];
            // The header length, 97, is stored as a ushort at offset 8; the zero bytes elsewhere
            // leave the record count at zero.
            BitConverter.GetBytes((ushort)dbf.Length).CopyTo(dbf, 8);
            // Each field name fills the first bytes of its descriptor (offsets 32 and 64),
            // zero-padded, so NAME comes before WIDTH.
            Encoding.ASCII.GetBytes("NAME").CopyTo(dbf, 32);
            Encoding.ASCII.GetBytes("WIDTH").CopyTo(dbf, 64);
            // 0x0D ends the field descriptor array.
            dbf[dbf.Length - 1] = 0x0D;
            File.WriteAllBytes(Path.Combine(_folder, name + ".dbf"), dbf);
            // The .prj text sets the horizontal coordinate system: a GEOGCS yields a
            // latitude/longitude box, a PROJCS does not.
            File.WriteAllText(Path.Combine(_folder, name + ".prj"), wkt);
        }

        private Resource Connect(string path)
        {
            Assert.Equal(ResourceStorageState.Connected, _storage.Connect());
            // An empty path addresses the root resource itself.
            return _storage.GetResource(new ResourceURI("Local", _folder, path, null));
        }

        [Fact]
        public void TheFolderListsShapefilesFoldersAndFilesButHidesCompanionFiles()
        {
            WriteShapefile("roads", "GEOGCS[\"WGS84\"]");
            // This file has the .shp extension but no valid header.
            File.WriteAllText(Path.Combine(_folder, "broken.shp"), "not a shapefile");

            Resource root = Connect("");
            root.Initialize();
            // ToDictionary throws on duplicate display names, so this also checks that roads is
            // listed only once.
            Dictionary<string, ResourceType> items = root.Items.Cast<Resource>().ToDictionary(r => r.DisplayName, r => r.Type);

            Assert.Equal(ResourceType.SHP, items["roads"]);
            Assert.Equal(ResourceType.Folder, items["sub"]);
            Assert.Equal(ResourceType.OtherTypeFile, items["notes.txt"]);
            Assert.False(items.ContainsKey("roads.dbf"));
            // A .shp without a shapefile header is no feature class.
            Assert.Equal(ResourceType.OtherTypeFile, items.Single(i => i.Key.Contains("broken")).Value);
        }

        [Fact]
        public void LookupsOfMissingPathsAndFoldersFindNothing()
        {
            Assert.NotNull(Connect("sub"));
            // An unknown path gives null rather than an exception.
            Assert.Null(_storage.GetResource(new ResourceURI("Local", _folder, "nothing", null)));

            // A HostPath that does not exist makes Connect report Disconnected and leaves no root
            // resource.
            _storage.HostPath = Path.Combine(_folder, "missing");
            Assert.Equal(ResourceStorageState.Disconnected, _storage.Connect());
            Assert.Null(_storage.RootResource);
        }

        [Fact]
        public void MetadataSetOnAResourceIsReadBackUnderItsStandard()
        {
            Resource notes = Connect("notes.txt");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<metadata><title>Notes</title></metadata>");

            _storage.SetResourceMetadata(notes.Identifer, new Autodesk.Map.Metadata.Metadata("FGDC", doc.DocumentElement), notes.Type);

            Assert.Equal("Notes", _storage.GetResourceMetadata(notes.Identifer, "FGDC", notes.Type).Content.InnerText);
            Assert.Null(_storage.GetResourceMetadata(notes.Identifer, "ISO", notes.Type));
            // Metadata is kept in a sidecar named after the resource with ".mtd" appended.
            Assert.True(File.Exists(Path.Combine(_folder, "notes.txt.mtd")));
        }

        [Fact]
        public void AShapefilesAttributesComeFromItsHeaders()
        {
            WriteShapefile("roads", "GEOGCS[\"WGS84\",DATUM[\"WGS_1984\"]]");

            IDictionary<string, object> attributes = _storage.GetResourceAttributes(Connect("roads"));

            Assert.Equal("roads", attributes["AUTOSYNC_TITLE"]);
            Assert.Equal("WGS84", attributes["AUTOSYNC_HORIZONTAL_COORDINATE_SYSTEM"]);
            Assert.Equal("10", attributes["AUTOSYNC_WEST_BOUNDING_COORDINATE"]);
            Assert.Equal("40", attributes["AUTOSYNC_NORTH_BOUNDING_COORDINATE"]);
            Assert.Equal("vector digital data", attributes["AUTOSYNC_GEOSPATIAL_DATA_PRESENTATION_FORM"]);
            // The spatial data organization is a typed object: its Item is a point-vector info
            // whose first SDTS term holds the type and count.
            sdtstermType term = ((ptvctinfType)((spdoinfoType)attributes["AUTOSYNC_SPATIAL_DATA_ORGANIZATION"]).Item).sdtsterm[0];
            Assert.Equal("G-polygon", term.sdtstype);
            Assert.Equal("3", term.ptvctcnt);
            eainfoType entity = (eainfoType)attributes["AUTOSYNC_ENTITY_AND_ATTRIBUTE"];
            Assert.Equal(new[] { "NAME", "WIDTH" }, entity.detailed[0].attr.Select(a => a.attrlabl));
        }

        [Fact]
        public void AProjectedShapefileGetsNoLatitudeLongitudeBox()
        {
            WriteShapefile("parcels", "PROJCS[\"UTM 32N\",GEOGCS[\"WGS84\"]]");

            IDictionary<string, object> attributes = _storage.GetResourceAttributes(Connect("parcels"));

            Assert.Equal("UTM 32N", attributes["AUTOSYNC_HORIZONTAL_COORDINATE_SYSTEM"]);
            // A projected system gives no latitude/longitude bounding coordinates, even though the
            // .shp carries a box.
            Assert.False(attributes.ContainsKey("AUTOSYNC_WEST_BOUNDING_COORDINATE"));
        }
    }
}
