/*
 * Removes the vertex of a picked line that lies under a picked point feature, then deletes that
 * point, and may merge the line with another line whose end meets it there. PerformPointExtraction
 * runs the whole interactive flow. It checks permissions, finds the vertex with GetIndex and tests
 * distances against a split tolerance that is read once from settings. It looks for one joinable
 * neighbour through GetFeaturesAtCircle, merges with JoinGeometries, strips the vertex and saves
 * everything inside a draw burst. For job-enabled classes it also records the adjacent areas
 * outside the job perimeter and reshapes the saved line until none of them reports a bad size. The
 * static helpers switch between plane and space geometry on the feature class's Dimensions value,
 * treating 2 as planar and anything else as 3D.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.AreaTopology.Analysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Services;
using Point3D = Autodesk.Map.IM.Math.Point3D;
using Tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
using Vector3D = Autodesk.Map.IM.Math.Vector3D;

namespace Autodesk.Map.IM.Construct
{
    public class PointExtraction
    {
        /// <summary>
        /// NaN marks "not read yet"; the SplitTolerance getter replaces it with the settings value
        /// on first use and caches it for the life of this instance.
        /// </summary>
        private double _splitTolerance = double.NaN;
        /// <summary>
        /// Document given at construction; it supplies the map, the connection, the settings
        /// database and the spatial query service used throughout.
        /// </summary>
        private Autodesk.Map.IM.Forms.Document _doc;

        /// <summary>
        /// Attribute that flags lines produced or consumed by a split or join; it is written only
        /// when the feature class actually has this attribute.
        /// </summary>
        private const string SPLIT_FLAG_ATTRIBUTE = "SYSTEM_CREATED";

        /// <summary>
        /// Only stores the document; nothing is read from it until PerformPointExtraction or
        /// SplitTolerance runs.
        /// </summary>
        public PointExtraction(Autodesk.Map.IM.Forms.Document document)
        {
            _doc = document;
        }

        /// <summary>
        /// Perform the point extraction.
        /// </summary>
        public void PerformPointExtraction()
        {
            // MapOperations handles the interactive picking, highlighting and message output, and
            // is disposed on every exit path.
            using (var operations = new MapOperations(_doc))
            {
                // Make sure CoGo datamodel is available
                if (!operations.EnsureCoGoDataModel(true))
                {
                    // Without the CoGo datamodel the command ends silently here, before any
                    // selection is asked for.
                    return;
                }

                try
                {
                    // Select line or surator
                    int pos;
                    bool aborted;

                    // First pick: the line from which a vertex will be removed; pos is only an
                    // output placeholder and is not used afterwards.
                    Feature lineOrSurator = operations.SelectFeature(Autodesk.Map.IM.Construct.Properties.Resources.SelectLine, out pos, out aborted);

                    // An aborted pick or a disposed operations object ends the command before
                    // anything is checked or changed.
                    if (aborted || operations.IsDisposed)
                    {
                        // Abort...
                        return;
                    }

                    if (lineOrSurator == null)
                        return;

                    // Exception for databaseprotected
                    PrivilegeType[] allowedTypes = new PrivilegeType[]{PrivilegeType.Update, PrivilegeType.Alter};
                    string message;
                    // The class must allow Update or Alter at database level; otherwise the
                    // returned reason is shown and nothing is edited.
                    if (!lineOrSurator.FeatureClass.IsDatabaseOperationAllowed(allowedTypes, out message))
                    {
                        operations.MapLogic.WriteMessage(message);
                        return;
                    }

                    // Check if feature is editable
                    if (!lineOrSurator.FeatureClass.ModifiableInSelectedJob)
                    {
                        // The class must be modifiable in the currently selected job.
                        operations.MapLogic.WriteMessage(Properties.Resources.FeatureClassNotEditableInJob);
                        return;
                    }

                    // A locked feature cannot be edited, so the command stops before the point is
                    // even picked.
                    if (lineOrSurator.Locked)
                    {
                        operations.MapLogic.WriteMessage(Properties.Resources.CantStartFeatureLocked);
                        return;
                    }

                    // Only line strings qualify; Polygon geometries are excluded explicitly, and
                    // any other geometry falls through to the "no valid point" message at the
                    // bottom.
                    if (lineOrSurator.Geometry is Autodesk.Map.IM.Graphic.LineString && !(lineOrSurator.Geometry is Autodesk.Map.IM.Graphic.Polygon))
                    {
                        // Highlight the selected line
                        LineString lineBeingBuilt = (LineString) lineOrSurator.Geometry;
                        // Highlights the chosen line so the user can see which line the second
                        // pick refers to.
                        operations.DrawLineString(lineBeingBuilt, "", true, 1);

                        // Select point
                        Feature selectedFeature = operations.SelectFeature(Autodesk.Map.IM.Construct.Properties.Resources.SelectPoint, out pos, out aborted);

                        if (aborted || operations.IsDisposed)
                        {
                            return;
                        }

                        // Null when nothing was picked or when the picked feature's geometry is
                        // not a Point; that case ends with the message further down.
                        Point pointToInsert = selectedFeature == null ? null : selectedFeature.Geometry as Point;

                        if (pointToInsert != null)
                        {
                            // The picked point is copied into a Math.Point3D so the distance,
                            // projection and index helpers can take it; Z is carried even for 2D
                            // classes, where the helpers ignore it.
                            var oPoint = new Point3D(pointToInsert.X, pointToInsert.Y, pointToInsert.Z);

                            if (oPoint != null)
                            {
                                // Check if tolerance
                                double distanceFromLine =
                                    lineOrSurator.FeatureClass.Dimensions == 2
                                        ? Distance2D(lineBeingBuilt, oPoint)
                                        : Distance3D(lineBeingBuilt, oPoint);

                                // The point must lie strictly closer than the split tolerance;
                                // with the default of 0.01, a distance of exactly 0.01 is
                                // rejected.
                                if (distanceFromLine >= SplitTolerance)
                                {
                                    operations.MapLogic.WriteMessage(Properties.Resources.DistancePointLineTooLarge);
                                    return;
                                }

                                // Projects the picked point onto the line, in 2D or 3D per the
                                // class dimensions, so the vertex search below compares positions
                                // lying on the line itself.
                                Point3D projectPoint = PointInsertion.ProjectPointOnLineString(lineBeingBuilt, oPoint, lineOrSurator.FeatureClass.Dimensions);

                                // The vertex search uses twice the feature class tolerance; for a
                                // class tolerance of 0.001 a vertex within 0.002 of the projection
                                // matches, and the first such vertex wins.
                                int indexLineBeingBuilt = GetIndex(lineBeingBuilt, projectPoint, 
                                    lineOrSurator.FeatureClass.Tolerance * 2, lineOrSurator.FeatureClass.Dimensions);

                                // Check if point is a vertex
                                if (indexLineBeingBuilt == -1 || lineBeingBuilt[indexLineBeingBuilt].Interpretation == Interpretations.ArcMidpoint)
                                {
                                    operations.MapLogic.WriteMessage(Properties.Resources.LineNoVertextAtPosition);
                                    return;
                                }

                                // Find the line to join
                                Feature lineToJoin = null;

                                // Firstly selected point has to be near end point of selected line
                                if (indexLineBeingBuilt == 0 || indexLineBeingBuilt == lineBeingBuilt.Count - 1)
                                {
                                    // Finds lines of the same class within the split tolerance
                                    // around the end vertex; the selected line itself is always
                                    // among them, hence the FID filter below.
                                    IList lfsc = GetFeaturesAtCircle(_doc, (Point)lineBeingBuilt[indexLineBeingBuilt], SplitTolerance, lineOrSurator.FeatureClass);

                                    // now seek other line end close to that position
                                    foreach (Feature feat_tmp in lfsc)
                                    {
                                        if (lineOrSurator.FID != feat_tmp.FID)
                                        {
                                            LineString ls_tmp = feat_tmp.Geometry as LineString;
                                            if (ls_tmp != null)
                                            {
                                                // The picked point is projected onto the candidate
                                                // as well, so a candidate only qualifies if that
                                                // point also falls on one of its end vertices.
                                                Point3D projectPoint_tmp = PointInsertion.ProjectPointOnLineString(ls_tmp, oPoint, lineOrSurator.FeatureClass.Dimensions);
                                                int ix_tmp = GetIndex(ls_tmp, projectPoint_tmp, 
                                                    lineOrSurator.FeatureClass.Tolerance * 2, lineOrSurator.FeatureClass.Dimensions);
                                                // Only an end vertex of the candidate counts; a
                                                // neighbour that the point touches at an inner
                                                // vertex is ignored.
                                                if (ix_tmp == 0 || ix_tmp == ls_tmp.Count - 1)
                                                {
                                                    // Exactly one candidate is allowed: a second match
                                                    // stops the command, and zero matches stops it after
                                                    // the loop.
                                                    if (lineToJoin == null)
                                                    {
                                                        lineToJoin = feat_tmp;
                                                    }
                                                    else
                                                    {
                                                        operations.MapLogic.WriteMessage(Properties.Resources.MoreThanOneLineCouldBeJoined);
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (lineToJoin == null)
                                    {
                                        operations.MapLogic.WriteMessage(Properties.Resources.NoLineCanBeJoined);
                                        return;
                                    }
                                }



                                // Check if other lines are closer
                                IList lfsce = GetFeaturesAtCircle(_doc, pointToInsert, distanceFromLine, lineOrSurator.FeatureClass);
                                // Any other line of the class within the point's distance from the
                                // selected line, apart from the join partner, makes the choice
                                // ambiguous and ends the command.
                                foreach (Feature feat in lfsce)
                                {
                                    if (feat.FID != lineOrSurator.FID)
                                    {
                                        if (lineToJoin == null || feat.FID != lineToJoin.FID)
                                        {
                                            operations.MapLogic.WriteMessage(Properties.Resources.OtherLinesAreCloserToPoint);
                                            return;
                                        }
                                    }
                                }


                                // Holds the final geometry to be saved: the selected line, or the
                                // joined line, with the extracted vertex removed.
                                LineString lineBeingBuiltJoined = null;
                                // Joining rebuilds the vertex list, so the vertex index is looked
                                // up again in the merged line using the same projected point and
                                // twice the class tolerance.
                                if (lineToJoin != null)
                                {
                                    // Execute the join with found line
                                    lineBeingBuilt = JoinGeometries(lineBeingBuilt, lineToJoin.Geometry as LineString, lineOrSurator.FeatureClass.Tolerance*2, lineOrSurator.FeatureClass.Dimensions);
                                    // localize and get index of new projected point
                                    indexLineBeingBuilt = GetIndex(lineBeingBuilt, projectPoint, lineOrSurator.FeatureClass.Tolerance * 2, lineOrSurator.FeatureClass.Dimensions);
                                }

                                // The vertex to drop is passed to RemoveVertex.RemovePoint by its
                                // own coordinates, not by index, with twice the class tolerance
                                // for matching.
                                if (indexLineBeingBuilt != -1)
                                {
                                    // remove vertex in joined line
                                    lineBeingBuiltJoined = RemoveVertex.RemovePoint(lineBeingBuilt, new Point3D(((Point)lineBeingBuilt[indexLineBeingBuilt]).X,
                                                                                                                ((Point)lineBeingBuilt[indexLineBeingBuilt]).Y,
                                                                                                                ((Point)lineBeingBuilt[indexLineBeingBuilt]).Z), lineOrSurator.FeatureClass.Tolerance * 2, lineOrSurator.FeatureClass.Dimensions);
                                }
                                else
                                {
                                    // With no vertex found after a join, the joined line is used
                                    // unchanged.
                                    lineBeingBuiltJoined = lineBeingBuilt;
                                }



                                // Check if tolerance is ok if other line joined
                                distanceFromLine = 
                                    lineOrSurator.FeatureClass.Dimensions == 2
                                        ? Distance2D(lineBeingBuiltJoined, oPoint)
                                        : Distance3D(lineBeingBuiltJoined, oPoint);

                                // The point must also lie strictly within the split tolerance of
                                // the line after the vertex is gone; otherwise removing the vertex
                                // would move the line too far from it.
                                if (distanceFromLine >= SplitTolerance)
                                {
                                    operations.MapLogic.WriteMessage(Properties.Resources.DistanceToLineBeingBuiltTooLarge);
                                    return;
                                }


                                // Get areas...
                                var areas = new ArrayList( );
                                // Area preservation is only prepared for job-enabled classes; for
                                // others, areas stays empty and the reshaping loop after saving is
                                // skipped.
                                if (lineOrSurator.FeatureClass.IsJobEnabled)
                                {
                                    Autodesk.Map.IM.Collections.HashSet usedAreas = new Autodesk.Map.IM.Collections.HashSet();
                                    // Pass 0 examines the selected line and pass 1 the join
                                    // partner, which is skipped when it is null.
                                    for (int yy = 0; yy < 2; yy++)
                                    {
                                        Feature lineToExam = yy == 0 ? lineOrSurator : lineToJoin;
                                        if (lineToExam != null)
                                        {
                                            Job currentJob = lineOrSurator.FeatureClass.Connection.Jobs.Selected;
                                            // Without a default job perimeter, no areas are
                                            // collected for this line.
                                            JobPerimeter perimeter = currentJob.GetJobPerimeter(PerimeterType.Default);
                                            if (perimeter != null)
                                            {
                                                // Only lines inside the job perimeter are examined;
                                                // for those, the neighbouring polygons that lie
                                                // outside the perimeter are the ones whose size must
                                                // be preserved.
                                                if (PointInsertion.IsLineInPerimeter(_doc, perimeter, lineToExam))
                                                {
                                                    // first get area topology - can be in shared job
                                                    IList areaTopologies = new ArrayList();
                                                    foreach (Topology t in lineOrSurator.FeatureClass.Connection.Topologies)
                                                    {
                                                        Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology at = t as Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
                                                        // Only area topologies whose line class is this
                                                        // feature class are used; there may be several, and
                                                        // each gets its own ElementFinder.
                                                        if (at != null && at.LineClass.ID == lineOrSurator.FeatureClass.ID)
                                                        {
                                                            ElementFinder ef = new
                                                                ElementFinder(_doc.Connection, at);
                                                            // left surface
                                                            Feature ls = ef.LeftPolygon(lineToExam.FID);
                                                            // A left polygon is kept only when it exists and is
                                                            // not inside the job perimeter.
                                                            if (ls != null && !PointInsertion.IsSurfaceInPerimeter(_doc, perimeter, ls))
                                                            {
                                                                // usedAreas is keyed by polygon FID and decides
                                                                // whether the polygon is added, so a polygon reached
                                                                // through both lines is recorded once.
                                                                if (usedAreas.Put(ls.FID))
                                                                {
                                                                    // Each entry is {polygon, ElementFinder, side flag},
                                                                    // with true for the left side;
                                                                    // PointInsertion.ExistsSurfaceWithBadArea reads
                                                                    // these entries later.
                                                                    areas.Add(new object[] { ls, ef, true});
                                                                }
                                                            }
                                                            // right surface
                                                            Feature rs = ef.RightPolygon(lineToExam.FID);
                                                            // Same test for the polygon on the right side,
                                                            // stored with the side flag false.
                                                            if (rs != null && !PointInsertion.IsSurfaceInPerimeter(_doc, perimeter, rs))
                                                            {
                                                                if (usedAreas.Put(rs.FID))
                                                                {
                                                                    areas.Add(new object[] { rs, ef, false});
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // All edits below run inside one draw burst, which the using block
                                // disposes whether the edits succeed or throw.
                                var initiateDrawBurst = _doc.Map.InitiateDrawBurst();

                                using (initiateDrawBurst)
                                {
                                    try
                                    {
                                        // Without a join, the selected feature is updated in place
                                        // with the vertex removed.
                                        if (lineToJoin == null)
                                        {
                                            // Insert new point
                                            lineOrSurator.Geometry = lineBeingBuiltJoined as Geometry;

                                            lineOrSurator.FeatureClass.UpdateFeature(ref lineOrSurator, false, true);
                                        }
                                        else
                                        {
                                            // With a join, a new feature is created from the
                                            // selected line as a template and given the merged
                                            // geometry; both source lines are replaced by it
                                            // below.
                                            Feature savingLine = lineOrSurator.FeatureClass.CreateFeature(lineOrSurator);
                                            savingLine.Geometry = lineBeingBuiltJoined as Geometry;

                                            // The split flag is only maintained when the class has
                                            // the attribute.
                                            if (savingLine.Attributes.Contains(SPLIT_FLAG_ATTRIBUTE))
                                            {
                                                // If either source line is marked as deleted in the
                                                // job, the new line inherits flag 1 only when one of
                                                // the sources already had flag 1, and null
                                                // otherwise; if neither is job-deleted, it gets 1
                                                // outright.
                                                if (lineOrSurator.JobInfo.GetOperation() ==
                                                    Feature.JobFeatureInfo.JobInfoOperation.Deleted ||
                                                    lineToJoin.JobInfo.GetOperation() ==
                                                    Feature.JobFeatureInfo.JobInfoOperation.Deleted)
                                                {
                                                    if (!lineOrSurator.Attributes[SPLIT_FLAG_ATTRIBUTE].IsDBNull &&
                                                        lineOrSurator.Attributes[SPLIT_FLAG_ATTRIBUTE].ValueInt == 1)
                                                    {
                                                        savingLine.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                    }
                                                    else if (lineToJoin.Attributes.Contains(SPLIT_FLAG_ATTRIBUTE))
                                                    {
                                                        if (!lineToJoin.Attributes[SPLIT_FLAG_ATTRIBUTE].IsDBNull
                                                            && lineToJoin.Attributes[SPLIT_FLAG_ATTRIBUTE].ValueInt == 1)
                                                        {
                                                            savingLine.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                        }
                                                        else
                                                        {
                                                            savingLine.Attributes[SPLIT_FLAG_ATTRIBUTE].Value =
                                                                DBNull.Value;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        savingLine.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = DBNull.Value;
                                                    }
                                                }
                                                else
                                                {
                                                    savingLine.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                }

                                                // The selected line is flagged and saved before it
                                                // is deleted below, so its stored record carries the
                                                // flag.
                                                lineOrSurator.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                lineOrSurator.FeatureClass.UpdateFeature(ref lineOrSurator, false,
                                                                                         false);
                                            }

                                            // The join partner is flagged and saved the same way
                                            // before its deletion.
                                            if (lineToJoin.Attributes.Contains(SPLIT_FLAG_ATTRIBUTE))
                                            {
                                                lineToJoin.Attributes[SPLIT_FLAG_ATTRIBUTE].Value = 1;
                                                lineToJoin.FeatureClass.UpdateFeature(ref lineToJoin, false,
                                                                                      false);
                                            }

                                            // The selected line is deleted first, then the merged
                                            // line is inserted, then the partner is deleted;
                                            // lineOrSurator then refers to the new feature so the
                                            // area step edits the saved line.
                                            lineOrSurator.FeatureClass.DeleteFeature(lineOrSurator.FID);
                                            savingLine.FeatureClass.InsertFeature(ref savingLine);
                                            lineToJoin.FeatureClass.DeleteFeature(lineToJoin.FID);

                                            lineOrSurator = savingLine;
                                        }

                                        // Remove point
                                        selectedFeature.FeatureClass.DeleteFeature(selectedFeature.FID);

                                        // The picked point feature is deleted in both the join and
                                        // no-join paths, before the optional area check.
                                        if (areas.Count > 0)
                                        {
                                            // inserted is the removed vertex and
                                            // projectPointInserted is its foot on the line without
                                            // it; the vector between them drives the reshaping
                                            // below.
                                            Point3D inserted = new Point3D(((Point)lineBeingBuilt[indexLineBeingBuilt]).X, 
                                                ((Point)lineBeingBuilt[indexLineBeingBuilt]).Y, 
                                                ((Point)lineBeingBuilt[indexLineBeingBuilt]).Z);
                                            Point3D projectPointInserted = PointInsertion.ProjectPointOnLineString(lineBeingBuiltJoined, inserted, 
                                                                                                                   lineOrSurator.FeatureClass.Dimensions);


                                            // Checks, against the saved line, whether any recorded
                                            // neighbouring area now reports a bad area.
                                            bool exists = PointInsertion.ExistsSurfaceWithBadArea(areas, lineOrSurator.FID);

                                            // While an area is bad, the vertex is put back at
                                            // growing fractions of its offset from the
                                            // straightened line, for at most 21 tries: (1 + yy) /
                                            // 20 gives 0.05, then 0.10, up to 1.0 at yy = 19 and
                                            // 1.05 at yy = 20.
                                            for (int yy = 0; exists && yy < 21; yy++)
                                            {
                                                // The vector is rebuilt from the two fixed points on
                                                // each pass, so the scaling does not compound; only
                                                // X and Y of the vertex are moved.
                                                Vector3D v = new Vector3D(projectPointInserted, inserted);
                                                v.Length *= (1 + yy) / 20.0;

                                                ((Point)lineBeingBuilt[indexLineBeingBuilt]).X = projectPointInserted.X + v.XComponent;
                                                ((Point)lineBeingBuilt[indexLineBeingBuilt]).Y = projectPointInserted.Y + v.YComponent;

                                                // Each try saves the line with the vertex back in it
                                                // and tests the areas again.
                                                lineOrSurator.Geometry = lineBeingBuilt;
                                                lineOrSurator.FeatureClass.UpdateFeature(ref lineOrSurator, false, true);
                                                exists = PointInsertion.ExistsSurfaceWithBadArea(areas, lineOrSurator.FID);
                                            }

                                            if (exists)
                                            {
                                                // After all 21 tries, a still-bad area is reported
                                                // to the user in a message box; the last saved
                                                // geometry stays in place.
                                                _doc.ApplicationObject.MessageBox(Autodesk.Map.IM.Construct.Properties.Resources.UnableToPreserveAreaSizes, Autodesk.Map.IM.Construct.Properties.Resources.TitleExtractPoint);
                                            }

                                            // Remove all highlighted lines
                                            operations.RemoveAllFeatures();
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        // The exception is classified against the connection; only
                                        // when a message box is the suggested response is it
                                        // turned into a map message and swallowed.
                                        CanHandleExceptionResult canHandleResult = e.CanHandleException(_doc.Connection);
                                        if (canHandleResult.Response.Test(Response.ShowMessageBox))
                                        {
                                            string text = canHandleResult.GetMessageFor(Response.ShowMessageBox);
                                            if (!String.IsNullOrEmpty(text))
                                            {
                                                operations.MapLogic.WriteMessage(text);
                                            }

                                            return;
                                        }
                                        // Every other exception is rethrown with its original
                                        // stack.
                                        throw;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached when the second pick returned no point geometry.
                            operations.MapLogic.WriteMessage(Properties.Resources.NoPointSelectedAborted);
                        }
                    }
                    else
                    {
                        // Reached when the first pick is not a plain line string.
                        operations.MapLogic.WriteMessage(Properties.Resources.NoValidPointSelectedAborted);
                    }
                }
                finally
                {
                    // Every early return inside the try passes through here.
                    operations.Dispose();
                }
            }
        }

        /// <summary>
        /// Value used for deciding if a point is close enough.
        /// </summary>
        private double SplitTolerance
        {
            get
            {
                // The NaN sentinel makes the read happen on first access only; later calls return
                // the cached value.
                if (double.IsNaN(_splitTolerance))
                {
					Database settingsDatabase = _doc.ApplicationObject.Settings;
                    // Reads the split tolerance for all users from the settings database, falling
                    // back to 0.01 when no value is stored.
                    _splitTolerance = settingsDatabase.ReadDouble("CoGoOptions", "Split tolerance",
                                                                  Dependency.AllUsers, 0.01);
                }

                return _splitTolerance;
            }
        }

        /// <summary>
        /// Shared, read-only number format that is independent of the current culture.
        /// </summary>
        private static readonly NumberFormatInfo Nfi;

        /// <summary>
        /// Builds the format once per type: a "." decimal separator and no group separator, so
        /// 1234.5 is written as "1234.5".
        /// </summary>
        static PointExtraction()
        {
            NumberFormatInfo ni = new NumberFormatInfo();
            ni.NumberDecimalSeparator = ".";
            ni.NumberGroupSeparator = "";

            Nfi = NumberFormatInfo.ReadOnly(ni);
        }




        /// <summary>
        /// Returns the index of the first vertex equal to p1 within the tolerance, or -1 when none
        /// matches; for a 2D class only X and Y are compared, otherwise all three coordinates.
        /// </summary>
        internal static int GetIndex(LineString ls, Point3D p1, double tolerance, int dimensions)
        {
            // One Tolerance object built from the given distance is reused for every comparison;
            // callers here pass twice the class tolerance.
            Tolerance t = Tolerance.Create(tolerance);
            if (dimensions == 2)
            {
                Point2D d2 = new Point2D(p1.X, p1.Y);

                for (int i = 0; i < ls.Count; i++)
                {
                    if (d2.Equals(((Point) ls[i]).ToPoint2D(), t))
                    {
                        return i;
                    }
                }
            }
            else
            {
                Autodesk.Map.IM.SpaceGeometry.Point3D p3 = new Autodesk.Map.IM.SpaceGeometry.Point3D(p1.X, p1.Y, p1.Z);

                for (int i = 0; i < ls.Count; i++)
                {
                    if (p3.Equals(((Point)ls[i]).ToPoint3D(), t))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        internal static LineString JoinGeometries(LineString lineOne, LineString lineTwo, double tolerance, int dimensions)
        {
            // For a 2D class both lines are joined as plane lines, and the result is converted
            // back into graphic geometry.
            if (dimensions == 2)
            {
                Line2D ll, rl, jl;
                ll = (Line2D) lineOne.ToLine2D();
                rl = (Line2D) lineTwo.ToLine2D();
                // GetJoined connects the two lines where their ends coincide within the given
                // tolerance.
                jl = ll.GetJoined(rl, Tolerance.Create(tolerance));

                return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(jl);
            }
			
            // Any dimension other than 2 takes the space-geometry path, so Z values stay part of
            // the join.
            Line3D ll3 = (Line3D) lineOne.ToLine3D();
            Line3D rl3 = (Line3D) lineTwo.ToLine3D();
            Line3D jl3 = ll3.GetJoined(rl3, Tolerance.Create(tolerance));

            return Autodesk.Map.IM.Graphic.GeomFactory.Default.BuildGeometry(jl3);
        }

        /// <summary>
        /// Convenience overload that wraps the single class in a list and queries at the line point
        /// with the given tolerance as radius.
        /// </summary>
        internal IList GetFeaturesAtPoint(Autodesk.Map.IM.Forms.Document document, LinePoint lp, double spatialTolerance, FeatureClass fc)
        {
            return GetFeaturesAtPoint(document, lp, spatialTolerance, new List<FeatureClass>{fc});
        }

        /// <summary>
        /// Single-class wrapper used by PerformPointExtraction for its joinability and closeness
        /// checks.
        /// </summary>
        internal static IList GetFeaturesAtCircle(Autodesk.Map.IM.Forms.Document document, Point center, double radius, FeatureClass fc)
        {
            return GetFeaturesAtCircle(document, center, radius, new List<FeatureClass> {fc});
        }

        /// <summary>
        /// Treats the line point as the centre of a circle whose radius is the spatial tolerance.
        /// </summary>
        internal static IList GetFeaturesAtPoint(Autodesk.Map.IM.Forms.Document document, LinePoint lp, double spatialTolerance, List<FeatureClass> featureClasses)
        {
            return GetFeaturesAtCircle(document, (Point)lp, spatialTolerance, featureClasses);
        }

        /// <summary>
        /// Collects features of the given classes near center; 2D classes use a database distance
        /// condition on the GEOM field, and 3D classes go through the spatial query service.
        /// </summary>
        internal static IList GetFeaturesAtCircle(Autodesk.Map.IM.Forms.Document document, Point center, double radius, List<FeatureClass> featureClasses)
        {
            FeatureList returnList = new FeatureList();

            foreach (FeatureClass fc in featureClasses)
            {
                {
                    // 2D
                    if (fc.Dimensions == 2)
                    {
                        // WithinDistance selects features of this class whose GEOM lies within
                        // radius of the centre.
                        Condition condition = Condition.WithinDistance(new QField("GEOM"), center, radius);
                        foreach (Feature feat in fc.GetFeatures(condition))
                        {
                            returnList.Add(feat);
                        }
                    }
                    // 3D
                    else
                    {
                        // Query factory
                        var s = document.ApplicationObject.Services.GetService(typeof (ISpatialQueryService)) as
                                ISpatialQueryService;

                        // Create a SdoRelateParameter and fill it...
                        Struct mask = new Struct();
                        mask.AnyInteract = true;
                        // The relate mask accepts any interaction, with NaN for both numeric
                        // arguments and "window" as the last argument.
                        SdoRelateParameter parameter = new SdoRelateParameter(mask, double.NaN, double.NaN, "window");
                        
                        // If the tolerance we use for the distancecheck around the point is lower
                        // than the tolerance that normally should be used, better use that tolerance instead
                        // this will at least give the problem that it wasnt working at all in some cases - here
                        // there are some few problems (back compat) but they are really edge cases (using huge distances)
                        if (radius > fc.Tolerance)
                        {
                            // On the 3D path each listed class is queried here; with the
                            // single-class wrappers that is just the one class.
                            foreach (FeatureClass fc2 in featureClasses)
                            {
                                // Without a registered ISpatialQueryService, 3D classes contribute
                                // no features.
                                if (s != null)
                                {
                                    returnList.AddRange(s.GetFeatures(fc2, center, radius, parameter));
                                }
                            }
                        }
                        else
                        {
                            foreach (FeatureClass fc3 in featureClasses)
                            {
                                if (s != null)
                                {
                                    returnList.AddRange(s.GetFeatures(fc3, center, parameter));
                                }
                            }
                        }
                    }
                }
            }

            // Returns a FeatureList; an empty list means nothing was found.
            return returnList;
        }

        /// <summary>
        /// Distance in the XY plane from the point to the closest point on the line; Z is ignored.
        /// </summary>
        internal static double Distance2D(LineString ls, Point3D p)
        {
            Point2D p2 = new Point2D(p.X, p.Y);
            // CalculateClosestPoint can return a point inside a segment, not only a vertex, so the
            // result is the true perpendicular or end distance.
            return ls.ToLine2D().CalculateClosestPoint(p2).DistanceTo(p2);
        }

        /// <summary>
        /// Same measure in space, so a difference in Z alone can push a point out of tolerance.
        /// </summary>
        internal static double Distance3D(LineString ls, Point3D p)
        {
            Autodesk.Map.IM.SpaceGeometry.Point3D p3 = new Autodesk.Map.IM.SpaceGeometry.Point3D(p.X, p.Y, p.Z);
            return ls.ToLine3D().CalculateClosestPoint(p3).DistanceTo(p3);
        }
    }
}
