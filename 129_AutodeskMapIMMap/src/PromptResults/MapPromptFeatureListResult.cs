namespace Autodesk.Map.IM.Map.PromptResults {
    using Autodesk.Map.IM.Data;

    /// <summary>
    ///   FeatureList Result class
    /// </summary>
    public class MapPromptFeatureListResult : MapPromptResult {
        /// <summary>
        /// Stored as passed, so it can be null whatever the status says.
        /// </summary>
        private FeatureList features;

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptFeatureListResult" /> class.
        /// </summary>
        /// <param name="status">
        /// </param>
        /// <param name="features"></param>
        public MapPromptFeatureListResult(MapPromptStatus status, FeatureList features)
            : base(status) {
            this.features = features;
        }

        /// <summary>
        ///   Gets the feature list.
        /// </summary>
        public FeatureList FeatureList {
            get { return features; }
        }
    }
}
