namespace Autodesk.Map.IM.Map.PromptResults {
    using Autodesk.Map.IM.Graphic;

    /// <summary>
    ///   Point Result class.
    /// </summary>
    public class MapPromptPointResult : MapPromptResult {
        /// <summary>
        /// Stored as given and not checked against the status, so it may be null on a failed
        /// prompt.
        /// </summary>
        private Point point;

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptPointResult" /> class.
        /// </summary>
        /// <param name="status">
        /// </param>
        /// <param name="point"></param>
        public MapPromptPointResult(MapPromptStatus status, Point point)
            : base(status) {
            // The status is stored by the base class before this assignment runs.
            this.point = point;
        }

        /// <summary>
        ///   Gets the point.
        /// </summary>
        public Point Point {
            get { return point; }
        }
    }
}
