using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Utilities.App
{
    // The join of utility lines with the reason of a failure, which ExtensionHelper's Join and the electric
    // conductors and segments (076) call; the rest of UtilityLineExtensions is in ExtensionHelper.cs.
    public static partial class UtilityLineExtensions
    {
        /// <summary>
        /// Joins the lines into one new line on the target's attribute feature; the joined geometry features are
        /// deleted by the join. A pair of lines that do not touch at their ends gives false and the reason.
        /// </summary>
        public static bool Join([JetBrains.Annotations.NotNull] this UtilityLine lineToJoin, [JetBrains.Annotations.CanBeNull] out UtilityLine newLine, [JetBrains.Annotations.CanBeNull] out string reason, [JetBrains.Annotations.NotNull] params UtilityLine[] linesToJoinWith)
        {
            newLine = null;
            reason = null;
            Feature geomFeature = lineToJoin.GeomFeature;
            bool in3D = geomFeature.FeatureClass.Connection.DefaultDimension == 3;
            double tolerance = geomFeature.FeatureClass.SDOTolerance;
            LineString joined = lineToJoin.Line;
            List<Feature> featuresToJoin = new List<Feature> { geomFeature };
            foreach (UtilityLine line in linesToJoinWith)
            {
                bool joinable = in3D
                    ? UtilityLine.IsGeometry3DJoinable(joined, line.Line, tolerance, out reason)
                    : UtilityLine.IsGeometryJoinable(joined, line.Line, tolerance, out reason);
                if (!joinable)
                {
                    return false;
                }
                joined = in3D ? UtilityLine.JoinGeometries3D(joined, line.Line, tolerance) : UtilityLine.JoinGeometries(joined, line.Line, tolerance);
                featuresToJoin.Add(line.GeomFeature);
            }
            reason = null;
            Feature joinedFeature = geomFeature.FeatureClass.CreateFeature(geomFeature);
            joinedFeature.Geometry = joined;
            if (!geomFeature.FeatureClass.JoinFeatures(featuresToJoin, ref joinedFeature, false, false))
            {
                return false;
            }
            newLine = (UtilityLine)lineToJoin.UtilityFeatureClass.GetUtilityFeature(joinedFeature, lineToJoin.AttrFeature);
            return true;
        }
    }
}
