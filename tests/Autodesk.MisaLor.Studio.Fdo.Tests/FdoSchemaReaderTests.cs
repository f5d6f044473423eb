/*
 * Runs a one-point shapefile through ConvertShpToSdf and GetSdfSchema to get an XML schema file.
 * That XML then goes to ReadSchema, which returns the FDO schema collection and also fills the
 * passed ArrayList with the studio's own class objects. Both results are checked against the same
 * three properties. Each test gets its own temporary folder, made in the constructor and removed
 * in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.MisaLor.Studio.Fdo;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using OSGeo.FDO.Schema;
using Xunit;
using StudioFeatureClass = Autodesk.MisaLor.Studio.Feature.FeatureClass;
using StudioFeatureProperty = Autodesk.MisaLor.Studio.Feature.FeatureProperty;

public class FdoSchemaReaderTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "FdoSchemaReaderTests_" + Guid.NewGuid().ToString("N"));

    public FdoSchemaReaderTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// The schema that an SDF file describes is read back from a stream left at its end (as the
    /// studio's editors hand it over): one FDO feature class with identity, geometry and attribute,
    /// and the same class as the studio's FeatureClass with its properties.
    /// </summary>
    [Fact]
    public void TheSchemaOfAnSdfFileIsReadIntoFdoAndStudioClasses()
    {
        GeometryFactory factory = new GeometryFactory();
        string shp = Path.Combine(folder, "wells.shp");
        // The double attribute value makes DEPTH a double column, checked at the end.
        Shapefile.WriteAllFeatures(new List<IFeature> { new Feature(factory.CreatePoint(new Coordinate(1, 2)), new AttributesTable { { "DEPTH", 12.5 } }) }, shp, null);
        string sdf = Path.Combine(folder, "wells.sdf");
        FdoUtil.ConvertShpToSdf(shp, sdf, "LOCAL_CS[\"XY-M\"]");
        string schemaFile = Path.Combine(folder, "schema.xml");
        Assert.True(FdoUtil.GetSdfSchema(sdf, schemaFile));

        MemoryStream stream = new MemoryStream();
        byte[] bytes = File.ReadAllBytes(schemaFile);
        stream.Write(bytes, 0, bytes.Length);
        // ReadSchema fills this list; it starts empty, so Assert.Single below proves exactly one
        // class was added.
        ArrayList classList = new ArrayList();
        FeatureSchemaCollection schemas = FdoUtil.ReadSchema(stream, classList);

        // The schema is named Default and the class takes the shapefile's name.
        OSGeo.FDO.Schema.FeatureClass wells = (OSGeo.FDO.Schema.FeatureClass)schemas["Default"].Classes["wells"];
        Assert.Equal("Default:wells", wells.QualifiedName);
        // GeometryTypes is a flag set; a file holding only points yields 1.
        Assert.Equal(1, wells.GeometryProperty.GeometryTypes);
        // The three are identity, geometry and DEPTH, in the order the studio class is indexed
        // below.
        Assert.Equal(3, wells.Properties.Count);

        StudioFeatureClass studioClass = Assert.IsType<StudioFeatureClass>(Assert.Single(classList));
        Assert.Equal("Default:wells", studioClass.QualifiedName);
        StudioFeatureProperty id = (StudioFeatureProperty)studioClass.FeatureProperties[0];
        Assert.True(id.IsIdentity);
        Assert.Equal(Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Int64, id.DataType);
        StudioFeatureProperty geometry = (StudioFeatureProperty)studioClass.FeatureProperties[1];
        Assert.Equal(Autodesk.MisaLor.Studio.Feature.FeatureGeometryType.GeometryType_Point, geometry.GeometryType);
        // A geometry property carries no data type, so it keeps the enum default.
        Assert.Equal(default(Autodesk.MisaLor.Studio.Feature.FeatureDataType), geometry.DataType);
        StudioFeatureProperty depth = (StudioFeatureProperty)studioClass.FeatureProperties[2];
        Assert.Equal("DEPTH", depth.Name);
        Assert.False(depth.IsIdentity);
        Assert.Equal(Autodesk.MisaLor.Studio.Feature.FeatureDataType.DataType_Double, depth.DataType);
    }
}
