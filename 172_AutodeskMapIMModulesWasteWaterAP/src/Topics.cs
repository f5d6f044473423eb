namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Consants for all the MFF's topics that may be used
/// </summary>
public static class Topics
{
    // Section Topic
    public const string SECTION = "SECTION";
    /// <summary>
    /// Values are matched as raw text; DRAIN_AREA holds a space, not an underscore.
    /// </summary>
    public const string MISCELLANEOUS = "MISCELLANEOUS";
    public const string UTILITY = "UTILITY";
    public const string PROTECTION = "PROTECTION";
    public const string POINT = "POINT";
    public const string DRAIN_AREA = "DRAIN AREA";
    public const string ADMINISTRATION = "ADMINISTRATION";
    public const string SITE = "SITE";
    public const string HYDRAULIC = "HYDRAULIC";
    public const string INSPECTION = "INSPECTION";
    public const string EXCHANGE = "EXCHANGE";
    public const string OPERATION = "OPERATION";
}
