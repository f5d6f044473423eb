using System;

using JetBrains.Annotations;


namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// The event arguments of the <see cref="DataUpdatePlugInBase.BeforePlugInUpdateStarted"/> event.
    /// </summary>
    public class BeforePlugInUpdateStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BeforePlugInUpdateStartedEventArgs"/> class.
        /// </summary>
        /// <param name="message">A string specifying the message. May be <c>null</c>.</param>
        public BeforePlugInUpdateStartedEventArgs([CanBeNull] string message)
        {
            // The message is stored as given, including null, and cannot be replaced after
            // construction because the setter is private.
            Message = message;
        }


        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; private set; }
    }
}
