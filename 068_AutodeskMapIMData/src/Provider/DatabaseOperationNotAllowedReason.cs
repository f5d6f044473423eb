namespace Autodesk.Map.IM.Data.Provider;

/// <summary>
/// The reason for not perform the operation.
/// </summary>
public enum DatabaseOperationNotAllowedReason
{
    /// <summary>
    /// None.
    /// </summary>
    None = 0,

    /// <summary>
    /// Table read only.
    /// </summary>
    TableReadOnly = 1,

    /// <summary>
    /// Insufficient privileges.
    /// </summary>
    InsufficientPrivileges = 2
}
