using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Members the LRS calculations read from the geometry types and those types lack here: the plan direction of a
    /// 3D vector, and a bounding cube grown by a point with its plan width and height.
    /// </summary>
    internal static class GeometryExtensionMembers
    {
        extension(Vector3D vector)
        {
            /// <summary>The direction of the vector in plan, as <see cref="Vector2D.Direction"/>.</summary>
            public double Direction => new Vector2D(vector.X, vector.Y).Direction;
        }

        extension(BoundingCube cube)
        {
            public double Width => cube.MaxX - cube.MinX;

            public double Height => cube.MaxY - cube.MinY;

            public void UpdateBounds(Point point) => cube.UpdateBounds(point.X, point.Y, point.Z);
        }
    }
}
