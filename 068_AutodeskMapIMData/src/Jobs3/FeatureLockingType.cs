namespace Autodesk.Map.IM.Data.Jobs3;

/// <summary>
/// Locking type of a job enabled feature class.
/// </summary>
public enum FeatureLockingType
{
    /// <summary>
    /// Optimistic locking.
    /// </summary>
    OptimisticLocking = 79,

    /// <summary>
    /// Pessimistic locking.
    /// </summary>
    PessimisticLocking = 80,

    /// <summary>
    /// Not job enabled.
    /// </summary>
    NotJobEnabled = 81,

    /// <summary>
    /// Unknown.
    /// </summary>
    Unknown = 82
}
