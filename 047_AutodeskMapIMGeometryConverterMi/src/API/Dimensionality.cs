namespace Autodesk.Map.IM.GeometryConverter.API
{
    /// <summary>
    /// The ordinates a converter writes for each point.
    /// </summary>
    public enum Dimensionality
    {
        XY,
        XYZ
    }
}
