namespace Autodesk.Map.IM.Forms.Report.Definition;

/// <summary>
/// Enumeration für die Datenquelle, welche am JET Report Designer orientieren sollten.
/// </summary>
/// <remarks></remarks>
public enum DataSource
{
    /// <summary>
    /// Underlying values follow declaration order from zero; reordering members changes them.
    /// </summary>
    Database,
    Memory,
    PlugIn
}
