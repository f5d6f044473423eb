namespace Autodesk.Map.IM.Data.SpatialQueryService;

/// <summary>
/// Base Enum for SpatialRelation.
/// </summary>
public enum SpatialRelation
{
    /// <summary>
    /// On Relation
    /// </summary>
    On,

    /// <summary>
    /// Inside Relation
    /// </summary>
    Inside,

    /// <summary>
    /// Disjoint Relation
    /// </summary>
    Disjoint,

    /// <summary>
    /// Contains Relation
    /// </summary>
    Contains,

    /// <summary>
    /// Covers Relation
    /// </summary>
    Covers,

    /// <summary>
    /// Coveredby Relation
    /// </summary>
    Coveredby,

    /// <summary>
    /// Touch Relation
    /// </summary>
    Touch,

    /// <summary>
    /// OverlapBdyIntersect Relation
    /// </summary>
    OverlapBdyIntersect,

    /// <summary>
    /// OverlapBdyDisjoint Relation
    /// </summary>
    OverlapBdyDisjoint,

    /// <summary>
    /// Equal Relation
    /// </summary>
    Equal,

    /// <summary>
    /// Anyinteract Relation
    /// </summary>
    AnyInteract,

    /// <summary>
    /// Unknown Relation
    /// </summary>
    Unknown
}
