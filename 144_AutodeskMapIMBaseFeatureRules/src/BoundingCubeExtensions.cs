using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// The extent tests ValidateGeometry makes on a feature class's bounding cube: a point lies within
    /// when it is inside the cube or on its border.
    /// </summary>
    internal static class BoundingCubeExtensions
    {
        internal static bool LiesWithin(this BoundingCube cube, double x, double y)
        {
            return x >= cube.MinX && x <= cube.MaxX && y >= cube.MinY && y <= cube.MaxY;
        }

        internal static bool LiesWithin(this BoundingCube cube, double x, double y, double z)
        {
            return LiesWithin(cube, x, y) && z >= cube.MinZ && z <= cube.MaxZ;
        }
    }
}
