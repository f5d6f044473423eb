/*
 * Checks that the converter turns the graphic library's geometries into platform geometry objects
 * or AGF byte arrays and back again. Each test uses a fresh converter. The round trips check that
 * a polygon keeps its hole, that arc points become a curve segment and come back with begin,
 * midpoint and end interpretations, and that the dimensionality argument decides whether Z
 * survives. They also check that an arc without an end point is refused up front and that
 * unsupported source or target types give null.
 */
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.GeometryConverter.MisaLorPlatform;
using Autodesk.Map.IM.Graphic;
using OSGeo.MisaLor;
using Xunit;

public class MgGeometryConverterTests
{
    /// <summary>
    /// Builds a closed ring of five points, counter-clockwise from the origin; the last point
    /// repeats the first.
    /// </summary>
    private static Polygon Square(double size)
    {
        var polygon = new Polygon();
        polygon.Add(new LinePoint(0, 0));
        polygon.Add(new LinePoint(size, 0));
        polygon.Add(new LinePoint(size, size));
        polygon.Add(new LinePoint(0, size));
        polygon.Add(new LinePoint(0, 0));
        return polygon;
    }

    [Fact]
    public void PolygonWithHoleRoundTripsThroughAgf()
    {
        var converter = new MgGeometryConverter();
        Polygon polygon = Square(10);
        Polygon hole = Square(2);
        // The hole is the 2-by-2 square at the origin, so its third vertex (2,2) is the one the
        // last assertion reads back.
        polygon.AddHole(hole);

        var agf = (byte[])converter.ConvertTo(polygon, typeof(byte[]));
        var back = (Polygon)converter.ConvertFrom(agf);

        // Five points come back, so the closing vertex survives the round trip; back[2] is the
        // corner (10,10).
        Assert.Equal(5, back.Count);
        Assert.Equal(1, back.HolesCount);
        Assert.Equal(10, back[2].X);
        Assert.Equal(2, back.GetHoleAt(0)[2].Y);
    }

    [Fact]
    public void ArcInLineStringBecomesCurveStringAndComesBack()
    {
        var converter = new MgGeometryConverter();
        var line = new LineString();
        line.Add(new LinePoint(0, 0));
        line.Add(new LinePoint(1, 0));
        // Only the middle of the three arc points is marked. The points before and after it, (1,0)
        // and (3,0), are the arc's ends, and the outer points add straight pieces on each side.
        line.Add(new LinePoint(2, 1, Interpretations.ArcMidpoint));
        line.Add(new LinePoint(3, 0));
        line.Add(new LinePoint(4, 0));

        var platform = (MgGeometry)converter.ConvertTo(line, typeof(MgGeometry));
        Assert.Equal(MgGeometryType.CurveString, platform.GeometryType);
        // A count of three fits a line piece from (0,0), the arc, and a line piece to (4,0).
        Assert.Equal(3, ((MgCurveString)platform).Count);

        var back = (LineString)converter.ConvertFrom(platform);
        Assert.Equal(5, back.Count);
        // The converter adds ArcBegin and ArcEnd on the way back, although the input marked only
        // the midpoint.
        Assert.Equal(Interpretations.ArcBegin, back[1].Interpretation);
        Assert.Equal(Interpretations.ArcMidpoint, back[2].Interpretation);
        Assert.Equal(Interpretations.ArcEnd, back[3].Interpretation);
        Assert.Equal(4, back[4].X);
    }

    /// <summary>
    /// With XY the Z of 3 is dropped and reads back as 0.0; with XYZ it is kept.
    /// </summary>
    [Theory]
    [InlineData(Dimensionality.XY, 0.0)]
    [InlineData(Dimensionality.XYZ, 3.0)]
    public void DimensionalityDecidesWhetherZIsKept(Dimensionality dimensionality, double z)
    {
        var converter = new MgGeometryConverter();
        var agf = (byte[])converter.ConvertTo(new Point(1, 2, 3), typeof(byte[]), dimensionality);

        var back = (Point)converter.ConvertFrom(agf);
        Assert.Equal(z, back.Z);
    }

    [Fact]
    public void ArcWithoutStartOrEndCannotBeConverted()
    {
        var converter = new MgGeometryConverter();
        var line = new LineString();
        line.Add(new LinePoint(0, 0));
        // The midpoint is the last vertex, so no point follows it to end the arc.
        line.Add(new LinePoint(1, 1, Interpretations.ArcMidpoint));

        // Conversion is refused by CanConvertTo returning false, not by an exception.
        Assert.False(converter.CanConvertTo(line, typeof(byte[])));
    }

    [Fact]
    public void UnsupportedTypesGiveNull()
    {
        var converter = new MgGeometryConverter();
        // A string target, a text source and an empty byte array read as a Point each yield null
        // rather than throwing.
        Assert.Null(converter.ConvertTo(new Point(1, 2), typeof(string)));
        Assert.Null(converter.ConvertFrom("POINT (1 2)"));
        Assert.Null(converter.ConvertFrom(new byte[0], typeof(Point)));
    }
}
