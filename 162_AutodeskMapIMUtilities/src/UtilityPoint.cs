using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using InvalidGeometryException = Autodesk.Map.IM.PlaneGeometry.InvalidGeometryException;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Utilities
{
    [DebuggerDisplay(
        "UtilityPoint ({UtilityFeatureClass.AttrFeatureClass.Name,nq}; {Point==null?\"-\":Point.X.ToString(\"0.000\"),nq}/{Point==null?\"-\":Point.Y.ToString(\"0.000\"),nq}/{Point==null?\"-\":Point.Z.ToString(\"0.000\"),nq})")]
    public sealed class UtilityPoint : UtilityFeature
    {
        internal UtilityPoint(
            [NotNull] UtilityFeatureClass utilityFeatureClass, [CanBeNull] Feature geomFeature,
            [CanBeNull] Feature attrFeature) : base(utilityFeatureClass, geomFeature, attrFeature)
        {
        }


        [CanBeNull]
        public global::Autodesk.Map.IM.Graphic.Point Point
        {
            get
            {
                if (GeomFeature == null)
                {
                    return null;
                }

                return GeomFeature.Geometry as global::Autodesk.Map.IM.Graphic.Point;
            }
            set
            {
                if (GeomFeature == null)
                {
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextUtilityPointDoesntContainGeometryFeature);
                }
                GeomFeature.Geometry = value;
            }
        }         

        [NotNull]
        public long[] GetConnectedFids()
        {
            if (GeomFeature == null)
            {
                return new long[0];
            }

            using (var elementFinder = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                return elementFinder.ConnectedFids(GeomFeature.FID).ToArray();
            }
        }


        [NotNull]
        public static IList<UtilityFeature> GetConnectedLines(
            [NotNull] Utility utility, [NotNull] ICollection<long> geomFids)
        {
            return GetConnectedLines(utility, geomFids, true, true);
        }

        [NotNull]
        public static IList<UtilityFeature> GetStartingLines(
            [NotNull] Utility utility, [NotNull] ICollection<long> geomFids)
        {
            return GetConnectedLines(utility, geomFids, true, false);
        }

        [NotNull]
        public static IList<UtilityFeature> GetEndingLines(
            [NotNull] Utility utility, [NotNull] ICollection<long> geomFids)
        {
            return GetConnectedLines(utility, geomFids, false, true);
        }

        [NotNull]
        public UtilityLine[] GetConnectedLines()
        {
            if (GeomFeature == null)
            {
                return new UtilityLine[0];
            }

            using (var finder = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                return finder.ConnectedLines(GeomFeature).ToArray();
            }
        }

        [NotNull]
        public UtilityLine[] GetConnectedStartingLines()
        {
            if (GeomFeature == null)
            {
                return new UtilityLine[0];
            }

            using (var elementFinder = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                return elementFinder.StartingLines(GeomFeature).ToArray();
            }
        }

        [NotNull]
        public UtilityLine[] GetConnectedEndingLines()
        {
            if (GeomFeature == null)
            {
                return new UtilityLine[0];
            }

            using (var elementFinder = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                return elementFinder.EndingLines(GeomFeature).ToArray();
            }
        }

        [NotNull]
        public void GetConnectedStartingEndingLines(
            [NotNull] out List<UtilityLine> startingLines, [NotNull] out List<UtilityLine> endingLines)
        {
            if (GeomFeature == null)
            {
                startingLines = new List<UtilityLine>();
                endingLines = new List<UtilityLine>();
                return;
            }

            using (var elementFinder = new UtilityElementFinder(Connection, UtilityFeatureClass.Utility))
            {
                elementFinder.StartingEndingLines(GeomFeature, out startingLines, out endingLines);
            }
        }

        [NotNull]
        private static List<UtilityFeature> GetConnectedLines(
            [NotNull] Utility utility, [NotNull] ICollection<long> geomFids, bool getStartingLines,
            bool getEndingLines)
        {
            if (utility is null)
                throw new ArgumentNullException(nameof(utility));
            if (geomFids is null)
                throw new ArgumentNullException(nameof(geomFids));

            List<Feature> geomFeatures;

            using (var elementFinder = new ElementFinder(utility))
            {
                geomFeatures = elementFinder.GetConnectedLines(geomFids, getStartingLines, getEndingLines);
            }

            return UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(geomFeatures);
        }
        #region Scenario: MoveAndDragLines

        /// <summary>
        /// Moves the end or the beginning of the attached utility lines to the new point. Note: If the geometry
        /// of a utility line becomes really invalid, a warning will be logged and the updated geometry not saved.
        /// </summary>
        /// <param name="newPoint">The new coordinates of the utility point</param>
        public void MoveAndDragLines([CanBeNull] global::Autodesk.Map.IM.Graphic.Point newPoint)
        {
            MoveAndDragLines(newPoint, new global::Autodesk.Map.IM.Collections.Generic.HashSet<long>(0));
        }

        /// <summary>
        /// Moves the end or the beginning of the attached utility lines to the new point but not the FIDs of the lines
        /// contained in the dontmove collection. Note: If the geometry
        /// of a utility line becomes invalid, a warning will be logged and the updated geometry not saved.
        /// </summary>
        /// <param name="newPoint">The new coordinates of the utility point</param>
        /// <param name="dontMove">Set of geometry FIDS identifying the utility lines that should not move</param>
        public void MoveAndDragLines([CanBeNull] global::Autodesk.Map.IM.Graphic.Point newPoint, [NotNull] global::Autodesk.Map.IM.Collections.Generic.HashSet<long> dontMove)
        {
            // Both line sets are queried before the point moves, because connectivity is found
            // from the stored geometry; queried after the update, the lines would no longer be
            // found at the new location.
            var ul_start = GetConnectedStartingLines();
            var ul_end = GetConnectedEndingLines();

            // A null newPoint is stored as is, and the MoveLinesToPoint call below then throws
            // InvalidOperationException because the point has no geometry.
            Point = newPoint;
            UtilityFeatureClass.UpdateFeature(this);

            MoveLinesToPoint(dontMove, ul_start, ul_end);
        }

        /// <summary>
        /// Move the individual lines passed in the start and end collections to the utility point.
        /// Note: If the geometry
        /// of a utility line becomes really invalid, a warning will be logged and the updated geometry not saved.
        /// </summary>
        /// <param name="start">Set of utility lines whose start nodes should be moved to the utility point</param>
        /// <param name="end">Set of utility lines whose end nodes should be moved to the utility point</param>
        public void MoveLinesToPoint([NotNull] ICollection<UtilityLine> start, [NotNull] ICollection<UtilityLine> end)
        {
            MoveLinesToPoint(new global::Autodesk.Map.IM.Collections.Generic.HashSet<long>(0), start, end);
        }

        /// <summary>
        /// Move the individual lines passed in the start and end collections to the utility point
        /// except when their FIDs are contained in the dontMove collection.
        /// Note: If the geometry
        /// of a utility line becomes invalid, a warning will be logged and the updated geometry not saved.
        /// </summary>
        /// <param name="dontMove">Utility lines with geometry FIDs contained in this set won't be moved</param>
        /// <param name="start">Set of utility lines whose start nodes should be moved to the utility point</param>
        /// <param name="end">Set of utility lines whose end nodes should be moved to the utility point</param>
        public void MoveLinesToPoint(
            [NotNull] global::Autodesk.Map.IM.Collections.Generic.HashSet<long> dontMove, [NotNull] ICollection<UtilityLine> start,
            [NotNull] ICollection<UtilityLine> end)
        {
            if (dontMove is null)
                throw new ArgumentNullException(nameof(dontMove));
            if (start is null)
                throw new ArgumentNullException(nameof(start));
            if (end is null)
                throw new ArgumentNullException(nameof(end));

            // Tolerance of the point's own feature class, used only to skip line ends that already
            // coincide with the point; each line's own class tolerance is used for cleanup below.
            var tolerance = UtilityFeatureClass.GeomFeatureClass.Tolerance;
            // Keyed by geometry FID, so a line that is in both start and end (a loop on this
            // point) is recorded and saved once.
            HashMap<long, UtilityLine> changed = new HashMap<long, UtilityLine>(global::Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);

            var myPoint = Point;
            if (myPoint is null)
            {
                throw new InvalidOperationException("Unable to move lines to point without geometry.");
            }

            // Set start points
            //
            foreach (var ul in start)
            {
                // Lines without geometry and lines in dontMove keep their stored geometry
                // unchanged and are never added to changed.
                if (ul.Line is null || dontMove.Contains(ul.GeomFeature.FID))
                {
                    continue;
                }
                LineString line = ul.Line;
                var startPoint = line.StartPoint;
                // An end already within tolerance is left alone, so an unmoved point yields no
                // updates and nothing is written.
                if (startPoint.Tolerance3DEquals(myPoint, tolerance)) continue;
                changed.Put(ul.GeomFeature.FID, ul);
                // The vertex is edited in place on the line returned by ul.Line, and that same
                // line is then assigned back so the feature takes the change.
                startPoint.X = myPoint.X;
                startPoint.Y = myPoint.Y;
                startPoint.Z = myPoint.Z;
                ul.GeomFeature.Geometry = line;
            }

            // Set end points
            //
            foreach (var ul in end)
            {
                if (ul.Line is null || dontMove.Contains(ul.GeomFeature.FID))
                {
                    continue;
                }
                LineString line = ul.Line;
                var endPoint = line.EndPoint;
                if (endPoint.Tolerance3DEquals(myPoint, tolerance)) continue;
                changed.Put(ul.GeomFeature.FID, ul);
                endPoint.X = myPoint.X;
                endPoint.Y = myPoint.Y;
                endPoint.Z = myPoint.Z;
                ul.GeomFeature.Geometry = line;
            }

            // Changed lines are grouped by their geometry feature class, because tolerance,
            // dimensionality and the batch update all belong to each class.
            if (changed.Count > 0)
            {
                foreach (var gf_tab in changed.Values.Select(ul => ul.GeomFeature).GroupByFeatureClass())
                {
                    var tol = global::Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(gf_tab.Key.Tolerance);

                    Func<LineString, LineString> cleanup;

                    // Two-dimensional classes are cleaned as 2D lines so that Z takes no part in
                    // the check; all other classes are cleaned in 3D.
                    if (gf_tab.Key.Dimensions == 2)
                    {
                        cleanup = ls =>
                                  {
                                      try
                                      {
                                          // Cleanup can yield null or throw
                                          // InvalidGeometryException, for example when moving an
                                          // end collapses the line onto itself; both cases map to
                                          // null and the line is skipped.
                                          var cleaned = ls.ToLine2D().GetCleanedUp(tol);
                                          return cleaned?.ToLineString();
                                      }
                                      catch (InvalidGeometryException)
                                      {
                                          return null;
                                      }
                                  };
                    }
                    else
                    {
                        cleanup = ls =>
                                  {
                                      try
                                      {
                                          var cleaned = ls.ToLine3D().GetCleanedUp(tol);
                                          return cleaned?.ToLineString();
                                      }
                                      catch (InvalidGeometryException)
                                      {
                                          return null;
                                      }
                                  };
                    }

                    var updated = new List<Feature>();

                    foreach (var gf in gf_tab.Value)
                    {
                        var fixedLine = cleanup((LineString)gf.Geometry);

                        // A rejected line is logged and left out of updated, but its in-memory
                        // geometry already holds the moved vertex; only the stored feature stays
                        // unchanged.
                        if (fixedLine is null)
                        {
                            LogManager.GetLogger(GetType()).Warn(
                                $"Unable to move utility line {gf.FID} to point {GeomFeature.FID}, geometry would become badly invalid.");
                        }
                        else
                        {
                            gf.Geometry = fixedLine;
                            updated.Add(gf);
                        }
                    }
                    // Tracks whether UpdateFeatures succeeded, so that the refresh in finally can
                    // tell whether it is allowed to raise its own error.
                    bool errorOccurred = true;
                    try
                    {
                        // Only lines that passed cleanup are written, in one call per feature
                        // class.
                        gf_tab.Key.UpdateFeatures(updated, true);
                        errorOccurred = false;
                    }
                    finally
                    {
                        try
                        {
                            // Features are read back after the update so that each UtilityLine
                            // holds the stored state rather than the object that was edited.
                            foreach (var gf in gf_tab.Key.GetFeatures(true, updated.Select(f => f.FID).ToList()))
                            {
                                if (changed.TryGetValue(gf.FID, out var ul))
                                {
                                    ul.GeomFeature = gf;
                                }
                            }
                        }
                        catch
                        {
                            // After a failed update, a failure during refresh is swallowed so that
                            // the original update exception propagates; after a successful update,
                            // a refresh failure is rethrown.
                            if (!errorOccurred)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
        } 
        #endregion
    }
}
