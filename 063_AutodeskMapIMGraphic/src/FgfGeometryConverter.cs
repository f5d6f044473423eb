using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic.Exceptions;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// FDO-like FGF geometry converter allows to convert geometries to FGF and vice versa without FDO library interaction.
    /// </summary>
    public class FgfGeometryConverter
    {
        /// <summary>
        /// Converts geometry to FGF.
        /// </summary>
        /// <param name="geom"> The geometry to convert. </param>
        /// <param name="noDimensions"> The number of dimensions to write out (2 or 3). </param>
        /// <returns> Array of bytes containing FGF-encoded geometry or null if the conversion failed. </returns>
        /// <remarks> BoundingCube - in case noDimentions are 2 builds up Square Y two-dimensional Polygon from BoundingCube lower and upper bounds, in case noDimentions are 3 throws a NotSupportedException. </remarks>
        public static byte[] ConvertToFgf( Geometry geom, int noDimensions )
        {
            // convert number of dimensions to dimensionality
            Dimensionality dimensionality;
            // The count is checked before the null test, so an unsupported value throws even for a
            // null geometry. The writer only ever emits XY or Z and never M.
            switch( noDimensions )
            {
                case 2:
                    dimensionality = Dimensionality.XY;
                    break;
                case 3:
                    dimensionality = Dimensionality.Z;
                    break;
                default:
                    throw new ArgumentOutOfRangeException( "noDimensions", noDimensions, "Only 2D and 3D are supported." );
            }

            if( geom == null )
            {
                return null;
            }

            SimpleGeometry simple = geom as SimpleGeometry;

            if( simple != null )
            {
                // it is a simple geometry
                return ConvertToFgf( simple, dimensionality );
            }

            BoundingCube bounds = geom as BoundingCube;

            // A bounding cube becomes a closed ring of five points, the first corner repeated at
            // the end: MinX/MinY, MaxX/MinY, MaxX/MaxY, MinX/MaxY. Z bounds are not used.
            if( bounds != null )
            {
                // if it is a bounding cube
                if( noDimensions == 2 )
                {
                    // if 2 dimensions requested writing out as Square Y two-dimensional Polygon
                    Polygon poly = new Polygon( new LinePoint[] {
							new LinePoint( bounds.MinX, bounds.MinY ),
							new LinePoint( bounds.MaxX, bounds.MinY ),
							new LinePoint( bounds.MaxX, bounds.MaxY ),
							new LinePoint( bounds.MinX, bounds.MaxY ),
							new LinePoint( bounds.MinX, bounds.MinY ) } );

                    return ConvertToFgf( poly, dimensionality );
                }
                else
                {
                    // if 3 dimensions requested all were interpreted as NotSupported for now
                    throw new NotSupportedException();
                }
            }

            MultiPoint multiPoint = geom as MultiPoint;

            if( multiPoint != null )
            {
                // if it is MultiPoint
                return ConvertToFgf( multiPoint, dimensionality );
            }

            MultiLineString multiLine = geom as MultiLineString;

            if( multiLine != null )
            {
                // if it is MultiLineString
                return ConvertToFgf( multiLine, dimensionality );
            }

            MultiPolygon multiPolygon = geom as MultiPolygon;

            if( multiPolygon != null )
            {
                // if it is MultiPolygon
                return ConvertToFgf( multiPolygon, dimensionality );
            }

            Collection collection = geom as Collection;

            if( collection != null )
            {
                // if it is a Collection
                return ConvertToFgf( collection, dimensionality );
            }

            // Geometry kinds without a branch above throw; null is returned only for null or empty
            // input.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Dispatching method for simple geometries.
        /// </summary>
        /// <param name="simple"> Simple geometry to convert. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry or null if the conversion failed. </returns>
        private static byte[] ConvertToFgf( SimpleGeometry simple, Dimensionality dimensionality )
        {
            Point pnt = simple as Point;

            if( pnt != null )
            {
                // if it is a Point
                return ConvertToFgf( pnt, dimensionality );
            }

            // Polygon must be tested before LineString. A Polygon is accepted wherever a
            // LineString is expected (it is passed to AnalyzeLineString), so the LineString cast
            // would also succeed for it.
            Polygon poly = simple as Polygon;

            if( poly != null )
            {
                // if it is a Polygon
                return ConvertToFgf( poly, dimensionality );
            }

            LineString line = simple as LineString;

            if( line != null )
            {
                // if it is a LineString
                return ConvertToFgf( line, dimensionality );
            }

            throw new NotImplementedException();
        }

        #region Point

        /// <summary>
        /// Converts point to FGF.
        /// </summary>
        /// <param name="point"> Point to be converted. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry. </returns>
        private static byte[] ConvertToFgf( Point point, Dimensionality dimensionality )
        {
            int noDimentions = GetNoDimensions( dimensionality );

            // Type and dimensionality take 8 bytes, so a 2D point takes 8 + 16 = 24 bytes and a 3D
            // point 32.
            byte[] array = new byte[8 + ( noDimentions << 3 )];
            int position = 0;

            WriteInt32( array, ref position, (int)GeomType.Point ); // GeomType (4)
            WriteInt32( array, ref position, (int)dimensionality ); // Dimentionality

            WriteCoordinates( array, ref position, point, dimensionality ); // PointModel

            return array;
        }

        #endregion

        #region LineString

        /// <summary>
        /// Converts line string to FGF.
        /// </summary>
        /// <param name="line"> LineString to convert. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry. </returns>
        private static byte[] ConvertToFgf( LineString line, Dimensionality dimensionality )
        {
            // no need to convert
            if( line.Count == 0 )
            {
                // An empty line encodes to null rather than to an empty record. Inside a
                // collection this makes the whole collection null.
                return null;
            }

            // get number of dimensions
            int noDimentions = GetNoDimensions( dimensionality );

            // analyze the linestring
            List<KeyValuePair<CurveElementType, int>> elements = AnalyzeLineString( line );

            // Reached for a single-point line, for an arc missing its end point, or for an
            // unexpected interpretation.
            if( elements.Count == 0 )
            {
                throw new InvalidLineStringGeometryException();
            }

            byte[] array;
            int position = 0;

            // optimization check if linestring consist of single linearcurve element
            if( elements.Count == 1 && elements[0].Key == CurveElementType.LineString )
            {
                int noPoints = line.Count;

                // Linest.. (12 bytes + 1 point size * no_dimentions * no_points)
                array = new byte[12 + ( noDimentions << 3 ) * noPoints];

                WriteInt32( array, ref position, (int)GeomType.LineString );
                WriteInt32( array, ref position, (int)dimensionality );

                WriteLinearString( array, ref position, line, dimensionality ); // no need to write count again
            }
            else
            {
                int noBytes = CalculateNeededBytes( line, elements, noDimentions );

                // Curvestr.. (12 bytes + 1 point size * no_dimentions + curveelement size * no_elements)
                array = new byte[8 + ( noDimentions << 3 ) + 4 + noBytes];

                WriteInt32( array, ref position, (int)GeomType.CurveString );
                WriteInt32( array, ref position, (int)dimensionality );

                WriteCurveString( array, ref position, line, elements, dimensionality );
            }

            return array;
        }

        /// <summary>
        /// Analyzes the specified line string to create a list of elements that can be written as FGF or CurveString.
        /// </summary>
        /// <param name="ls"> LineString to analyze. </param>
        /// <returns> List of pairs where each element has corresponding element type and start position in line string. </returns>
        private static List<KeyValuePair<CurveElementType, int>> AnalyzeLineString( LineString ls )
        {
            // Example: points [Straight, Straight, ArcBegin, ArcMidpoint, ArcEnd, Straight] give
            // (LineString, 1), (CircularArc, 3), (LineString, 5). Each element runs from its start
            // index up to the next element's start, and the last one runs to the end of the
            // string.
            List<KeyValuePair<CurveElementType, int>> elements = new List<KeyValuePair<CurveElementType, int>>();
            int i = 0;
            int count = ls.Count;

            // Starts from a value no element type has, so the first straight point always opens a
            // linear element. After an arc, currentType is CircularArc, so the next straight point
            // opens a new linear element and does not extend the earlier one.
            CurveElementType currentType = (CurveElementType)( int.MinValue );

            // assuming ArcBegin is last point in arc so we just skip it
            while( ++i < count )
            {
                Interpretations interpretation = ls[i].Interpretation;

                // Only Straight, ArcBegin and ArcMidpoint are expected here. ArcEnd is consumed by
                // the ArcMidpoint branch, so an ArcEnd reached directly, or any other value, falls
                // to the last branch and empties the list.
                if( interpretation == Interpretations.Straight || interpretation == Interpretations.ArcBegin )
                {
                    // if the point has the linear interpretation
                    if( currentType != CurveElementType.LineString )
                    {
                        currentType = CurveElementType.LineString;

                        // if it is the first linear payload add linear element
                        elements.Add( new KeyValuePair<CurveElementType, int>( CurveElementType.LineString, i ) );
                    }

                    // it has the same type as previous one skipping
                    continue;
                }
                else if( interpretation == Interpretations.ArcMidpoint )
                {
                    // if the point has the arc interpretation
                    currentType = CurveElementType.CircularArc;

                    // add arc element
                    elements.Add( new KeyValuePair<CurveElementType, int>( CurveElementType.CircularArc, i ) );

                    // An arc element covers the midpoint at i and the end point at i + 1. This
                    // step skips the end point, so the next loop step lands on the point after it.
                    // If the string stops right after a midpoint, the arc has no end point and the
                    // empty list reports the failure.
                    if( ++i >= count )
                    {
                        // if additional point ( ArcEnd ) is required for arc but linestring ended clear elements to throw exception
                        elements.Clear();
                        return elements;
                    }

                    continue;
                }
                else
                {
                    // oops, something went wrong, clear elements and bail out
                    elements.Clear();
                    return elements;
                }
            }

            return elements;
        }

        /// <summary>
        /// Calculates number of bytes required to hold series of line string segments (curve elements).
        /// </summary>
        /// <param name="line"> LineString the segments are from. </param>
        /// <param name="elements"> List of segments populated by one of AnalyzeLineString methods. </param>
        /// <param name="noDimensions"> The number of dimensions. </param>
        /// <returns> The number of bytes. </returns>
        private static int CalculateNeededBytes( LineString line, List<KeyValuePair<CurveElementType, int>> elements, int noDimensions )
        {
            // Example in 2D for the six-point analysis above: the linear element at 1 holds points
            // 1 and 2, giving 8 + 16 * 2 = 40. The arc gives 4 + 32 = 36. The linear element at 5
            // holds one point, giving 8 + 16 = 24. The total is 100. The start point and the
            // element count are not included; callers add them.
            int noBytes = 0;
            int lastElement = elements.Count - 1;

            for( int i = 0; i <= lastElement; ++i )
            {
                switch( elements[i].Key )
                {
                    case CurveElementType.CircularArc:
                        // An arc element is its type word plus midpoint and end point: 4 + 2 *
                        // dims * 8 bytes, which is 36 in 2D and 52 in 3D.
                        noBytes += 4 + ( noDimensions << 4 );
                        continue;
                    case CurveElementType.LineString:
                        // Uses the same boundary rule as WriteCurveString. If the two differ, the
                        // buffer size and the bytes written no longer match.
                        int noLinearPoints = i == lastElement
                                                 ? line.Count - elements[i].Value
                                                 : elements[i + 1].Value - elements[i].Value;

                        // A linear element is its type word and point count (8 bytes) followed by
                        // its own points.
                        noBytes += 8 + ( noDimensions << 3 ) * noLinearPoints;
                        continue;
                    default:
                        throw new NotImplementedException();
                }
            }

            return noBytes;
        }

        /// <summary>
        /// Writes linear string to FGF.
        /// </summary>
        /// <param name="array"> Array to write. </param>
        /// <param name="position"> Position in array to start writing. </param>
        /// <param name="ring"> LineString to write. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        private static void WriteLinearString( byte[] array, ref int position, LineString ring, Dimensionality dimensionality )
        {
            int noPoints = ring.Count;

            // The point count comes before the coordinates and is the only count in a plain
            // LineString or ring.
            WriteInt32( array, ref position, noPoints );

            for( int i = 0; i < noPoints; ++i )
            {
                WriteCoordinates( array, ref position, ring[i], dimensionality );
            }
        }

        /// <summary>
        /// Writes complete linestring to FGF as curvestring.
        /// </summary>
        /// <param name="array"> Array to write. </param>
        /// <param name="position"> Position in array to start writing. </param>
        /// <param name="ring"> LineString to write. </param>
        /// <param name="elements"> List of segments populated by one of AnalyzeLineString methods. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        private static void WriteCurveString( byte[] array, ref int position, LineString ring, List<KeyValuePair<CurveElementType, int>> elements, Dimensionality dimensionality )
        {
            // The start point is written once for the whole curve, and each element then carries
            // only the points after it.
            WriteCoordinates( array, ref position, ring[0], dimensionality );

            WriteInt32( array, ref position, elements.Count );

            int lastElement = elements.Count - 1;

            for( int i = 0; i <= lastElement; ++i )
            {
                // An element ends where the next one starts, and the last one ends at the string's
                // end. This must match CalculateNeededBytes.
                int endPlusOne = i == lastElement ? ring.Count : elements[i + 1].Value;
                WriteCurveStringElement( array, ref position, ring, elements[i].Key, elements[i].Value, endPlusOne, dimensionality );
            }
        }

        /// <summary>
        /// Writes a particular curve element to FGF as part of CurveString.
        /// </summary>
        /// <param name="array"> Array to write. </param>
        /// <param name="position"> Position in array to start writing. </param>
        /// <param name="line"> LineString segment belongs to. </param>
        /// <param name="type"> Type of segment element. </param>
        /// <param name="start"> Start position of element in LineString. </param>
        /// <param name="endPlusOne"> End position of element in LineString +1. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        private static void WriteCurveStringElement( byte[] array, ref int position, LineString line, CurveElementType type, int start, int endPlusOne, Dimensionality dimensionality )
        {
            switch( type )
            {
                case CurveElementType.CircularArc:
                    WriteInt32( array, ref position, (int)CurveElementType.CircularArc );

                    // For an arc, start is the midpoint and start + 1 is the end point. The arc's
                    // first point is already in the output as the start point or the last point of
                    // the previous element.
                    WriteCoordinates( array, ref position, line[start], dimensionality );
                    WriteCoordinates( array, ref position, line[start + 1], dimensionality );
                    return;
                case CurveElementType.LineString:
                    WriteInt32( array, ref position, (int)CurveElementType.LineString );

                    int noPoints = endPlusOne - start;
                    WriteInt32( array, ref position, noPoints );

                    for( int i = start; i < endPlusOne; ++i )
                    {
                        WriteCoordinates( array, ref position, line[i], dimensionality );
                    }
                    return;
                default:
                    throw new NotImplementedException();
            }
        }

        #endregion

        #region Polygon

        /// <summary>
        /// Converts polygon to FGF.
        /// </summary>
        /// <param name="polygon"> Polygon to be converted. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry. </returns>
        private static byte[] ConvertToFgf( Polygon polygon, Dimensionality dimensionality )
        {
            if( polygon.Count == 0 )
            {
                return null;
            }

            List<KeyValuePair<CurveElementType, int>> elements = AnalyzeLineString( polygon );

            // When true, every ring is written in the CurvePolygon form. The outer ring alone sets
            // it if it holds an arc or cannot be analyzed.
            bool convertToLinear = elements.Count != 1 || elements[0].Key != CurveElementType.LineString;

            int noHoles = polygon.HolesCount;
            List<KeyValuePair<CurveElementType, int>>[] holeElements = noHoles == 0 ? null : new List<KeyValuePair<CurveElementType, int>>[noHoles];

            for( int i = 0; i < noHoles; ++i )
            {
                Polygon hole = polygon.GetHoleAt( i );

                if( hole.Count == 0 )
                {
                    // An empty hole makes the whole polygon encode to null.
                    return null;
                }

                List<KeyValuePair<CurveElementType, int>> elements2 = AnalyzeLineString( hole );

                // One curved ring is enough to switch every ring to the curve form, straight rings
                // included, since a Polygon record carries only linear rings.
                if( elements2.Count != 1 || elements2[0].Key != CurveElementType.LineString )
                {
                    convertToLinear = true;
                }

                holeElements[i] = elements2;
            }

            int noDimentions = GetNoDimensions( dimensionality );
            byte[] array;
            int position = 0;

            if( convertToLinear )
            {
                // 12 bytes cover type, dimensionality and ring count. Each ring then adds its
                // start point, element count and elements. Holes add the same amount without the
                // 12-byte header.
                int noBytes = 12 + ( noDimentions << 3 ) + 4 + CalculateNeededBytes( polygon, elements, noDimentions );

                for( int i = 0; i < noHoles; ++i )
                {
                    noBytes += ( noDimentions << 3 ) + 4 + CalculateNeededBytes( polygon.GetHoleAt( i ), holeElements[i], noDimentions );
                }

                array = new byte[noBytes];

                WriteInt32( array, ref position, (int)GeomType.CurvePolygon );
                WriteInt32( array, ref position, (int)dimensionality );
                WriteInt32( array, ref position, 1 + noHoles );

                WriteCurveString( array, ref position, polygon, elements, dimensionality );

                for( int i = 0; i < noHoles; ++i )
                {
                    WriteCurveString( array, ref position, polygon.GetHoleAt( i ), holeElements[i], dimensionality );
                }
            }
            else
            {
                // 16 bytes cover type, dimensionality, ring count and the outer ring's point
                // count. A 2D ring of 5 points with a 4-point hole takes 16 + 80 + 4 + 64 = 164
                // bytes.
                int noBytes = 16 + ( noDimentions << 3 ) * polygon.Count;

                for( int i = 0; i < noHoles; ++i )
                {
                    noBytes += 4 + ( noDimentions << 3 ) * polygon.GetHoleAt( i ).Count;
                }

                array = new byte[noBytes];

                WriteInt32( array, ref position, (int)GeomType.Polygon );
                WriteInt32( array, ref position, (int)dimensionality );
                WriteInt32( array, ref position, 1 + polygon.HolesCount );

                WriteLinearString( array, ref position, polygon, dimensionality );

                for( int i = 0; i < noHoles; ++i )
                {
                    WriteLinearString( array, ref position, polygon.GetHoleAt( i ), dimensionality );
                }
            }

            return array;
        }

        #endregion

        #region MultiPoint

        /// <summary>
        /// Converts multi point to FGF.
        /// </summary>
        /// <param name="multiPoint"> Multi point to be converted. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry. </returns>
        private static byte[] ConvertToFgf( MultiPoint multiPoint, Dimensionality dimensionality )
        {
            int noDimentions = GetNoDimensions( dimensionality );
            int noPoints = multiPoint.Count;

            if( noPoints == 0 )
            {
                return null;
            }

            // A MultiPoint has no shared dimensionality. Each point is a full Point record with
            // its own 8-byte header, so three 2D points take 8 + 24 * 3 = 80 bytes.
            byte[] array = new byte[8 + ( 8 + ( noDimentions << 3 ) ) * noPoints];
            int position = 0;

            WriteInt32( array, ref position, (int)GeomType.MultiPoint ); // GeomType (4)
            WriteInt32( array, ref position, noPoints ); // no_points

            for( int i = 0; i < noPoints; ++i )
            {
                Point point = multiPoint[i];

                WriteInt32( array, ref position, (int)GeomType.Point );
                WriteInt32( array, ref position, (int)dimensionality );

                WriteCoordinates( array, ref position, point, dimensionality );
            }

            return array;
        }

        #endregion

        #region MultiLineString

        /// <summary>
        /// Converts multi line string to FGF.
        /// </summary>
        /// <param name="multiLine"> Multi line string to be converted. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry. </returns>
        private static byte[] ConvertToFgf( MultiLineString multiLine, Dimensionality dimensionality )
        {
            int noLines = multiLine.Count;

            if( noLines == 0 )
            {
                return null;
            }

            bool convertToCurve = false;
            List<KeyValuePair<CurveElementType, int>>[] elements = new List<KeyValuePair<CurveElementType, int>>[noLines];

            for( int i = 0; i < noLines; ++i )
            {
                LineString line = multiLine[i];

                if( line.Count == 0 )
                {
                    return null;
                }

                List<KeyValuePair<CurveElementType, int>> linestring = AnalyzeLineString( line );

                // As with polygons, one curved line switches every member to CurveString.
                if( linestring.Count != 1 || linestring[0].Key != CurveElementType.LineString )
                {
                    convertToCurve = true;
                }

                elements[i] = linestring;
            }

            int noDimentions = GetNoDimensions( dimensionality );
            byte[] array;
            int position = 0;

            if( convertToCurve )
            {
                int noBytes = 8;

                for( int i = 0; i < noLines; ++i )
                {
                    // Per line: 8 bytes for its own type and dimensionality, plus the CurveString
                    // body.
                    noBytes += 8 + ( noDimentions << 3 ) + 4 + CalculateNeededBytes( multiLine[i], elements[i], noDimentions );
                }

                array = new byte[noBytes];

                WriteInt32( array, ref position, (int)GeomType.MultiCurveString );
                WriteInt32( array, ref position, noLines );

                for( int i = 0; i < noLines; ++i )
                {
                    WriteInt32( array, ref position, (int)GeomType.CurveString );
                    WriteInt32( array, ref position, (int)dimensionality );

                    WriteCurveString( array, ref position, multiLine[i], elements[i], dimensionality );
                }
            }
            else
            {
                int noBytes = 8;

                for( int i = 0; i < noLines; ++i )
                {
                    // 12 bytes per line cover type, dimensionality and point count.
                    noBytes += 12 + ( noDimentions << 3 ) * multiLine[i].Count;
                }

                array = new byte[noBytes];

                WriteInt32( array, ref position, (int)GeomType.MultiLineString );
                WriteInt32( array, ref position, noLines );

                for( int i = 0; i < noLines; ++i )
                {
                    WriteInt32( array, ref position, (int)GeomType.LineString );
                    WriteInt32( array, ref position, (int)dimensionality );

                    WriteLinearString( array, ref position, multiLine[i], dimensionality );
                }
            }

            return array;
        }

        #endregion

        #region MultiPolygon

        /// <summary>
        /// Converts multi polygon to FGF.
        /// </summary>
        /// <param name="multiPolygon"> Multi polygon to be converted. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry. </returns>
        private static byte[] ConvertToFgf( MultiPolygon multiPolygon, Dimensionality dimensionality )
        {
            int noPolygons = multiPolygon.Count;

            if( noPolygons == 0 )
            {
                return null;
            }

            bool convertToCurve = false;
            List<KeyValuePair<CurveElementType, int>>[][] elements = new List<KeyValuePair<CurveElementType, int>>[noPolygons][];

            for( int i = 0; i < noPolygons; ++i )
            {
                Polygon polygon = multiPolygon[i];

                if( polygon.Count == 0 )
                {
                    return null;
                }

                int noHoles = polygon.HolesCount;
                // Index 0 holds the outer ring's elements and index j + 1 those of hole j. Length
                // therefore equals the ring count written later.
                List<KeyValuePair<CurveElementType, int>>[] holeElements = new List<KeyValuePair<CurveElementType, int>>[noHoles + 1];

                List<KeyValuePair<CurveElementType, int>> elements2 = AnalyzeLineString( polygon );

                // Any curved ring in any polygon switches every polygon to the curve form.
                if( elements2.Count != 1 || elements2[0].Key != CurveElementType.LineString )
                {
                    convertToCurve = true;
                }

                holeElements[0] = elements2;

                for( int j = 0; j < noHoles; ++j )
                {
                    Polygon hole = polygon.GetHoleAt( j );
                    if( hole.Count == 0 )
                    {
                        return null;
                    }

                    List<KeyValuePair<CurveElementType, int>> elements3 = AnalyzeLineString( hole );

                    if( elements3.Count != 1 || elements3[0].Key != CurveElementType.LineString )
                    {
                        convertToCurve = true;
                    }

                    holeElements[j + 1] = elements3;
                }

                elements[i] = holeElements;
            }

            int noDimentions = GetNoDimensions( dimensionality );
            byte[] array;
            int position = 0;

            if( convertToCurve )
            {
                int noBytes = 8;

                for( int i = 0; i < noPolygons; ++i )
                {
                    Polygon polygon = multiPolygon[i];
                    List<KeyValuePair<CurveElementType, int>>[] polygonElements = elements[i];
                    int noHoles = polygon.HolesCount;

                    // 12 bytes per polygon cover type, dimensionality and ring count.
                    noBytes += 12;
                    noBytes += ( noDimentions << 3 ) + 4 + CalculateNeededBytes( polygon, polygonElements[0], noDimentions );

                    for( int j = 0; j < noHoles; ++j )
                    {
                        noBytes += ( noDimentions << 3 ) + 4 + CalculateNeededBytes( polygon.GetHoleAt( j ), polygonElements[j + 1], noDimentions );
                    }
                }

                array = new byte[noBytes];

                WriteInt32( array, ref position, (int)GeomType.MultiCurvePolygon );
                WriteInt32( array, ref position, noPolygons );

                for( int i = 0; i < noPolygons; ++i )
                {
                    Polygon polygon = multiPolygon[i];
                    List<KeyValuePair<CurveElementType, int>>[] polygonElements = elements[i];

                    WriteInt32( array, ref position, (int)GeomType.CurvePolygon );
                    WriteInt32( array, ref position, (int)dimensionality );
                    // Equals 1 + HolesCount because of how holeElements was sized.
                    WriteInt32( array, ref position, polygonElements.Length );

                    WriteCurveString( array, ref position, polygon, polygonElements[0], dimensionality );

                    for( int j = 0; j < polygon.HolesCount; ++j )
                    {
                        WriteCurveString( array, ref position, polygon.GetHoleAt( j ), polygonElements[j + 1], dimensionality );
                    }
                }
            }
            else
            {
                int noBytes = 8;

                for( int i = 0; i < noPolygons; ++i )
                {
                    Polygon polygon = multiPolygon[i];

                    // Per polygon: 12 bytes for type, dimensionality and ring count, then 4 bytes
                    // per ring for its point count.
                    noBytes += 12;
                    noBytes += 4 + ( noDimentions << 3 ) * polygon.Count;

                    for( int j = 0; j < polygon.HolesCount; ++j )
                    {
                        noBytes += 4 + ( noDimentions << 3 ) * polygon.GetHoleAt( j ).Count;
                    }
                }

                array = new byte[noBytes];

                WriteInt32( array, ref position, (int)GeomType.MultiPolygon );
                WriteInt32( array, ref position, noPolygons );

                for( int i = 0; i < noPolygons; ++i )
                {
                    Polygon polygon = multiPolygon[i];

                    WriteInt32( array, ref position, (int)GeomType.Polygon );
                    WriteInt32( array, ref position, (int)dimensionality );
                    WriteInt32( array, ref position, 1 + polygon.HolesCount );

                    WriteLinearString( array, ref position, polygon, dimensionality );

                    for( int j = 0; j < polygon.HolesCount; ++j )
                    {
                        WriteLinearString( array, ref position, polygon.GetHoleAt( j ), dimensionality );
                    }
                }
            }

            return array;
        }

        #endregion

        #region MultiGeometry

        /// <summary>
        /// Converts collection to FGF.
        /// </summary>
        /// <param name="collection"> Collection to be converted. </param>
        /// <param name="dimensionality"> The dimensionality of geometry to write. </param>
        /// <returns> Array of bytes containing FGF-encoded geometry. </returns>
        private static byte[] ConvertToFgf( Collection collection, Dimensionality dimensionality )
        {
            int noGeoms = collection.Count;

            if( noGeoms == 0 )
            {
                return null;
            }

            byte[][] fgfGeoms = new byte[noGeoms][];
            int noBytes = 0;

            for( int i = 0; i < noGeoms; ++i )
            {
                // Members go through the simple-geometry dispatch. Each becomes a complete FGF
                // record with its own header, so the arrays are appended unchanged. Any member
                // that encodes to null makes the whole collection null.
                byte[] array = ConvertToFgf( collection[i], dimensionality );

                if( array == null )
                {
                    return null;
                }

                noBytes += array.Length;
                fgfGeoms[i] = array;
            }

            // 8 bytes cover type and member count. No member lengths are stored, so a reader has
            // to parse each member to find the next.
            byte[] temp = new byte[8 + noBytes];
            int position = 0;

            WriteInt32( temp, ref position, (int)GeomType.MultiGeometry );
            WriteInt32( temp, ref position, noGeoms );

            for( int i = 0; i < noGeoms; ++i )
            {
                // converted sub-geometry
                byte[] geom = fgfGeoms[i];

                // copy sub geometry to resulting array
                geom.CopyTo( temp, position );
                position += geom.Length;
            }

            return temp;
        }
        #endregion

        /// <summary>
        /// Builds geometry from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <returns> Geometry decoded based on FGF or null if supplied data cannot be converted. </returns>
        public static Geometry BuildGeometry( byte[] fgfGeom )
        {
            if( fgfGeom == null || fgfGeom.Length == 0 )
            {
                return null;
            }

            int index = 0;
            Geometry geometry = ReadGeometry( fgfGeom, ref index );

            return geometry;
        }

        #region Read

        /// <summary>
        /// Reads geometry from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> Geometry decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static Geometry ReadGeometry( byte[] fgfGeom, ref int index )
        {
            // The first 4 bytes select the record type; index then points at the type-specific
            // body.
            switch( (GeomType)ReadInt32( fgfGeom, ref index ) )
            {
                // None yields null without reading further.
                case GeomType.None:
                    return null;
                case GeomType.Point:
                    return ReadPoint( fgfGeom, ref index );
                case GeomType.LineString:
                    return ReadLineString( fgfGeom, ref index );
                case GeomType.CurveString:
                    return ReadCurveString( fgfGeom, ref index );
                case GeomType.Polygon:
                    return ReadPolygon( fgfGeom, ref index );
                case GeomType.CurvePolygon:
                    return ReadCurvePolygon( fgfGeom, ref index );
                case GeomType.MultiPoint:
                    return ReadMultiPoint( fgfGeom, ref index );
                case GeomType.MultiLineString:
                    return ReadMultiLineString( fgfGeom, ref index );
                case GeomType.MultiCurveString:
                    return ReadMultiCurveString( fgfGeom, ref index );
                case GeomType.MultiPolygon:
                    return ReadMultiPolygon( fgfGeom, ref index );
                case GeomType.MultiCurvePolygon:
                    return ReadMultiCurvePolygon( fgfGeom, ref index );
                case GeomType.MultiGeometry:
                    return ReadMultiGeometry( fgfGeom, ref index );
                default:
                    // Unknown types throw, because the length of their body is not known and the
                    // rest of the data cannot be located.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Reads Point from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> Point decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static Point ReadPoint( byte[] fgfGeom, ref int index )
        {
            Dimensionality dimensionality = (Dimensionality)ReadInt32( fgfGeom, ref index );
            Point point;

            // read only X and Y
            double m1 = ReadDouble( fgfGeom, ref index );
            double m2 = ReadDouble( fgfGeom, ref index );

            // Z is bit 0 and M is bit 1, so XYZM reads X, Y and Z and then skips M.
            if( ( dimensionality & Dimensionality.Z ) == 0 )
            {
                // just build a two dimensional point
                point = new Point( m1, m2 );
            }
            else
            {
                // read third dimension and build three dimensional point
                double m3 = ReadDouble( fgfGeom, ref index );

                point = new Point( m1, m2, m3 );
            }

            if( ( dimensionality & Dimensionality.M ) != 0 )
            {
                index += 8; // just move position as M is not supported
            }

            return point;
        }

        /// <summary>
        /// Reads LineString from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> LineString decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static LineString ReadLineString( byte[] fgfGeom, ref int index )
        {
            Dimensionality dimensionality = (Dimensionality)ReadInt32( fgfGeom, ref index );

            int linePointsCount = ReadInt32( fgfGeom, ref index );

            // Checked before allocating, so a corrupt count cannot request an oversized array.
            CheckPointCount( fgfGeom, index, linePointsCount );

            LinePoint[] linePoints = new LinePoint[linePointsCount];

            // read all the points we need
            for( int i = 0; i < linePointsCount; i++ )
            {
                // all points in LineString usually have straight interpretation
                // so we specify default Interpretations.Straight as interpretation for all points
                linePoints[i] = ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.Straight );
            }

            return new LineString( linePoints );
        }

        /// <summary>
        /// Reads CurveString from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> LineString decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static LineString ReadCurveString( byte[] fgfGeom, ref int index )
        {
            Dimensionality dimensionality = (Dimensionality)ReadInt32( fgfGeom, ref index );

            // The first point is the shared start point of the whole curve; every element after it
            // adds only its own points.
            List<LinePoint> points = new List<LinePoint>();

            // first point in CurveString is always start point so we specify it as such
            points.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.Straight ) );

            int numCurveElements = ReadInt32( fgfGeom, ref index );

            for( int i = 0; i < numCurveElements; i++ )
            {
                CurveElementType elementType = (CurveElementType)ReadInt32( fgfGeom, ref index );

                switch( elementType )
                {
                    // An FGF arc stores only its midpoint and end point. Its start is the point
                    // read just before, so that point is retagged ArcBegin. This is the inverse of
                    // the writer, where ArcBegin closes the preceding linear run.
                    case CurveElementType.CircularArc:
                        // get last point in lineString and mark it as arc begin
                        points[points.Count - 1].Interpretation = Interpretations.ArcBegin;

                        // mark 2 points as circular arc interpretation
                        points.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.ArcMidpoint ) );
                        points.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.ArcEnd ) );
                        break;
                    case CurveElementType.LineString:
                        // A linear element's points follow the previous element's last point, and
                        // the start point is not repeated.
                        int count = ReadInt32( fgfGeom, ref index );

                        // mark the rest of points as straight
                        for( int k = 0; k < count; k++ )
                        {
                            points.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.Straight ) );
                        }
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            return new LineString( points );
        }

        /// <summary>
        /// Reads Polygon from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> Polygon decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static Polygon ReadPolygon( byte[] fgfGeom, ref int index )
        {
            Dimensionality dimensionality = (Dimensionality)ReadInt32( fgfGeom, ref index );

            int noRings = ReadInt32( fgfGeom, ref index );

            // A polygon with no rings decodes to null.
            if( noRings == 0 )
            {
                return null;
            }

            Polygon polygon = ReadLinearRing( fgfGeom, ref index, dimensionality );

            // Ring 0 is the outer boundary, and every later ring becomes a hole in file order.
            for( int i = 1; i < noRings; ++i )
            {
                Polygon hole = ReadLinearRing( fgfGeom, ref index, dimensionality );
                polygon.AddHoleUnsafe( hole );
            }

            return polygon;
        }

        /// <summary>
        /// Reads linear ring from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <param name="dimensionality"> Dimensionality. </param>
        /// <returns> Polygon ring decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static Polygon ReadLinearRing( byte[] fgfGeom, ref int index, Dimensionality dimensionality )
        {
            int noPoints = ReadInt32( fgfGeom, ref index );

            CheckPointCount( fgfGeom, index, noPoints );

            LinePoint[] rings = new LinePoint[noPoints];

            for( int i = 0; i < noPoints; ++i )
            {
                // all points in linearRing usually have straight interpretation
                // so we specify default Interpretations.Straight as interpretation for all points
                rings[i] = ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.Straight );
            }

            return new Polygon( rings );
        }

        /// <summary>
        /// Reads CurvePolygon from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> Polygon decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static Polygon ReadCurvePolygon( byte[] fgfGeom, ref int index )
        {
            Dimensionality dimensionality = (Dimensionality)ReadInt32( fgfGeom, ref index );

            int noRings = ReadInt32( fgfGeom, ref index );

            if( noRings == 0 )
            {
                return null;
            }

            Polygon polygon = ReadCurveRing( fgfGeom, ref index, dimensionality );

            for( int i = 1; i < noRings; ++i )
            {
                Polygon hole = ReadCurveRing( fgfGeom, ref index, dimensionality );
                polygon.AddHoleUnsafe( hole );
            }

            return polygon;
        }

        /// <summary>
        /// Reads CurveRing from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <param name="dimensionality"> Dimensionality. </param>
        /// <returns> Polygon decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static Polygon ReadCurveRing( byte[] fgfGeom, ref int index, Dimensionality dimensionality )
        {
            List<LinePoint> ring = new List<LinePoint>();

            // first point in CurveRing is always start point so we specify it as such
            ring.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.Straight ) );

            int numCurveElements = ReadInt32( fgfGeom, ref index );

            for( int i = 0; i < numCurveElements; i++ )
            {
                CurveElementType elementType = (CurveElementType)ReadInt32( fgfGeom, ref index );

                switch( elementType )
                {
                    case CurveElementType.CircularArc:
                        // get last point in lineString and mark it as arc begin
                        ring[ring.Count - 1].Interpretation = Interpretations.ArcBegin;

                        // mark 2 points as circular arc interpretation
                        ring.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.ArcMidpoint ) );
                        ring.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.ArcEnd ) );
                        break;
                    case CurveElementType.LineString:
                        int count = ReadInt32( fgfGeom, ref index );

                        // mark the rest of points as straight
                        for( int k = 0; k < count; k++ )
                        {
                            ring.Add( ReadLinePoint( fgfGeom, ref index, dimensionality, Interpretations.Straight ) );
                        }
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            return new Polygon( ring );
        }

        /// <summary>
        /// Reads MultiPoint from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> MultiPoint decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static MultiPoint ReadMultiPoint( byte[] fgfGeom, ref int index )
        {
            int noPoints = ReadInt32( fgfGeom, ref index );

            MultiPoint multiPoint = new MultiPoint();

            for( int i = 0; i < noPoints; ++i )
            {
                GeomType type = (GeomType)ReadInt32( fgfGeom, ref index );

                // Every member must be tagged as a Point; any other tag ends decoding with null.
                if( type != GeomType.Point )
                {
                    return null;
                }

                multiPoint.Add( ReadPoint( fgfGeom, ref index ) );
            }

            return multiPoint;
        }

        /// <summary>
        /// Reads MultiLineString from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> MultiLineString decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static MultiLineString ReadMultiLineString( byte[] fgfGeom, ref int index )
        {
            int noLine = ReadInt32( fgfGeom, ref index );

            MultiLineString multiLine = new MultiLineString();

            for( int i = 0; i < noLine; ++i )
            {
                GeomType type = (GeomType)ReadInt32( fgfGeom, ref index );

                if( type != GeomType.LineString )
                {
                    return null;
                }

                multiLine.Add( ReadLineString( fgfGeom, ref index ) );
            }

            return multiLine;
        }

        /// <summary>
        /// Reads MultiCurveString from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> MultiLineString decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static MultiLineString ReadMultiCurveString( byte[] fgfGeom, ref int index )
        {
            int noStrings = ReadInt32( fgfGeom, ref index );

            MultiLineString curveString = new MultiLineString();

            for( int i = 0; i < noStrings; ++i )
            {
                GeomType type = (GeomType)ReadInt32( fgfGeom, ref index );

                // Only CurveString members are accepted here; LineString members belong to a
                // MultiLineString record.
                if( type != GeomType.CurveString )
                {
                    return null;
                }

                curveString.Add( ReadCurveString( fgfGeom, ref index ) );
            }

            return curveString;
        }

        /// <summary>
        /// Reads MultiPolygon from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> MultiPolygon decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static MultiPolygon ReadMultiPolygon( byte[] fgfGeom, ref int index )
        {
            int noPoly = ReadInt32( fgfGeom, ref index );

            MultiPolygon multiPoly = new MultiPolygon();

            for( int i = 0; i < noPoly; ++i )
            {
                GeomType type = (GeomType)ReadInt32( fgfGeom, ref index );

                if( type != GeomType.Polygon )
                {
                    return null;
                }

                multiPoly.Add( ReadPolygon( fgfGeom, ref index ) );
            }

            return multiPoly;
        }

        /// <summary>
        /// Reads MultiCurvePolygon from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> MultiCurvePolygon decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static MultiPolygon ReadMultiCurvePolygon( byte[] fgfGeom, ref int index )
        {
            int noPoly = ReadInt32( fgfGeom, ref index );

            MultiPolygon curvePoly = new MultiPolygon();

            for( int i = 0; i < noPoly; ++i )
            {
                GeomType type = (GeomType)ReadInt32( fgfGeom, ref index );

                if( type != GeomType.CurvePolygon )
                {
                    return null;
                }

                curvePoly.Add( ReadCurvePolygon( fgfGeom, ref index ) );
            }

            return curvePoly;
        }

        /// <summary>
        /// Reads Collection from FGF.
        /// </summary>
        /// <param name="fgfGeom"> Array of bytes containing FGF-encoded geometry. </param>
        /// <param name="index"> Start index for parsing. </param>
        /// <returns> Collection decoded based on FGF or null if supplied data cannot be converted. </returns>
        private static Collection ReadMultiGeometry( byte[] fgfGeom, ref int index )
        {
            int noGeom = ReadInt32( fgfGeom, ref index );

            Collection collection = new Collection();

            // Multi and Collection geometries should includes only simple geometries (Point, LineString, Polygon)
            for( int i = 0; i < noGeom; ++i )
            {
                // Members are read with the general reader because each one carries its own type
                // header.
                Geometry geom = ReadGeometry( fgfGeom, ref index );

                // A member of type None is left out.
                if( geom != null )
                {
                    // Multi geometries and nested collections are flattened into their members, so
                    // the result holds only simple geometries.
                    SimpleGeometry simple = geom as SimpleGeometry;

                    if( simple != null )
                    {
                        collection.Add( simple );
                    }
                    else if( geom is MultiPoint || geom is MultiLineString || geom is MultiPolygon || geom is Collection )
                    {
                        // Add members of MultiPoint, MultiLineString, MultiPolygon or Collection
                        foreach( SimpleGeometry member in (IEnumerable)geom )
                        {
                            if( member != null )
                            {
                                collection.Add( member );
                            }
                        }
                    }
                    else
                    {
                        // must NOT be in multi geometry/collection
                        return null;
                    }
                }
            }

            return collection;
        }

        #endregion

        #region Enums

        /// <summary>
        /// Geometry types for FGF.
        /// </summary>
        private enum GeomType
        {
            None = 0,
            Point = 1,
            LineString = 2,
            Polygon = 3,
            MultiPoint = 4,
            MultiLineString = 5,
            MultiPolygon = 6,
            MultiGeometry = 7,
            CurveString = 10,
            CurvePolygon = 11,
            MultiCurveString = 12,
            MultiCurvePolygon = 13,
        }

        /// <summary>
        /// Dimensionality for FGF.
        /// </summary>
        [Flags]
        private enum Dimensionality
        {
            /// <summary>
            /// Flags: Z is bit 0 and M is bit 1, so XYZ equals Z and XYM equals M.
            /// </summary>
            XY = 0,
            Z = 1,
            M = 2,
            XYZ = 1,
            XYM = 2,
            XYZM = 3,
        }

        /// <summary>
        /// Curve element types for FGF.
        /// </summary>
        private enum CurveElementType
        {
            /// <summary>
            /// Type words for the elements inside CurveString records; the writer and both curve
            /// readers use the same values.
            /// </summary>
            LineString = 0x83,
            CircularArc = 0x82,
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gets number of dimensions in dimensionality (the number of coordinates the geometry has).
        /// </summary>
        /// <param name="dimensionality"> The dimensionality. </param>
        /// <returns> The number of dimensions in dimensionality. </returns>
        private static int GetNoDimensions( Dimensionality dimensionality )
        {
            // Z and M share their values with XYZ and XYM, so these cases also cover those names.
            switch( dimensionality )
            {
                case Dimensionality.XY:
                    return 2; // XY only
                case Dimensionality.Z:
                case Dimensionality.M:
                    return 3; // XYZ or XYM
                case Dimensionality.XYZM:
                    return 4;
                default:
                    throw new ArgumentOutOfRangeException( "dimensionality" );
            }
        }

        /// <summary>
        /// Writes 4 bytes of value to byte array with respect to significant bit order. Platform endianness independent.
        /// </summary>
        /// <param name="array"> Array to write. </param>
        /// <param name="position"> Position in array to start writing. </param>
        /// <param name="value"> Value to write. </param>
        private static void WriteInt32( byte[] array, ref int position, int value )
        {
            byte[] tmp = BitConverter.GetBytes( value );

            // The output is always little-endian; on a big-endian host the bytes are reversed. For
            // example, 2 is written as 02 00 00 00.
            if( BitConverter.IsLittleEndian )
            {
                array[position++] = tmp[0];
                array[position++] = tmp[1];
                array[position++] = tmp[2];
                array[position++] = tmp[3];
            }
            else
            {
                array[position++] = tmp[3];
                array[position++] = tmp[2];
                array[position++] = tmp[1];
                array[position++] = tmp[0];
            }
        }

        /// <summary>
        /// Writes 8 bytes of value to byte array with respect to significant bit order. Platform endianness independent.
        /// </summary>
        /// <param name="array"> Array to write. </param>
        /// <param name="position"> Position in array to start writing. </param>
        /// <param name="value"> Value to write. </param>
        private static void WriteDouble( byte[] array, ref int position, double value )
        {
            byte[] tmp = BitConverter.GetBytes( value );

            if( BitConverter.IsLittleEndian )
            {
                array[position++] = tmp[0];
                array[position++] = tmp[1];
                array[position++] = tmp[2];
                array[position++] = tmp[3];
                array[position++] = tmp[4];
                array[position++] = tmp[5];
                array[position++] = tmp[6];
                array[position++] = tmp[7];
            }
            else
            {
                array[position++] = tmp[7];
                array[position++] = tmp[6];
                array[position++] = tmp[5];
                array[position++] = tmp[4];
                array[position++] = tmp[3];
                array[position++] = tmp[2];
                array[position++] = tmp[1];
                array[position++] = tmp[0];
            }
        }

        /// <summary>
        /// Writes coordinate (X, Y, and if needed Z) to bytes array.
        /// </summary>
        /// <param name="array"> Array to write. </param>
        /// <param name="position"> Position in array to start writing. </param>
        /// <param name="value"> Position to write as P40. </param>
        /// <param name="dimensionality"> Dimentionality. Third coordinate is written only if dimentionality is 3D.</param>
        private static void WriteCoordinates( byte[] array, ref int position, Point value, Dimensionality dimensionality )
        {
            WriteDouble( array, ref position, value.X ); // 8 bytes
            WriteDouble( array, ref position, value.Y ); // 8 bytes

            // Only Z is written after X and Y; M is never emitted.
            if( ( dimensionality & Dimensionality.Z ) != 0 )
            {
                WriteDouble( array, ref position, value.Z ); // 8 bytes
            }
        }

        /// <summary>
        /// Reads 4 bytes of value from byte array with respect to significant bit order. Platform endianness independent.
        /// </summary>
        /// <param name="array"> Array to read. </param>
        /// <param name="position"> Position in array to start reading. </param>
        /// <returns> Value readed. </returns>
        private static int ReadInt32( byte[] array, ref int position )
        {
            int value;

            // Input is treated as little-endian on every host, matching WriteInt32.
            if( BitConverter.IsLittleEndian )
            {
                value = BitConverter.ToInt32( array, position );
                position += 4;
            }
            else
            {
                byte[] temp = new byte[4];

                temp[3] = array[position++];
                temp[2] = array[position++];
                temp[1] = array[position++];
                temp[0] = array[position++];

                value = BitConverter.ToInt32( temp, 0 );
            }

            return value;
        }

        /// <summary>
        /// Reads 8 bytes of value from byte array with respect to significant bit order. Platform endianness independent.
        /// </summary>
        /// <param name="array"> Array to read. </param>
        /// <param name="position"> Position in array to start reading. </param>
        /// <returns> Value red. </returns>
        private static double ReadDouble( byte[] array, ref int position )
        {
            double value;

            if( BitConverter.IsLittleEndian )
            {
                value = BitConverter.ToDouble( array, position );
                position += 8;
            }
            else
            {
                byte[] temp = new byte[8];

                temp[7] = array[position++];
                temp[6] = array[position++];
                temp[5] = array[position++];
                temp[4] = array[position++];
                temp[3] = array[position++];
                temp[2] = array[position++];
                temp[1] = array[position++];
                temp[0] = array[position++];

                value = BitConverter.ToDouble( temp, 0 );
            }

            return value;
        }

        /// <summary>
        /// Ensures the number of points fits into the remaining bytes of the array (each point has at least X and Y).
        /// </summary>
        /// <param name="array"> Array to read. </param>
        /// <param name="position"> Current position in array. </param>
        /// <param name="count"> Number of points to be read. </param>
        private static void CheckPointCount( byte[] array, int position, int count )
        {
            // The bound counts 16 bytes per point, the size of an X/Y pair. A negative count is
            // rejected as well. Reads that still run past the end throw from BitConverter or the
            // array index.
            if( count < 0 || count > ( array.Length - position ) / 16 )
            {
                throw new ArgumentOutOfRangeException( "count", count, "Number of points exceeds the size of FGF data." );
            }
        }

        /// <summary>
        /// Reads LinePoint from byte array with respect to significant bit order. Platform endianness independent.
        /// </summary>
        /// <param name="fgfGeom"> Array to read. </param>
        /// <param name="position"> Position in array to start reading. </param>
        /// <param name="dimensionality"> Dimentionality. Third coordinate is read only if dimentionality is 3D.</param>
        /// <param name="interpretation"> LinePoint interpretation.</param>
        /// <returns> Value red. </returns>
        private static LinePoint ReadLinePoint( byte[] fgfGeom, ref int position, Dimensionality dimensionality, Interpretations interpretation )
        {
            LinePoint value;

            // read only X and Y
            double m1 = ReadDouble( fgfGeom, ref position );
            double m2 = ReadDouble( fgfGeom, ref position );

            if( ( dimensionality & Dimensionality.Z ) == 0 )
            {
                // just build a two dimensional LinePoint
                value = new LinePoint( m1, m2, interpretation );
            }
            else
            {
                // read third dimension and build three dimensional LinePoint
                double m3 = ReadDouble( fgfGeom, ref position );

                value = new LinePoint( m1, m2, m3, interpretation );
            }

            if( ( dimensionality & Dimensionality.M ) != 0 )
            {
                position += 8; // just move position as M is not supported
            }

            return value;
        }

        #endregion
    }
}
