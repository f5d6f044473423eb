namespace Autodesk.Map.IM.Data.SpatialQueryService;

/// <summary>
/// Parameter to specify how relation parameters are aggregated (by and or).
/// </summary>
public enum LogicalOperator
{
    /// <summary>
    /// And
    /// </summary>
    And,

    /// <summary>
    /// Or
    /// </summary>
    Or
}
