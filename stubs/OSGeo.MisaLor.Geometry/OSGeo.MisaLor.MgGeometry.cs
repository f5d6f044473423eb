// Stand-in for the map platform's (OSGeo.MisaLor) geometry model: managed geometries built by the
// factory and read back by the converters; no spatial operations.
using System;
using System.Collections.Generic;

namespace OSGeo.MisaLor
{
    public static partial class MgGeometryType
    {
        public const int Point = 1;
        public const int LineString = 2;
        public const int Polygon = 3;
        public const int MultiPoint = 4;
        public const int MultiLineString = 5;
        public const int MultiPolygon = 6;
        public const int MultiGeometry = 7;
        public const int CurveString = 10;
        public const int CurvePolygon = 11;
        public const int MultiCurveString = 12;
        public const int MultiCurvePolygon = 13;
    }

    public partial class MgCoordinate : MgDisposable
    {
        internal MgCoordinate(double x, double y, double z, bool hasZ)
        {
            X = x;
            Y = y;
            Z = hasZ ? z : double.NaN;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public partial class MgCoordinateIterator : MgDisposable
    {
        private readonly IList<MgCoordinate> coordinates;
        private int index = -1;

        internal MgCoordinateIterator(IList<MgCoordinate> coordinates)
        {
            this.coordinates = coordinates;
        }

        public bool MoveNext()
        {
            return ++index < coordinates.Count;
        }

        public MgCoordinate GetCurrent()
        {
            return coordinates[index];
        }
    }

    public partial class MgGeometricEntity : MgDisposable
    {
    }

    public abstract partial class MgGeometry : MgGeometricEntity
    {
        public abstract int GeometryType { get; }
    }

    public partial class MgPoint : MgGeometry
    {
        private readonly MgCoordinate coordinate;

        internal MgPoint(MgCoordinate coordinate)
        {
            this.coordinate = coordinate;
        }

        public override int GeometryType => MgGeometryType.Point;

        public MgCoordinate GetCoordinate() => coordinate;
    }

    public partial class MgLineString : MgGeometry
    {
        internal readonly List<MgCoordinate> Coordinates;

        internal MgLineString(IEnumerable<MgCoordinate> coordinates)
        {
            Coordinates = new List<MgCoordinate>(coordinates);
        }

        public override int GeometryType => MgGeometryType.LineString;

        public MgCoordinateIterator GetCoordinates() => new MgCoordinateIterator(Coordinates);
    }

    public partial class MgLinearRing : MgGeometricEntity
    {
        internal readonly List<MgCoordinate> Coordinates;

        internal MgLinearRing(IEnumerable<MgCoordinate> coordinates)
        {
            Coordinates = new List<MgCoordinate>(coordinates);
        }

        public MgCoordinateIterator GetCoordinates() => new MgCoordinateIterator(Coordinates);
    }

    public partial class MgPolygon : MgGeometry
    {
        private readonly List<MgLinearRing> interiorRings;

        internal MgPolygon(MgLinearRing exteriorRing, IEnumerable<MgLinearRing> interiorRings)
        {
            ExteriorRing = exteriorRing;
            this.interiorRings = new List<MgLinearRing>(interiorRings ?? new MgLinearRing[0]);
        }

        public override int GeometryType => MgGeometryType.Polygon;

        public MgLinearRing ExteriorRing { get; }

        public int InteriorRingCount => interiorRings.Count;

        public MgLinearRing GetInteriorRing(int index) => interiorRings[index];
    }

    public abstract partial class MgCurveSegment : MgGeometricEntity
    {
    }

    public partial class MgLinearSegment : MgCurveSegment
    {
        internal readonly List<MgCoordinate> Coordinates;

        internal MgLinearSegment(IEnumerable<MgCoordinate> coordinates)
        {
            Coordinates = new List<MgCoordinate>(coordinates);
        }

        public MgCoordinateIterator GetCoordinates() => new MgCoordinateIterator(Coordinates);
    }

    public partial class MgArcSegment : MgCurveSegment
    {
        internal MgArcSegment(MgCoordinate start, MgCoordinate end, MgCoordinate control)
        {
            StartCoordinate = start;
            EndCoordinate = end;
            ControlCoordinate = control;
        }

        public MgCoordinate StartCoordinate { get; }
        public MgCoordinate ControlCoordinate { get; }
        public MgCoordinate EndCoordinate { get; }
    }

    public partial class MgCurveString : MgGeometry
    {
        internal readonly List<MgCurveSegment> Segments;

        internal MgCurveString(IEnumerable<MgCurveSegment> segments)
        {
            Segments = new List<MgCurveSegment>(segments);
        }

        public override int GeometryType => MgGeometryType.CurveString;

        public int Count => Segments.Count;

        public MgCurveSegment GetSegment(int index) => Segments[index];
    }

    public partial class MgCurveRing : MgGeometricEntity
    {
        internal readonly List<MgCurveSegment> Segments;

        internal MgCurveRing(IEnumerable<MgCurveSegment> segments)
        {
            Segments = new List<MgCurveSegment>(segments);
        }

        public int Count => Segments.Count;

        public MgCurveSegment GetSegment(int index) => Segments[index];
    }

    public partial class MgCurvePolygon : MgGeometry
    {
        private readonly List<MgCurveRing> interiorRings;

        internal MgCurvePolygon(MgCurveRing exteriorRing, IEnumerable<MgCurveRing> interiorRings)
        {
            ExteriorRing = exteriorRing;
            this.interiorRings = new List<MgCurveRing>(interiorRings ?? new MgCurveRing[0]);
        }

        public override int GeometryType => MgGeometryType.CurvePolygon;

        public MgCurveRing ExteriorRing { get; }

        public int InteriorRingCount => interiorRings.Count;

        public MgCurveRing GetInteriorRing(int index) => interiorRings[index];
    }

    public abstract partial class MgAggregateGeometry<T> : MgGeometry where T : MgGeometry
    {
        internal readonly List<T> Members;

        internal MgAggregateGeometry(IEnumerable<T> members)
        {
            Members = new List<T>(members);
        }

        public int Count => Members.Count;

        public T GetGeometry(int index) => Members[index];
    }

    public partial class MgMultiPoint : MgAggregateGeometry<MgPoint>
    {
        internal MgMultiPoint(IEnumerable<MgPoint> members) : base(members) { }
        public override int GeometryType => MgGeometryType.MultiPoint;
        public MgPoint GetPoint(int index) => Members[index];
    }

    public partial class MgMultiLineString : MgAggregateGeometry<MgLineString>
    {
        internal MgMultiLineString(IEnumerable<MgLineString> members) : base(members) { }
        public override int GeometryType => MgGeometryType.MultiLineString;
        public MgLineString GetLineString(int index) => Members[index];
    }

    public partial class MgMultiPolygon : MgAggregateGeometry<MgPolygon>
    {
        internal MgMultiPolygon(IEnumerable<MgPolygon> members) : base(members) { }
        public override int GeometryType => MgGeometryType.MultiPolygon;
        public MgPolygon GetPolygon(int index) => Members[index];
    }

    public partial class MgMultiCurveString : MgAggregateGeometry<MgCurveString>
    {
        internal MgMultiCurveString(IEnumerable<MgCurveString> members) : base(members) { }
        public override int GeometryType => MgGeometryType.MultiCurveString;
        public MgCurveString GetCurveString(int index) => Members[index];
    }

    public partial class MgMultiCurvePolygon : MgAggregateGeometry<MgCurvePolygon>
    {
        internal MgMultiCurvePolygon(IEnumerable<MgCurvePolygon> members) : base(members) { }
        public override int GeometryType => MgGeometryType.MultiCurvePolygon;
        public MgCurvePolygon GetCurvePolygon(int index) => Members[index];
    }

    public partial class MgMultiGeometry : MgAggregateGeometry<MgGeometry>
    {
        internal MgMultiGeometry(IEnumerable<MgGeometry> members) : base(members) { }
        public override int GeometryType => MgGeometryType.MultiGeometry;
    }

    public partial class MgGeometryCollectionBase<T> : MgDisposable, IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public T this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public void Add(T item) => items.Add(item);

        public void Clear() => items.Clear();

        public T GetItem(int index) => items[index];

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public partial class MgCoordinateCollection : MgGeometryCollectionBase<MgCoordinate> { }
    public partial class MgPointCollection : MgGeometryCollectionBase<MgPoint> { }
    public partial class MgLineStringCollection : MgGeometryCollectionBase<MgLineString> { }
    public partial class MgPolygonCollection : MgGeometryCollectionBase<MgPolygon> { }
    public partial class MgLinearRingCollection : MgGeometryCollectionBase<MgLinearRing> { }
    public partial class MgCurveSegmentCollection : MgGeometryCollectionBase<MgCurveSegment> { }
    public partial class MgCurveRingCollection : MgGeometryCollectionBase<MgCurveRing> { }
    public partial class MgCurveStringCollection : MgGeometryCollectionBase<MgCurveString> { }
    public partial class MgCurvePolygonCollection : MgGeometryCollectionBase<MgCurvePolygon> { }
    public partial class MgGeometryCollection : MgGeometryCollectionBase<MgGeometry> { }

    public partial class MgGeometryFactory : MgDisposable
    {
        public MgCoordinate CreateCoordinateXY(double x, double y) => new MgCoordinate(x, y, double.NaN, false);

        public MgCoordinate CreateCoordinateXYZ(double x, double y, double z) => new MgCoordinate(x, y, z, true);

        public MgPoint CreatePoint(MgCoordinate coordinate) => new MgPoint(coordinate);

        public MgLineString CreateLineString(MgCoordinateCollection coordinates) => new MgLineString(coordinates);

        public MgLinearRing CreateLinearRing(MgCoordinateCollection coordinates) => new MgLinearRing(coordinates);

        public MgPolygon CreatePolygon(MgLinearRing exteriorRing, MgLinearRingCollection interiorRings) =>
            new MgPolygon(exteriorRing, interiorRings);

        public MgLinearSegment CreateLinearSegment(MgCoordinateCollection coordinates) => new MgLinearSegment(coordinates);

        public MgArcSegment CreateArcSegment(MgCoordinate start, MgCoordinate end, MgCoordinate control) =>
            new MgArcSegment(start, end, control);

        public MgCurveString CreateCurveString(MgCurveSegmentCollection segments) => new MgCurveString(segments);

        public MgCurveRing CreateCurveRing(MgCurveSegmentCollection segments) => new MgCurveRing(segments);

        public MgCurvePolygon CreateCurvePolygon(MgCurveRing exteriorRing, MgCurveRingCollection interiorRings) =>
            new MgCurvePolygon(exteriorRing, interiorRings);

        public MgMultiPoint CreateMultiPoint(MgPointCollection points) => new MgMultiPoint(points);

        public MgMultiLineString CreateMultiLineString(MgLineStringCollection lineStrings) => new MgMultiLineString(lineStrings);

        public MgMultiPolygon CreateMultiPolygon(MgPolygonCollection polygons) => new MgMultiPolygon(polygons);

        public MgMultiCurveString CreateMultiCurveString(MgCurveStringCollection curveStrings) => new MgMultiCurveString(curveStrings);

        public MgMultiCurvePolygon CreateMultiCurvePolygon(MgCurvePolygonCollection polygons) => new MgMultiCurvePolygon(polygons);

        public MgMultiGeometry CreateMultiGeometry(MgGeometryCollection geometries) => new MgMultiGeometry(geometries);
    }
}
