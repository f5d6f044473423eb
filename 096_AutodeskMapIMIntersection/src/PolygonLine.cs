/*
 * Clips a line string to a polygon or multipolygon and returns each inside piece as a result set
 * that carries its length. For each polygon, GetIntersectingPoints collects the crossings with the
 * outer ring and with every hole into a list keyed by rounded abscissa along the line. Hole
 * crossings are tagged with their ring. GetIntersectingLines then walks these crossings in order,
 * splits the line at each one and keeps the pieces that its tests place inside. Finally it joins
 * pieces that meet end to end. For a multipolygon the crossing list is cleared for each member, so
 * each member is clipped on its own.
 */
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Intersection.ResultSet;
using Autodesk.Map.IM.PlaneGeometry;
using Line2D = Autodesk.Map.IM.PlaneGeometry.Line2D;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;

namespace Autodesk.Map.IM.Intersection;

internal class PolygonLine : BaseGeometryIntersection
{
    /// <summary>
    /// The converted SDO tolerance. Its Value serves both as a probing distance along the line and
    /// as the tolerance for point equality.
    /// </summary>
    private readonly Tolerance tolerance;
    public PolygonLine(double tolerance)
    {
        this.tolerance = Tolerance.CreateFromSDOTolerance(tolerance);
    }
    public override IList<IIntersectionResultSet> IntersectFeatures(Graphic.Geometry primGeom, Graphic.Geometry secFeatureGeom)
    {
        // The cast is not checked, so a secondary geometry that is not a LineString throws
        // InvalidCastException here.
        var secLineStr = (LineString)secFeatureGeom;
        var secLine = secLineStr.ToLine2D();
        var intersLineGeoms = new List<IIntersectionResultSet>();
        // The key is the rounded abscissa of a crossing, that is, its distance from the start of
        // the line. The value pairs the crossing point with the hole ring it lies on, or with null
        // for the outer ring.
        SortedList<double, KeyValuePair<Point2D, Line2D>> sortedIntersPoints = new SortedList<double, KeyValuePair<Point2D, Line2D>>();

        if (primGeom is Polygon)
        {
            var primPoly = (Polygon)primGeom;

            // The outer ring is processed before the holes, so at a shared rounded abscissa the
            // outer-ring crossing wins.
            GetIntersectingPoints(((LineString)primPoly).ToLine2D(), secLine, sortedIntersPoints, false);

            for (int i = 0; i < primPoly.HolesCount; i++)
            {
                GetIntersectingPoints(((LineString)primPoly.GetHoleAt(i)).ToLine2D(), secLine, sortedIntersPoints, true);
            }
            intersLineGeoms.AddRange(GetIntersectingLines(primPoly, secLine, sortedIntersPoints).Select(intersectingLine =>
                                                                                                            ResultSetFactory.GetResultSet(GeomFactory.Default.BuildGeometry(intersectingLine),
                                                                                                                                          new LengthResultAttribute(intersectingLine.CalculateLength()))));
        }
        else if (primGeom is MultiPolygon)
        {
            var multiPolygon = (MultiPolygon)primGeom;
            foreach (var polygon in multiPolygon)
            {

                // Without this clearing, crossings from an earlier member would split the line
                // against the rings of this member.
                sortedIntersPoints.Clear();

                GetIntersectingPoints(((LineString)polygon).ToLine2D(), secLine, sortedIntersPoints, false);

                for (int i = 0; i < polygon.HolesCount; i++)
                {
                    GetIntersectingPoints(((LineString)polygon.GetHoleAt(i)).ToLine2D(), secLine, sortedIntersPoints, true);
                }
                intersLineGeoms.AddRange(GetIntersectingLines(polygon, secLine, sortedIntersPoints).Select(intersectingLine =>
                                                                                                            ResultSetFactory.GetResultSet(GeomFactory.Default.BuildGeometry(intersectingLine),
                                                                                                                                          new LengthResultAttribute(intersectingLine.CalculateLength()))));
            }
        }

        return intersLineGeoms;
    }

