namespace Autodesk.Map.IM.Map.PromptResults {
    /// <summary>
    ///   Prompt options that specify a LineString
    /// </summary>
    public class MapPromptLineStringOptions : MapPromptOptions {
        /// <summary>
        /// Defaults to 2 in the constructor. The setter accepts any value without checking it.
        /// </summary>
        private int dimension;

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptLineStringOptions" /> class.
        /// </summary>
        /// <param name="promptMessage"></param>
        public MapPromptLineStringOptions(string promptMessage) : base(promptMessage) {
            dimension = 2;
        }

        /// <summary>
        ///   Gets or sets the dimension.
        /// </summary>
        public int Dimension {
            get { return dimension; }
            set { dimension = value; }
        }
    }
}
