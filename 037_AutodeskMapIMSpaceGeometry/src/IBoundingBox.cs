/*
 * Declares the contract for a 3D bounding box by extending the planar bounding box interface with
 * Y and Z limits, corner and center points, depth and height extents, a validity flag and tests
 * for containment and overlap.
 */
namespace Autodesk.Map.IM.SpaceGeometry
{
    ///<summary>
    /// Interface used to define a 3D bounding box.
    ///</summary>
    public interface IBoundingBox : Autodesk.Map.IM.PlaneGeometry.IBoundingBox
    {
        double MinY
        {
            get;
        }

        double MinZ
        {
            get;
        }

        double MaxY
        {
            get;
        }

        double MaxZ
        {
            get;
        }


        Point3D MinPoint
        {
            get;
        }

        Point3D Center
        {
            get;
        }

        Point3D MaxPoint
        {
            get;
        }

        double Depth
        {
            get;
        }

        double Height
        {
            get;
        }

        bool IsValid
        {
            get;
        }

        bool Includes(Point3D point);

        /// <summary>
        /// Here IBoundingBox resolves to this space interface, so both tests take 3D boxes, not
        /// planar ones.
        /// </summary>
        bool Includes(IBoundingBox boundingBox);
        bool OverlapsOrTouches(IBoundingBox boundingBox);
    }
}