    /// <summary>
    /// Keeps a remaining tail of the line and splits it at each crossing in abscissa order. The
    /// head piece is kept when its tests pass, and the rest becomes the new tail. ptIndex counts
    /// the crossings seen so far, and prevLocation remembers the previous crossing, so a piece
    /// between two hole crossings can be tested against both holes.
    /// </summary>
    private IEnumerable<Line2D> GetIntersectingLines(Polygon poly, Line2D line2d, ICollection<KeyValuePair<double, KeyValuePair<Point2D, Line2D>>> sortedIntersPoints)
    {
        Line2D line = line2d;
        IList<Line2D> intersLineGeoms = new List<Line2D>();
        Line2D[] splittedLines = null;
        int ptIndex = 0;
        var polyLine = ((LineString)poly).ToLine2D();
        var resultLines = new List<Line2D>();

        KeyValuePair<Point2D, Line2D> prevLocation = new KeyValuePair<Point2D, Line2D>();

        // With no crossings, the whole line is kept only if both ends are inside the outer ring
        // and not both ends are inside the same hole.
        if (sortedIntersPoints.Count == 0)
        {
            var isIslandLine = false;
            if(poly.HolesCount > 0)
            {
                for (int i = 0 ; i < poly.HolesCount ; i++)
                {
                    var hole = ((LineString)poly.GetHoleAt(i)).ToLine2D();
                    if (hole.IsInLoop(line2d.Start) && hole.IsInLoop(line2d.End))
                    {
                        isIslandLine = true;
                        break;
                    }
                }
            }

            if(!isIslandLine && polyLine.IsInLoop(line2d.Start) && polyLine.IsInLoop(line2d.End))
            {
                intersLineGeoms.Add(line2d);
            }
        }

        foreach (KeyValuePair<double, KeyValuePair<Point2D, Line2D>> location in sortedIntersPoints)
        {
            var point = location.Value;
            var absicssa = location.Key;
            // The first crossing lies at least one tolerance from the start. Here the head piece
            // is kept if the line start is inside the outer ring and not inside a hole.
            if (ptIndex == 0 && absicssa >= tolerance.Value)
            {
                GetSplittedlines(line, ref splittedLines, point.Key);

                if (splittedLines != null)
                {
                    if (line != null && polyLine.IsInLoop(line.Start) && !IsInInnerRing(poly, line.Start) && (splittedLines[0] != null) && (splittedLines[0].Count > 0))
                    {
                        intersLineGeoms.Add(splittedLines[0]);
                    }
                    if ((splittedLines[1] != null) && (splittedLines[1].Count > 0))
                    {
                        line = splittedLines[1];
                    }
                    else
                    {
                        line = null;
                    }
                }
            }
            else if (line != null && (ptIndex != 0 || !(absicssa < tolerance.Value)))
            {
                // This branch is reached only for crossings after the first. A first crossing
                // within tolerance of the start is skipped without a split, and once the tail is
                // null the remaining crossings are ignored. When both bounding crossings lie on
                // holes, the piece between them is kept unless the point one tolerance in from its
                // start is inside the previous hole or the point one tolerance in from its end is
                // inside the current one.
                if (prevLocation.Value != null && point.Value != null)
                {
                    GetSplittedlines(line, ref splittedLines, point.Key);

                    if (splittedLines != null)
                    {
                        if ((splittedLines[0] != null) && (splittedLines[0].Count > 0) && !prevLocation.Value.IsInLoop(splittedLines[0].PointAt(tolerance.Value))
                            && !point.Value.IsInLoop(splittedLines[0].PointAt(splittedLines[0].CalculateLength() - tolerance.Value)))
                        {
                            intersLineGeoms.Add(splittedLines[0]);
                        }
                        if ((splittedLines[1] != null) && (splittedLines[1].Count > 0))
                        {
                            line = splittedLines[1];
                        }
                        else
                        {
                            line = null;
                        }
                    }
                }
                else
                {
                    // At least one bound is on the outer ring. The piece is kept when the points
                    // one tolerance in from both ends are inside the outer ring. Otherwise it is
                    // kept when those two points lie on the outer ring within tolerance and the
                    // midpoint is either on the ring or inside it, which keeps pieces that run
                    // along the edge.
                    GetSplittedlines(line, ref splittedLines, point.Key);

                    if (splittedLines != null)
                    {
                        if ((splittedLines[0] != null) && (splittedLines[0].Count > 0))
                        {
                            var startPoint = splittedLines[0].PointAt(tolerance.Value);
                            var endPoint = splittedLines[0].PointAt(splittedLines[0].CalculateLength() - tolerance.Value);
                            if (polyLine.IsInLoop(startPoint) && polyLine.IsInLoop(endPoint))
                            {
                                intersLineGeoms.Add(splittedLines[0]);
                            }
                            else
                            {
                                var midPoint = splittedLines[0].PointAt(splittedLines[0].CalculateLength() / 2);
                                var startClsPt = polyLine.CalculateClosestPoint(startPoint);
                                var endClsPt = polyLine.CalculateClosestPoint(endPoint);
                                var midClsPt = polyLine.CalculateClosestPoint(midPoint);
                                if (startClsPt.Equals(startPoint, tolerance) && (midClsPt.Equals(midPoint, tolerance) || polyLine.IsInLoop(midPoint))
                                    && endClsPt.Equals(endPoint, tolerance))
                                {
                                    intersLineGeoms.Add(splittedLines[0]);
                                }
                            }
                        }

                        if ((splittedLines[1] != null) && (splittedLines[1].Count > 0))
                        {
                            line = splittedLines[1];
                        }
                        else
                        {
                            line = null;
                        }
                    }
                }
            }

            prevLocation = point;
            ptIndex++;
            // After the last crossing, the remaining tail is kept if its end is not inside a hole
            // and the point one tolerance before its end is inside the outer ring.
            if (ptIndex == sortedIntersPoints.Count)
            {
                if(line != null && line.Count > 0)
                {
                    var isIslandLine = IsInInnerRing(poly, line.End);
                    if (!isIslandLine && polyLine.IsInLoop(line.PointAt(line.CalculateLength() - tolerance.Value)))
                    {
                        intersLineGeoms.Add(line);
                    }
                }
            }
        }

        // Each kept piece is cleaned up, and pieces for which GetCleanedUp returns null are
        // dropped. A piece whose start equals the previous end, compared without tolerance, is
        // joined to it, so touching pieces come out as one line.
        Line2D lastLine = null;
        foreach(var line1 in intersLineGeoms)
        {
            var cleanedOut = line1.GetCleanedUp(tolerance);
            if(cleanedOut != null)
            {
                if (lastLine != null && lastLine.End.Equals(cleanedOut.Start))
                {
                    lastLine = lastLine.GetJoined(cleanedOut, tolerance);
                }
                else
                {
                    if (lastLine != null)
                    {
                        resultLines.Add(lastLine);
                    }
                    lastLine = cleanedOut;
                }
            }
        }
        if (lastLine != null)
        {
            resultLines.Add(lastLine);
        }

        return resultLines;
    }

