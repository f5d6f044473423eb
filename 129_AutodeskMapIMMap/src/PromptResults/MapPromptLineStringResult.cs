namespace Autodesk.Map.IM.Map.PromptResults {
    using Autodesk.Map.IM.Graphic;

    /// <summary>
    ///   LineString result.
    /// </summary>
    public class MapPromptLineStringResult : MapPromptResult {
        /// <summary>
        /// Stored as given, so it can be null whatever the status is.
        /// </summary>
        private LineString lineString;

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptLineStringResult" /> class.
        /// </summary>
        /// <param name="status">
        ///   The status.
        /// </param>
        /// <param name="lineString">
        ///   The lineString.
        /// </param>
        public MapPromptLineStringResult(MapPromptStatus status, LineString lineString)
            : base(status) {
            // No copy is made, so the caller and the result share the same LineString instance.
            this.lineString = lineString;
        }

        /// <summary>
        ///   Gets the LineString.
        /// </summary>
        public LineString LineString {
            get { return lineString; }
        }
    }
}
