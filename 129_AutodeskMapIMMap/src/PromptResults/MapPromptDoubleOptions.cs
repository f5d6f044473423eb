namespace Autodesk.Map.IM.Map.PromptResults {
    /// <summary>
    ///   Prompt options that specify a double value
    /// </summary>
    public class MapPromptDoubleOptions : MapPromptOptions {
        /// <summary>
        /// Null means no default value is offered; nothing here checks a range.
        /// </summary>
        private double? defaultValue;

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptDoubleOptions" /> class.
        /// </summary>
        /// <param name="promptMessage"></param>
        public MapPromptDoubleOptions(string promptMessage) : base(promptMessage) {}

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptDoubleOptions" /> class.
        /// </summary>
        /// <param name="promptMessage"></param>
        /// <param name="defaultValue"></param>
        public MapPromptDoubleOptions(string promptMessage, double? defaultValue)
            : this(promptMessage) {
            // Chains to the message-only constructor first, so the base prompt message is set
            // before the default is stored.
            this.defaultValue = defaultValue;
        }

        /// <summary>
        ///   Gets or sets the default value.
        /// </summary>
        public double? DefaultValue {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
    }
}
