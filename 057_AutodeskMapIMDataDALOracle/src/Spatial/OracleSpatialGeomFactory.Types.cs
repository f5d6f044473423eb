/*
 * Walks the SDO_ELEM_INFO triplets of an Oracle collection geometry and turns each element into a
 * SimpleGeometry added to a typed list. The constant classes give names to the SDO_GTYPE,
 * SDO_ETYPE and interpretation numbers the walk compares against. Each element gets its own copy
 * of its ordinates and a triplet array whose offsets are rebased to start at 1. This lets the
 * single-element builders read each piece as if it were a geometry of its own.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using InvalidGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Spatial
{
    public partial class OracleSpatialGeomFactory
    {
        /// <summary>
        /// Geometry types of SDO_GTYPE: the last digits, and whole values for the forms written with a fixed dimension.
        /// </summary>
        private static class GeodeticTypes
        {
            public const int Unknown = 0;
            public const int Point = 1;
            public const int LineString = 2;
            public const int Polygon = 3;
            public const int Collection = 4;
            public const int MultiPoint = 5;
            public const int MultiLineString = 6;
            public const int MultiPolygon = 7;
            public const int Solid = 8;
            public const int MultiSolid = 9;
            /// <summary>
            /// The whole values put the dimension in the thousands and the type in the last digits:
            /// 2001 is a 2D point and 3008 a 3D solid.
            /// </summary>
            public const int Point2D = 2001;
            public const int Point3D = 3001;
            public const int Polygon2D = 2003;
            public const int Solid3D = 3008;
        }

        /// <summary>
        /// Element types (SDO_ETYPE) of an SDO_ELEM_INFO triplet. A ring's thousands tell exterior (1) or interior (2).
        /// </summary>
        private static class ElementTypes
        {
            public const int None = 0;
            public const int Point = 1;
            public const int LineString = 2;
            public const int Polygon = 3;
            /// <summary>
            /// Shares the value 3 with Polygon, so either name matches the same etype.
            /// </summary>
            public const int PlainPolygon = 3;
            public const int CompoundLineString = 4;
            public const int CompoundPolygon = 5;
            /// <summary>
            /// The thousands digit 1 marks an exterior ring, so 1003 reduces to kind 3 (Polygon) in
            /// BuildCompoundGeometry.
            /// </summary>
            public const int Simple2DimBoundingBox = 1003;
            public const int Simple3DimBoundingBox = 1007;
        }

        /// <summary>
        /// Interpretations of an SDO_ELEM_INFO triplet.
        /// </summary>
        private static class ElementInterpretations
        {
            public const int StraightLineString = 1;
            public const int SimpleCurve = 2;
            public const int Rectangle = 3;
        }

        /// <summary>
        /// 1-based offsets into SDO_ORDINATES.
        /// </summary>
        private static class OffsetInCoordinates
        {
            public const int FirstSet = 1;
        }

        /// <summary>
        /// Splits the element info of a collection into its elements (a polygon takes its interior rings along),
        /// builds each one from its own ordinates and adds it to <paramref name="compound"/>.
        /// </summary>
        private void BuildCompoundGeometry<T>(IList<T> compound, int[] elemInfo, double[] ordinates, int dimension) where T : SimpleGeometry
        {
            // Each triplet is (starting offset, etype, interpretation). Integer division ignores a
            // trailing incomplete triplet.
            int triplets = elemInfo.Length / 3;
            int first = 0;
            while (first < triplets)
            {
                int elementType = elemInfo[first * 3 + 1];
                int interpretation = elemInfo[first * 3 + 2];
                // Removes the ring-order thousands, so 1003 and 2003 both become 3 and 1005
                // becomes 5.
                int kind = elementType % 1000;
                int next = first + 1;
                // For a compound element the interpretation counts its subelement triplets, which
                // belong to it. For example, 1005 with interpretation 2 consumes three triplets.
                if (kind == ElementTypes.CompoundLineString || kind == ElementTypes.CompoundPolygon)
                    next += interpretation;
                if (kind == ElementTypes.Polygon || kind == ElementTypes.CompoundPolygon)
                {
                    // interior rings follow their exterior ring
                    while (next < triplets && elemInfo[next * 3 + 1] / 1000 == 2)
                    {
                        int ringKind = elemInfo[next * 3 + 1] % 1000;
                        // An interior ring that is itself compound (2005) also takes along the
                        // subelement triplets its interpretation counts.
                        next += ringKind == ElementTypes.CompoundPolygon ? 1 + elemInfo[next * 3 + 2] : 1;
                    }
                }
                // This is reached when a compound header claims more subelements than there are
                // triplets left.
                if (next > triplets)
                    throw new InvalidGeometryException(string.Format("SDO_ELEM_INFO.Length = {0}", elemInfo.Length));

                int start = elemInfo[first * 3] - 1;
                // An element's ordinates end where the next element's offset begins; the last
                // element takes the rest of the array.
                int end = next < triplets ? elemInfo[next * 3] - 1 : ordinates.Length;
                int[] elementInfo = new int[(next - first) * 3];
                for (int i = 0; i < elementInfo.Length; i++)
                    elementInfo[i] = i % 3 == 0 ? elemInfo[first * 3 + i] - start : elemInfo[first * 3 + i];
                double[] elementOrdinates = new double[end - start];
                Array.Copy(ordinates, start, elementOrdinates, 0, elementOrdinates.Length);

                SimpleGeometry element;
                switch (kind)
                {
                    case ElementTypes.Point:
                        element = BuildPoint(null, elementInfo, elementOrdinates, dimension);
                        break;
                    case ElementTypes.LineString:
                    case ElementTypes.CompoundLineString:
                        element = BuildLineString(elementInfo, elementOrdinates, dimension);
                        break;
                    case ElementTypes.Polygon:
                    case ElementTypes.CompoundPolygon:
                        element = BuildPolygon(elementInfo, elementOrdinates, dimension);
                        break;
                    default:
                        throw new InvalidGeometryException(string.Format("etype = {0}", elementType));
                }

                // Checks the element against the list's item type, so a line string inside a list
                // of polygons throws and names the list's runtime type.
                if (!(element is T))
                    throw new InvalidGeometryException(string.Format("etype = {0} in a {1}", elementType, compound.GetType().Name));
                compound.Add((T)element);
                // Skips every triplet this element consumed, including its subelements and
                // interior rings.
                first = next;
            }
        }
    }
}
