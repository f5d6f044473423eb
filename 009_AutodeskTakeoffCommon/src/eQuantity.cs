namespace Autodesk.Takeoff.Common
{
    /// <summary>
    /// The quantity an item reports, by item kind: what a linear, area or count item measures.
    /// </summary>
    public enum eQuantity
    {
        NONE = 0,
        Lin_Length,
        Lin_Area,
        Lin_Volume,
        Area_Area,
        Area_Perimeter,
        Area_Volume,
        Count_Count,
        Count_Area,
        Count_Perimeter,
        Count_Volume
    }
}
