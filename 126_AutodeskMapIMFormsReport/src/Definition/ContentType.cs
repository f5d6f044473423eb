namespace Autodesk.Map.IM.Forms.Report.Definition;

/// <summary>
/// Enumeration, wobei sich die Werten am JET Report Designers orientieren sollten.
/// </summary>
/// <remarks></remarks>
public enum ContentType
{
    /// <summary>
    /// Underlying values follow declaration order from zero; reordering members changes them.
    /// </summary>
    Text,
    Line,
    Picture,
    Chart
}
