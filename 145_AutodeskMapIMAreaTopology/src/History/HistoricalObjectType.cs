/*
 * Kinds of historical object; Centroid is 0, so it is the default.
 */
namespace Autodesk.Map.IM.AreaTopology.History
{
    public enum HistoricalObjectType
    {
        Centroid,
        Line
    }
}
