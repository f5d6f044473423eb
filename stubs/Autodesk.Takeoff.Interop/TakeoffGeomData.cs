// Stand-in for the drawing viewer's markup geometry (Autodesk.Takeoff.Interop): the outline the canvas
// hands over with a geometry command. Plain data; the core stores it in the project database
// (Autodesk.Takeoff.Core.TakeoffGeomDataStorage, GeometryFactory).
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Geometry2D
{
    /// <summary>
    /// The 2D geometry of one markup on a sheet (its outline points), as the canvas hands it over
    /// with a geometry command.
    /// </summary>
    public class TakeoffGeomData
    {
        private readonly List<double[]> mPoints = new List<double[]>();

        public int MarkupId { get; set; }

        public string Href { get; set; }

        public eMarkupType Type { get; set; }

        /// <summary>
        /// What the canvas asks for with this geometry (a <see cref="MarkupGeomCmdType"/> value).
        /// </summary>
        public int CommandType { get; set; }

        /// <summary>
        /// The outline, each point an {x, y} pair.
        /// </summary>
        public IList<double[]> Points
        {
            get { return mPoints; }
        }

        public void Move(double dx, double dy)
        {
            foreach (double[] point in mPoints)
            {
                point[0] += dx;
                point[1] += dy;
            }
        }
    }

    /// <summary>
    /// A geometry move: the canvas sends the offset with the markup's geometry.
    /// </summary>
    public class MoveTakeoffGeomData : TakeoffGeomData
    {
        public double DeltaX { get; set; }

        public double DeltaY { get; set; }
    }
}
