namespace Autodesk.Map.IM.Data
{
    using JetBrains.Annotations;

    using Autodesk.Map.IM.Data.DAL.Structure;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Data.Provider;

    /// <summary>
    /// The intersection type decides what will be intersected: PolygonPolygon takes a polygon and
    /// intersects it with all polygons in the center of its BoundingBox.
    /// 
    /// PolygonLine takes a polygon and intersects it with all lines in the center of its BoundingBox.
    /// 
    /// LineLine takes a line and intersects it with all lines in the center of its BoundingBox.
    /// 
    /// LinePoint takes a line and intersects it with all points on its drawpoints. (and vice versa for PolygonPoint). Functioned until 2.5.2.
    /// 
    /// PolygonPoint takes a polygon and intersects it with all points in its BoundingBox (BECAUSE OTHER_VIEW_EXTENSION_SES says polygons are no other_view_extensions of points!).
    /// 
    /// LinePoint (since 2.6.1) takes a line and intersects it with all points in its BoundingBox (BECAUSE OTHER_VIEW_EXTENSION_SES says lines are no other_view_extensions of points!) as well. 
    /// 
    /// Polygons and Lines are expanded to their centers (centroids) and if they intersect in either the first or the second intersection, it is found, if they intersect in the center (the case previously found by FilterByPoint only) they are also found by FilterByCentroid for performance reasons. Not expanded if point (not centroid) intersection to not increase redundancy.
    /// To ensure consistency between single and bulk intersect these routines now use getFilteredIds() for finding intersect candidates
    /// rather than previous FilterBy<filtertype> methods (dep.on fv 2.2.2, ideas DE3593. DE3591).
    /// </summary>
    /// <remarks>
    /// For LinePoint and PolygonPoint (added in 2.5.2) meaning activated centroids are filtered allways and additionally, if ES is activated, other view geometries are filtered as well, to search for more FOUNDIDS.
    /// For PolygonPoint the ES must be activated to find those intersects.
    /// For LinePoint only points (NO_ES) and points in polygons (ES) are found by looking at the other_view lines that cross polygons. Idea 3594 would require to store no_es_point/es_point pairs in other_view_extension table.
    /// Line_line 2.6.1, line_point ese 2.6.1 and polygon_point ese 2.6.1 were activated to increase redundancy and/or precision.
    /// </remarks>
   public enum IntersectionType
    {
        /// <summary>
        /// A polygon will be intersected with other polygons.
        /// </summary>
        PolygonPolygon,
        /// <summary>
        /// A polygon will be intersected with lines.
        /// </summary>
        PolygonLine,
        /// <summary>
        /// A line will be intersected with lines.
        /// </summary>
        LineLine,
        /// <summary>
        /// A polygon will be intersected with points.
        /// </summary>
        PolygonPoint,
        /// <summary>
        /// A line will be intersected with points.
        /// </summary>
        LinePoint
    }
}
