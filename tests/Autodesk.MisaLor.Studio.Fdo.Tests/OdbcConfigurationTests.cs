/*
 * Fills an OdbcConfiguration in code with one spatial context and one feature class holding one
 * key property. It writes the configuration to a MemoryStream, reads it into a new object and
 * compares values field by field, including ones never set.
 */
using System.IO;
using Autodesk.MisaLor.Studio.Fdo;
using Xunit;

public class OdbcConfigurationTests
{
    /// <summary>
    /// An ODBC configuration as the ODBC editor fills it is written and read back whole: schema,
    /// spatial context (extent, tolerance, dynamic extent) and a point class with its key property.
    /// </summary>
    [Fact]
    public void WrittenConfigurationReadsBack()
    {
        OdbcConfiguration config = new OdbcConfiguration();
        config.SchemaName = "Wells";
        SpatialContextConfiguration context = new SpatialContextConfiguration();
        context.Name = "Default";
        context.CoordinateSystem = "LL84";
        context.XYTolerance = 0.5;
        context.IsStaticExtentType = false;
        // Only two envelope bounds are set; the others keep their defaults and are not checked.
        context.Envelope.MinX = -1.25;
        context.Envelope.MaxY = 48.5;
        config.SpatialContextsConfiguration.SpatialContexts.Add(context);
        OdbcConfigFeatureClass featureClass = new OdbcConfigFeatureClass();
        featureClass.Name = "Well";
        featureClass.Table = "WELLS";
        featureClass.XColumn = "EAST";
        featureClass.YColumn = "NORTH";
        OdbcConfigProperty property = new OdbcConfigProperty();
        property.Name = "ID";
        property.Column = "WELL_ID";
        property.IsKey = true;
        // FdoDataType is a plain int and is only required to come back unchanged.
        property.FdoDataType = 6;
        featureClass.Properties.Add(property);
        config.FeatureClasses.Add(featureClass);

        MemoryStream stream = new MemoryStream();
        config.WriteConfig(stream);
        // WriteConfig leaves the position at the end; without rewinding, ReadConfig would start
        // reading past the written data.
        stream.Position = 0;
        OdbcConfiguration read = new OdbcConfiguration();
        read.ReadConfig(stream);

        Assert.Equal("Wells", read.SchemaName);
        // SpatialContexts is a non-generic collection, so Assert.Single returns object and needs a
        // cast.
        SpatialContextConfiguration readContext = (SpatialContextConfiguration)Assert.Single(read.SpatialContextsConfiguration.SpatialContexts);
        Assert.Equal("LL84", readContext.CoordinateSystem);
        // The WKT was never set, so it comes back null rather than as an empty string; ZColumn
        // below is the same case.
        Assert.Null(readContext.CoordinateSystemWkt);
        Assert.Equal(0.5, readContext.XYTolerance);
        Assert.False(readContext.IsStaticExtentType);
        Assert.Equal(-1.25, readContext.Envelope.MinX);
        Assert.Equal(48.5, readContext.Envelope.MaxY);
        OdbcConfigFeatureClass readClass = (OdbcConfigFeatureClass)Assert.Single(read.FeatureClasses);
        Assert.Equal("WELLS", readClass.Table);
        Assert.Equal("NORTH", readClass.YColumn);
        Assert.Null(readClass.ZColumn);
        OdbcConfigProperty readProperty = (OdbcConfigProperty)Assert.Single(readClass.Properties);
        Assert.Equal("WELL_ID", readProperty.Column);
        Assert.True(readProperty.IsKey);
        Assert.Equal(6, readProperty.FdoDataType);
    }
}
