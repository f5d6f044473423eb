namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// Defines a line, with a start point and an end point, in the XYZ space.
    /// </summary>
    public interface ILine3D
    {
        /// <summary>
        /// The start point of the line.
        /// </summary>
        Point3D Start
        {
            get;
        }

        /// <summary>
        /// The end point of the line.
        /// </summary>
        Point3D End
        {
            get;
        }

        /// <summary>
        /// A line segment from the start point to the end point of this line.
        /// </summary>
        LineSegment3D StartSegment
        {
            get;
        }

        /// <summary>
        /// A line segment from the end point to the start point of this line.
        /// </summary>
        LineSegment3D EndSegment
        {
            // Runs opposite to StartSegment, so each end of the line has a segment starting at
            // that end.
            get;
        }

        /// <summary>
        /// Whether the start point of the line is the same as the end point.
        /// </summary>
        bool IsLoop
        {
            // When true, StartSegment and EndSegment start at the same point.
            get;
        }


    }
}
