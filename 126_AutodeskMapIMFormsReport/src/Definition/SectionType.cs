namespace Autodesk.Map.IM.Forms.Report.Definition;


/// <summary>
/// Enumeration, wobei sich die Werten am JET Report Designer orientieren sollten.
/// </summary>
/// <remarks></remarks>
public enum SectionType
{
    /// <summary>
    /// Head is 0, Body 1 and Foot 2; reordering changes these numbers.
    /// </summary>
    Head,
    Body,
    Foot
}
