namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// How the objects created by a single click auto takeoff are grouped.
    /// </summary>
    public enum SingleClickAutoTakeoffOption
    {
        GroupByFamilyName = 0,
        GroupBySelection = 1
    }
}
