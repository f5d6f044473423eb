using Autodesk.Map.IM.Security.Properties;

namespace Autodesk.Map.IM.Security;

/// <summary>
/// Privilege describes actions, that can be performed on user tables.
/// </summary>
public enum PrivilegeType
{
    /// <summary>Select</summary>
    Select,
    /// <summary>Insert</summary>
    Insert,
    /// <summary>Update</summary>
    Update,
    /// <summary>Delete</summary>
    Delete,
    /// <summary>Alter</summary>
    Alter,
    /// <summary>Execute</summary>
    Execute
}
