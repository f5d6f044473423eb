namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Inspection directions as a list for internal reference in form
/// </summary>
public enum InspecitonDirection
{
    /// <summary>
    /// Values start at 2 and are stored, so they must not be renumbered.
    /// </summary>
    Downstream = 2,
    Upstream = 3
}
