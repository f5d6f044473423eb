using System.Collections.Generic;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Construct
{
    public partial class JoinLineFeatures
    {
        /// <summary>
        /// Picks the lines to join in a plane: the first line picked is the target, every further
        /// line (until the pick is ended) must be of the target's class and touch the line joined
        /// so far at one of its ends. Returns the joined line, or null when fewer than two lines
        /// were joined.
        /// </summary>
        private LineString Select2DFeature(MapOperations mapOps, ref Feature targetFeature, ref FeatureList joinFeatures)
        {
            return SelectFeatures(mapOps, ref targetFeature, ref joinFeatures, false);
        }

        /// <summary>
        /// As <see cref="Select2DFeature"/>, with the heights of the lines taken into account.
        /// </summary>
        private LineString Select3DFeature(MapOperations mapOps, ref Feature targetFeature, ref FeatureList joinFeatures)
        {
            return SelectFeatures(mapOps, ref targetFeature, ref joinFeatures, true);
        }

        private LineString SelectFeatures(MapOperations mapOps, ref Feature targetFeature, ref FeatureList joinFeatures, bool in3D)
        {
            LineString joined = null;
            while (true)
            {
                int selectionIndex;
                bool aborted;
                Feature picked = mapOps.SelectFeature(Resources.SelectLines, out selectionIndex, out aborted);
                if (mapOps.IsDisposed)
                {
                    return null;
                }
                if (aborted || picked == null)
                {
                    break;
                }
                LineString line = picked.Geometry as LineString;
                if (line == null || line is Polygon ||
                    (targetFeature != null && picked.FeatureClass.ID != targetFeature.FeatureClass.ID))
                {
                    mapOps.MapLogic.WriteMessage(Resources.SelectLinesOnly);
                    continue;
                }
                if (joinFeatures.Contains(picked))
                {
                    continue;
                }
                if (targetFeature == null)
                {
                    targetFeature = picked;
                    joined = line;
                }
                else
                {
                    double tolerance = targetFeature.FeatureClass.SDOTolerance;
                    string errorMessage;
                    bool joinable = in3D
                        ? UtilityLine.IsGeometry3DJoinable(joined, line, tolerance, out errorMessage)
                        : UtilityLine.IsGeometryJoinable(joined, line, tolerance, out errorMessage);
                    if (!joinable)
                    {
                        mapOps.MapLogic.WriteMessage(string.IsNullOrEmpty(errorMessage) ? Resources.NoLineCanBeJoined : errorMessage);
                        continue;
                    }
                    joined = in3D
                        ? UtilityLine.JoinGeometries3D(joined, line, tolerance)
                        : UtilityLine.JoinGeometries(joined, line, tolerance);
                }
                joinFeatures.Add(picked);
                mapOps.DrawLineString(joined, string.Empty, true, 1);
            }

            if (joinFeatures.Count < 2)
            {
                mapOps.MapLogic.WriteMessage(Resources.NoLineCanBeJoined);
                return null;
            }
            return joined;
        }
    }

    /// <summary>
    /// The join of utility lines that the join command uses for classes with a utility model.
    /// </summary>
    internal static class UtilityLineJoin
    {
        /// <summary>
        /// Joins the lines into one new geometry feature that takes over the target's values; the
        /// joined features are deleted by the join. A pair of lines that do not touch at their ends
        /// gives false and the reason.
        /// </summary>
        internal static bool Join(this UtilityLine target, out Feature joinedFeature, out string errorMessage, params UtilityLine[] lines)
        {
            joinedFeature = null;
            errorMessage = null;
            Feature geomFeature = target.GeomFeature;
            bool in3D = geomFeature.FeatureClass.Connection.DefaultDimension == 3;
            double tolerance = geomFeature.FeatureClass.SDOTolerance;
            LineString joined = target.Line;
            List<Feature> featuresToJoin = new List<Feature> { geomFeature };
            foreach (UtilityLine line in lines)
            {
                bool joinable = in3D
                    ? UtilityLine.IsGeometry3DJoinable(joined, line.Line, tolerance, out errorMessage)
                    : UtilityLine.IsGeometryJoinable(joined, line.Line, tolerance, out errorMessage);
                if (!joinable)
                {
                    return false;
                }
                joined = in3D ? UtilityLine.JoinGeometries3D(joined, line.Line, tolerance) : UtilityLine.JoinGeometries(joined, line.Line, tolerance);
                featuresToJoin.Add(line.GeomFeature);
            }
            errorMessage = null;
            joinedFeature = geomFeature.FeatureClass.CreateFeature(geomFeature);
            joinedFeature.Geometry = joined;
            return geomFeature.FeatureClass.JoinFeatures(featuresToJoin, ref joinedFeature, false, false);
        }
    }
}
