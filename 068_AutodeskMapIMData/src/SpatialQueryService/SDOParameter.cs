using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService
{
    /// <summary>
    /// Represents a SDO Parameters object.
    /// </summary>
    public abstract class SdoParameter
    {
        /// <summary>
        /// Stores the IsNot flag for subclasses; nothing shown here reads it.
        /// </summary>
        protected bool doNotLogical;

        /// <summary>
        /// Subclasses narrow the features in memory against geom, using the manager to test spatial
        /// relations.
        /// </summary>
        public abstract FeatureList FilterFeatures(ISQLManager manager, FeatureList features, Geometry geom);

        /// <summary>
        /// Gets or sets the value of the NOT operator to get a inverse result SQL.
        /// </summary>
        public bool IsNot
        {
            get
            {
                return doNotLogical;
            }
            set
            {
                doNotLogical = value;
            }
        }
    } // end class SDOParameter
} // end namespace
