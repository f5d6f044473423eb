using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.PromptResults;

namespace Autodesk.Map.IM.Map.MapServices.DigitizeService
{
    /// <summary>
    /// Holds the result of a point return when a point is digitized with the 
    /// map digitize service.
    /// </summary>
    public class PointResult
    {
        /// <summary>
        /// The MapPromptStatus of the point digitization operation.
        /// </summary>
        public MapPromptStatus MapPromptStatus
        {
            // The status and the point are set independently; nothing keeps them consistent.
            get { return this.mapPromptStatus; }
            set { this.mapPromptStatus = value; }
        }

        /// <summary>
        /// The point returned after the point was digitized.
        /// </summary>
        public Point Point
        {
            get { return this.point; }
            set { this.point = value; }
        }

        /// <summary>
        /// Holds the default enum value until set. Zero is not a named MapPromptStatus member.
        /// </summary>
        private MapPromptStatus mapPromptStatus;
        /// <summary>
        /// Stays null unless the digitizer sets it, so check MapPromptStatus before reading Point.
        /// </summary>
        private Point point;
    }

    /// <summary>
    /// Holds the result of a line string return when a line string is digitized with the 
    /// map digitize service.
    /// </summary>
    public class LineResult
    {
        /// <summary>
        /// The MapPromptStatus of the line string digitization operation.
        /// </summary>
        public MapPromptStatus MapPromptStatus
        {
            get { return this.mapPromptStatus; }
            set { this.mapPromptStatus = value; }
        }

        /// <summary>
        /// The line string returned after the line string was digitized.
        /// </summary>
        public LineString Line
        {
            get { return this.line; }
            set { this.line = value; }
        }
        /// <summary>
        /// Same rule as PointResult: the status and the line are set separately.
        /// </summary>
        private MapPromptStatus mapPromptStatus;
        /// <summary>
        /// Null unless set; read it only after checking the status.
        /// </summary>
        private LineString line;
    }

    /// <summary>
    /// Holds the result of a polygon return when a polygon is digitized with the 
    /// map digitize service.
    /// </summary>
    public class PolygonResult
    {
        /// <summary>
        /// The MapPromptStatus of the polygon digitization operation.
        /// </summary>
        public MapPromptStatus MapPromptStatus
        {
            get { return this.mapPromptStatus; }
            set { this.mapPromptStatus = value; }
        }

        /// <summary>
        /// The polygon returned after the polygon was digitized.
        /// </summary>
        public Polygon Polygon
        {
            get { return this.polygon; }
            set { this.polygon = value; }
        }
        /// <summary>
        /// Same rule as the other results: the status and the polygon are set separately.
        /// </summary>
        private MapPromptStatus mapPromptStatus;
        /// <summary>
        /// Null unless set; read it only after checking the status.
        /// </summary>
        private Polygon polygon;
    }

}
