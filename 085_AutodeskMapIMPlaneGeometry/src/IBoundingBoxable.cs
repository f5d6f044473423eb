namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// This interface is used to determine the bounding box.
    /// </summary>
    public interface IBoundingBoxable
    {
        /// <summary>
        /// Computes the extent of the implementing object and returns it as an axis-aligned box.
        /// </summary>
        IBoundingBox CalculateBoundingBox();
    }
}