    /// <summary>
    /// Returns true as soon as any hole ring contains the point, and false for a polygon without
    /// holes.
    /// </summary>
    private bool IsInInnerRing(Polygon poly, Point2D point)
    {
        bool isInIsland = false;
        for (int i = 0; i < poly.HolesCount;i++)
        {
            if (((LineString)poly.GetHoleAt(i)).ToLine2D().IsInLoop(point))
            {
                isInIsland = true;
                break;
            }
        }
        return isInIsland;
    }

    /// <summary>
    /// Splits only when the split point has no NaN coordinate and both line ends are defined;
    /// otherwise splittedLines is left unchanged. Callers read index 0 as the piece before the
    /// point and index 1 as the rest.
    /// </summary>
    private void GetSplittedlines(Line2D line2d, ref Line2D[] splittedLines, Point2D currentSplitPoint)
    {
        if (!double.IsNaN(currentSplitPoint.X) && !double.IsNaN(currentSplitPoint.Y))
        {
            if (!line2d.Start.IsUndefined)
            {
                if (!line2d.End.IsUndefined)
                {
                    splittedLines = line2d.GetSplit(currentSplitPoint, tolerance);
                }
            }
        }
    }

    /// <summary>
    /// Records each interaction of a ring with the line. It probes one tolerance along the line at
    /// the line start, one tolerance back at the line end, and on both sides in the middle. When
    /// those probes fall outside the ring, the point is dropped unless the closest point on the
    /// ring matches it within tolerance.
    /// </summary>
    private void GetIntersectingPoints(Line2D poly, Line2D line2d, IDictionary<double, KeyValuePair<Point2D, Line2D>> sortedIntersPoints, bool bIsIsland)
    {
        IList<LineSegmentInteraction> interactions = poly.FindInteractions(line2d, tolerance);

        foreach (LineSegmentInteraction t in interactions)
        {
            var bAddPoint = true;
            var point2D = t.Location;
            if (point2D.Equals(line2d.Start, tolerance))
            {
                if (!poly.IsInLoop(line2d.PointAt(tolerance.Value)))
                {
                    var clsPt = poly.CalculateClosestPoint(t.Location);
                    if (!clsPt.Equals(t.Location, tolerance))
                    {
                        bAddPoint = false;
                    }
                }
            }
            else
            {
                point2D = t.Location;
                if (point2D.Equals(line2d.End, tolerance))
                {
                    var abscissa = line2d.AbscissaOf(t.Location, tolerance);
                    if (!poly.IsInLoop(line2d.PointAt(abscissa - tolerance.Value)))
                    {
                        var clsPt = poly.CalculateClosestPoint(t.Location);
                        if (!clsPt.Equals(t.Location, tolerance))
                        {
                            bAddPoint = false;
                        }
                    }
                }
                else
                {
                    // For a mid-line crossing both sides are probed. Near the end, where abscissa
                    // plus tolerance passes the length, the point itself is probed instead: with
                    // length 10 and tolerance 0.001, an abscissa of 9.9995 gives 10.0005, so the
                    // point at 9.9995 is tested.
                    var abscissa = line2d.AbscissaOf(t.Location, tolerance);
                    // An abscissa of NaN means the location could not be placed on the line, so
                    // the point is dropped.
                    if(double.IsNaN(abscissa))
                    {
                        bAddPoint = false;
                    }
                    else if(((!poly.IsInLoop(line2d.PointAt(abscissa - tolerance.Value))) 
                        && (line2d.ToLineString().Length > abscissa + tolerance.Value && !poly.IsInLoop(line2d.PointAt(abscissa + tolerance.Value)))) 
                        || (line2d.ToLineString().Length < abscissa + tolerance.Value && !poly.IsInLoop(line2d.PointAt(abscissa))))
                    {
                        var clsPt = poly.CalculateClosestPoint(t.Location);
                        if (!clsPt.Equals(t.Location, tolerance))
                        {
                            bAddPoint = false;
                        }
                    }
                }
            }

            if (bAddPoint)
            {
                var point = t.Location;
                // Rounding to the tolerance makes nearly equal positions share a key. Only the
                // first crossing stored under a key is kept.
                var absicssa = tolerance.Round(line2d.AbscissaOf(point, tolerance));
                if (!sortedIntersPoints.ContainsKey(absicssa))
                {
                    sortedIntersPoints.Add(absicssa, new KeyValuePair<Point2D, Line2D>(t.Location, bIsIsland ? poly : null));
                }
            }
        }
    }
}
