using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>The extent sizes the plot code reads off a bounding cube.</summary>
    internal static class GraphicExtensions
    {
        extension(BoundingCube cube)
        {
            /// <summary>The extent along X.</summary>
            internal double Width => cube.MaxX - cube.MinX;

            /// <summary>The extent along Y.</summary>
            internal double Height => cube.MaxY - cube.MinY;
        }
    }
}
