using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Genuine;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// An object of this class finds points, lines or geometry features using topology rules and code that only works with topology tables.
    /// </summary>
    internal class UtilityElementFinder : IDisposable
    {
        /// <summary>
        /// Owned by this instance and released in Dispose(true).
        /// </summary>
        [NotNull]
        private readonly ElementFinder _topologyElementFinder;

        /// <summary>
        /// Constructor
        /// </summary>
        internal UtilityElementFinder([NotNull] TBConnection connection, [NotNull] Utility utility)
        {

            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (utility == null)
            {
                throw new ArgumentNullException(nameof(utility));
            }

            _topologyElementFinder = new ElementFinder(utility);
        }

        /// <summary>
        /// Disposes resources used by
        /// <see cref="ElementFinder"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Disposes resources used by
        /// <see cref="ElementFinder"/>
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Only the owned topology finder is released, and only when disposing is true. With
            // disposing false nothing is released.
            if (disposing)
            {
                _topologyElementFinder.Dispose();
            }
        }

        /// <summary>
        /// Accesso to <see cref="ElementFinder"/>
        /// </summary>
        [NotNull]
        internal ElementFinder TopologyElementFinder
        {
            get { return _topologyElementFinder; }
        }

        #region :: Points ::

        /// <summary>
        /// Return the start point of lines
        /// </summary>
        /// <param name="lineFeature">
        /// The line feature for which the connected points are to be listed
        /// </param>
        /// <remarks>
        /// Note that the point feature is accessed as a <see cref="Feature"/>, since it may have been
        /// created earlier in the adding of a line segment
        /// </remarks>
        [CanBeNull]
        internal UtilityPoint StartPoint([NotNull] Feature lineFeature)
        {
            if (lineFeature == null)
            {
                throw new ArgumentNullException(nameof(lineFeature));
            }

            Feature point = _topologyElementFinder.GetStartPoint(lineFeature);
            // The result is null when the topology has no start point, when no utility feature
            // class matches the feature, or when the match is not a UtilityPoint.
            return GetUtilityFeature(point) as UtilityPoint;
        }

        /// <summary>
        /// Return the end point of lines
        /// </summary>
        /// <param name="lineFeature">
        /// The line feature for which the connected end point to be listed
        /// </param>
        /// <remarks>
        /// Note that the point feature is accessed as a <see cref="Feature"/>, since it may have been
        /// created earlier in the adding of a line segment
        /// </remarks>
        [CanBeNull]
        internal UtilityPoint EndPoint([NotNull] Feature lineFeature)
        {
            if (lineFeature == null)
            {
                throw new ArgumentNullException(nameof(lineFeature));
            }

            Feature point = _topologyElementFinder.GetEndPoint(lineFeature);
            // The result is null when the topology has no end point, when no utility feature class
            // matches the feature, or when the match is not a UtilityPoint.
            return GetUtilityFeature(point) as UtilityPoint;
        }

        /// <summary>
        /// Returns the start and end connected points of a  <see cref="UtilityLine"/>
        /// </summary>
        /// <param name="lineFeature">
        /// The line geometry feature whose connected points are requested.
        /// </param>
        /// <param name="startPoint">
        /// The start point of <paramref name="lineFeature"/>
        /// </param>
        /// <param name="endPoint">
        /// The end point of <paramref name="lineFeature"/>
        /// </param>
        /// <remarks>
        /// 2 special cases in one single lookup in the topology network:
        /// 1. A simple loop line, what would have returned the same point for line's start and end.
        /// 2. The line connects to the same point twice. Only one line relation is written in the
        /// network for that but 2 GetLinesEndingAt calls are expected, so we create 2 line objects
        /// from that single feature and return the corresponding points.
        /// </remarks>
        internal void GetStartEndPoints([NotNull] Feature lineFeature, [CanBeNull] out UtilityPoint startPoint,
            [CanBeNull] out UtilityPoint endPoint)
        {
            if (lineFeature == null)
            {
                throw new ArgumentNullException(nameof(lineFeature));
            }

            // Both outputs start as null, so any end the topology does not report stays null.
            startPoint = null;
            endPoint = null;

            // A class with exactly 2 dimensions uses the 2D lookup. Any other dimension count uses
            // the 3D lookup.
            KeyValuePair<Feature, Feature> geomPoints =
                lineFeature.FeatureClass.Dimensions == 2 ?
                _topologyElementFinder.GetConnectedPoints(lineFeature)
                : _topologyElementFinder.GetConnectedPoints3D(lineFeature);

            // A missing start still lets the end be resolved. If both are missing, both outputs
            // stay null.
            if (geomPoints.Key == null)
            {
                endPoint = geomPoints.Value == null ? null : GetUtilityFeature(geomPoints.Value) as UtilityPoint;
            }
            else if (geomPoints.Value == null)
            {
                startPoint = GetUtilityFeature(geomPoints.Key) as UtilityPoint;
            }
            else if (geomPoints.Key.FID == geomPoints.Value.FID)
            {
                // The line is a loop
                startPoint = GetUtilityFeature(geomPoints.Key) as UtilityPoint;
                // The same instance is reused, so for a loop both outputs are reference-equal.
                endPoint = startPoint;
            }
            else
            {
                // Both end points go to the factory in one call. The results are then matched back
                // to start and end by FID, so the order of the returned collection does not
                // matter.
                Feature[] linesConnected = {geomPoints.Key, geomPoints.Value};

                foreach (UtilityFeature utilityLine in UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(linesConnected))
                {
                    if (utilityLine.GeomFeature.FID == geomPoints.Key.FID)
                    {
                        // The cast gives null if the created feature is not a point.
                        startPoint = utilityLine as UtilityPoint;
                    }
                    else if (utilityLine.GeomFeature.FID == geomPoints.Value.FID)
                    {
                        endPoint = utilityLine as UtilityPoint;
                    }
                }
            }
        }

        #endregion

        #region :: Lines ::

        /// <summary>
        /// Return the lines that connects to a point.
        /// </summary>
        /// <param name="pointFeature">
        /// The point feature for which the connected lines to be listed
        /// </param>
        /// <remarks>
        /// Note that the point feature is accessed as a <see cref="Feature"/>, since it may have been
        /// created earlier in the adding of a line segment
        /// </remarks>
        [NotNull]
        internal List<UtilityLine> ConnectedLines([NotNull] Feature pointFeature)
        {
            if (pointFeature == null)
            {
                throw new ArgumentNullException(nameof(pointFeature));
            }

            List<Feature> lines = _topologyElementFinder.GetConnectedLines(pointFeature);

            return GetUtilityLines(lines);
        }

        /// <summary>
        /// The FIDs come straight from the topology; they are not checked or wrapped.
        /// </summary>
        internal List<long> ConnectedFids(long fidPoint)
        {
            return _topologyElementFinder.GetConnectedLineFids(fidPoint);
        }


        /// <summary>
        /// Return the lines that starts at a point.
        /// </summary>
        /// <param name="pointGeometry">
        /// The point feature for which the starting lines to be listed
        /// </param>
        /// <remarks>
        /// Note that the point feature is accessed as a <see cref="Feature"/>, since it may have been
        /// created earlier in the adding of a line segment
        /// </remarks>
        [NotNull]
        internal List<UtilityLine> StartingLines([NotNull] Feature pointGeometry)
        {
            if (pointGeometry == null)
            {
                throw new ArgumentNullException(nameof(pointGeometry));
            }

            List<Feature> lines = _topologyElementFinder.GetLinesStartingAt(pointGeometry);

            return GetUtilityLines(lines);
        }

        /// <summary>
        /// Return the lines that end at a point.
        /// </summary>
        /// <param name="pointGeometry">
        /// The point feature for which the ending lines to be listed
        /// </param>
        /// <remarks>
        /// Note that the point feature is accessed as a <see cref="Feature"/>, since it may have been
        /// created earlier in the adding of a line segment
        /// </remarks>
        [NotNull]
        internal List<UtilityLine> EndingLines([NotNull] Feature pointGeometry)
        {
            if (pointGeometry == null)
            {
                throw new ArgumentNullException(nameof(pointGeometry));
            }

            List<Feature> lines = _topologyElementFinder.GetLinesEndingAt(pointGeometry);

            return GetUtilityLines(lines);
        }

        /// <summary>
        /// Return the starting and ending lines that connect to a point.
        /// </summary>
        /// <param name="pointFeature">
        /// The point feature for which the starting and ending lines to be listed
        /// </param>
        /// <param name="startingLines">
        /// The lines that start at a point.
        /// </param>
        /// <param name="endingLines">
        /// The lines that end at a point.
        /// </param>
        /// <remarks>
        /// Note that the point feature is accessed as a <see cref="Feature"/>, since it may have been
        /// created earlier in the adding of a line segment
        /// </remarks>
        internal void StartingEndingLines([NotNull] Feature pointFeature, out List<UtilityLine> startingLines,
            out List<UtilityLine> endingLines)
        {
            if (pointFeature == null)
            {
                throw new ArgumentNullException(nameof(pointFeature));
            }

            // The sets are keyed by line FID. A line whose start and end are both this point goes
            // into both sets, is added to linesConnected once, and appears in both output lists.
            HashSet<long> startingFids = new HashSet<long>();
            HashSet<long> endingFids = new HashSet<long>();
            List<Feature> linesConnected = new List<Feature>();

            foreach (Feature lineFeature in _topologyElementFinder.GetConnectedLines(pointFeature))
            {
                // Each line needs its own topology lookup to tell which end touches the point.
                KeyValuePair<Feature, Feature> geomPoints = lineFeature.FeatureClass.Dimensions == 2
                    ? _topologyElementFinder.GetConnectedPoints(lineFeature)
                    : _topologyElementFinder.GetConnectedPoints3D(lineFeature);
                Boolean added = false;

                if (geomPoints.Key != null && geomPoints.Key.FID == pointFeature.FID)
                {
                    startingFids.Add(lineFeature.FID);
                    added = true;
                }

                if (geomPoints.Value != null && geomPoints.Value.FID == pointFeature.FID)
                {
                    endingFids.Add(lineFeature.FID);
                    added = true;
                }

                // A line the topology reports as connected but with neither end matching this
                // point's FID is left out of both lists.
                if (added)
                {
                    linesConnected.Add(lineFeature);
                }
            }

            startingLines = new List<UtilityLine>();
            endingLines = new List<UtilityLine>();

            // With no matching lines the factory is not called. Both outputs are then empty lists,
            // never null.
            if (linesConnected.Count > 0)
            {
                // The foreach casts each created feature to UtilityLine. Any other type throws
                // InvalidCastException, so every input here must produce a line.
                foreach (UtilityLine utilityLine in UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(linesConnected))
                {
                    if (startingFids.Contains(utilityLine.GeomFeature.FID))
                    {
                        startingLines.Add(utilityLine);
                    }

                    if (endingFids.Contains(utilityLine.GeomFeature.FID))
                    {
                        endingLines.Add(utilityLine);
                    }
                }
            }
        }

        #endregion

        #region :: Helper functions ::

        /// <summary>
        /// Retrieve the utility feature based on the geometry feature.
        /// </summary>
        /// <param name="geomFeature">
        /// The geometry feature.
        /// </param>
        [CanBeNull]
        private static UtilityFeature GetUtilityFeature([CanBeNull] Feature geomFeature)
        {
            if (geomFeature == null)
            {
                // A null input gives null, so callers can pass topology results straight through.
                return null;
            }

            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(geomFeature);

            if (utilityFeatureClass == null)
            {
                // The result is also null when no utility feature class is found for the feature.
                return null;
            }

            return utilityFeatureClass.GetUtilityFeature(geomFeature);
        }

        /// <summary>
        /// Return the utility lines that are based on the geom features.
        /// </summary>
        /// <param name="geomFeatureList">
        /// The geometry features
        /// </param>
        [NotNull]
        private static List<UtilityLine> GetUtilityLines([NotNull] ICollection<Feature> geomFeatureList)
        {
            if (geomFeatureList == null)
            {
                throw new ArgumentNullException(nameof(geomFeatureList));
            }

            // The capacity is the input count. Features that do not map to a UtilityLine are
            // skipped, so the list may be shorter.
            List<UtilityLine> lineArrayList = new List<UtilityLine>(geomFeatureList.Count);

            foreach (Feature geomFeature in geomFeatureList)
            {
                if (GetUtilityFeature(geomFeature) is UtilityLine utilityLine)
                {
                    lineArrayList.Add(utilityLine);
                }
            }

            return lineArrayList;
        }

        #endregion
    }
}
