/*
 * Removes one vertex from a feature's polygon or line string, chosen by clicking on the map, and
 * writes the changed geometry back to its feature class. PerformRemovingVertex runs the
 * interaction: it selects a feature, checks privileges, job editability and locks, highlights the
 * geometry, asks for a point and passes it to the static RemovePoint overloads. The polygon
 * overloads pick the ring nearest that point, and the LineString overload picks 2D or 3D from the
 * class dimensions. All of them end in the private Line2D/Line3D versions, which drop the vertex,
 * arc midpoint or end nearest the point and rejoin the neighbouring segments. The MapOperations
 * helper created for each call is disposed in a finally block on every path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.SpatialService;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
using Point3D = Autodesk.Map.IM.SpaceGeometry.Point3D;

namespace Autodesk.Map.IM.Construct
{
    public class RemoveVertex
    {
        /// <summary>
        /// Document used for draw bursts on its map, for looking up the spatial service and for the
        /// connection passed to exception handling.
        /// </summary>
        private Document _doc;

        public RemoveVertex(Document document)
        {
            _doc = document;
        }

        /// <summary>
        /// Runs one vertex removal from feature selection to database update; every early return
        /// still reaches the finally block that disposes the MapOperations helper.
        /// </summary>
        public void PerformRemovingVertex()
        {
            var gis = new MapOperations(_doc);
            // Stops at once when the CoGo data model cannot be ensured; this happens before the
            // try, so nothing needs disposing yet.
            if (!gis.EnsureCoGoDataModel(true))
                return;

            try
            {
                // Display prompt: Select feature
                int nodeIdx;
                bool canceled;
                var findFeature = gis.SelectFeature(Resources.SelectFeature, out nodeIdx, out canceled);
                // A cancelled prompt or a helper disposed during the prompt ends the command
                // without any message.
                if (canceled || gis.IsDisposed) return;

                if (findFeature == null)
                    return;

                string message;
                // Both Select and Update rights are needed, because the feature is read and then
                // rewritten; the reason for a refusal is shown on the message line.
                if (!findFeature.FeatureClass.IsDatabaseOperationAllowed(new PrivilegeType[] { PrivilegeType.Select, PrivilegeType.Update }, out message))
                {
                    gis.MapLogic.WriteMessage(message);
                    return;
                }

                if (!findFeature.FeatureClass.ModifiableInSelectedJob)
                {
                    gis.MapLogic.WriteMessage(Resources.FeatureClassNotEditableInJob);
                    return;
                }

                if (findFeature.Locked)
                {
                    gis.MapLogic.WriteMessage(Resources.CantStartFeatureLocked);
                    return;
                }

                // Polygons are handled here and always return at the end of this block, so the
                // line-string branch below is only tried for non-polygon geometry.
                var poly = findFeature.Geometry as Polygon;
                if (poly != null)
                {
                    // Highlights the polygon so the user can see which vertices can be picked.
                    gis.DrawPolygon(poly, string.Empty, true, 1);
                    var pWindow = gis.SelectPoint(Resources.SelectPoint, out canceled).Point3D;
                    if (canceled || gis.IsDisposed) return;
                    // An undefined point leaves the feature unchanged and still returns below.
                    if (pWindow.IsDefined())
                    {
                        using (_doc.Map.InitiateDrawBurst())
                        {
                            try
                            {
                                int holeIndex;
                                // Twice the class tolerance is passed on; holeIndex comes back as
                                // -1 when the outer ring is nearest the picked point, otherwise as
                                // the index of the nearest hole.
                                var newpoly = RemovePoint(poly, pWindow, findFeature.FeatureClass.Tolerance * 2, findFeature.FeatureClass.Dimensions, out holeIndex);
                                newpoly.TestIntegrity();

                                // A separate polygon built from the result serves as the reference
                                // for the hole check below, with a fixed tolerance of 0.0001.
                                var overAllPoly = new Polygon(newpoly);

                                for (var i = 0; i < newpoly.HolesCount; i++)
                                {
                                    // Any hole that is no longer inside the outer ring cancels the
                                    // update, clears the highlight and leaves the stored feature
                                    // as it was.
                                    if (!overAllPoly.IsInOuterRing(newpoly.GetHoleAt(i), 0.0001))
                                    {
                                        gis.MapLogic.WriteMessage(Resources.InnerRingMustBeInsideOuterRing);
                                        gis.RemoveAllFeatures();
                                        return;
                                    }
                                }

                                // When a hole was the nearest ring, that hole is taken out and
                                // subtracted again through the spatial service rather than stored
                                // as a plain hole.
                                if (holeIndex != -1)
                                {
                                    var holePoly = newpoly.GetHoleAt(holeIndex);
                                    newpoly.RemoveHoleAt(holeIndex);
                                    var obj = _doc.ApplicationObject.Services.GetService(typeof(ISpatialService));
                                    var spSvc = obj as ISpatialService;
                                    // The spatial service is not checked for null;
                                    // DifferencePolygon returns the outer polygon with the hole
                                    // region cut away.
                                    findFeature.Geometry = spSvc.DifferencePolygon(newpoly, holePoly);
                                    findFeature.FeatureClass.UpdateFeature(ref findFeature, false, true);
                                }
                                else
                                {
                                    findFeature.Geometry = newpoly;
                                    findFeature.FeatureClass.UpdateFeature(ref findFeature, false, true);
                                }
                            }
                            catch (DifferenceOperationException ex)
                            {
                                // Difference failures are reported on the message line together
                                // with the exception text, and the command ends without updating.
                                gis.MapLogic.WriteMessage(Resources.DifferenceOperationException + ex.Message);
                            }
                            catch (IMException ex)
                            {
                                // Only integrity and not-closed geometry errors are turned into
                                // messages; any other IMException is rethrown.
                                if (ex.Type != IMExceptionType.GraphicIntegrityViolated &&
                                    ex.Type != IMExceptionType.GraphicPolygonNotClosed)
                                    throw;
                                gis.MapLogic.WriteMessage(ex.Message);
                            }
                            catch (System.Exception ex)
                            {
                                // Other exceptions are shown only when the handler's response
                                // includes ShowMessageBox; otherwise they propagate after the
                                // finally block disposes the helper.
                                var r = ex.CanHandleException(_doc.Connection);
                                if (!r.Response.Test(Response.ShowMessageBox))
                                    throw;
                                var message2 = r.GetMessageFor(Response.ShowMessageBox);
                                if (!String.IsNullOrEmpty(message2))
                                    gis.MapLogic.WriteMessage(message2);
                            }

                        }
                    }
                    return;
                }

                var ls = findFeature.Geometry as LineString;
                // A line string needs Count above 2 before a vertex may be removed; smaller ones,
                // and other geometry types, fall through and the command ends silently.
                if (ls != null && ls.Count > 2)
                {
                    gis.DrawLineString(ls, string.Empty, true, 1);
                    var pWindow = gis.SelectPoint(Resources.SelectPoint, out canceled).Point3D;
                    if (canceled || gis.IsDisposed) return;
                    if (pWindow.IsDefined())
                    {
                        // Here the geometry is computed and assigned before the draw burst, so
                        // only the database update sits inside the try.
                        var newls = RemovePoint(ls, pWindow, findFeature.FeatureClass.Tolerance * 2, findFeature.FeatureClass.Dimensions);
                        findFeature.Geometry = newls;
                        using (_doc.Map.InitiateDrawBurst())
                        {
                            try
                            {
                                findFeature.FeatureClass.UpdateFeature(ref findFeature, false, true);
                                // Clears the highlight only after a successful update.
                                gis.RemoveAllFeatures();
                            }
                            catch (System.Exception ex)
                            {
                                var r = ex.CanHandleException(_doc.Connection);
                                if (!r.Response.Test(Response.ShowMessageBox))
                                    throw;
                                var message2 = r.GetMessageFor(Response.ShowMessageBox);
                                if (!String.IsNullOrEmpty(message2))
                                    gis.MapLogic.WriteMessage(message2);
                            }
                        }
                        return;
                    }
                }
            }
            finally
            {
                gis.Dispose();
            }
        }

        /// <summary>
        /// Builds a copy of the polygon with one vertex removed from the ring nearest the point,
        /// and reports that ring through holeIndex.
        /// </summary>
        internal static Polygon RemovePoint(Polygon poly, Math.Point2D point, double tolerance, out int holeIndex)
        {
            var p = new Autodesk.Map.IM.PlaneGeometry.Point2D(point.X, point.Y);
            var idxToDel = -1;
            LineString motherChild = null;
            double motherChildDist = Double.MaxValue;
            // The scan starts at i = -1 for the outer ring and then visits each hole; because the
            // comparison is strict, the earlier ring wins a tie, so the outer ring is preferred.
            var i = -1;
            do
            {
                var curPoly = i == -1 ? poly : poly.GetHoleAt(i);
                var lineWorking = curPoly.ToLine2D();
                var pointFound = lineWorking.CalculateClosestPoint(p);
                var distSq = pointFound.SquaredDistanceTo(p);
                if (distSq < motherChildDist)
                {
                    motherChildDist = distSq;
                    idxToDel = i;
                    motherChild = curPoly;
                }
                i++;
            } while (i < poly.HolesCount);

            holeIndex = idxToDel;
            // Rings with Count of four or fewer are returned unchanged, although holeIndex has
            // already been set.
            if (motherChild.Count <= 4)
                return poly;

            var line = motherChild.ToLine2D();

            // Tests whether the ring's first vertex is the nearest vertex; ties keep it as
            // nearest.
            var dist = line[0].Start.SquaredDistanceTo(p);
            var isZero = true;
            for (var j = 1; j < line.Count; j++)
            {
                if (line[j].Start.SquaredDistanceTo(p) < dist)
                {
                    isZero = false;
                    break;
                }
            }
            // Rotates the closed ring so segment 0 moves to the end. For ring v0..v3 back to v0,
            // the order becomes v1,v2,v3,v0,v1, and v0 turns into an inner vertex that the line
            // routine can merge across; without this it would drop segment 0 and leave the ring
            // open.
            if (isZero)
            {
                var lineWorking = new List<LineSegment2D>();
                for (var j = 1; j < line.Count; j++)
                {
                    lineWorking.Add(line[j]);
                }
                lineWorking.Add(line[0]);
                line = new Line2D(lineWorking);
            }

            line = RemovePoint(line, p, Tolerance.Create(tolerance));
            var gem = GeomFactory.Default.BuildGeometry(line);

            // A changed outer ring becomes the new outer boundary; otherwise the original polygon
            // is copied.
            var pol = idxToDel == -1
                          ? new Polygon(gem)
                          : new Polygon(poly);

            // Holes are appended in their original order, with the rebuilt ring in place of hole
            // idxToDel; AddHoleUnsafe is followed in the caller by TestIntegrity and the
            // inside-outer-ring check.
            for (i = 0; i < poly.HolesCount; i++)
            {
                pol.AddHoleUnsafe(i == idxToDel
                                      ? new Polygon(gem)
                                      : poly.GetHoleAt(i));
            }
            return pol;
        }

        /// <summary>
        /// Same ring selection and rebuild as the 2D overload, but on Line3D so Z values are kept.
        /// </summary>
        internal static Polygon RemovePoint(Polygon poly, Math.Point3D point, double tolerance, int dimensions, out int holeIndex)
        {
            // Two-dimensional classes drop Z and go through the Point2D overload.
            if (dimensions == 2)
                return RemovePoint(poly, new Math.Point2D(point.X, point.Y), tolerance, out holeIndex);

            var p = new Autodesk.Map.IM.SpaceGeometry.Point3D(point.X, point.Y, point.Z);
            var idxToDel = -1;
            LineString motherChild = null;
            double motherChildDist = Double.MaxValue;
            var i = -1;
            do
            {
                var curPoly = i == -1 ? poly : poly.GetHoleAt(i);
                var lineWorking = curPoly.ToLine3D();
                var pointFound = lineWorking.CalculateClosestPoint(p);
                var distSq = pointFound.SquaredDistanceTo(p);
                if (distSq < motherChildDist)
                {
                    motherChildDist = distSq;
                    idxToDel = i;
                    motherChild = curPoly;
                }
                i++;
            } while (i < poly.HolesCount);

            holeIndex = idxToDel;
            // Same Count limit as the 2D version: small rings come back unchanged.
            if (motherChild.Count <= 4)
                return poly;

            var line = motherChild.ToLine3D();

            var dist = line[0].Start.SquaredDistanceTo(p);
            var isZero = true;
            for (var j = 1; j < line.Count; j++)
            {
                if (line[j].Start.SquaredDistanceTo(p) < dist)
                {
                    isZero = false;
                    break;
                }
            }
            if (isZero)
            {
                var lineWorking = new List<LineSegment3D>();
                for (var j = 1; j < line.Count; j++)
                {
                    lineWorking.Add(line[j]);
                }
                lineWorking.Add(line[0]);
                line = new Line3D(lineWorking);
            }

            // Any arc segment in the 3D ring makes the line routine throw NotSupportedException,
            // which the caller's general catch handles.
            line = RemovePoint(line, p, Tolerance.Create(tolerance));
            var gem = GeomFactory.Default.BuildGeometry(line);

            var pol = idxToDel == -1
                          ? new Polygon(gem)
                          : new Polygon(poly);

            for (i = 0; i < poly.HolesCount; i++)
            {
                pol.AddHoleUnsafe(i == idxToDel
                                      ? new Polygon(gem)
                                      : poly.GetHoleAt(i));
            }
            return pol;
        }

        /// <summary>
        /// Converts the line string to Line2D or Line3D from the class dimensions, removes the
        /// nearest vertex and builds a geometry from the result.
        /// </summary>
        internal static LineString RemovePoint(LineString ls, Math.Point3D point, double tolerance, int dimensions)
        {
            if (dimensions == 2)
            {
                var line2D = ls.ToLine2D();
                var pt = new Autodesk.Map.IM.PlaneGeometry.Point2D(point.X, point.Y);
                var newLine = RemovePoint(line2D, pt, Tolerance.Create(tolerance));
                return GeomFactory.Default.BuildGeometry(newLine);
            }
            var line3D = ls.ToLine3D();
            var pt3d = new Autodesk.Map.IM.SpaceGeometry.Point3D(point.X, point.Y, point.Z);
            var newLine3d = RemovePoint(line3D, pt3d, Tolerance.Create(tolerance));
            return GeomFactory.Default.BuildGeometry(newLine3d);
        }

        /// <summary>
        /// Finds the candidate nearest p among segment starts, arc midpoints and the line's end
        /// point, then rebuilds the segment list without it.
        /// </summary>
        private static Line2D RemovePoint(Line2D line, Point2D p, Tolerance tolerance)
        {
            // idx0 and idx2 mark the segment before and the segment after the removed vertex; -1
            // means that side does not exist, and the two are equal when an arc's midpoint is
            // chosen.
            var idx0 = -1;
            var idx2 = -1;
            var dist = Double.PositiveInfinity;
            for (var i = 0; i < line.Count; i++)
            {
                // The start of segment i lies between segments i-1 and i; for i = 0 this gives
                // idx0 = -1, so the first segment is simply dropped.
                var d = line[i].Start.SquaredDistanceTo(p);
                if (d < dist)
                {
                    dist = d;
                    idx0 = i - 1;
                    idx2 = i;
                }
                // An arc's midpoint counts as a vertex too; choosing it sets idx0 = idx2 = i so
                // the arc becomes a straight chord.
                if (line[i].SegmentType == SegmentType.ArcSegment)
                {
                    var arc = (ArcSegment2D)line[i];
                    var arcd = arc.ArcMid.SquaredDistanceTo(p);
                    if (arcd < dist)
                    {
                        dist = arcd;
                        idx0 = i;
                        idx2 = i;
                    }
                }
            }

            // The end point is checked last and replaces an earlier candidate only when strictly
            // nearer; idx2 = -1 then drops just the last segment.
            if (line.End.SquaredDistanceTo(p) < dist)
            {
                idx0 = line.Count - 1;
                idx2 = -1;
            }

            var listl = new List<LineSegment2D>();
            // Keeps every segment before idx0. Example: for segments s0(v0-v1), s1(v1-v2),
            // s2(v2-v3) with v2 nearest, idx0 = 1 and idx2 = 2, so s0 stays, v1-v3 is added and
            // nothing follows, giving v0, v1, v3.
            for (var i = 0; i < idx0; i++)
            {
                listl.Add(line[i]);
            }
            if (idx0 != -1 && idx2 != -1)
            {
                if (idx0 == idx2)
                {
                    listl.Add(new StraightSegment2D(line[idx0].Start, line[idx0].End));
                }
                else
                {
                    var seg0 = line[idx0];
                    var seg2 = line[idx2];
                    var arc0 = seg0 as ArcSegment2D;
                    var arc2 = seg2 as ArcSegment2D;
                    // Two neighbouring arcs become one arc built from seg0's start, the removed
                    // vertex and seg2's end; every other pairing becomes a straight segment from
                    // seg0's start to seg2's end.
                    if (arc0 != null && arc2 != null)
                    {
                        listl.Add(new ArcSegment2D(seg0.Start, seg0.End, seg2.End));
                    }
                    else if (arc0 != null || arc2 != null)
                    {
                        listl.Add(new StraightSegment2D(seg0.Start, seg2.End));
                    }
                    else
                    {
                        listl.Add(new StraightSegment2D(seg0.Start, seg2.End));
                    }
                }
            }
            // Copies the segments after idx2; when the end point was removed, idx2 is -1 and
            // nothing follows.
            if (idx2 != -1)
            {
                for (var i = idx2 + 1; i < line.Count; i++)
                {
                    listl.Add(line[i]);
                }
            }
            // An empty result occurs, for example, when a one-segment line loses its start or end;
            // the line is then returned unchanged.
            if (listl.Count == 0)
                return line;
            return new Line2D(listl);
        }

        /// <summary>
        /// Same selection and rebuild as the Line2D version, limited to straight segments.
        /// </summary>
        private static Line3D RemovePoint(Line3D line, Point3D p, Tolerance tolerance)
        {
            var idx0 = -1;
            var idx2 = -1;
            var dist = Double.PositiveInfinity;
            for (var i = 0; i < line.Count; i++)
            {
                var d = line[i].Start.SquaredDistanceTo(p);
                if (d < dist)
                {
                    dist = d;
                    idx0 = i - 1;
                    idx2 = i;
                }
                // The check runs for every segment during the scan, so any arc in the line throws,
                // however far it lies from p.
                if (line[i].SegmentType == SegmentType.ArcSegment)
                {
                    throw new NotSupportedException("arc in 3D data is not supported!");
                }
            }

            if (line.End.SquaredDistanceTo(p) < dist)
            {
                idx0 = line.Count - 1;
                idx2 = -1;
            }

            var listl = new List<LineSegment3D>();
            for (var i = 0; i < idx0; i++)
            {
                listl.Add(line[i]);
            }
            if (idx0 != -1 && idx2 != -1)
            {
                if (idx0 == idx2)
                {
                    listl.Add(new StraightSegment3D(line[idx0].Start, line[idx0].End));
                }
                else
                {
                    var seg0 = line[idx0];
                    var seg2 = line[idx2];
                    // Neighbouring 3D segments are always joined by one straight segment from
                    // seg0's start to seg2's end.
                    listl.Add(new StraightSegment3D(seg0.Start, seg2.End));
                }
            }
            if (idx2 != -1)
            {
                for (var i = idx2 + 1; i < line.Count; i++)
                {
                    listl.Add(line[i]);
                }
            }
            if (listl.Count == 0)
                return line;
            return new Line3D(listl);
        }
    }
}
