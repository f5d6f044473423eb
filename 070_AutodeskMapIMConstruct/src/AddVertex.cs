using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
using Tolerance = Autodesk.Map.IM.PlaneGeometry.Tolerance;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// This command adds a vertex to a line feature at the point of the line nearest to a picked
    /// point (the COGO "add vertex" tool; point insertion uses the same insertion).
    /// </summary>
    public class AddVertex
    {
        private Document _doc;

        public AddVertex(Document document)
        {
            _doc = document;
        }

        public void PerformAddingVertex()
        {
            var gis = new MapOperations(_doc);
            if (!gis.EnsureCoGoDataModel(true))
                return;

            try
            {
                Feature findFeature = SelectEditableLine(gis, Resources.SelectFeature,
                    Autodesk.Map.IM.Data.Provider.PrivilegeType.Select, Autodesk.Map.IM.Data.Provider.PrivilegeType.Update);
                if (findFeature == null)
                    return;
                LineString ls = (LineString)findFeature.Geometry;

                bool canceled;
                gis.DrawLineString(ls, string.Empty, true, 1);
                Math.Point3D picked = gis.SelectPoint(Resources.SelectPoint, out canceled).Point3D;
                if (canceled || gis.IsDisposed || !picked.IsDefined())
                    return;

                int dimensions = findFeature.FeatureClass.Dimensions;
                Math.Point3D projected = PointInsertion.ProjectPointOnLineString(ls, picked, dimensions);
                int index = PointInsertion.GetStartIndexOfClosestSection(ls, projected, dimensions);
                findFeature.Geometry = InsertPoint(ls, index,
                    new SpaceGeometry.Point3D(projected.X, projected.Y, projected.Z),
                    Tolerance.CreateFromSDOTolerance(findFeature.FeatureClass.Tolerance), dimensions);
                using (_doc.Map.InitiateDrawBurst())
                {
                    try
                    {
                        findFeature.FeatureClass.UpdateFeature(ref findFeature, false, true);
                        gis.RemoveAllFeatures();
                    }
                    catch (System.Exception ex)
                    {
                        if (!WriteHandledException(gis, _doc, ex))
                            throw;
                    }
                }
            }
            finally
            {
                gis.Dispose();
            }
        }

        /// <summary>
        /// Lets the user pick a line feature that may be edited: the user needs the given rights, the
        /// class must be editable in the selected job and the feature not locked (else the reason is
        /// written). Returns null when the pick is ended or gives no line.
        /// </summary>
        internal static Feature SelectEditableLine(MapOperations gis, string prompt, params Autodesk.Map.IM.Data.Provider.PrivilegeType[] rights)
        {
            int nodeIdx;
            bool canceled;
            Feature feature = gis.SelectFeature(prompt, out nodeIdx, out canceled);
            if (canceled || gis.IsDisposed || feature == null)
                return null;

            string message;
            if (!feature.FeatureClass.IsDatabaseOperationAllowed(rights, out message))
            {
                gis.MapLogic.WriteMessage(message);
                return null;
            }
            if (!feature.FeatureClass.ModifiableInSelectedJob)
            {
                gis.MapLogic.WriteMessage(Resources.FeatureClassNotEditableInJob);
                return null;
            }
            if (feature.Locked)
            {
                gis.MapLogic.WriteMessage(Resources.CantStartFeatureLocked);
                return null;
            }
            LineString ls = feature.Geometry as LineString;
            return ls == null || ls is Polygon ? null : feature;
        }

        /// <summary>
        /// Writes the message of an exception that the connection lets the command show; false when
        /// the exception is not one of those.
        /// </summary>
        internal static bool WriteHandledException(MapOperations gis, Document doc, System.Exception ex)
        {
            var r = ex.CanHandleException(doc.Connection);
            if (!r.Response.Test(Response.ShowMessageBox))
                return false;
            var message = r.GetMessageFor(Response.ShowMessageBox);
            if (!String.IsNullOrEmpty(message))
                gis.MapLogic.WriteMessage(message);
            return true;
        }

        /// <summary>
        /// Returns a copy of the line with a vertex at the point, which lies on the section that
        /// starts at vertex <paramref name="index"/>. The section is split at the point, so an arc
        /// becomes two arcs: the new vertex then follows the arc's new middle point.
        /// </summary>
        internal static LineString InsertPoint(LineString ls, int index, SpaceGeometry.Point3D point, Tolerance tolerance, int dimensions)
        {
            if (dimensions == 2)
            {
                Line2D line = ls.ToLine2D();
                Line2D[] pair = line.GetSplit(new Point2D(point.X, point.Y), tolerance);
                if (pair == null || pair.Length < 2 || pair[0] == null || pair[1] == null)
                    return GeomFactory.Default.BuildGeometry(line);
                List<LineSegment2D> segments = new List<LineSegment2D>(pair[0]);
                segments.AddRange(pair[1]);
                return GeomFactory.Default.BuildGeometry(new Line2D(segments));
            }
            else
            {
                Line3D line = ls.ToLine3D();
                Line3D[] pair = line.GetSplit(point, tolerance);
                if (pair == null || pair.Length < 2 || pair[0] == null || pair[1] == null)
                    return GeomFactory.Default.BuildGeometry(line);
                List<LineSegment3D> segments = new List<LineSegment3D>(pair[0]);
                segments.AddRange(pair[1]);
                return GeomFactory.Default.BuildGeometry(new Line3D(segments));
            }
        }
    }
}
