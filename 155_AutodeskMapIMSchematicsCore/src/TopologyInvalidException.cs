namespace Autodesk.Map.IM.Schematics.Core
{
    using System;

    /// <summary>
    /// The exception that is thrown when topology contains an invalid FC splitting. 
    /// </summary>
    [Serializable]
    public class TopologyInvalidException : SchematicsException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TopologyInvalidException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TopologyInvalidException(string message)
            : base(message)
        {
        }
    }
}
