namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Defines an object to be boundingboxable
    /// </summary>
    public interface IBoundingBoxable
    {
        ///<summary>
        ///Calculates and returns the bounding box of this object
        ///</summary>
        IBoundingBox CalculateBoundingBox();
    }
}
