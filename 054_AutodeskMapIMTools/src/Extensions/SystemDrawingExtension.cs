using System;
using System.Drawing;
using System.Linq.Expressions;

namespace Autodesk.Map.IM.Tools.Extensions
{
    public static class SystemDrawingExtension
    {
        /// <summary>
        /// This method is calculating the distance between 2 points
        /// </summary>
        /// <param name="startPoint">start point</param>
        /// <param name="endPoint">end point</param>
        /// <returns></returns>
        public static double GetDistance(this Point startPoint, Point endPoint)
        {
            // The int subtraction and x * x are not checked for overflow. Coordinates far apart,
            // such as about 46341 or more in one axis, wrap around before Sqrt is applied.
            var x = Math.Abs(startPoint.X - endPoint.X);
            var y = Math.Abs(startPoint.Y - endPoint.Y);
            // For example, (0,0) to (3,4) gives Sqrt(9 + 16) = 5.
            return Math.Sqrt((x * x) + (y * y));
        }
    }
}
