namespace Autodesk.Map.IM.Map.PromptResults {
    /// <summary>
    ///   Result of a double prompt.
    /// </summary>
    public class MapPromptDoubleResult : MapPromptResult {
        /// <summary>
        /// Null is a valid result value, so callers should check both the status and HasValue
        /// before reading it.
        /// </summary>
        private double? value;

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptDoubleResult" /> class.
        /// </summary>
        /// <param name="status">
        /// </param>
        /// <param name="value"></param>
        public MapPromptDoubleResult(MapPromptStatus status, double? value) : base(status) {
            // The value is stored as given and never checked against the status.
            this.value = value;
        }

        /// <summary>
        ///   Gets the value.
        /// </summary>
        public double? Value {
            get { return value; }
        }
    }
}
