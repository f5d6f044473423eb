namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// This interface is used for the analytic 2d-lines.
    /// </summary>
    public interface ILine2D
    {
        /// <summary>
        /// The starting point-coordinates of the line.
        /// </summary>
        Point2D Start { get; }

        /// <summary>
        /// The end point-coordinates of the line.
        /// </summary>
        Point2D End { get; }

        /// <summary>
        /// The first segment of the line.
        /// </summary>
        LineSegment2D StartSegment { get; }

        /// <summary>
        /// The last segment of the line.
        /// </summary>
        LineSegment2D EndSegment { get; }

        /// <summary>
        /// Determines if the line is a loop, i.e. start-point == end-point.
        /// </summary>
        bool IsLoop { get; }
    }
}
