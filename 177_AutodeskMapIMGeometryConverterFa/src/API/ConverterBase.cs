/*
 * Supplies the shared conversion logic for converters that map product geometries to one outside
 * format and back. A derived class gives the default outside type plus Read and Write. ConvertFrom
 * wraps Read and turns a null input or a parse failure into null. ConvertTo passes on to Write
 * only requests for exactly the default type. Because each CanConvert does a full conversion and
 * tests it for null, checking first and then converting does the work twice.
 */
using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.GeometryConverter.API
{
    /// <summary>
    /// A converter between the product's geometries and one outside format: every CanConvert runs
    /// the conversion, and a geometry the format cannot hold converts to null.
    /// </summary>
    public abstract class ConverterBase : IConverter
    {
        /// <summary>The outside type that ConvertTo gives when no destination type is named.</summary>
        protected abstract Type DefaultType { get; }

        /// <summary>Reads an outside geometry; null when it is not of this format.</summary>
        protected abstract Graphic.Geometry Read(object geometry);

        /// <summary>Writes a geometry as the default type; null when the format cannot hold it.</summary>
        protected abstract object Write(Graphic.Geometry geometry, Dimensionality dimensionality);

        public bool CanConvertFrom(object geometry, Type destinationType) => ConvertFrom(geometry, destinationType) != null;

        public bool CanConvertFrom(object geometry) => ConvertFrom(geometry) != null;

        public bool CanConvertTo(Graphic.Geometry geometry, Type destinationType) => ConvertTo(geometry, destinationType) != null;

        public bool CanConvertTo(Graphic.Geometry geometry, Type destinationType, Dimensionality dimensionality) =>
            ConvertTo(geometry, destinationType, dimensionality) != null;

        public bool CanConvertTo(Graphic.Geometry geometry) => ConvertTo(geometry) != null;

        public Graphic.Geometry ConvertFrom(object geometry, Type destinationType)
        {
            Graphic.Geometry converted = ConvertFrom(geometry);
            // IsInstanceOfType accepts subclasses, so asking for LineString also returns a Polygon
            // that was read; a null destination type gives null.
            return converted != null && destinationType != null && destinationType.IsInstanceOfType(converted) ? converted : null;
        }

        public Graphic.Geometry ConvertFrom(object geometry)
        {
            if (geometry == null)
                return null;
            // Only the listed exceptions become null; any other exception thrown by Read
            // propagates to the caller.
            try
            {
                return Read(geometry);
            }
            catch (System.Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException ||
                                      e is InvalidCastException || e is System.Xml.XmlException || e is NotImplementedException ||
                                      e is System.IO.EndOfStreamException || e is InvalidOperationException)
            {
                return null;
            }
        }

        public object ConvertTo(Graphic.Geometry geometry, Type destinationType) =>
            ConvertTo(geometry, destinationType, GuessDimensionality(geometry));

        public object ConvertTo(Graphic.Geometry geometry) => ConvertTo(geometry, DefaultType);

        public object ConvertTo(Graphic.Geometry geometry, Type destinationType, Dimensionality dimensionality)
        {
            // The destination must be exactly DefaultType: a base type such as object, or a null
            // type, gives null rather than a conversion.
            if (geometry == null || destinationType != DefaultType)
                return null;
            return Write(geometry, dimensionality);
        }

        /// <summary>XYZ when the geometry carries Z values, else XY.</summary>
        protected static Dimensionality GuessDimensionality(Graphic.Geometry geometry) =>
            geometry != null && AGFGeometryConverter.GuessDimensionality(geometry) == AGFGeometryConverter.Dimensionality.XYZ
                ? Dimensionality.XYZ
                : Dimensionality.XY;

        protected static bool HasArcs(Graphic.Geometry geometry)
        {
            // A polygon counts as having arcs if its outer ring or any hole has them. Compound
            // geometries recurse into their members, and points, multipoints and other types fall
            // to false.
            switch (geometry)
            {
                case LineString line: return line.HasArcs || (line is Polygon polygon && HolesHaveArcs(polygon));
                case MultiLineString lines: foreach (LineString l in lines) if (HasArcs(l)) return true; return false;
                case MultiPolygon polygons: foreach (Polygon p in polygons) if (HasArcs(p)) return true; return false;
                case Collection collection: foreach (SimpleGeometry g in collection) if (HasArcs(g)) return true; return false;
                default: return false;
            }
        }

        private static bool HolesHaveArcs(Polygon polygon)
        {
            for (int i = 0; i < polygon.HolesCount; i++)
                if (polygon.GetHoleAt(i).HasArcs)
                    return true;
            return false;
        }
    }
}
