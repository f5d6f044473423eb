using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Map.PromptResults
{
    /// <summary>
    /// Represents the result of a prompt.
    /// </summary>
    public abstract class MapPromptResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapPromptResult"/> class.
        /// </summary>
        /// <param name="status">The status of the prompt.</param>
        protected MapPromptResult(MapPromptStatus status)
        {
            // Set only here; a result's status never changes after construction.
            this.status = status;
        }

        /// <summary>
        /// Gets the status of the prompt.
        /// </summary>
        public MapPromptStatus Status
        {
            get { return this.status; }
        }

        private MapPromptStatus status;
    }

    /// <summary>
    /// Provides options to customize a string prompt.
    /// </summary>
    public class MapPromptStringOptions : MapPromptOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapPromptStringOptions"/> class.
        /// </summary>
        /// <param name="prompt">The prompt shown to the user.</param>
        public MapPromptStringOptions(string prompt)
            : base(prompt)
        {
            // Spaces are allowed by default. The two-argument constructor runs this first and then
            // overwrites the value.
            this.allowSpaces = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapPromptStringOptions"/> class.
        /// </summary>
        /// <param name="prompt">The prompt shown to the user.</param>
        /// <param name="allowSpaces">
        /// if set to <c>true</c> the user is allowed to enter spaces.  The double
        /// quote character is allowed to enclose other spaces and double quotes.
        /// </param>
        public MapPromptStringOptions(string prompt, bool allowSpaces)
            : this(prompt)
        {
            // Replaces the true value set by the chained constructor, so an explicit false takes
            // effect.
            this.allowSpaces = allowSpaces;
        }

        /// <summary>
        /// The default is true.  If true the user is allowed to enter spaces.  The double
        /// quote character is allowed to enclose other spaces and double quotes.
        /// </summary>
        public bool AllowSpaces
        {
            get { return this.allowSpaces; }
            set { this.allowSpaces = value; }
        }

        private bool allowSpaces;
    }


    /// <summary>
    /// Provides the result of a request to the user to enter a string.
    /// </summary>
    public class MapPromptStringResult : MapPromptResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapPromptStringResult"/> class.
        /// </summary>
        /// <param name="status">The status of the prompt.</param>
        /// <param name="stringResult">The string entered by the user.</param>
        public MapPromptStringResult(MapPromptStatus status, string stringResult)
            : base(status)
        {
            // Stored as given, with no null check. Nothing ties the string to the status, so check
            // Status (for example OK) before relying on the value.
            this.stringResult = stringResult;
        }

        /// <summary>
        /// Gets the string value resulting from the user request.
        /// </summary>
        public string StringResult
        {
            // Returns whatever was passed in, which may be null.
            get { return this.stringResult; }
        }

        private string stringResult;
    }
}
