/*
 * Exercises the converters that GeometryConverterFactory hands out by ConverterType. GetConverter
 * gives one shared converter per type while CreateConverter builds a new one each time, and both
 * refuse an unknown type. The tests round-trip a polygon with a hole and Z values through six
 * formats, and turn arcs into polyline bulges and back. They also check that two formats refuse
 * arcs in CanConvertTo, and expect null rather than an exception for unreadable input or for a
 * target type a converter cannot produce.
 */
using System;
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.GeometryConverter.Factory;
using Autodesk.Map.IM.Graphic;
using Xunit;
using ConverterType = Autodesk.Map.IM.GeometryConverter.Factory.GeometryConverterFactory.ConverterType;

public class GeometryConverterFactoryTests
{
    private static LineString Line(params LinePoint[] points) => new LineString(points);

    /// <summary>
    /// The outer ring has five points and the hole four, each closed by repeating its first point,
    /// and every point has Z 5, so the round trip can check counts, the hole's corner at (4, 4) and
    /// Z.
    /// </summary>
    private static Polygon SquareWithHole()
    {
        var polygon = new Polygon(new[] { new LinePoint(0, 0, 5), new LinePoint(10, 0, 5), new LinePoint(10, 10, 5), new LinePoint(0, 10, 5), new LinePoint(0, 0, 5) });
        polygon.AddHole(new Polygon(new[] { new LinePoint(2, 2, 5), new LinePoint(4, 2, 5), new LinePoint(4, 4, 5), new LinePoint(2, 2, 5) }));
        return polygon;
    }

    [Fact]
    public void GetConverterSharesOneConverterAndCreateConverterMakesNewOnes()
    {
        var factory = GeometryConverterFactory.Instance;
        Assert.Same(factory.GetConverter(ConverterType.Fgf), factory.GetConverter(ConverterType.Fgf));
        Assert.NotSame(factory.CreateConverter(ConverterType.Fgf), factory.CreateConverter(ConverterType.Fgf));
        // 99 is outside the enum, so both methods are expected to throw NotSupportedException
        // instead of returning null.
        Assert.Throws<NotSupportedException>(() => factory.CreateConverter((ConverterType)99));
        Assert.Throws<NotSupportedException>(() => factory.GetConverter((ConverterType)99));
    }

    [Theory]
    [InlineData(ConverterType.WellKnownText)]
    [InlineData(ConverterType.WellKnownBinary)]
    [InlineData(ConverterType.Fgf)]
    [InlineData(ConverterType.GmlGeometry)]
    [InlineData(ConverterType.FdoGeometry)]
    [InlineData(ConverterType.MisaLorPlatform)]
    public void PolygonWithHoleAndZRoundTrips(ConverterType type)
    {
        IConverter converter = GeometryConverterFactory.Instance.GetConverter(type);
        Polygon polygon = SquareWithHole();

        object outside = converter.ConvertTo(polygon);
        if (type == ConverterType.MisaLorPlatform)
            outside = converter.ConvertTo(polygon, typeof(byte[]), Dimensionality.XYZ);
        var back = (Polygon)converter.ConvertFrom(outside);

        // Counts include the closing point: 5 for the square, 4 for the triangular hole.
        Assert.Equal(5, back.Count);
        Assert.Equal(1, back.HolesCount);
        Assert.Equal(4, back.GetHoleAt(0).Count);
        Assert.Contains(back.GetHoleAt(0), p => p.X == 4 && p.Y == 4);
        Assert.Equal(5, back[1].Z);
    }

    [Fact]
    public void ArcsBecomeBulgesOfACadPolylineAndComeBack()
    {
        IConverter converter = GeometryConverterFactory.Instance.GetConverter(ConverterType.AcadGeoemtry);
        // The arc runs from (10, 0) over (15, 5) to (20, 0), a half circle of radius 5 around (15,
        // 0) that passes above its chord.
        LineString line = Line(new LinePoint(0, 0), new LinePoint(10, 0, Interpretations.ArcBegin),
            new LinePoint(15, 5, Interpretations.ArcMidpoint), new LinePoint(20, 0, Interpretations.ArcEnd));

        var polyline = (Autodesk.AutoCAD.DatabaseServices.Polyline)converter.ConvertTo(line);
        // The midpoint is dropped: the polyline keeps (0, 0), (10, 0) and (20, 0), and the arc
        // survives as the bulge of vertex 1.
        Assert.Equal(3, polyline.NumberOfVertices);
        // A bulge is the tangent of a quarter of the arc's angle, so 180 degrees gives tan(45°) =
        // 1; running left to right over the top is clockwise, which makes it -1.
        Assert.Equal(-1, polyline.GetBulgeAt(1), 6);   // a clockwise half circle

        var back = (LineString)converter.ConvertFrom(polyline);
        // The bulge is expanded back into begin, midpoint and end points, so the count returns to
        // 4 and the midpoint is recomputed at (15, 5).
        Assert.Equal(4, back.Count);
        Assert.Equal(Interpretations.ArcMidpoint, back[2].Interpretation);
        Assert.Equal(15, back[2].X, 6);
        Assert.Equal(5, back[2].Y, 6);
    }

    [Theory]
    [InlineData(ConverterType.WellKnownBinary)]
    [InlineData(ConverterType.GmlGeometry)]
    public void FormatsWithoutArcsRefuseArcs(ConverterType type)
    {
        IConverter converter = GeometryConverterFactory.Instance.GetConverter(type);
        LineString arc = Line(new LinePoint(0, 0, Interpretations.ArcBegin), new LinePoint(1, 1, Interpretations.ArcMidpoint), new LinePoint(2, 0, Interpretations.ArcEnd));

        // The three points form an arc, and the straight two-point line checked next shows that
        // the refusal concerns arcs alone.
        Assert.False(converter.CanConvertTo(arc));
        Assert.True(converter.CanConvertTo(Line(new LinePoint(0, 0), new LinePoint(2, 0))));
    }

    [Fact]
    public void UnreadableInputAndOtherTypesGiveNull()
    {
        var factory = GeometryConverterFactory.Instance;
        Assert.Null(factory.GetConverter(ConverterType.WellKnownText).ConvertFrom("POINT (1"));
        Assert.Null(factory.GetConverter(ConverterType.WellKnownBinary).ConvertFrom(new byte[] { 1, 1, 0, 0, 0, 0 }));
        Assert.Null(factory.GetConverter(ConverterType.GmlGeometry).ConvertFrom("<Point/>"));
        // A polygon with a hole is expected to give null from the AcadGeoemtry converter.
        Assert.Null(factory.GetConverter(ConverterType.AcadGeoemtry).ConvertTo(SquareWithHole()));
        // The Fgf converter is not expected to produce a string, so asking for one gives null.
        Assert.Null(factory.GetConverter(ConverterType.Fgf).ConvertTo(new Point(1, 2), typeof(string)));
        // The text is a valid point, but a LineString was requested, so the result is null.
        Assert.Null(factory.GetConverter(ConverterType.WellKnownText).ConvertFrom("POINT (1 2)", typeof(LineString)));
    }
}
