using Autodesk.Map.IM.Security.Properties;

namespace Autodesk.Map.IM.Security;

/// <summary>
/// Type of a database object
/// </summary>
public enum DbObjectType
{
    /// <summary>
    /// Table
    /// </summary>
    Table,

    /// <summary>
    /// View
    /// </summary>
    View,

    /// <summary>
    /// Sequence
    /// </summary>
    Sequence,

    /// <summary>
    /// Synonym
    /// </summary>
    Synonym,

    /// <summary>
    /// Package
    /// </summary>
    Package,

    /// <summary>
    /// Function
    /// </summary>
    Function
}
