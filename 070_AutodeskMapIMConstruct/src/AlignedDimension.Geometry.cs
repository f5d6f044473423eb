using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// The geometry of an aligned dimension: the measured line (abscissa), shifted by the offset, and the help lines
    /// from the measured points out to it.
    /// </summary>
    public partial class AlignedDimension
    {
        private void CreateAbscissaGeometry()
        {
            CalculateAbscissaPoints();
            abscissa = CreateLine(startAbscissa, endAbscissa);
        }

        /// <summary>
        /// With an offset the help lines join the start and end points to the ends of the measured line; without one
        /// the measured line lies on the points and there are none.
        /// </summary>
        protected virtual void CalculateHelpLines()
        {
            if(offset == 0)
            {
                helpLineStart = null;
                helpLineEnd = null;
                return;
            }

            helpLineStart = CreateLine(startPoint, startAbscissa);
            helpLineEnd = CreateLine(endPoint, endAbscissa);
        }

        private LineString CreateLine(Point from, Point to)
        {
            return DimensionFeatureClass.Dimensions == 2
              ? new LineString(new[] { new LinePoint(from.X, from.Y), new LinePoint(to.X, to.Y) })
              : new LineString(new[] { new LinePoint(from.X, from.Y, from.Z), new LinePoint(to.X, to.Y, to.Z) });
        }
    }
}
