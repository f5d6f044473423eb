namespace Autodesk.Map.IM.Map.PromptResults {
    /// <summary>
    ///   The base class for MapPrompt options.
    /// </summary>
    public class MapPromptOptions {
        /// <summary>
        /// Virtual PromptMessage lets subclasses change how the message is read or written. Null is
        /// accepted here.
        /// </summary>
        private string promptMessage;

        /// <summary>
        ///   Initializes a new instance of the <see cref="MapPromptOptions" /> class.
        /// </summary>
        /// <param name="promptMessage"></param>
        public MapPromptOptions(string promptMessage) {
            this.promptMessage = promptMessage;
        }

        /// <summary>
        ///   Gets or sets the prompt message.
        /// </summary>
        public virtual string PromptMessage {
            get { return promptMessage; }
            set { promptMessage = value; }
        }
    }
}
