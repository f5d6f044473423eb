// Stands in for the feature data access library (OSGeo.FDO): the filter condition and operation kinds.
namespace OSGeo.FDO.Filter
{
    public enum ConditionType
    {
        ConditionType_Comparison, ConditionType_Like, ConditionType_In, ConditionType_Null,
        ConditionType_Spatial, ConditionType_Distance
    }

    public enum SpatialOperations
    {
        SpatialOperations_Contains, SpatialOperations_Crosses, SpatialOperations_Disjoint,
        SpatialOperations_Equals, SpatialOperations_Intersects, SpatialOperations_Overlaps,
        SpatialOperations_Touches, SpatialOperations_Within, SpatialOperations_CoveredBy,
        SpatialOperations_Inside, SpatialOperations_EnvelopeIntersects
    }

    public enum DistanceOperations { DistanceOperations_Beyond, DistanceOperations_Within }
}
