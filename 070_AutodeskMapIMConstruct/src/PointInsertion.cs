/*
 * Inserts an existing point feature into a selected line as a new vertex, driven interactively
 * through MapOperations: the user picks a line, then a point, and a chain of checks rejects points
 * at the line's ends, too far from it, nearer to another line, or on an existing vertex. When
 * precision and reliability attribute names are configured, the point inherits a combined
 * precision and a reliability value from the point features at the two vertices that bound the
 * chosen segment. The line is then updated in place or split at the new vertex. For job-enabled
 * area-topology lines, the vertex may be nudged sideways so that neighbouring polygons outside the
 * job perimeter keep their stored area. Settings are read lazily from the CoGo options into fields
 * shared by the property getters, and the static helpers do the segment search, projection,
 * splitting, perimeter tests and area comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Autodesk.Map.IM.Construct.MatrixForm;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Data.Util.OperationLog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Exception;
using Point = Autodesk.Map.IM.Graphic.Point;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;

namespace Autodesk.Map.IM.Construct {
    /// <summary>
    /// Holds the document and a cache of CoGo settings for one or more runs of
    /// PerformPointInsertion; the settings are loaded on first access of any setting property and
    /// kept for the life of the instance.
    /// </summary>
    public class PointInsertion
    {
        /// <summary>
        /// Document whose connection, map, application settings and services every step of the
        /// insertion uses.
        /// </summary>
        private Document _doc;
        /// <summary>
        /// Name of the line attribute that marks split results; it is only written when the
        /// selected line's attributes contain it.
        /// </summary>
        private const string SPLIT_FLAG_ATTRIBUTE = "SYSTEM_CREATED";
        /// <summary>
        /// NaN means the CoGo options have not been read yet; SplitTolerance reloads all options
        /// while it stays NaN.
        /// </summary>
        private double _splitTolerance = Double.NaN;
        /// <summary>
        /// Undefined means not yet read; ReadCogoOptions always replaces it with True or False.
        /// </summary>
        private TriStateLogic _splitAfterInsert = TriStateLogic.Undefined;
        /// <summary>
        /// Null means not yet read; after ReadCogoOptions it holds the trimmed configured name,
        /// possibly empty.
        /// </summary>
        private string _precisionAttributeName;
        private string _reliabilityAttributeName;
        private string _reliableValue;
        private string _notReliableValue;

        /// <summary>
        /// Only stores the document; no settings are read and no database work is done until
        /// PerformPointInsertion runs.
        /// </summary>
        public PointInsertion(Document document)
        {
            _doc = document;
        }

        /// <summary>
        /// Runs the whole interactive insertion: selection, validation, attribute transfer,
        /// geometry update or split, optional area-preserving nudge, and moving the point onto the
        /// new vertex. Every rejection writes a message and returns without editing, and the
        /// finally block disposes the MapOperations on every exit from the try.
        /// </summary>
        public void PerformPointInsertion()
        {
            MapOperations operations = new MapOperations(_doc);
            // Stops before the try block when the CoGo data model is not available, so nothing is
            // selected or edited.
            if (!operations.EnsureCoGoDataModel(true)) return;
            try
            {
                int nrOfSelectedFeatures;
                bool breakSelected;
                List<FeatureClass> pointClasses = new List<FeatureClass>();
                bool supportAttributes = false;
                // With neither attribute name configured the insertion runs without any attribute
                // transfer and pointClasses stays empty, which later disables the point-class
                // check.
                if (String.IsNullOrEmpty(PrecisionAttrName) && String.IsNullOrEmpty(ReliabilityAttrName))
                {
                    supportAttributes = true;
                }
                // With both names configured, only point classes stored as tables that carry both
                // attributes (looked up in upper case) qualify; if none qualifies, or if exactly
                // one name is configured, supportAttributes stays false and the run stops with a
                // configuration error.
                if (!String.IsNullOrEmpty(PrecisionAttrName) && !String.IsNullOrEmpty(ReliabilityAttrName))
                {
                    foreach (FeatureClass point in _doc.Connection.FeatureClasses)
                    {
                        if (point.Type.Equals(FeatureClassType.Point) && point.IsTable)
                        {
                            if (point.Attributes.Contains(PrecisionAttrName.ToUpper()) && 
                                point.Attributes.Contains(ReliabilityAttrName.ToUpper()))
                            {
                                supportAttributes = true;
                                pointClasses.Add(point);
                            }
                        }
                    }
                }
                if (!supportAttributes)
                {
                    _doc.ApplicationObject.MessageBox(
                        Resources.ErrorPrecisionReliableConfig, ProductInfo.CurrentProductName);
                    return;
                }

                // First pick: the line to insert into; the returned count and break flag are not
                // used for this pick.
                Feature fLine = operations.SelectFeature(Resources.SelectLine, out nrOfSelectedFeatures, out breakSelected);
                // The operations object can be disposed while the user is selecting, so this is
                // checked before touching the result.
                if (operations.IsDisposed) return;
                if (fLine == null) return;
                string message;
                // The line's class must allow both select and update for the current user;
                // otherwise the provider's message is shown and nothing changes.
                if (!fLine.FeatureClass.IsDatabaseOperationAllowed(
                    new Autodesk.Map.IM.Data.Provider.PrivilegeType[] {
                        Autodesk.Map.IM.Data.Provider.PrivilegeType.Select,
                        Autodesk.Map.IM.Data.Provider.PrivilegeType.Update},
                    out message))
                {
                    operations.MapLogic.WriteMessage(message);
                    return;
                }
                if (!fLine.FeatureClass.ModifiableInSelectedJob)
                {
                    operations.MapLogic.WriteMessage(Resources.FeatureClassNotEditableInJob);
                    return;
                }
                if (fLine.Locked)
                {
                    operations.MapLogic.WriteMessage(Resources.CantStartFeatureLocked);
                    return;
                }
                // Only a LineString that is not a Polygon is accepted; any other geometry falls
                // through to the final invalid-selection message.
                LineString ls = fLine.Geometry as LineString;
                if (ls != null && !(ls is Polygon))
                {
                    // The chosen line is drawn so it stays visible while the user picks the point.
                    operations.DrawLineString(ls, "", true, 1);
                    Feature fPoint = operations.SelectFeature(Resources.SelectPointToInsert, out nrOfSelectedFeatures, out breakSelected);
                    if (breakSelected || operations.IsDisposed) return;
                    // When qualifying point classes exist, the picked point must belong to one of
                    // them, because its precision and reliability attributes will be written.
                    if (fPoint != null && pointClasses.Count > 0 && !pointClasses.Contains(fPoint.FeatureClass))
                    {
                        _doc.ApplicationObject.MessageBox(
                            Resources.ErrorPointAttributes, ProductInfo.CurrentProductName);
                        return;
                    }
                    Point point = fPoint == null ? null : fPoint.Geometry as Point;
                    if (point != null)
                    {
                        Math.Point3D p = new Math.Point3D(point.X, point.Y, point.Z);
                        if (p != null)
                        {
                            // A point that coincides with either end of the line within the class
                            // tolerance would create no new interior vertex, so it is refused.
                            if (point.Tolerance3DEquals(ls.StartPoint, fLine.FeatureClass.SDOTolerance))
                            {
                                operations.MapLogic.WriteMessage(Resources.PointIsInToleranceOfStart);
                                return;
                            }
                            if (point.Tolerance3DEquals(ls.EndPoint, fLine.FeatureClass.SDOTolerance))
                            {
                                operations.MapLogic.WriteMessage(Resources.PointIsInToleranceOfEnd);
                                return;
                            }

                            // The distance is measured in the line class's dimensionality and must
                            // be strictly below the configured split tolerance; with the default
                            // 0.01, a point 0.01 away is already refused.
                            double distPointLine = (fLine.FeatureClass.Dimensions == 2) ? PointExtraction.Distance2D(ls, p) : PointExtraction.Distance3D(ls, p);
                            if (distPointLine >= SplitTolerance)
                            {
                                operations.MapLogic.WriteMessage(Resources.DistancePointLineTooLarge);
                                return;
                            }
                            // The projection is the foot of the point on the line; this is where
                            // the new vertex goes, not at the point's own position.
                            Math.Point3D projectedPoint = ProjectPointOnLineString(ls, p, fLine.FeatureClass.Dimensions);
                            // Check if the line lies on the point
                            IList pointIsOnFeatures = PointExtraction.GetFeaturesAtCircle(
                                _doc, point, p.Distance3D(projectedPoint), fLine.FeatureClass);
                            // Only features of the line class are returned here, so comparing FIDs
                            // with the selected line is enough.
                            foreach (Feature feature in pointIsOnFeatures)
                            {
                                if (feature.FID != fLine.FID)
                                {
                                    operations.MapLogic.WriteMessage(Resources.OtherLinesAreCloserToPoint);
                                    return;
                                }
                            }

                            // Check if the intersection point is not already a vertex
                            int indexIntersection = PointExtraction.GetIndex(ls, projectedPoint, fLine.FeatureClass.Tolerance * 2, fLine.FeatureClass.Dimensions);
                            if (indexIntersection != -1 && ls[indexIntersection].Interpretation != Interpretations.ArcMidpoint)
                            {
                                operations.MapLogic.WriteMessage(Resources.LineAlreadyVertexAtPosition);
                                return;
                            }

                            // Slot 0 gets the point feature at the start vertex of the chosen
                            // segment, slot 1 the one at its end vertex; both stay null when no
                            // attribute names are configured.
                            Feature[] pointsWithAttributes = new Feature[2];
                            // Reuses indexIntersection for the start vertex index of the segment
                            // nearest to the projection.
                            indexIntersection = GetStartIndexOfClosestSection(ls, projectedPoint, fLine.FeatureClass.Dimensions);
                            // The segment's end vertex is the next index, or the one after that
                            // when the next point is an arc midpoint; for example, a closest
                            // segment starting at vertex 2 gives 3 for a straight segment and 4
                            // for an arc.
                            int indexBeforeInsert = indexIntersection + 1;
                            if (ls[indexBeforeInsert].Interpretation == Interpretations.ArcMidpoint)
                            {
                                indexBeforeInsert++;
                            }
                            if (!String.IsNullOrEmpty(PrecisionAttrName) && !String.IsNullOrEmpty(ReliabilityAttrName))
                            {
                                // Exactly one qualifying point feature must lie at the start
                                // vertex within the connection's default spatial tolerance; zero
                                // or several stop the run with a specific message.
                                IList featuresAtPoint = PointExtraction.GetFeaturesAtPoint(_doc, ls[indexIntersection],
                                    _doc.Connection.DefaultSpatialTolerance, pointClasses);
                                if (featuresAtPoint.Count == 1)
                                {
                                    pointsWithAttributes[0] = featuresAtPoint[0] as Feature;
                                }
                                if (pointsWithAttributes[0] == null)
                                {
                                    if (featuresAtPoint.Count > 1)
                                    {
                                        operations.MapLogic.WriteMessage(Resources.MoreThanOnePointAtVertexBefore);
                                    }
                                    else
                                    {
                                        operations.MapLogic.WriteMessage(Resources.NoPointAtVertexBefore);
                                    }
                                    return;
                                }
                                // The same rule applies at the segment's end vertex, looked up in
                                // the unmodified line.
                                featuresAtPoint = PointExtraction.GetFeaturesAtPoint(
                                    _doc, ls[indexBeforeInsert], _doc.Connection.DefaultSpatialTolerance, pointClasses);
                                if (featuresAtPoint.Count == 1)
                                {
                                    pointsWithAttributes[1] = featuresAtPoint[0] as Feature;
                                }
                                if (pointsWithAttributes[1] == null)
                                {
                                    if (featuresAtPoint.Count > 1)
                                    {
                                        operations.MapLogic.WriteMessage(Resources.MoreThanOnePointAtVertexAfter);
                                    }
                                    else
                                    {
                                        operations.MapLogic.WriteMessage(Resources.NoPointAtVertexAfter);
                                    }
                                    return;
                                }
                            }
                            // Builds the new geometry with the projection inserted after the
                            // segment start; the original ls stays unchanged and newXy is used
                            // from here on.
                            LineString newXy = AddVertex.InsertPoint(ls, indexIntersection, 
                                new SpaceGeometry.Point3D(projectedPoint.X, projectedPoint.Y, projectedPoint.Z),
                                Autodesk.Map.IM.PlaneGeometry.Tolerance.CreateFromSDOTolerance(fLine.FeatureClass.Tolerance), 
                                fLine.FeatureClass.Dimensions);
                            // In newXy the code treats indexBeforeInsert as the position of the
                            // inserted vertex and index as the vertex following it, again skipping
                            // an arc midpoint.
                            int index = indexBeforeInsert + 1;
                            if (newXy[index].Interpretation == Interpretations.ArcMidpoint)
                            {
                                index++;
                            }
                            // Attributes are transferred only when both neighbouring points were
                            // found; otherwise the point keeps its own values and only its
                            // geometry changes.
                            if (pointsWithAttributes[0] != null && pointsWithAttributes[1] != null)
                            {
                                // Any null precision or reliability on either neighbour leaves
                                // both attributes of the inserted point unchanged.
                                if (!pointsWithAttributes[0].Attributes[PrecisionAttrName].IsDBNull &&
                                    !pointsWithAttributes[1].Attributes[PrecisionAttrName].IsDBNull &&
                                    !pointsWithAttributes[0].Attributes[ReliabilityAttrName].IsDBNull &&
                                    !pointsWithAttributes[1].Attributes[ReliabilityAttrName].IsDBNull)
                                {
                                    // A precision value that cannot be read as a double counts as
                                    // 0 rather than stopping the insertion.
                                    double dis1 = 0;
                                    try
                                    {
                                        dis1 = pointsWithAttributes[0].Attributes[PrecisionAttrName].ValueDouble;
                                    }
                                    catch (InvalidCastException)
                                    {
                                    }
                                    double dis2 = 0;
                                    try
                                    {
                                        dis2 = pointsWithAttributes[1].Attributes[PrecisionAttrName].ValueDouble;
                                    }
                                    catch (InvalidCastException)
                                    {
                                    }
                                    // Precision is the root sum of squares of the two neighbours'
                                    // precisions; for example 0.03 and 0.04 give 0.05.
                                    fPoint.Attributes[PrecisionAttrName].Value = System.Math.Sqrt(dis1 * dis1 + dis2 * dis2);
                                    // Reliability is only set when both the reliable and the
                                    // not-reliable values are configured.
                                    if (ReliableValue != null && NotReliableValue != null)
                                    {
                                        // A neighbour counts as reliable only when its trimmed
                                        // string exactly matches the configured reliable value,
                                        // case included; a failed cast counts as not reliable.
                                        bool beforeReliable = false;
                                        try
                                        {
                                            string valueBefore = pointsWithAttributes[0].Attributes[ReliabilityAttrName].ValueString;
                                            valueBefore = valueBefore.Trim();
                                            if (valueBefore != null && ReliableValue.Equals(valueBefore))
                                            {
                                                beforeReliable = true;
                                            }
                                        }
                                        catch (InvalidCastException)
                                        {
                                        }

                                        bool afterReliable = false;

                                        try
                                        {
                                            string valueAfter = pointsWithAttributes[1].Attributes[ReliabilityAttrName].ValueString;
                                            valueAfter = valueAfter.Trim();
                                            if (valueAfter != null && ReliableValue.Equals(valueAfter))
                                            {
                                                afterReliable = true;
                                            }
                                        }
                                        catch (InvalidCastException)
                                        {
                                        }

                                        // The new point is reliable only if both neighbours are;
                                        // one unreliable neighbour makes it not reliable.
                                        if (beforeReliable && afterReliable)
                                        {
                                            fPoint.Attributes[ReliabilityAttrName].Value = ReliableValue;
                                        }
                                        else
                                        {
                                            fPoint.Attributes[ReliabilityAttrName].Value = NotReliableValue;
                                        }
                                    }
                                }
                            }

                            // Each entry is an object array of polygon feature, element finder and
                            // a flag that is true for the left side; ExistsSurfaceWithBadArea
                            // reads them back in that order.
                            ArrayList areaSizeDependencice = new ArrayList();
                            // Area checks are only collected for job-enabled line classes whose
                            // line lies inside the selected job's default perimeter.
                            if (fLine.FeatureClass.IsJobEnabled)
                            {
                                HashSet selectedSurfaces = new HashSet();
                                Job selectedJob = fLine.FeatureClass.Connection.Jobs.Selected;
                                JobPerimeter jobPerimeter = selectedJob.GetJobPerimeter(PerimeterType.Default);
                                if (jobPerimeter != null && IsLineInPerimeter(_doc, jobPerimeter, fLine))
                                {
                                    // Only area topologies whose line class is this line's class
                                    // are searched for the polygons left and right of the edge.
                                    foreach (Topology topology in fLine.FeatureClass.Connection.Topologies)
                                    {
                                        Data.Doc.Topologies.AreaTopology areaTopology = topology as Data.Doc.Topologies.AreaTopology;
                                        if (areaTopology != null && areaTopology.LineClass.ID == fLine.FeatureClass.ID)
                                        {
                                            ElementFinder finder = new ElementFinder(_doc.Connection, areaTopology);
                                            Feature leftPoly = finder.LeftPolygon(fLine.FID);
                                            // A polygon is tracked only when it is not inside the
                                            // job perimeter, and the FID set gates each add so
                                            // that the same polygon is not queued twice across
                                            // topologies.
                                            if (leftPoly != null && !IsSurfaceInPerimeter(_doc, jobPerimeter, leftPoly) &&
                                                selectedSurfaces.Put(leftPoly.FID))
                                            {
                                                areaSizeDependencice.Add(new object[] {leftPoly, finder, true});
                                            }
                                            Feature rightPoly = finder.RightPolygon(fLine.FID);
                                            if (rightPoly != null && !IsSurfaceInPerimeter(_doc, jobPerimeter, rightPoly) &&
                                                selectedSurfaces.Put(rightPoly.FID))
                                            {
                                                areaSizeDependencice.Add(new object[] {rightPoly, finder, false});
                                            }
                                        }
                                    }
                                }
                            }

                            // All edits happen inside the map's draw burst, which is disposed when
                            // the block exits, including when an exception is thrown.
                            using (_doc.Map.InitiateDrawBurst())
                            {
                                try
                                {
                                    Feature fNew = null;
                                    Feature newSecond = null;
                                    Feature oldSecond = null;
                                    // Keeps the pre-split feature for the operation log, since
                                    // fLine is repointed to the first split part below.
                                    Feature originalLine = fLine;
                                    if (SplitAfterInsert)
                                    {
                                        // Splits the already-extended geometry at the projection
                                        // with twice the SDO tolerance; both new features copy the
                                        // original line as template before getting their part.
                                        SplitLineString(newXy, projectedPoint, fLine.FeatureClass.SDOTolerance * 2,
                                            fLine.FeatureClass.Dimensions, out LineString first, out LineString second);
                                        fNew = fLine.FeatureClass.CreateFeature(fLine);
                                        fNew.Geometry = first;
                                        newSecond = fLine.FeatureClass.CreateFeature(fLine);
                                        newSecond.Geometry = second;
                                        // 11/2005: job update afhandelen
                                        if (fLine.Attributes.Contains(SPLIT_FLAG_ATTRIBUTE))
                                        {
                                            if (fLine.JobInfo.GetOperation() == Feature.JobFeatureInfo.JobInfoOperation.Updated)
                                            {
                                                if (!fLine.Attributes[SPLIT_FLAG_ATTRIBUTE].IsDBNull 
                                                    && fLine.Attributes[SPLIT_FLAG_ATTRIBUTE].ValueInt == 1)
                                                {
                                                    fNew.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                    newSecond.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                }
                                                else
                                                {
                                                    fNew.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = DBNull.Value;
                                                    newSecond.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = DBNull.Value;
                                                }
                                            }
                                            else
                                            {
                                                fNew.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                newSecond.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                            }
                                            fLine.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                            fLine.FeatureClass.UpdateFeature(ref fLine, false, false, false);
                                        }

                                        // After the split, fLine is the first part and oldSecond
                                        // the second, so later nudging updates the two new
                                        // features rather than the original.
                                        fLine.FeatureClass.SplitFeature(fLine, ref fNew, ref newSecond, false, false);
                                        originalLine = fLine;
                                        fLine = fNew;
                                        oldSecond = newSecond;
                                    }
                                    else
                                    {
                                        // Without splitting, the original line simply receives the
                                        // geometry with the inserted vertex.
                                        fLine.Geometry = newXy;
                                        fLine.FeatureClass.UpdateFeature(ref fLine, false, true, false);
                                    }
                                    // check if the elements attached need to be moved
                                    if (areaSizeDependencice.Count > 0)
                                    {
                                        // The un-nudged vertex is kept so each attempt offsets
                                        // from the same base instead of adding up earlier offsets.
                                        Math.Point3D oldVertex = new Math.Point3D(newXy[indexBeforeInsert].X, newXy[indexBeforeInsert].Y, newXy[indexBeforeInsert].Z);
                                        // Checked against fLine's FID, which is the first split
                                        // part when splitting is on.
                                        bool mustAddExtra = ExistsSurfaceWithBadArea(areaSizeDependencice, fLine.FID);
                                        // Tries at most 20 offsets and stops as soon as every
                                        // tracked polygon's rounded area matches again.
                                        for (int i = 0; mustAddExtra && i < 20; i++)
                                        {
                                            Math.Point3D before = new Math.Point3D(newXy[indexIntersection].X, newXy[indexIntersection].Y, newXy[indexIntersection].Z);
                                            Math.Point3D after = new Math.Point3D(newXy[index].X, newXy[index].Y, newXy[index].Z);
                                            // Direction of the chord from the segment start to the
                                            // vertex after the inserted one, turned a quarter turn
                                            // in XY to get a sideways direction.
                                            Math.Vector3D unit = new Math.Vector3D(before, after);
                                            double coef = unit.Length;
                                            unit = Element.RotatedQuarterXY(unit, true);
                                            // lines should be only moved a small amount in order not to influence the distance to other points
                                            unit.Length = 0.002 / coef * ((i >> 1) + 1) * (((i & 1) == 0) ? 1 : -1);
                                            // Only X and Y of the new vertex move; its Z stays as
                                            // computed.
                                            newXy[indexBeforeInsert].X = oldVertex.X + unit.XComponent;
                                            newXy[indexBeforeInsert].Y = oldVertex.Y + unit.YComponent;
                                            fLine.Geometry = newXy;
                                            if (SplitAfterInsert)
                                            {
                                                // In split mode the nudged geometry is split again
                                                // so that both parts share the moved vertex, and the
                                                // second part is saved before the first.
                                                SplitLineString(newXy, projectedPoint, fLine.FeatureClass.SDOTolerance * 2, fLine.FeatureClass.Dimensions, out LineString newFirst, out LineString newOldSecond);
                                                oldSecond.Geometry = newOldSecond;
                                                oldSecond.FeatureClass.UpdateFeature(ref oldSecond, false, false);
                                                fLine.Geometry = newFirst;
                                            }
                                            fLine.FeatureClass.UpdateFeature(ref fLine, false, true, false);
                                            mustAddExtra = ExistsSurfaceWithBadArea(areaSizeDependencice, fLine.FID);
                                        }
                                        // After 20 failed attempts the last offset remains in
                                        // place and the user is only told that the areas could not
                                        // be kept.
                                        if (mustAddExtra)
                                        {
                                            _doc.ApplicationObject.MessageBox(
                                                Resources.UnableToPreserveAreaSizes,
                                                Resources.TitleInsertPoint);
                                        }
                                    }
                                    // The point moves to the final vertex position, which includes
                                    // any nudge. For a 3D line class the Z of the vertex is kept
                                    // as well.
                                    fPoint.Geometry = fLine.FeatureClass.Dimensions == 3
                                        ? new Point(newXy[indexBeforeInsert].X, newXy[indexBeforeInsert].Y, newXy[indexBeforeInsert].Z)
                                        : new Point(newXy[indexBeforeInsert].X, newXy[indexBeforeInsert].Y);
                                    fPoint.FeatureClass.UpdateFeature(ref fPoint, false, true, false);
                                    // A split is logged with the original line, both parts and the
                                    // final coordinates of the shared vertex.
                                    if (SplitAfterInsert)
                                    {
                                        OperationLogger logger = new OperationLogger(_doc.Connection);
                                        logger.LogSplit(originalLine, fNew, newSecond, newXy[indexBeforeInsert].X, newXy[indexBeforeInsert].Y, newXy[indexBeforeInsert].Z);
                                    }
                                    // Clears the features MapOperations drew or selected during
                                    // the run.
                                    operations.RemoveAllFeatures();
                                }
                                catch (System.Exception e)
                                {
                                    // Exceptions the connection cannot answer with a message-box
                                    // response are rethrown; the others only write their custom
                                    // message, when there is one.
                                    CanHandleExceptionResult check = e.CanHandleException(_doc.Connection);
                                    if (!check.Response.Test(Response.ShowMessageBox))
                                    {
                                        throw;
                                    }
                                    else
                                    {
                                        string customMessage = check.GetMessageFor(Response.ShowMessageBox);
                                        if (!string.IsNullOrEmpty(customMessage)) operations.MapLogic.WriteMessage(customMessage);
                                    }
                                }
                                // Ends the run after the edit attempt, whether it succeeded or the
                                // exception was handled.
                                return;
                            }
                        }
                        // Reached when the second pick returned nothing or something that is not a
                        // point geometry.
                        operations.MapLogic.WriteMessage(Resources.NoPointSelectedAborted);
                        return;
                    }
                    // Reached when the selected line's geometry is not a LineString or is a
                    // Polygon.
                    operations.MapLogic.WriteMessage(Resources.NoValidPointSelectedAborted);
                }
            }
            finally
            {
                // Runs for every return inside the try block, so early rejections also release the
                // operations object.
                operations.Dispose();
            }
        }

        /// <summary>
        /// Gets the tolerance when snapping to the line
        /// </summary>
        private double SplitTolerance
        {
            get
            {
                // NaN is the not-yet-read marker; ReadCogoOptions refills every cached setting,
                // not only this one.
                if (Double.IsNaN(_splitTolerance))
                {
                    ReadCogoOptions();
                }
                return _splitTolerance;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to split the edge after inserting a point
        /// </summary>
        private bool SplitAfterInsert
        {
            get
            {
                // Returns true only when the stored option was exactly the text True after
                // trimming.
                if (_splitAfterInsert == TriStateLogic.Undefined)
                {
                    ReadCogoOptions();
                }
                return _splitAfterInsert == TriStateLogic.True;
            }
        }

        /// <summary>
        /// Gets the name of the attribute where to set the precision value
        /// </summary>
        private string PrecisionAttrName
        {
            get
            {
                // Null triggers a reload; an empty name, once read, is cached and does not trigger
                // one.
                if (_precisionAttributeName == null)
                {
                    ReadCogoOptions();
                }
                return _precisionAttributeName;
            }
        }

        /// <summary>
        /// Gets the name of the attribute where to set the reliability of the new point
        /// </summary>
        private string ReliabilityAttrName
        {
            get
            {
                if (_reliabilityAttributeName == null)
                {
                    ReadCogoOptions();
                }
                return _reliabilityAttributeName;
            }
        }

        /// <summary>
        /// Gets the reliable value for the new point
        /// </summary>

        private string ReliableValue
        {
            get
            {
                // Null triggers a reload of all options; a configured empty string is returned as
                // it is.
                if (_reliableValue == null)
                {
                    ReadCogoOptions();
                }
                return _reliableValue;
            }

        }

        /// <summary>
        /// Gets the not reliable value for the new point
        /// </summary>
        private string NotReliableValue
        {
            get
            {
                if (_notReliableValue == null)
                {
                    ReadCogoOptions();
                }
                return _notReliableValue;
            }
        }

        /// <summary>
        /// Reads the meta data from the cogo options
        /// </summary>
        private void ReadCogoOptions()
        {
            // Reads every CoGo setting in one pass for all users and overwrites all cached fields,
            // so a reload triggered by any getter refreshes the others too.
            Settings.Database settings = _doc.ApplicationObject.Settings;
    		// The split tolerance defaults to 0.01 when the option is not set.
    		_splitTolerance = settings.ReadDouble(
				"CoGoOptions", 
				"Split tolerance", 
				Dependency.AllUsers, 
				0.01);
    		string value = settings.ReadString(
				"CoGoOptions", 
				"Split after inserting point", 
				Dependency.AllUsers).Trim();
			// Any text other than exactly True, after trimming, disables splitting.
			_splitAfterInsert = "True".Equals(value) ? TriStateLogic.True : TriStateLogic.False;

            // The four point-insertion strings are trimmed, so surrounding spaces in the
            // configuration do not affect attribute lookups or value matching.
            _precisionAttributeName = settings.ReadString("CoGoPointInsertionSettings", "Point insertion precision",
                                                            Dependency.AllUsers).Trim();
            _reliabilityAttributeName = settings.ReadString("CoGoPointInsertionSettings", "Point insertion reliability",
                                                            Dependency.AllUsers).Trim();
            _reliableValue = settings.ReadString("CoGoPointInsertionSettings", "Point insertion reliable",
                                                            Dependency.AllUsers).Trim();
            _notReliableValue = settings.ReadString("CoGoPointInsertionSettings", "Point insertion not reliable",
                                                            Dependency.AllUsers).Trim();
        }

        /// <summary>
        /// Get the startindex of the section of the linestring with minimum distance
        /// </summary>
        /// <param name="ls">linestring</param>
        /// <param name="p">the point</param>
        /// <param name="dimensions">dimensions</param>
        internal static int GetStartIndexOfClosestSection(LineString ls, Math.Point3D p, int dimensions)
        {
            if (dimensions == 2)
            {
                Line2D line = ls.ToLine2D();
                Point2D point = new Point2D(p.X, p.Y);
                double minDist = double.PositiveInfinity;
                //next two inits are overkill
                int startIndexOfSegment = 0;
                int startIndex = 0;
                // Squared distances are compared since only their order matters; the strict
                // comparison keeps the earliest segment on a tie.
                foreach (LineSegment2D seg in line)
                {
                    double sqrDist = point.SquaredDistanceTo(seg.CalculateClosestPoint(point));
                    if (sqrDist < minDist)
                    {
                        minDist = sqrDist;
                        startIndex = startIndexOfSegment;
                    }
                    startIndexOfSegment++;
                    if (seg.SegmentType == SegmentType.ArcSegment)
                    {
                        //arcs always consist of 2 Points in our geometry model.
                        startIndexOfSegment++;
                    }
                }
                return startIndex;
            }
            else
            {
                Line3D line = ls.ToLine3D();
                SpaceGeometry.Point3D point = new Autodesk.Map.IM.SpaceGeometry.Point3D(p.X, p.Y, p.Z);
                double minDist = double.PositiveInfinity;
                //next two inits are overkill
                int startIndexOfSegment = 0;
                int startIndex = 0;
                // The 3D branch advances the index by one for every segment and has no arc step.
                foreach (LineSegment3D seg in line)
                {
                    double sqrDist = point.SquaredDistanceTo(seg.CalculateClosestPoint(point));
                    if (sqrDist < minDist)
                    {
                        minDist = sqrDist;
                        startIndex = startIndexOfSegment;
                    }
                    startIndexOfSegment++;
                }
                return startIndex;
            }
        }

        /// <summary>
        /// Projects p on ls.
        /// </summary>
        internal static Math.Point3D ProjectPointOnLineString(LineString ls, Math.Point3D p, int dimensions)
        {
            Point2D p2Dprojection;
            if (dimensions == 2)
            {
                p2Dprojection = new Autodesk.Map.IM.PlaneGeometry.Point2D(p.X, p.Y);
                p2Dprojection = ls.ToLine2D().CalculateClosestPoint(p2Dprojection);
                // In 2D the result always carries Z = 0.
                return new Math.Point3D(p2Dprojection.X, p2Dprojection.Y, 0);
            }
            else
            {
                Autodesk.Map.IM.SpaceGeometry.Point3D pProjection = new Autodesk.Map.IM.SpaceGeometry.Point3D(p.X, p.Y, p.Z);
                pProjection = ls.ToLine3D().CalculateClosestPoint(pProjection);
                return new Math.Point3D(pProjection.X, pProjection.Y, pProjection.Z);
            }
        }

        /// <summary>
        /// Splits line in a first and second over the split point
        /// </summary>
        internal static void SplitLineString(
            LineString line, Math.Point3D point, double tolerance, int dimensions, out LineString first, out LineString second)
        {
            //ref: Line2D Line2D.GetSplit(Point2D splitPoint, Tolerance tolerance)
            if (dimensions == 2)
            {
                Line2D line2D = line.ToLine2D();
                Point2D splitPoint = new Autodesk.Map.IM.PlaneGeometry.Point2D(point.X, point.Y);
                Line2D[] pair = line2D.GetSplit(splitPoint, Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(tolerance));
                first = pair[0] == null ? null : GeomFactory.Default.BuildGeometry(pair[0]);
                second = pair[1] == null ? null : GeomFactory.Default.BuildGeometry(pair[1]);
            }
            else
            {
                Line3D line3D = line.ToLine3D();
                SpaceGeometry.Point3D splitPoint = new Autodesk.Map.IM.SpaceGeometry.Point3D(point.X, point.Y, point.Z);
                // The 3D split also takes a plane-geometry tolerance built from the same value.
                Line3D[] pair = line3D.GetSplit(splitPoint, Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(tolerance));
                first = pair[0] == null ? null : GeomFactory.Default.BuildGeometry(pair[0]);
                second = pair[1] == null ? null : GeomFactory.Default.BuildGeometry(pair[1]);
            }
        }

        /// <summary>
        /// Determines whether the line is fully inside the area of the perimeter
        /// </summary>
        /// <returns>true if it fully is inside the area of the perimeter, otherwise false</returns>
        internal static bool IsLineInPerimeter(Document document, JobPerimeter perimeter, Feature f)
        {
            if (f.FeatureClass.Dimensions != 3)
            {
                QTable jobPerimeter = new QTable("TB_JOB_PERIMETER");
                QField field1 = new QField(jobPerimeter, "ID");
                QField field2 = new QField(jobPerimeter, "GEOM");

                QTable featureClass = new QTable(f.FeatureClass);
                QField field3 = new QField(featureClass, "FID");
                QField field4 = new QField(featureClass, "GEOM");

                // The count query returns a single row, so the first record decides: true unless
                // the count is 0.
                foreach (Record r in new Query()
                    .Select(Expression.Count)
                    .From(jobPerimeter, featureClass)
                    .Where((field1 == perimeter.ID)
                           & (field3 == f.FID) 
                           & (Condition.Covers(field2, field4) | Condition.Contains(field2, field4))) 
                    .Execute(f.FeatureClass.Connection))
                {
                    long? count = r.GetInt64(0);
                    return count != 0;
                }
                // Reached only if the query returns no row at all.
                return false;
            }

            ISpatialQueryService service = (ISpatialQueryService)document.ApplicationObject.Services.GetService(typeof(ISpatialQueryService));
            return service.IsFeatureInJobPerimeter(f, perimeter.ID);
        }

        /// <summary>
        /// Determines whether the area is fully inside the area of the perimeter
        /// </summary>
        /// <returns>true if it fully is inside the area of the perimeter, otherwise false</returns>
        internal static bool IsSurfaceInPerimeter(Document document, JobPerimeter perimeter, Feature f)
        {
            if (f.FeatureClass.Dimensions != 3)
            {
                QTable jobPerimeter = new QTable("TB_JOB_PERIMETER");
                QField field1 = new QField(jobPerimeter, "ID");
                QField field2 = new QField(jobPerimeter, "GEOM");

                QTable featureClass = new QTable(f.FeatureClass);
                QField field3 = new QField(featureClass, "FID");
                QField field4 = new QField(featureClass, "GEOM");

                foreach (Record r in new Query()
                    .Select(Expression.Count)
                    .From(jobPerimeter, featureClass)
                    .Where((field1 == perimeter.ID) 
                           & (field3 == f.FID) 
                           & (Condition.Covers(field2, field4) | Condition.Contains(field2, field4)))
                    .Execute(f.FeatureClass.Connection))
                {
                    long? count = r.GetInt64(0);
                    return count != 0;
                }
                return false;
            }

            ISpatialQueryService service = (ISpatialQueryService)document.ApplicationObject.Services.GetService(
                typeof(ISpatialQueryService));
            return service.IsFeatureInJobPerimeter(f, perimeter.ID);
        }

        /// <summary>
        /// Determines whether there exists a surface whose area doesn't 
        /// match the one stored in the database.
        /// </summary>
        internal static bool ExistsSurfaceWithBadArea(IList arrays, long fidEdge)
        {
            foreach (object[] data in arrays)
            {
                Feature fLeft = (Feature)data[0];
                // Entries whose stored area is null or NaN are skipped, as are those where no
                // polygon or no area is found on that side now.
                if (!fLeft.Attributes["AREA"].IsDBNull)
                {
                    double areaSize = fLeft.Attributes["AREA"].ValueDouble;
                    if (!Double.IsNaN(areaSize))
                    {
                        ElementFinder finder = (ElementFinder)data[1];
                        bool left = (bool)data[2];
                        // The polygon is looked up again through the edge's current FID and its
                        // saved side, so a split or nudged edge reports the polygon's updated
                        // area.
                        Feature relFeature = left ? finder.LeftPolygon(fidEdge) : finder.RightPolygon(fidEdge);
                        if (relFeature != null && !relFeature.Attributes["AREA"].IsDBNull)
                        {
                            double oldArea = relFeature.Attributes["AREA"].ValueDouble;
                            // Math.Round rounds halves to even, so 100.5 and 100.4 both give 100
                            // and count as equal.
                            if (!Double.IsNaN(oldArea) && System.Math.Round(areaSize) != System.Math.Round(oldArea))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
