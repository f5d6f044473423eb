using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService
{
    /// <summary>
    /// Defines a container to store the Geometry belonging to the specified Primary Key fields.
    /// </summary>
    public struct FeatureGeometry
    {
        /// <summary>
        /// Gets the current values for the Primary Key field.
        /// </summary>
        public long FID;

        /// <summary>
        /// Gets a reference to the Autodesk.Map.IM.Graphic.Geometry instance.
        /// </summary>
        public Geometry Geometry;

        /// <summary>
        /// Initializes a new <see cref="FeatureGeometry"/> structure instance.
        /// </summary>
        /// <param name="fid">Current Primary key field values.</param>
        /// <param name="geom">Geometry instance.</param>
        public FeatureGeometry(long fid, Geometry geom)
        {
            // This is a plain value pair; the geometry reference is stored as given and can be
            // null.
            FID = fid;
            Geometry = geom;
        } // end constructor
    } //end class FeatureGeometry
} // end namespace Autodesk.Map.IM.Data.SpatialQueryService
