using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic.Exceptions;
using InvalidGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException;
using Autodesk.Map.IM.Graphic.Properties;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// Converter methods between BDM.NET Geometry and Text Geometry (AGF)
    /// </summary>
    public static class AGFGeometryConverter
    {
        #region Text Geometry to BDM Geometry

        /// <summary>
        /// Builds a BDM geometry object from a text geometry representation.
        /// </summary>
        /// <param name="agfGeometry">The text geometry.</param>
        /// <returns>A BDM geometry object, or null if the text geometry was null or empty.</returns>
        /// <exception cref="ArgumentException">If the geometry specification could not be parsed.</exception>
        [CanBeNull]
        public static Geometry BuildGeometry([CanBeNull]string agfGeometry)
        {
            // Null and "" give null without parsing. A whitespace-only string is not caught here
            // and fails in the parser with an unexpected-end message.
            if (string.IsNullOrEmpty(agfGeometry))
                return null;

            Geometry ret;
            string errorMessage;
            if (!TryParseAgf(agfGeometry, out ret, out errorMessage))
                throw new ArgumentException(errorMessage, "agfGeometry");

            return ret;
        }

        /// <summary>
        /// Tries to parse a text geometry.
        /// </summary>
        /// <param name="agfGeometry">The <see cref="string"/> to parse.</param>
        /// <param name="geometry">The resulting <see cref="Geometry"/> instance. Null if <paramref name="agfGeometry"/> could not be deserialized.</param>
        /// <param name="errorMessage">The error message if parsing <paramref name="agfGeometry"/> failed; otherwise null.</param>
        /// <returns>True if parsing succeeded, and false if it failed.</returns>
        public static bool TryParseAgf([NotNull]string agfGeometry, out Geometry geometry, out string errorMessage)
        {
            // Unlike BuildGeometry, null is a caller error here, not a "no geometry" result.
            if (agfGeometry == null)
                throw new ArgumentNullException("agfGeometry");

            int index = 0;
            if (AgfText(agfGeometry, ref index, out geometry))
            {
                // Trailing whitespace is allowed. Anything else after a complete geometry makes
                // the whole parse fail.
                Whitespace(agfGeometry, ref index);
                if (index >= agfGeometry.Length)
                {
                    errorMessage = null;
                    return true;
                }

                // Clears the geometry so a caller never receives a result when the call reports
                // failure because of trailing text.
                geometry = null;

                int tokenStart = index;
                string nextToken;
                int nextTokenIndex;
                if (!TryFetchToken(agfGeometry, ref index, out nextTokenIndex, out nextToken))
                    nextToken = agfGeometry[tokenStart].ToString();
                errorMessage = string.Format(Resources.AgfExpectedEndOfString, tokenStart, nextToken);
                return false;
            }

            // A failure with the index at the end of the input means the text stopped early, for
            // example "POINT (1 2", rather than containing a bad token.
            if (index >= agfGeometry.Length)
            {
                errorMessage = Resources.AgfUnexpectedEndOfString;
                return false;
            }

            int indexAtError = index;
            string token;
            int nextIndex;
            // The same rule as above applies: a non-letter at the error position is reported as
            // one character.
            if (!TryFetchToken(agfGeometry, ref index, out nextIndex, out token))
                token = agfGeometry[indexAtError].ToString();

            errorMessage = string.Format(Resources.AgfUnexpectedToken, token, indexAtError);
            return false;
        }

        /// <summary>
        /// Reads one tagged geometry starting at index, leaving index just past it on success. On
        /// failure, index marks where parsing stopped, and TryParseAgf uses it for the error
        /// message. Keywords are matched after upper-casing, so "point" and "Point" are accepted.
        /// </summary>
        private static bool AgfText(string input, ref int index, out Geometry geometry)
        {
            int keyword;
            string token;
            if (!TryFetchToken(input, ref index, out keyword, out token))
            {
                geometry = null;
                return false;
            }

            switch (token)
            {
                case "POINT":
                    var dimensionality = OptionalDimensionality(input, ref index);
                    Point point;
                    var result = PointEntity(input, ref index, dimensionality, out point);
                    geometry = point;
                    return result;

                case "LINESTRING":
                    dimensionality = OptionalDimensionality(input, ref index);
                    LineString lineString;
                    result = LineString(input, ref index, dimensionality, out lineString);
                    geometry = lineString;
                    return result;

                case "POLYGON":
                    dimensionality = OptionalDimensionality(input, ref index);
                    Polygon polygon;
                    result = Polygon(input, ref index, dimensionality, out polygon);
                    geometry = polygon;
                    return result;

                case "CURVESTRING":
                    dimensionality = OptionalDimensionality(input, ref index);
                    LineString curveString;
                    result = CurveString(input, ref index, dimensionality, out curveString);
                    geometry = curveString;
                    return result;

                case "CURVEPOLYGON":
                    dimensionality = OptionalDimensionality(input, ref index);
                    Polygon curvePolygon;
                    result = CurvePolygon(input, ref index, dimensionality, out curvePolygon);
                    geometry = curvePolygon;
                    return result;

                case "MULTIPOINT":
                    dimensionality = OptionalDimensionality(input, ref index);
                    MultiPoint multiPoint;
                    result = MultiPoint(input, ref index, dimensionality, out multiPoint);
                    geometry = multiPoint;
                    return result;

                case "MULTILINESTRING":
                    dimensionality = OptionalDimensionality(input, ref index);
                    MultiLineString multiLineString;
                    result = MultiLineString(input, ref index, dimensionality, out multiLineString);
                    geometry = multiLineString;
                    return result;

                case "MULTIPOLYGON":
                    dimensionality = OptionalDimensionality(input, ref index);
                    MultiPolygon multiPolygon;
                    result = MultiPolygon(input, ref index, dimensionality, out multiPolygon);
                    geometry = multiPolygon;
                    return result;

                case "MULTICURVESTRING":
                    dimensionality = OptionalDimensionality(input, ref index);
                    MultiLineString multiCurveString;
                    result = MultiCurveString(input, ref index, dimensionality, out multiCurveString);
                    geometry = multiCurveString;
                    return result;

                case "MULTICURVEPOLYGON":
                    dimensionality = OptionalDimensionality(input, ref index);
                    MultiPolygon multiCurvePolygon;
                    result = MultiCurvePolygon(input, ref index, dimensionality, out multiCurvePolygon);
                    geometry = multiCurvePolygon;
                    return result;

                // GEOMETRYCOLLECTION takes no dimensionality tag of its own; each member carries
                // its own.
                case "GEOMETRYCOLLECTION":
                    Collection collection;
                    result = GeometryCollection(input, ref index, out collection);
                    geometry = collection;
                    return result;

                default:
                    // Rewinds to the start of the unrecognised keyword so the caller's error
                    // message reports where that word begins, not where it ends.
                    index = keyword;
                    geometry = null;
                    return false;
            }
        }

        private static bool PointEntity(string input, ref int index, Dimensionality dimensionality, out Point point)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                point = null;
                return false;
            }

            Point3D coordinates;
            if (!Point(input, ref index, dimensionality, out coordinates))
            {
                point = null;
                return false;
            }

            if (!SpecialCharacter(input, ref index, ')'))
            {
                point = null;
                return false;
            }

            // The result keeps X, Y and Z only.
            point = new Point(coordinates.X, coordinates.Y, coordinates.Z);
            return true;
        }

        private static bool Point(string input, ref int index, Dimensionality dimensionality, out Point3D point)
        {
            double x;
            if (!Double(input, ref index, out x))
            {
                point = new Point3D();
                return false;
            }

            double y;
            if (!Double(input, ref index, out y))
            {
                point = new Point3D();
                return false;
            }

            double z;
            // Z is only read when the tag says it is present. Otherwise it is 0, so an untagged
            // "POINT (1 2)" gets Z=0.
            if (dimensionality == Dimensionality.XYZ || dimensionality == Dimensionality.XYZM)
            {
                if (!Double(input, ref index, out z))
                {
                    point = new Point3D();
                    return false;
                }
            }
            else
            {
                // A Z of 0 is also what GuessDimensionality treats as "no height", so XY input
                // stays XY when written back.
                z = 0;
            }

            double m;
            if (dimensionality == Dimensionality.XYM || dimensionality == Dimensionality.XYZM)
            {
                if (!Double(input, ref index, out m))
                    m = double.NaN;
            }
            else
            {
                m = 0;
            }

            // Numbers beyond those the dimensionality tag asks for are read and dropped. Example:
            // "POINT (1 2 3)" without XYZ parses as X=1, Y=2, Z=0.
            double notSupported;
            while (Double(input, ref index, out notSupported))
            {
            }

            point = new Point3D(x, y, z);

            return true;
        }

        private static bool LineString(string input, ref int index, Dimensionality dimensionality, out LineString ls)
        {
            List<LinePoint> linePoints;
            if (!LineString(input, ref index, dimensionality, out linePoints))
            {
                ls = null;
                return false;
            }

            ls = new LineString(linePoints);
            return true;
        }

        private static bool LineString(string input, ref int index, Dimensionality dimensionality, out List<LinePoint> linePoints)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                linePoints = null;
                return false;
            }

            List<LinePoint> linePointList = new List<LinePoint>();
            do
            {
                Point3D point;
                if (!Point(input, ref index, dimensionality, out point))
                {
                    linePoints = null;
                    return false;
                }

                // Every point of a plain LINESTRING or POLYGON ring is a straight vertex; only
                // curve strings produce arc interpretations.
                linePointList.Add(new LinePoint(point.X, point.Y, point.Z, Interpretations.Straight));
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                linePoints = null;
                return false;
            }

            linePoints = linePointList;
            return true;
        }

        private static bool Polygon(string input, ref int index, Dimensionality dimensionality, out Polygon poly)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                poly = null;
                return false;
            }

            List<List<LinePoint>> polyPointsList = new List<List<LinePoint>>();
            do
            {
                List<LinePoint> linePoints;
                if (!LineString(input, ref index, dimensionality, out linePoints))
                {
                    poly = null;
                    return false;
                }

                polyPointsList.Add(linePoints);
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                poly = null;
                return false;
            }

            // The first ring is the outer boundary and every following ring is added to it as a
            // hole, in text order.
            poly = new Polygon(polyPointsList[0]);
            for (int holeIndex = 1; holeIndex < polyPointsList.Count; ++holeIndex)
            {
                var polygon = new Polygon(polyPointsList[holeIndex]);
                poly.AddHoleUnsafe(polygon);
            }

            return true;
        }

        private static bool CurveString(string input, ref int index, Dimensionality dimensionality, out LineString ls)
        {
            List<LinePoint> linePoints;
            if (!CurveString(input, ref index, dimensionality, out linePoints))
            {
                ls = null;
                return false;
            }

            ls = new LineString(linePoints);
            return true;
        }

        private static bool CurveString(string input, ref int index, Dimensionality dimensionality, out List<LinePoint> linePoints)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                linePoints = null;
                return false;
            }

            List<LinePoint> linePointList = new List<LinePoint>();

            // A curve string starts with one bare point that is the current position for the first
            // segment.
            Point3D point;
            if (!Point(input, ref index, dimensionality, out point))
            {
                linePoints = null;
                return false;
            }

            // This is marked straight; an arc segment that follows re-marks it as the arc start.
            linePointList.Add(new LinePoint(point.X, point.Y, point.Z, Interpretations.Straight));

            // The segment list has its own opening parenthesis after the start point, which is why
            // two closing parentheses are required at the end.
            if (!SpecialCharacter(input, ref index, '('))
            {
                linePoints = null;
                return false;
            }

            do
            {
                int tokenIndex;
                string token;
                // Each segment is a keyword followed by '('. A missing keyword or a missing
                // parenthesis fails here.
                if (!TryFetchToken(input, ref index, out tokenIndex, out token) || !SpecialCharacter(input, ref index, '('))
                {
                    linePoints = null;
                    return false;
                }

                switch (token)
                {
                    // A LINESTRINGSEGMENT segment is equivalent to a LINESTRING instance.
                    case "LINESTRINGSEGMENT":
                        // The points of a straight segment are appended after the current point,
                        // and the last of them becomes the current point for the next segment.
                        do
                        {
                            Point3D point2;
                            if (!Point(input, ref index, dimensionality, out point2))
                            {
                                linePoints = null;
                                return false;
                            }

                            linePointList.Add(new LinePoint(point2.X, point2.Y, point2.Z, Interpretations.Straight));
                        } while (SpecialCharacter(input, ref index, ','));
                        break;

                    // A CIRCULARARCSEGMENT segment uses three points to describe an arc. The segment consists of the current point, which is the first point of the circular arc, the first component in the parameter,
                    // which is the second point of the arc, and the second point of the parameter, which is the end of the arc.
                    case "CIRCULARARCSEGMENT":
                    // ARC is accepted as a second spelling of CIRCULARARCSEGMENT.
                    case "ARC":
                        Point3D midPoint, endPoint;
                        if (!Point(input, ref index, dimensionality, out midPoint)
                            || !SpecialCharacter(input, ref index, ',')
                            || !Point(input, ref index, dimensionality, out endPoint))
                        {
                            linePoints = null;
                            return false;
                        }

                        // The last point already in the list is the arc's start, so it is
                        // re-marked as ArcBegin instead of adding a new point. Because of this,
                        // the writer emits only the midpoint and end point inside
                        // CIRCULARARCSEGMENT.
                        var currentPoint = linePointList[linePointList.Count - 1];
                        currentPoint.Interpretation = Interpretations.ArcBegin;
                        linePointList.Add(new LinePoint(midPoint.X, midPoint.Y, midPoint.Z, Interpretations.ArcMidpoint));
                        linePointList.Add(new LinePoint(endPoint.X, endPoint.Y, endPoint.Z, Interpretations.ArcEnd));
                        break;

                    default:
                        // Rewinds to the unknown segment keyword so the error points at it.
                        index = tokenIndex;
                        linePoints = null;
                        return false;
                }

                // Closes this segment's parameter list before the comma check for the next
                // segment.
                if (!SpecialCharacter(input, ref index, ')'))
                {
                    linePoints = null;
                    return false;
                }
            } while (SpecialCharacter(input, ref index, ','));

            // The first ')' closes the segment list and the second closes the curve string.
            if (!SpecialCharacter(input, ref index, ')') || !SpecialCharacter(input, ref index, ')'))
            {
                linePoints = null;
                return false;
            }

            linePoints = linePointList;
            return true;
        }

        private static bool CurvePolygon(string input, ref int index, Dimensionality dimensionality, out Polygon poly)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                poly = null;
                return false;
            }

            List<List<LinePoint>> polyPointsList = new List<List<LinePoint>>();
            do
            {
                List<LinePoint> linePoints;
                if (!CurveString(input, ref index, dimensionality, out linePoints))
                {
                    poly = null;
                    return false;
                }

                polyPointsList.Add(linePoints);
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                poly = null;
                return false;
            }

            // Same ring rule as for POLYGON: the first curve string is the outer boundary and the
            // rest become holes.
            poly = new Polygon(polyPointsList[0]);
            for (int holeIndex = 1; holeIndex < polyPointsList.Count; ++holeIndex)
            {
                var polygon = new Polygon(polyPointsList[holeIndex]);
                poly.AddHoleUnsafe(polygon);
            }

            return true;
        }

        private static bool MultiPoint(string input, ref int index, Dimensionality dimensionality, out MultiPoint multiPoint)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                multiPoint = null;
                return false;
            }

            var points = new List<Point>();
            do
            {
                Point3D point;
                if (!Point(input, ref index, dimensionality, out point))
                {
                    multiPoint = null;
                    return false;
                }

                points.Add(new Point(point.X, point.Y, point.Z));
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                multiPoint = null;
                return false;
            }

            multiPoint = new MultiPoint(points);
            return true;
        }

        private static bool MultiLineString(string input, ref int index, Dimensionality dimensionality, out MultiLineString multiLineString)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                multiLineString = null;
                return false;
            }

            var lineStrings = new List<LineString>();
            do
            {
                LineString lineString;
                if (!LineString(input, ref index, dimensionality, out lineString))
                {
                    multiLineString = null;
                    return false;
                }

                lineStrings.Add(lineString);
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                multiLineString = null;
                return false;
            }

            multiLineString = new MultiLineString(lineStrings);
            return true;
        }

        private static bool MultiPolygon(string input, ref int index, Dimensionality dimensionality, out MultiPolygon multiPolygon)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                multiPolygon = null;
                return false;
            }

            var polygons = new List<Polygon>();
            do
            {
                Polygon polygon;
                if (!Polygon(input, ref index, dimensionality, out polygon))
                {
                    multiPolygon = null;
                    return false;
                }

                polygons.Add(polygon);
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                multiPolygon = null;
                return false;
            }

            multiPolygon = new MultiPolygon(polygons);
            return true;
        }

        private static bool MultiCurveString(string input, ref int index, Dimensionality dimensionality, out MultiLineString multiLineString)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                multiLineString = null;
                return false;
            }

            var lineStrings = new List<LineString>();
            do
            {
                LineString lineString;
                if (!CurveString(input, ref index, dimensionality, out lineString))
                {
                    multiLineString = null;
                    return false;
                }

                lineStrings.Add(lineString);
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                multiLineString = null;
                return false;
            }

            multiLineString = new MultiLineString(lineStrings);
            return true;
        }

        private static bool MultiCurvePolygon(string input, ref int index, Dimensionality dimensionality, out MultiPolygon multiPolygon)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                multiPolygon = null;
                return false;
            }

            var polygons = new List<Polygon>();
            do
            {
                Polygon polygon;
                if (!CurvePolygon(input, ref index, dimensionality, out polygon))
                {
                    multiPolygon = null;
                    return false;
                }

                polygons.Add(polygon);
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                multiPolygon = null;
                return false;
            }

            multiPolygon = new MultiPolygon(polygons);
            return true;
        }

        private static bool GeometryCollection(string input, ref int index, out Collection collection)
        {
            if (!SpecialCharacter(input, ref index, '('))
            {
                collection = null;
                return false;
            }

            var geometries = new List<SimpleGeometry>();
            do
            {
                Geometry geometry;
                if (!AgfText(input, ref index, out geometry))
                {
                    collection = null;
                    return false;
                }

                // Multi geometries and nested collections are flattened into their simple members,
                // because a Collection holds only SimpleGeometry. Example: "GEOMETRYCOLLECTION
                // (MULTIPOINT (1 2, 3 4))" yields a collection of two points, and writing it back
                // gives two POINT entries rather than a MULTIPOINT.
                if (geometry is SimpleGeometry)
                    geometries.Add((SimpleGeometry)geometry);
                else if (geometry is MultiPoint _)
                    geometries.AddRange(((MultiPoint)geometry).Select(p => (SimpleGeometry)p));
                else if (geometry is MultiLineString _)
                    geometries.AddRange(((MultiLineString)geometry).Select(ls => (SimpleGeometry)ls));
                else if (geometry is MultiPolygon _)
                    geometries.AddRange(((MultiPolygon)geometry).Select(poly => (SimpleGeometry)poly));
                else if (geometry is Collection)
                    geometries.AddRange((Collection)geometry);
                else
                    throw new NotImplementedException();
            } while (SpecialCharacter(input, ref index, ','));

            if (!SpecialCharacter(input, ref index, ')'))
            {
                collection = null;
                return false;
            }

            collection = new Collection(geometries);
            return true;
        }

        private static Dimensionality OptionalDimensionality(string input, ref int index)
        {
            Whitespace(input, ref index);
            var len = input.Length;
            // Reads an optional XY, XYZ, XYM or XYZM tag in any letter case. Without a leading
            // "XY" nothing is consumed and XY is assumed. The letters are matched one by one with
            // no check for a word boundary after them.
            if (index < len - 1 && (input[index] == 'X' || input[index] == 'x') && (input[index + 1] == 'Y' || input[index + 1] == 'y'))
            {
                index = index + 2;
                if (index < len)
                {
                    if (input[index] == 'Z' || input[index] == 'z')
                    {
                        // After "XYZ", a following M or m makes it XYZM. Otherwise the index is
                        // left just past the Z.
                        if (++index < len && (input[index] == 'M' || input[index] == 'm'))
                        {
                            ++index;
                            return Dimensionality.XYZM;
                        }

                        return Dimensionality.XYZ;
                    }

                    if (input[index] == 'M' || input[index] == 'm')
                    {
                        ++index;
                        return Dimensionality.XYM;
                    }
                }
                // "XY" followed by anything other than Z or M, or at the end of the input, is
                // plain XY.
                return Dimensionality.XY;
            }

            return Dimensionality.XY;
        }

        /// <summary>
        /// Skips whitespace before testing the character. The index stays past that whitespace even
        /// when the character does not match, which is harmless because every reader skips
        /// whitespace first.
        /// </summary>
        private static bool SpecialCharacter(string input, ref int index, char c)
        {
            Whitespace(input, ref index);
            if (index >= input.Length || input[index] != c)
                return false;

            ++index;
            return true;
        }

        /// <summary>
        /// Reads one number. A number must start with a digit, '.', '-' or '+', so a letter ends
        /// the number list and starts the next keyword.
        /// </summary>
        private static bool Double(string input, ref int index, out double value)
        {
            Whitespace(input, ref index);
            var len = input.Length;

            var index0 = index;
            if (index0 >= len)
            {
                value = double.NaN;
                return false;
            }

            var ch = input[index0];
            // 'E' and 'e' are allowed only after the first character, which keeps a keyword such
            // as "EMPTY" from being read as a number.
            if (!Char.IsDigit(ch) && ch != '.' && ch != '-' && ch != '+')
            {
                value = double.NaN;
                return false;
            }

            StringBuilder sb = new StringBuilder();
            // Collects the longest run of number characters without checking their order. A run
            // such as "1-2" is then rejected as a whole by TryParse instead of being split into 1
            // and -2.
            do
            {
                sb.Append(ch);
                if (++index >= len)
                    break;

                ch = input[index];
            }
            while (Char.IsDigit(ch) || ch == '.' || ch == '-' || ch == '+' || ch == 'E' || ch == 'e');

            var s = sb.ToString();
            // Invariant culture makes '.' the decimal separator regardless of the machine's
            // locale. Example: "1.5e3" parses to 1500.
            if (!double.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value))
            {
                // On a malformed number the index returns to where the number began, so the error
                // is reported at its start.
                index = index0;
                return false;
            }

            return true;
        }

        private static void Whitespace(string input, ref int index)
        {
            var len = input.Length;
            while (index < len && Char.IsWhiteSpace(input[index]))
                ++index;
        }

        /// <summary>
        /// Reads a run of letters, upper-cased, as a keyword. tokenStart is the position after
        /// leading whitespace, which callers use to rewind and to report errors. Digits or symbols
        /// end the keyword.
        /// </summary>
        private static bool TryFetchToken(string input, ref int index, out int tokenStart, out string token)
        {
            Whitespace(input, ref index);
            var len = input.Length;

            tokenStart = index;
            if (tokenStart >= len)
            {
                token = null;
                return false;
            }

            var ch = input[tokenStart];
            // A non-letter here means no keyword. The index is left after the whitespace so the
            // caller can report that character.
            if (!Char.IsLetter(ch))
            {
                token = null;
                return false;
            }

            StringBuilder sb = new StringBuilder();
            do
            {
                sb.Append(Char.ToUpperInvariant(ch));
                if (++index >= len)
                    break;

                ch = input[index];
            }
            while (Char.IsLetter(ch));

            token = sb.ToString();
            return true;
        }

        #endregion

        /// <summary>
        /// Guesses the dimensionality required to convert the specified geometry to text geometry (AGF) format.
        /// </summary>
        /// <param name="geom">The geometry.</param>
        /// <returns>The suggested dimensionality.</returns>
        public static Dimensionality GuessDimensionality(Geometry geom)
        {
            // Suggests XY or XYZ only, never an M variant. A geometry counts as 3D as soon as any
            // one of its coordinates has a usable non-zero Z.
            if (geom is SimpleGeometry)
                return GuessDimensionality((SimpleGeometry)geom);

            if (geom is MultiPoint _)
                return ((MultiPoint)geom).Any(s => GuessDimensionality(s) == Dimensionality.XYZ) ? Dimensionality.XYZ : Dimensionality.XY;

            if (geom is MultiLineString _)
                return ((MultiLineString)geom).Any(s => GuessDimensionality(s) == Dimensionality.XYZ) ? Dimensionality.XYZ : Dimensionality.XY;

            if (geom is MultiPolygon _)
                return ((MultiPolygon)geom).Any(s => GuessDimensionality(s) == Dimensionality.XYZ) ? Dimensionality.XYZ : Dimensionality.XY;

            if (geom is Collection)
                return ((Collection)geom).Any(s => GuessDimensionality(s) == Dimensionality.XYZ) ? Dimensionality.XYZ : Dimensionality.XY;

            // A bounding cube is 3D if either its minimum or maximum Z is usable and non-zero.
            if (geom is BoundingCube)
            {
                var bc = (BoundingCube)geom;
                return ValidNotZero(bc.MinZ) || ValidNotZero(bc.MaxZ) ? Dimensionality.XYZ : Dimensionality.XY;
            }

            throw new NotImplementedException();
        }

        private static Dimensionality GuessDimensionality(SimpleGeometry geom)
        {
            if (geom is Point _)
                return ValidNotZero(((Point)geom).Z) ? Dimensionality.XYZ : Dimensionality.XY;

            // Polygon is tested before LineString. The later LineString branch would also accept a
            // polygon but would check only the outer ring and skip the holes.
            if (geom is Polygon _)
            {
                var poly = (Polygon)geom;

                foreach (var lp in poly)
                    if (ValidNotZero(lp.Z))
                        return Dimensionality.XYZ;

                // Holes can carry heights even when the outer ring is flat, so each hole is
                // checked as well.
                for (var i = 0; i < poly.HolesCount; ++i)
                {
                    var hole = poly.GetHoleAt(i);
                    foreach (var lp in hole)
                        if (ValidNotZero(lp.Z))
                            return Dimensionality.XYZ;
                }

                return Dimensionality.XY;
            }

            if (geom is LineString _)
            {
                var ls = (LineString)geom;
                foreach (var lp in ls)
                    if (ValidNotZero(lp.Z))
                        return Dimensionality.XYZ;

                return Dimensionality.XY;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Z values of 0, NaN or infinity count as "no height". Only a finite non-zero Z makes a
        /// geometry 3D.
        /// </summary>
        private static bool ValidNotZero(double d)
        {
            return d != 0 && !double.IsNaN(d) && !double.IsInfinity(d);
        }

        #region BDM Geometry to Text Geometry

        /// <summary>
        /// Converts a geometry to a text geometry string.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]Geometry geometry, int noDimensions)
        {
            if (geometry == null)
                return null;
            // Any count other than exactly 2, including 3, 4 or 0, maps to XYZ.
            return ConvertToAgf(geometry, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a geometry to a text geometry string.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]Geometry geometry, Dimensionality dimensionality)
        {
            if (geometry == null)
                throw new ArgumentNullException("geometry");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, geometry, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a geometry to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="geometry">The geometry to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or geometry is null.</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]Geometry geometry, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (geometry == null)
                throw new ArgumentNullException("geometry");

            // Dispatches on the runtime type so a caller holding only a Geometry gets the matching
            // tag.
            if (geometry is SimpleGeometry)
                ConvertToAgfAndAppend(sb, (SimpleGeometry)geometry, dimensionality);
            else if (geometry is MultiPoint _)
                ConvertToAgfAndAppend(sb, (MultiPoint)geometry, dimensionality);
            else if (geometry is MultiLineString _)
                ConvertToAgfAndAppend(sb, (MultiLineString)geometry, dimensionality);
            else if (geometry is MultiPolygon _)
                ConvertToAgfAndAppend(sb, (MultiPolygon)geometry, dimensionality);
            else if (geometry is Collection)
                ConvertToAgfAndAppend(sb, (Collection)geometry, dimensionality);
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// Converts a geometry to a text geometry string.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]SimpleGeometry geometry, Dimensionality dimensionality)
        {
            if (geometry == null)
                throw new ArgumentNullException("geometry");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, geometry, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a simple geometry to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="geometry">The geometry to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or geometry is null.</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]SimpleGeometry geometry, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (geometry == null)
                throw new ArgumentNullException("geometry");

            // Polygon is tested before LineString so that polygons are written as POLYGON or
            // CURVEPOLYGON with their holes, not as a line string.
            if (geometry is Point _)
                ConvertToAgfAndAppend(sb, (Point)geometry, dimensionality);
            else if (geometry is Polygon _)
                ConvertToAgfAndAppend(sb, (Polygon)geometry, dimensionality);
            else if (geometry is LineString _)
                ConvertToAgfAndAppend(sb, (LineString)geometry, dimensionality);
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// Converts a point to a text geometry string.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]Point point, int noDimensions)
        {
            if (point == null)
                return null;
            // Same mapping as the Geometry overload: only 2 gives XY.
            return ConvertToAgf(point, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a point to a text geometry string.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]Point point, Dimensionality dimensionality)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, point, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a point to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="point">The point to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or point is null.</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]Point point, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (point == null)
                throw new ArgumentNullException("point");

            sb.Append("POINT");
            AppendDimensionality(sb, dimensionality);
            // The space before '(' keeps the tag, for example "POINT XYZ", apart from the
            // coordinates.
            sb.Append(" (");
            AppendCoordinates(sb, point, dimensionality);
            sb.Append(')');
        }

        /// <summary>
        /// Converts a LineString to a text geometry string.
        /// </summary>
        /// <param name="ls">The LineString.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]LineString ls, int noDimensions)
        {
            if (ls == null)
                return null;
            // Only 2 gives XY; every other value gives XYZ.
            return ConvertToAgf(ls, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a LineString to a text geometry string.
        /// </summary>
        /// <param name="ls">The LineString.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]LineString ls, Dimensionality dimensionality)
        {
            if (ls == null)
                throw new ArgumentNullException("ls");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, ls, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a LineString to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="ls">The LineString to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or ls is null.</exception>
        /// <exception cref="ArgumentException">If ls is empty or has the form P1, ArcMidpoint, [repeat].</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]LineString ls, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (ls == null)
                throw new ArgumentNullException("ls");

            // An empty line string has no text form, because the parser requires at least one
            // point.
            if (ls.Count == 0)
                throw new ArgumentException("Line string is empty.", "ls");

            // Any arc switches the whole line to CURVESTRING syntax. Straight stretches are then
            // written as LINESTRINGSEGMENT entries.
            if (ls.HasArcs)
            {
                sb.Append("CURVESTRING");
                AppendDimensionality(sb, dimensionality);
                sb.Append(' ');
                AppendCurveString(sb, ls, dimensionality);
            }
            else
            {
                sb.Append("LINESTRING");
                AppendDimensionality(sb, dimensionality);
                sb.Append(' ');
                AppendLineString(sb, ls, dimensionality);
            }
        }

        /// <summary>
        /// Writes the body of a CURVESTRING in the form the parser reads back. The first point
        /// stands alone, followed by a parenthesised list of segments. An arc is recognised only by
        /// a point marked ArcMidpoint, and the point written just before it is taken as the arc's
        /// start. The ArcBegin and ArcEnd marks themselves are not inspected. Example: points A,
        /// M(ArcMidpoint), B, C give "(A (CIRCULARARCSEGMENT (M, B), LINESTRINGSEGMENT (C)))".
        /// </summary>
        private static void AppendCurveString(StringBuilder sb, LineString ls, Dimensionality dimensionality)
        {
            // A curve string needs a start point plus at least one segment point. A single point
            // would leave the segment list empty.
            if (ls.Count < 2)
                throw new ArgumentException("Line string has only one point.", "ls");

            sb.Append('(');
            AppendCoordinates(sb, ls[0], dimensionality);
            sb.Append(" (");

            // Start at index 1, the first point has already been handled above this loop.
            int i = 1;
            do
            {
                // An ArcMidpoint consumes two points, the midpoint and the point after it as the
                // arc end. Any other point opens a run of straight points that lasts until the
                // next ArcMidpoint.
                if (ls[i].Interpretation == Interpretations.ArcMidpoint)
                {
                    // An arc needs an end point after its midpoint, so a midpoint in the last
                    // position cannot be written.
                    if (i + 1 >= ls.Count)
                        throw new ArgumentException("Line string ends with ArcMidpoint.", "ls");

                    sb.Append("CIRCULARARCSEGMENT (");
                    AppendCoordinates(sb, ls[i++], dimensionality);
                    sb.Append(", ");
                    AppendCoordinates(sb, ls[i++], dimensionality);
                    sb.Append("), ");
                }
                else
                {
                    sb.Append("LINESTRINGSEGMENT (");

                    do
                    {
                        AppendCoordinates(sb, ls[i++], dimensionality);
                        sb.Append(", ");
                    } while (i < ls.Count && ls[i].Interpretation != Interpretations.ArcMidpoint);

                    // Removes the trailing ", " left by the loop before closing this segment.
                    sb.Length = sb.Length - 2;
                    sb.Append("), ");
                }
            } while (i < ls.Count);

            // Removes the ", " after the last segment, then closes both the segment list and the
            // curve string.
            sb.Length = sb.Length - 2;
            sb.Append("))");
        }

        /// <summary>
        /// A LineString is enumerated as points, so only coordinates are written and
        /// interpretations are dropped. Callers use this only when no arcs are present.
        /// </summary>
        private static void AppendLineString(StringBuilder sb, LineString ls, Dimensionality dimensionality)
        {
            AppendPointCollection(sb, ls.Select(lp => (Point)lp), dimensionality);
        }

        /// <summary>
        /// Writes "(p1, p2, ...)" and then removes the last ", " so no trailing separator remains.
        /// </summary>
        private static void AppendPointCollection(StringBuilder sb, IEnumerable<Point> points, Dimensionality dimensionality)
        {
            sb.Append('(');
            foreach (Point point in points)
            {
                AppendCoordinates(sb, point, dimensionality);
                sb.Append(", ");
            }
            sb.Length = sb.Length - 2;

            sb.Append(')');
        }

        /// <summary>
        /// Converts a Polygon to a text geometry string.
        /// </summary>
        /// <param name="poly">The Polygon.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]Polygon poly, int noDimensions)
        {
            if (poly == null)
                return null;
            // Only 2 gives XY; every other value gives XYZ.
            return ConvertToAgf(poly, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a Polygon to a text geometry string.
        /// </summary>
        /// <param name="poly">The Polygon.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]Polygon poly, Dimensionality dimensionality)
        {
            if (poly == null)
                throw new ArgumentNullException("poly");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, poly, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a Polygon to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="poly">The Polygon to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or poly is null.</exception>
        /// <exception cref="ArgumentException">If the Polygon has a component empty or a component in non-alternating order.</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]Polygon poly, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (poly == null)
                throw new ArgumentNullException("poly");

            // One arc in the outer ring or any hole switches the whole polygon to CURVEPOLYGON
            // syntax.
            if (poly.HasArcs)
            {
                sb.Append("CURVEPOLYGON");
                AppendDimensionality(sb, dimensionality);
                sb.Append(' ');
                AppendCurvePolygon(sb, poly, dimensionality);
            }
            else
            {
                sb.Append("POLYGON");
                AppendDimensionality(sb, dimensionality);
                sb.Append(' ');
                AppendPolygon(sb, poly, dimensionality);
            }
        }

        /// <summary>
        /// The polygon itself is passed as a line string for its outer ring. The holes follow in
        /// index order, matching the ring order the parser expects, where the first ring is the
        /// outer boundary.
        /// </summary>
        private static void AppendCurvePolygon(StringBuilder sb, Polygon poly, Dimensionality dimensionality)
        {
            sb.Append('(');
            AppendCurveString(sb, poly, dimensionality);
            for (int holeIndex = 0; holeIndex < poly.HolesCount; ++holeIndex)
            {
                sb.Append(", ");
                AppendCurveString(sb, poly.GetHoleAt(holeIndex), dimensionality);
            }
            sb.Append(')');
        }

        /// <summary>
        /// The outer ring comes first, then each hole, separated by ", ", matching the order the
        /// parser uses to rebuild holes.
        /// </summary>
        private static void AppendPolygon(StringBuilder sb, Polygon poly, Dimensionality dimensionality)
        {
            sb.Append('(');
            AppendLineString(sb, poly, dimensionality);
            for (int holeIndex = 0; holeIndex < poly.HolesCount; ++holeIndex)
            {
                sb.Append(", ");
                AppendLineString(sb, poly.GetHoleAt(holeIndex), dimensionality);
            }
            sb.Append(')');
        }

        /// <summary>
        /// Converts a MultiPoint to a text geometry string.
        /// </summary>
        /// <param name="multiPoint">The MultiPoint.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]MultiPoint multiPoint, int noDimensions)
        {
            if (multiPoint == null)
                return null;
            // Only 2 gives XY; every other value gives XYZ.
            return ConvertToAgf(multiPoint, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a MultiPoint to a text geometry string.
        /// </summary>
        /// <param name="multiPoint">The MultiPoint.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]MultiPoint multiPoint, Dimensionality dimensionality)
        {
            if (multiPoint == null)
                throw new ArgumentNullException("multiPoint");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, multiPoint, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a MultiPoint to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="multiPoint">The MultiPoint to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or multiPoint is null.</exception>
        /// <exception cref="ArgumentException">If multiPoint is empty.</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]MultiPoint multiPoint, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (multiPoint == null)
                throw new ArgumentNullException("multiPoint");

            // An empty multi point has no text form because the parser requires at least one
            // point.
            if (multiPoint.Count == 0)
                throw new ArgumentException("Multi point is empty.", "multiPoint");

            sb.Append("MULTIPOINT");
            AppendDimensionality(sb, dimensionality);
            sb.Append(' ');
            AppendPointCollection(sb, multiPoint, dimensionality);
        }

        /// <summary>
        /// Converts a MultiLineString to a text geometry string.
        /// </summary>
        /// <param name="multiLineString">The MultiLineString.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]MultiLineString multiLineString, int noDimensions)
        {
            if (multiLineString == null)
                return null;
            // Only 2 gives XY; every other value gives XYZ.
            return ConvertToAgf(multiLineString, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a MultiLineString to a text geometry string.
        /// </summary>
        /// <param name="multiLineString">The MultiLineString.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]MultiLineString multiLineString, Dimensionality dimensionality)
        {
            if (multiLineString == null)
                throw new ArgumentNullException("multiLineString");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, multiLineString, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a MultiLineString to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="multiLineString">The MultiLineString to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or multiLineString is null.</exception>
        /// <exception cref="ArgumentException">If multiLineString is empty, or if it contains an empty LineString, or if a LineString inside it has the form P1, ArcMidpoint, [repeat].</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]MultiLineString multiLineString, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (multiLineString == null)
                throw new ArgumentNullException("multiLineString");

            if (multiLineString.Count == 0)
                throw new ArgumentException("Multi line string is empty.", "multiLineString");

            // One member with arcs makes the whole geometry MULTICURVESTRING, so straight members
            // are then written as curve strings made only of LINESTRINGSEGMENT entries.
            if (multiLineString.Any(ls => ls.HasArcs))
            {
                sb.Append("MULTICURVESTRING");
                AppendDimensionality(sb, dimensionality);
                sb.Append(" (");
                foreach (LineString ls in multiLineString)
                {
                    AppendCurveString(sb, ls, dimensionality);
                    sb.Append(", ");
                }
                // Removes the ", " after the last member before closing.
                sb.Length = sb.Length - 2;
                sb.Append(')');
            }
            else
            {
                sb.Append("MULTILINESTRING");
                AppendDimensionality(sb, dimensionality);
                sb.Append(" (");
                foreach (LineString ls in multiLineString)
                {
                    AppendLineString(sb, ls, dimensionality);
                    sb.Append(", ");
                }
                // Removes the ", " after the last member before closing.
                sb.Length = sb.Length - 2;
                sb.Append(')');
            }
        }

        /// <summary>
        /// Converts a MultiPolygon to a text geometry string.
        /// </summary>
        /// <param name="multiPolygon">The MultiPolygon.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]MultiPolygon multiPolygon, int noDimensions)
        {
            if (multiPolygon == null)
                return null;
            // Only 2 gives XY; every other value gives XYZ.
            return ConvertToAgf(multiPolygon, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a MultiPolygon to a text geometry string.
        /// </summary>
        /// <param name="multiPolygon">The MultiPolygon.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]MultiPolygon multiPolygon, Dimensionality dimensionality)
        {
            if (multiPolygon == null)
                throw new ArgumentNullException("multiPolygon");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, multiPolygon, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a MultiPolygon to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="multiPolygon">The MultiPolygon to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or multiPolygon is null.</exception>
        /// <exception cref="ArgumentException">If multiPolygon is empty or if a Polygon within it contains a component that is empty or in non-alternating order.</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]MultiPolygon multiPolygon, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (multiPolygon == null)
                throw new ArgumentNullException("multiPolygon");

            if (multiPolygon.Count == 0)
                throw new ArgumentException("Multi polygon is empty.", "multiPolygon");

            // One member polygon with arcs makes the whole geometry MULTICURVEPOLYGON, and every
            // member is written in curve-polygon form.
            if (multiPolygon.Any(poly => poly.HasArcs))
            {
                sb.Append("MULTICURVEPOLYGON");
                AppendDimensionality(sb, dimensionality);
                sb.Append(" (");
                foreach (Polygon poly in multiPolygon)
                {
                    AppendCurvePolygon(sb, poly, dimensionality);
                    sb.Append(", ");
                }
                // Removes the ", " after the last polygon before closing.
                sb.Length = sb.Length - 2;
                sb.Append(')');
            }
            else
            {
                sb.Append("MULTIPOLYGON");
                AppendDimensionality(sb, dimensionality);
                sb.Append(" (");
                foreach (Polygon poly in multiPolygon)
                {
                    AppendPolygon(sb, poly, dimensionality);
                    sb.Append(", ");
                }
                // Removes the ", " after the last polygon before closing.
                sb.Length = sb.Length - 2;
                sb.Append(')');
            }
        }

        /// <summary>
        /// Converts a Collection to a text geometry string.
        /// </summary>
        /// <param name="collection">The Collection.</param>
        /// <param name="noDimensions">This parameter exist for backwards compatibility because there is an older MapConvertToAGF overload which has this parameter. The value 2 gives XY; any other value gives XYZ.</param>
        /// <returns>The text geometry representation, or null if the input parameter is null.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([CanBeNull]Collection collection, int noDimensions)
        {
            if (collection == null)
                return null;
            // Only 2 gives XY; every other value gives XYZ.
            return ConvertToAgf(collection, noDimensions == 2 ? Dimensionality.XY : Dimensionality.XYZ);
        }

        /// <summary>
        /// Converts a Collection to a text geometry string.
        /// </summary>
        /// <param name="collection">The Collection.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <returns>The text geometry representation.</returns>
        [DelegationMethod]
        public static string ConvertToAgf([NotNull]Collection collection, Dimensionality dimensionality)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            StringBuilder sb = new StringBuilder();
            ConvertToAgfAndAppend(sb, collection, dimensionality);
            return sb.ToString();
        }

        /// <summary>
        /// Converts a Collection to text format directly into a StringBuilder.
        /// </summary>
        /// <param name="sb">The StringBuilder to which the geometry should be converted.</param>
        /// <param name="collection">The Collection to be converted.</param>
        /// <param name="dimensionality">The dimensionality. XYM and XYZM will not make the conversion fail, but the M dimensionality will be filled with 0's.</param>
        /// <exception cref="System.ArgumentNullException">If sb or collection is null.</exception>
        /// <exception cref="ArgumentException">If collection is empty or if a geometry within it has a component empty or some other part has invalid data.</exception>
        public static void ConvertToAgfAndAppend([NotNull]StringBuilder sb, [NotNull]Collection collection, Dimensionality dimensionality)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (collection == null)
                throw new ArgumentNullException("collection");

            // An empty collection has no text form because the parser requires at least one
            // member.
            if (collection.Count == 0)
                throw new ArgumentException("Collection is empty.", "collection");

            // No dimensionality tag is written after GEOMETRYCOLLECTION, because the parser does
            // not read one there. Each member gets its own tag from the same dimensionality.
            sb.Append("GEOMETRYCOLLECTION");
            sb.Append(" (");
            foreach (SimpleGeometry geometry in collection)
            {
                ConvertToAgfAndAppend(sb, geometry, dimensionality);
                sb.Append(", ");
            }
            // Removes the ", " after the last member before closing.
            sb.Length = sb.Length - 2;
            sb.Append(')');
        }

        private static void AppendDimensionality(StringBuilder sb, Dimensionality dimensionality)
        {
            // XY writes no tag because the parser treats a missing tag as XY. Values outside the
            // enum are rejected.
            switch (dimensionality)
            {
                case Dimensionality.XY:
                    break;

                case Dimensionality.XYZ:
                    sb.Append(" XYZ");
                    break;

                case Dimensionality.XYM:
                    sb.Append(" XYM");
                    break;

                case Dimensionality.XYZM:
                    sb.Append(" XYZM");
                    break;

                default:
                    throw new ArgumentOutOfRangeException("dimensionality");
            }
        }

        private static void AppendCoordinates(StringBuilder sb, Point point, Dimensionality dimensionality)
        {
            var x = point.X;
            // NaN and infinity are rejected because their text forms could not be read back, since
            // the parser accepts only digits, signs, '.' and exponents.
            if (double.IsNaN(x) || double.IsInfinity(x))
                throw new InvalidGeometryException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidGeometryAdditionalInfo, "x = " + x.ToString("G")));
            // G15 with the invariant culture writes at most 15 significant digits with '.' as the
            // separator. Example: 0.1 + 0.2 is written as "0.3", and 1e20 as "1E+20", which the
            // parser accepts.
            sb.Append(x.ToString("G15", CultureInfo.InvariantCulture));
            sb.Append(' ');

            var y = point.Y;
            if (double.IsNaN(y) || double.IsInfinity(y))
                throw new InvalidGeometryException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidGeometryAdditionalInfo, "y = " + y.ToString("G")));
            sb.Append(y.ToString("G15", CultureInfo.InvariantCulture));

            // Z is written only when asked for. For XY output any height is dropped.
            if (dimensionality == Dimensionality.XYZ || dimensionality == Dimensionality.XYZM)
            {
                sb.Append(' ');
                var z = point.Z;
                if (double.IsNaN(z) || double.IsInfinity(z))
                    throw new InvalidGeometryException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidGeometryAdditionalInfo, "z = " + z.ToString("G")));
                sb.Append(z.ToString("G15", CultureInfo.InvariantCulture));
            }

            if (dimensionality == Dimensionality.XYM || dimensionality == Dimensionality.XYZM)
            {
                // M is always written as 0, because points carry no measure value.
                sb.Append(" 0");
            }
        }

        #endregion

        #region AGF Versions

        /// <summary>
        /// Constrols which dimesions that should be present in a geometry string.
        /// </summary>
        public enum Dimensionality
        {
            /// <summary>No dimensions except x and y are printed.</summary>
            XY,
            /// <summary>x, y and z dimensions are printed.</summary>
            XYZ,
            /// <summary>x, y and m dimensions are printed.</summary>
            XYM,
            /// <summary>x, y, z and m dimensions are printed.</summary>
            XYZM
        }

        #endregion
    }
}
