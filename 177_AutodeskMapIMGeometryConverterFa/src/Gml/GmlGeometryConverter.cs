using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.GeometryConverter.Gml
{
    /// <summary>
    /// Converts to and from GML 3 geometry elements (gml:Point, gml:LineString, gml:Polygon and
    /// their multi forms) written as XML text. GML's simple forms hold no arcs: a geometry with arcs
    /// does not convert.
    /// </summary>
    public class GmlGeometryConverter : ConverterBase
    {
        private static readonly XNamespace gml = "http://www.opengis.net/gml";

        protected override Type DefaultType => typeof(string);

        protected override object Write(Graphic.Geometry geometry, Dimensionality dimensionality)
        {
            if (HasArcs(geometry))
                return null;
            int dimension = dimensionality == Dimensionality.XYZ ? 3 : 2;
            XElement element = ToElement(geometry, dimension);
            if (element == null)
                return null;
            element.SetAttributeValue(XNamespace.Xmlns + "gml", gml.NamespaceName);
            return element.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement ToElement(Graphic.Geometry geometry, int dimension)
        {
            switch (geometry)
            {
                case Polygon polygon:
                {
                    var element = new XElement(gml + "Polygon", Dim(dimension),
                        new XElement(gml + "exterior", Ring(polygon, dimension)));
                    for (int i = 0; i < polygon.HolesCount; i++)
                        element.Add(new XElement(gml + "interior", Ring(polygon.GetHoleAt(i), dimension)));
                    return element;
                }
                case LineString line:
                    return new XElement(gml + "LineString", Dim(dimension), PosList(line, dimension));
                case Graphic.Point point:
                    return new XElement(gml + "Point", Dim(dimension), new XElement(gml + "pos", Coordinates(new[] { point }, dimension)));
                case MultiPoint points:
                    return Members("MultiPoint", "pointMember", points, dimension);
                case MultiLineString lines:
                    return Members("MultiCurve", "curveMember", lines, dimension);
                case MultiPolygon polygons:
                    return Members("MultiSurface", "surfaceMember", polygons, dimension);
                case Collection collection:
                    return Members("MultiGeometry", "geometryMember", collection, dimension);
            }
            return null;
        }

        private static XAttribute Dim(int dimension) => new XAttribute("srsDimension", dimension);

        private static XElement Ring(LineString ring, int dimension) => new XElement(gml + "LinearRing", PosList(ring, dimension));

        private static XElement PosList(LineString line, int dimension) => new XElement(gml + "posList", Coordinates(line, dimension));

        private static XElement Members<T>(string name, string memberName, IEnumerable<T> members, int dimension) where T : Graphic.Geometry
        {
            var element = new XElement(gml + name, Dim(dimension));
            foreach (T member in members)
                element.Add(new XElement(gml + memberName, ToElement(member, dimension)));
            return element;
        }

        private static string Coordinates(IEnumerable<Graphic.Point> points, int dimension) =>
            string.Join(" ", points.Select(p => dimension == 3
                ? string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", p.X, p.Y, p.Z)
                : string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R}", p.X, p.Y)));

        protected override Graphic.Geometry Read(object geometry)
        {
            if (!(geometry is string text))
                return null;
            return FromElement(XElement.Parse(text), 2);
        }

        private static Graphic.Geometry FromElement(XElement element, int inheritedDimension)
        {
            if (element.Name.Namespace != gml)
                throw new FormatException("Not a GML element: " + element.Name);
            int dimension = (int?)element.Attribute("srsDimension") ?? inheritedDimension;
            switch (element.Name.LocalName)
            {
                case "Point":
                    return Read(Single(element, "pos"), dimension, (x, y, z) => z.HasValue ? new Graphic.Point(x, y, z.Value) : new Graphic.Point(x, y)).Single();
                case "LineString":
                    return new LineString(ReadLine(Single(element, "posList"), dimension));
                case "Polygon":
                {
                    var polygon = new Polygon(ReadRing(Single(element, "exterior"), dimension));
                    foreach (XElement interior in element.Elements(gml + "interior"))
                        polygon.AddHole(new Polygon(ReadRing(interior, dimension)));
                    return polygon;
                }
                case "MultiPoint": return ReadMembers<MultiPoint, Graphic.Point>(new MultiPoint(), element, dimension);
                case "MultiCurve": return ReadMembers<MultiLineString, LineString>(new MultiLineString(), element, dimension);
                case "MultiSurface": return ReadMembers<MultiPolygon, Polygon>(new MultiPolygon(), element, dimension);
                case "MultiGeometry": return ReadMembers<Collection, SimpleGeometry>(new Collection(), element, dimension);
            }
            throw new FormatException("Unsupported GML geometry " + element.Name.LocalName + ".");
        }

        private static TCompound ReadMembers<TCompound, TMember>(TCompound compound, XElement element, int dimension)
            where TCompound : CompoundGeometry<TMember> where TMember : SimpleGeometry
        {
            foreach (XElement member in element.Elements())
                compound.Add((TMember)FromElement(member.Elements().Single(), dimension));
            return compound;
        }

        private static XElement Single(XElement element, string name) =>
            element.Element(gml + name) ?? throw new FormatException("gml:" + name + " is missing.");

        private static IEnumerable<LinePoint> ReadRing(XElement boundary, int dimension) =>
            ReadLine(Single(Single(boundary, "LinearRing"), "posList"), dimension);

        private static List<LinePoint> ReadLine(XElement posList, int dimension) =>
            Read(posList, dimension, (x, y, z) => z.HasValue ? new LinePoint(x, y, z.Value) : new LinePoint(x, y));

        private static List<T> Read<T>(XElement positions, int dimension, Func<double, double, double?, T> create)
        {
            double[] values = positions.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
            if (dimension < 2 || dimension > 3 || values.Length % dimension != 0)
                throw new FormatException("The coordinates do not match the dimension " + dimension + ".");
            var points = new List<T>();
            for (int i = 0; i < values.Length; i += dimension)
                points.Add(create(values[i], values[i + 1], dimension == 3 ? values[i + 2] : (double?)null));
            return points;
        }
    }
}
