namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Interface defining the insert functions InsertPerimeter of PolygonFeature and PolygonFeatureList.
    /// This can be used to insert PerimeterLines for all polygons that don?t have a perimeter line already, that is,
    /// stored polygons or tables of many polygons.
    /// </summary>
    /// <seealso cref="Schema.Data.PolygonFeature"/>
    /// <seealso cref="Schema.Data.PolygonFeatureList"/>
    /// <seealso cref="InMemory.Data.PolygonFeature"/>
    /// <seealso cref="InMemory.Data.PolygonFeatureList"/>
    public interface IPerimeterCalculator
    {
        /// <summary>
        /// This method inserts perimeterlines for the parameter polygons. Only the polygons
        /// that don?t have a perimeter line already get one and are returned in the out params.
        /// </summary>
        /// <param name="polygonFeature">
        /// The polygons the perimeterlines are needed for.
        /// </param>
        /// <param name="conn">
        /// The connection where the polygons lies in and the perimeterlines should lie in.
        /// </param>
        void InsertPerimeter(FeatureList polygonFeature, TBConnection conn);
    }
}
