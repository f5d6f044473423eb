using System;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Construct
{
    public partial class Split
    {
        /// <summary>
        /// The COGO split command: the user picks a line feature and a point; the line is split at
        /// the point of the line nearest to it into two features that take over its attributes.
        /// </summary>
        public void PerformSplitting()
        {
            var gis = new MapOperations(_doc);
            if (!gis.EnsureCoGoDataModel(true))
                return;

            try
            {
                Feature fLine = AddVertex.SelectEditableLine(gis, Resources.SelectLine,
                    Autodesk.Map.IM.Data.Provider.PrivilegeType.Select, Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert, Autodesk.Map.IM.Data.Provider.PrivilegeType.Delete);
                if (fLine == null)
                    return;
                LineString ls = (LineString)fLine.Geometry;

                bool canceled;
                gis.DrawLineString(ls, string.Empty, true, 1);
                Math.Point3D picked = gis.SelectPoint(Resources.SelectPoint, out canceled).Point3D;
                if (canceled || gis.IsDisposed || !picked.IsDefined())
                    return;

                int dimensions = fLine.FeatureClass.Dimensions;
                Math.Point3D splitPoint = PointInsertion.ProjectPointOnLineString(ls, picked, dimensions);
                LineString first;
                LineString second;
                SplitLineString(ls, splitPoint, fLine.FeatureClass.SDOTolerance * 2, dimensions, out first, out second);
                // A point at an end of the line leaves one part empty: there is nothing to split.
                if (first == null || second == null)
                    return;

                using (_doc.Map.InitiateDrawBurst())
                {
                    try
                    {
                        Feature fNew = fLine.FeatureClass.CreateFeature(fLine);
                        fNew.Geometry = first;
                        Feature newSecond = fLine.FeatureClass.CreateFeature(fLine);
                        newSecond.Geometry = second;
                        fLine.FeatureClass.SplitFeature(fLine, ref fNew, ref newSecond, false, false);
                        gis.RemoveAllFeatures();
                    }
                    catch (System.Exception ex)
                    {
                        if (!AddVertex.WriteHandledException(gis, _doc, ex))
                            throw;
                    }
                }
            }
            finally
            {
                gis.Dispose();
            }
        }
    }
}
