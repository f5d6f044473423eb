/*
 * Explicit, non-sequential codes; NoErrors is 0, so default(PolygonState) means no errors.
 */
namespace Autodesk.Map.IM.AreaTopology.Writer
{
    public enum PolygonState
    {
        NoErrors = 0,
        CoordinatesOutOfBounds = 13019,
        CrossesSelf = 13349,
        RingsTouch = 13350,
        RingsOverlap = 13351,
        AdjacentPointsRedundant = 13356,
        GeneralError = 17,
    }
}
