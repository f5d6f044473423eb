/*
 * Builds a shapefile with NetTopologySuite, runs it through the FDO conversion helpers, and then
 * opens the produced SDF files directly as SQLite databases to read geometry, attributes, keys and
 * spatial reference text. xUnit makes a new instance for each test, so every test gets its own
 * temporary folder. The folder is created in the constructor and deleted with all its contents in
 * Dispose. WriteSquare supplies the input for the first two tests, and Scalar reads single values
 * from the outputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.MisaLor.Studio.Fdo;
using Microsoft.Data.Sqlite;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;
using Xunit;

public class FdoConversionTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "FdoConversionTests_" + Guid.NewGuid().ToString("N"));

    public FdoConversionTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    /// <summary>A shapefile of one closed line: a square.</summary>
    private string WriteSquare()
    {
        GeometryFactory factory = new GeometryFactory();
        // The first and last coordinates are equal, so the line is closed; that is what lets the
        // first test's conversion turn it into a polygon.
        LineString square = factory.CreateLineString(new[] { new Coordinate(0, 0), new Coordinate(0, 10), new Coordinate(10, 10), new Coordinate(10, 0), new Coordinate(0, 0) });
        string shp = Path.Combine(folder, "plots.shp");
        Shapefile.WriteAllFeatures(new List<IFeature> { new Feature(square, new AttributesTable { { "OWNER", "Smith" } }) }, shp, null);
        return shp;
    }

    private static object Scalar(string database, string sql)
    {
        // Pooling is off so that disposing the connection releases the file and Dispose can delete
        // the folder; read-only mode keeps the inspection from changing the file.
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + database + ";Mode=ReadOnly;Pooling=False"))
        {
            connection.Open();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }
    }

    [Fact]
    public void ClosedPolylinesBecomePolygonsInTheGeneralizedSdfAndItsSchema()
    {
        string sdf = Path.Combine(folder, "plots.sdf");
        // The final true is the option the test name describes, turning closed polylines into
        // polygons, which the Polygon check below depends on.
        FdoUtil.ConvertShpToGeneralizedSdf(WriteSquare(), sdf, "LOCAL_CS[\"XY-M\"]", 50, true);

        Geometry plot = new WKBReader().Read((byte[])Scalar(sdf, "SELECT Geometry FROM plots"));
        Assert.IsType<Polygon>(plot);
        Assert.Equal("Smith", Scalar(sdf, "SELECT OWNER FROM plots"));
        Assert.Equal(3, SdfConverter.GetSdfFileVersion(sdf));
        Assert.True(FdoUtil.SdfHasSpatialContextsWithWKTs(sdf));

        string schema = Path.Combine(folder, "schema.xml");
        Assert.True(FdoUtil.GetSdfSchema(sdf, schema));
        XmlDocument doc = new XmlDocument();
        doc.Load(schema);
        XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
        ns.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
        ns.AddNamespace("fdo", "http://fdo.osgeo.org/schemas");
        Assert.Equal("surface", doc.SelectSingleNode("//xs:complexType[@name='plotsType']//xs:element[@name='Geometry']/@fdo:geometricTypes", ns).Value);
        Assert.NotNull(doc.SelectSingleNode("//xs:element[@name='OWNER' and @type='xs:string']", ns));
    }

    [Fact]
    public void AnOlderSdfFileIsConvertedWithNewKeysAndTheDefaultCoordinateSystem()
    {
        string old = Path.Combine(folder, "old.sqlite");
        // Produces a SQLite file that GetSdfFileVersion reports as 0 and that has no spatial
        // context with WKT, which is the input the two conversions below start from.
        FdoUtil.FixSQLiteMissingWkt(WriteSquare(), old, null);
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + old + ";Pooling=False"))
        {
            connection.Open();
            using (SqliteCommand command = connection.CreateCommand())
            {
                // This gives the row a key that a fresh numbering would not, so the two
                // conversions below can be told apart.
                command.CommandText = "UPDATE plots SET FeatId = 42";
                command.ExecuteNonQuery();
            }
        }
        Assert.Equal(0, SdfConverter.GetSdfFileVersion(old));
        Assert.False(FdoUtil.SdfHasSpatialContextsWithWKTs(old));

        string kept = Path.Combine(folder, "kept.sdf");
        string renumbered = Path.Combine(folder, "renumbered.sdf");
        SdfConverter.Convert(old, kept, "LOCAL_CS[\"XY-M\"]", false);
        SdfConverter.Convert(old, renumbered, "LOCAL_CS[\"XY-M\"]", true, false);

        // SQLite integers come back as Int64, hence the long literals; the first conversion kept
        // key 42, and the renumbering one restarted at 1.
        Assert.Equal(42L, Scalar(kept, "SELECT FeatId FROM plots"));
        Assert.Equal(1L, Scalar(renumbered, "SELECT FeatId FROM plots"));
        Assert.Equal(3, SdfConverter.GetSdfFileVersion(renumbered));
        // The coordinate system passed to Convert becomes the spatial reference text of the new
        // file.
        Assert.Equal("LOCAL_CS[\"XY-M\"]", Scalar(renumbered, "SELECT srtext FROM spatial_ref_sys"));
    }

    [Fact]
    public void AFileThatIsNoDatabaseHasNoVersionAndNoSchema()
    {
        string text = Path.Combine(folder, "notes.sdf");
        File.WriteAllText(text, "plain text");

        // A file that is not a database yields -1 and false instead of an exception, and a
        // shapefile path that does not exist also yields false.
        Assert.Equal(-1, SdfConverter.GetSdfFileVersion(text));
        Assert.False(FdoUtil.GetSdfSchema(text, Path.Combine(folder, "schema.xml")));
        Assert.False(FdoUtil.GetShpSchema(Path.Combine(folder, "missing.shp"), Path.Combine(folder, "schema.xml")));
    }
}
