namespace Autodesk.Map.IM.Map.PromptResults {
    using Autodesk.Map.IM.Data;

    /// <summary>
    ///   Feature Result Class
    /// </summary>
    public class MapPromptFeatureResult : MapPromptResult {
        /// <summary>
        /// All three fields are readonly, so a result cannot change after it is built.
        /// </summary>
        private readonly Feature feature;
        /// <summary>
        /// The two indexes are not checked here, either against each other or against the feature's
        /// points.
        /// </summary>
        private readonly int firstPointIndex;
        private readonly int secondPointIndex;

        /// <summary>
        /// </summary>
        /// <param name="status">
        ///   Result status
        /// </param>
        /// <param name="feature">
        ///   Selected feature.
        /// </param>
        /// <param name="firstPointIndex">
        ///   First point index.
        /// </param>
        /// <param name="secondPointIndex">
        ///   Second point index.
        /// </param>
        public MapPromptFeatureResult(MapPromptStatus status, Feature feature,
            int firstPointIndex, int secondPointIndex)
            : base(status) {
            // The feature and indexes are stored as given; a non-success status does not clear
            // them.
            this.feature = feature;
            this.firstPointIndex = firstPointIndex;
            this.secondPointIndex = secondPointIndex;
        }

        /// <summary>
        ///   Selected feature.
        /// </summary>
        public Feature Feature {
            get { return feature; }
        }

        /// <summary>
        ///   First point of the selected linear feature.
        /// </summary>
        public int FirstPointIndex {
            get { return firstPointIndex; }
        }

        /// <summary>
        ///   Second point of the selected linear feature.
        /// </summary>
        public int SecondPointIndex {
            get { return secondPointIndex; }
        }
    }
}
