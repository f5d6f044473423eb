/*
 * Runs the shapefile, SDF, SQLite and raster load procedures end to end and opens the packages
 * they write. WriteRoads makes a shapefile of two roads with NetTopologySuite. Operation and
 * Content find a SETRESOURCE or SETRESOURCEDATA entry in the package manifest, and Data extracts a
 * packaged file into the test folder. Scalar and Vertices query the extracted SDF or SQLite file
 * through Microsoft.Data.Sqlite and decode its WKB geometry. Each test gets its own temporary
 * folder, created in the constructor and deleted in Dispose, so extracted files never collide
 * across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Load;
using Microsoft.Data.Sqlite;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;
using Xunit;

namespace Autodesk.MisaLor.Studio.Load.Tests
{
    public class FeatureLoadProcedureTests : IDisposable
    {
        /// <summary>
        /// A local metre system in WKT, which is compared verbatim with what each package stores.
        /// </summary>
        private const string Wkt = "LOCAL_CS[\"XY-M\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"Meter\",1]]";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "FeatureLoadTests_" + Guid.NewGuid().ToString("N"));

        public FeatureLoadProcedureTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>A shapefile of two roads, the first with ten vertices.</summary>
        private string WriteRoads(string name, string projection)
        {
            GeometryFactory factory = new GeometryFactory();
            Coordinate[] bends = new Coordinate[10];
            for (int i = 0; i < bends.Length; i++)
                bends[i] = new Coordinate(i * 10, (i % 2) * (i + 1));
            List<IFeature> roads = new List<IFeature>
            {
                new NetTopologySuite.Features.Feature(factory.CreateLineString(bends), new AttributesTable { { "NAME", "Main" } }),
                new NetTopologySuite.Features.Feature(factory.CreateLineString(new[] { new Coordinate(0, 0), new Coordinate(5, 5) }), new AttributesTable { { "NAME", "Side" } }),
            };
            string shp = Path.Combine(folder, name + ".shp");
            // With a null projection the shapefile has no coordinate system of its own, which two
            // tests then supply through CoordinateSystem.
            Shapefile.WriteAllFeatures(roads, shp, projection);
            return shp;
        }

        private static string Read(ZipArchive zip, string name)
        {
            using (StreamReader reader = new StreamReader(zip.GetEntry(name).Open()))
                return reader.ReadToEnd();
        }

        private static XmlNode Operation(ZipArchive zip, string name, string resourceId, string dataName)
        {
            XmlDocument manifest = new XmlDocument();
            manifest.LoadXml(Read(zip, "MgResourcePackageManifest.xml"));
            // dataName picks one SETRESOURCEDATA entry when a resource carries several files;
            // passing null leaves that condition out.
            string data = dataName == null ? "" : " and Parameters/Parameter[Name='DATANAME']/Value='" + dataName + "'";
            // SelectSingleNode returns null when nothing matches, which lets the tests assert
            // through NotNull that a file was packaged.
            return manifest.SelectSingleNode("//Operation[Name='" + name + "' and Parameters/Parameter[Name='RESOURCEID']/Value='" + resourceId + "'" + data + "]");
        }

        private static XmlDocument Content(ZipArchive zip, string resourceId)
        {
            XmlDocument content = new XmlDocument();
            content.LoadXml(Read(zip, Operation(zip, "SETRESOURCE", resourceId, null).SelectSingleNode("Parameters/Parameter[Name='CONTENT']/Value").InnerText));
            return content;
        }

        /// <summary>Copies a data file the package holds for a resource out to the test folder.</summary>
        private string Data(ZipArchive zip, string resourceId, string dataName)
        {
            XmlNode operation = Operation(zip, "SETRESOURCEDATA", resourceId, dataName);
            // The packaged_ prefix keeps the copy from overwriting a source file of the same name.
            // ExtractToFile will not overwrite an existing path, which is why the raster test
            // deletes its first config.xml copy before extracting the second.
            string path = Path.Combine(folder, "packaged_" + dataName);
            zip.GetEntry(operation.SelectSingleNode("Parameters/Parameter[Name='DATA']/Value").InnerText).ExtractToFile(path);
            return path;
        }

        private static object Scalar(string database, string sql)
        {
            // The connection is read-only and unpooled, so no pooled connection keeps the file
            // open after disposal and Dispose can delete the folder.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database + ";Mode=ReadOnly;Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // ExecuteScalar returns the first column of the first row; COUNT(*) comes back
                    // as a long, hence 2L in the asserts.
                    return command.ExecuteScalar();
                }
            }
        }

        private static int Vertices(string database, string table, long id)
        {
            // The feature is chosen by its FeatId, and its geometry is read as WKB from the
            // Geometry column.
            byte[] wkb = (byte[])Scalar(database, "SELECT Geometry FROM \"" + table + "\" WHERE FeatId = " + id);
            // NumPoints counts every vertex, so a line of ten coordinates gives 10.
            return new WKBReader().Read(wkb).NumPoints;
        }

        [Fact]
        public void AShapefileIsConvertedToSdfAndPackagedWithALineLayer()
        {
            string shp = WriteRoads("roads", Wkt);
            string package = Path.Combine(folder, "out.mgp");

            ShpLoadProcedure procedure = new ShpLoadProcedure();
            procedure.SourceFiles.Add(shp);
            // With default settings, the shapefile is converted to SDF and a layer is generated,
            // both named after the file.
            procedure.Execute(package, null, false);

            Assert.Equal(new[] { "Library://roads.FeatureSource", "Library://roads.LayerDefinition" }, new[] { procedure.ResourceIds[0], procedure.ResourceIds[1] });
            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                XmlDocument source = Content(zip, "Library://roads.FeatureSource");
                Assert.Equal("OSGeo.SDF", source.SelectSingleNode("/FeatureSource/Provider").InnerText);
                // The File parameter points to the packaged data file through the
                // %MG_DATA_FILE_PATH% prefix, not to the local path.
                Assert.Equal("%MG_DATA_FILE_PATH%roads.sdf", source.SelectSingleNode("//Parameter[Name='File']/Value").InnerText);
                string sdf = Data(zip, "Library://roads.FeatureSource", "roads.sdf");
                Assert.Equal(2L, Scalar(sdf, "SELECT COUNT(*) FROM roads"));
                // The shapefile's projection is carried into the spatial reference table of the
                // SDF.
                Assert.Equal(Wkt, Scalar(sdf, "SELECT srtext FROM spatial_ref_sys"));
                // Conversion keeps all ten vertices of the first road, because no generalization
                // is set.
                Assert.Equal(10, Vertices(sdf, "roads", 1));

                XmlDocument layer = Content(zip, "Library://roads.LayerDefinition");
                Assert.Equal("Library://roads.FeatureSource", layer.SelectSingleNode("//VectorLayerDefinition/ResourceId").InnerText);
                // The feature name is the Default schema followed by a class named after the
                // shapefile.
                Assert.Equal("Default:roads", layer.SelectSingleNode("//VectorLayerDefinition/FeatureName").InnerText);
                // Line geometry gets a line style and no area style.
                Assert.NotNull(layer.SelectSingleNode("//VectorScaleRange/LineTypeStyle"));
                Assert.Null(layer.SelectSingleNode("//VectorScaleRange/AreaTypeStyle"));
            }
        }

        [Fact]
        public void AShapefileKeptAsShpIsPackagedWithTheProjectionItLacked()
        {
            string shp = WriteRoads("streets", null);
            string package = Path.Combine(folder, "out.mgp");

            ShpLoadProcedure procedure = new ShpLoadProcedure();
            procedure.SourceFiles.Add(shp);
            procedure.ConvertToSdf = false;
            procedure.GenerateLayers = false;
            // The shapefile has no projection, so CoordinateSystem supplies one, and the packaged
            // .prj holds that WKT.
            procedure.CoordinateSystem = Wkt;
            procedure.Execute(package, null, false);

            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                XmlDocument source = Content(zip, "Library://streets.FeatureSource");
                Assert.Equal("OSGeo.SHP", source.SelectSingleNode("/FeatureSource/Provider").InnerText);
                // When kept as SHP, each component file is packaged separately as data of the one
                // feature source.
                Assert.NotNull(Operation(zip, "SETRESOURCEDATA", "Library://streets.FeatureSource", "streets.shp"));
                Assert.NotNull(Operation(zip, "SETRESOURCEDATA", "Library://streets.FeatureSource", "streets.dbf"));
                Assert.Equal(Wkt, File.ReadAllText(Data(zip, "Library://streets.FeatureSource", "streets.prj")).Trim());
            }
        }

        [Fact]
        public void AnSdfFileIsGeneralizedAndGivenTheCoordinateSystemItLacked()
        {
            string sdf = Path.Combine(folder, "rivers.sdf");
            // The SDF is made from a shapefile named source that has no projection, so its class
            // is named source and its coordinate system can only come from the procedure.
            FdoUtil.ConvertShpToSdf(WriteRoads("source", null), sdf, null);
            string package = Path.Combine(folder, "out.mgp");

            SdfLoadProcedure procedure = new SdfLoadProcedure();
            procedure.SourceFiles.Add(sdf);
            // Generalization of 50 halves the first road from 10 vertices to 5, while the
            // two-vertex road keeps both.
            procedure.Generalization = 50;
            procedure.CoordinateSystem = Wkt;
            procedure.GenerateLayers = false;
            procedure.Execute(package, null, false);

            // Assert.Single returns the only id, which also shows that no layer id was added.
            Assert.Equal("Library://rivers.FeatureSource", Assert.Single(procedure.ResourceIds));
            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                string packaged = Data(zip, "Library://rivers.FeatureSource", "rivers.sdf");
                Assert.Equal(5, Vertices(packaged, "source", 1));
                Assert.Equal(2, Vertices(packaged, "source", 2));
                Assert.Equal(Wkt, Scalar(packaged, "SELECT srtext FROM spatial_ref_sys"));
            }
            // The input file still has ten vertices, so generalization works on a copy.
            Assert.Equal(10, Vertices(sdf, "source", 1));
        }

        [Fact]
        public void AFileThatIsNoSdfFileIsRefused()
        {
            string sdf = Path.Combine(folder, "broken.sdf");
            File.WriteAllText(sdf, "not an sdf file");

            SdfLoadProcedure procedure = new SdfLoadProcedure();
            procedure.SourceFiles.Add(sdf);

            // Execute throws for a file that is not SDF and leaves ResourceIds empty.
            Assert.ThrowsAny<Exception>(() => procedure.Execute(Path.Combine(folder, "out.mgp"), null, false));
            Assert.Empty(procedure.ResourceIds);
        }

        [Fact]
        public void ASqliteFileIsPackagedUnderItsResourceNameWithALayer()
        {
            string db = Path.Combine(folder, "land-use.sqlite");
            // The SQLite source is built from the landuse shapefile, so its table is named landuse
            // while the file is named land-use.
            FdoUtil.FixSQLiteMissingWkt(WriteRoads("landuse", Wkt), db, null);
            string package = Path.Combine(folder, "out.mgp");

            SQLiteLoadProcedure procedure = new SQLiteLoadProcedure();
            procedure.SourceFiles.Add(db);
            procedure.Execute(package, null, true);

            // The hyphen in land-use becomes an underscore in both the resource name and the
            // packaged file name.
            Assert.Equal(new[] { "Library://land_use.FeatureSource", "Library://land_use.LayerDefinition" }, new[] { procedure.ResourceIds[0], procedure.ResourceIds[1] });
            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                XmlDocument source = Content(zip, "Library://land_use.FeatureSource");
                Assert.Equal("OSGeo.SQLite", source.SelectSingleNode("/FeatureSource/Provider").InnerText);
                Assert.Equal("%MG_DATA_FILE_PATH%land_use.sqlite", source.SelectSingleNode("//Parameter[Name='File']/Value").InnerText);
                Assert.Equal(2L, Scalar(Data(zip, "Library://land_use.FeatureSource", "land_use.sqlite"), "SELECT COUNT(*) FROM landuse"));
                XmlDocument layer = Content(zip, "Library://land_use.LayerDefinition");
                // This layer gets a composite style, where the SDF layer got a line style.
                Assert.NotNull(layer.SelectSingleNode("//VectorScaleRange/CompositeTypeStyle"));
            }
        }

        [Fact]
        public void ARasterImageIsPackagedWithItsWorldFileOrItsOverride()
        {
            string north = Path.Combine(folder, "north.tif");
            string south = Path.Combine(folder, "south.png");
            // Only the images' names and georeferencing matter to the package, not their bytes.
            File.WriteAllBytes(north, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(south, new byte[] { 4, 5, 6 });
            // World file for north: pixel size 2 by -2, two zero terms, and the upper-left
            // position at 1000, 5000.
            File.WriteAllLines(Path.Combine(folder, "north.tfw"), new[] { "2", "0", "0", "-2", "1000", "5000" });
            string package = Path.Combine(folder, "out.mgp");

            RasterLoadProcedure procedure = new RasterLoadProcedure();
            procedure.SourceFiles.Add(north);
            procedure.SourceFiles.Add(south);
            // south.png has no world file, so this override gives its location as 10, 20 and its
            // pixel size as 0.5 by 0.5.
            procedure.GeoReferenceOverrides.Add(new GeoReferenceOverride(south, 10, 20, 0.5, 0.5));
            procedure.CoordinateSystem = Wkt;
            procedure.Execute(package, null, false);

            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                XmlDocument source = Content(zip, "Library://north.FeatureSource");
                Assert.Equal("Autodesk.Raster", source.SelectSingleNode("/FeatureSource/Provider").InnerText);
                // A raster source names a config.xml data file instead of a File parameter.
                Assert.Equal("config.xml", source.SelectSingleNode("/FeatureSource/ConfigurationDocument").InnerText);
                Assert.NotNull(Operation(zip, "SETRESOURCEDATA", "Library://north.FeatureSource", "north.tfw"));
                XmlDocument config = new XmlDocument();
                config.Load(Data(zip, "Library://north.FeatureSource", "config.xml"));
                // From the world file, the GeoReference holds location X and Y, then pixel sizes X
                // and Y, then a 0: "1000 5000 2 -2 0".
                Assert.Equal("1000 5000 2 -2 0", config.SelectSingleNode("//Image[@name='north.tif']/GeoReference").InnerText);
                Assert.Equal(Wkt, config.SelectSingleNode("//SpatialContext/CoordinateSystemWkt").InnerText);

                // Both sources store their file as config.xml and ExtractToFile will not
                // overwrite, so the first copy is deleted first.
                File.Delete(Path.Combine(folder, "packaged_config.xml"));
                config.Load(Data(zip, "Library://south.FeatureSource", "config.xml"));
                // The override's four values appear in the same order, followed by the same 0.
                Assert.Equal("10 20 0.5 0.5 0", config.SelectSingleNode("//Image[@name='south.png']/GeoReference").InnerText);
            }
        }
    }
}
