/*
 * Filters features by spatial relations to a given geometry. Each relation flag set in the mask
 * makes one ISQLManager query over the same input features, and the matches are appended to one
 * list. The resolutions and query type are kept as settings beside the mask. FilterFeatures reads
 * only the mask.
 */
using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService
{
    /// <summary>
    /// Represents a Relate Filter Parameters Clause in SDO primary filter.
    /// </summary>
    public class SdoRelateParameter : SdoParameter
    {
        /// <summary>
        /// Relation flags to test. Several may be set at once, and each one set adds a separate
        /// query.
        /// </summary>
        private Spatial_Mask.Struct _mask;
        private double _minResolution;
        private double _maxResolution;
        private String _queryType;

        /// <summary>
        /// The Spatial_Mask of the instance.
        /// </summary>
        public Spatial_Mask.Struct Mask
        {
            get
            {
                return _mask;
            }
            set
            {
                _mask = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum resolution.
        /// </summary>
        public double MinResolution
        {
            get
            {
                return _minResolution;
            }
            set
            {
                _minResolution = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum resolution.
        /// </summary>
        public double MaxResolution
        {
            get
            {
                return _maxResolution;
            }
            set
            {
                _maxResolution = value;
            }
        }

        /// <summary>
        /// Gets the query type.
        /// </summary>
        public string QueryType
        {
            get { return _queryType; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SdoRelateParameter"/> class.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <param name="minResolution">The minimum resolution.</param>
        /// <param name="maxResolution">The maximum resolution.</param>
        /// <param name="queryType">The query type.</param>
        public SdoRelateParameter(Spatial_Mask.Struct mask, double minResolution,
            double maxResolution, string queryType)
            : base()
        {
            _mask = mask;
            _minResolution = minResolution;
            _maxResolution = maxResolution;
            // A null or empty query type falls back to "window".
            if (string.IsNullOrEmpty(queryType))
            {
                _queryType = "window";
            }
            else
            {
                _queryType = queryType;
            }
        }

        /// <summary>
        /// Results are appended in the fixed order of the checks below, with no duplicate removal.
        /// A feature matching two set relations can therefore appear more than once. With no flag
        /// set, the result is empty.
        /// </summary>
        public override FeatureList FilterFeatures(ISQLManager manager, FeatureList features, Geometry geom)
        {
            FeatureList res = new FeatureList();
            // Example: with AnyInteract and Touch set, the manager is called twice, and the Touch
            // matches follow the AnyInteract matches.
            if (_mask.AnyInteract)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.AnyInteract));
            if (_mask.Contains)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.Contains));
            if (_mask.CoveredBy)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.Coveredby));
            if (_mask.Covers)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.Covers));
            if(_mask.Equal)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.Equal));
            if (_mask.Inside)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.Inside));
            if (_mask.On)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.On));
            // The OverlapByDisjoint and OverlapByIntersect flags map to
            // SpatialRelation.OverlapBdyDisjoint and OverlapBdyIntersect.
            if (_mask.OverlapByDisjoint)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.OverlapBdyDisjoint));
            if(_mask.OverlapByIntersect)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.OverlapBdyIntersect));
            if (_mask.Touch)
            res.AddRange(manager.FilterFeatures(features, geom,
                SpatialRelation.Touch));
            // The returned list is always the new one built here, never the input features list.
            return res;
        }
    } // end class RelateParameter
}
