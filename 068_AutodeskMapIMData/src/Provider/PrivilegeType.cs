namespace Autodesk.Map.IM.Data.Provider;

/// <summary>
/// PrivilegeType indicates the permission types of a user of table.
/// </summary>
public enum PrivilegeType
{
    /// <summary>
    /// Select.
    /// </summary>
    Select = 0,

    /// <summary>
    /// Insert.
    /// </summary>
    Insert = 1,

    /// <summary>
    /// Update.
    /// </summary>
    Update = 2,

    /// <summary>
    /// Delete.
    /// </summary>
    Delete = 3,

    /// <summary>
    /// Alter.
    /// </summary>
    Alter = 4,

    /// <summary>
    /// Execute.
    /// </summary>
    Execute = 5
}
