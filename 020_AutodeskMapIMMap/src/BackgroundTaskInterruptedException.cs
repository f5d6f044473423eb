using System;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Exception raised when a background task has been interrupted.
    /// </summary>
    [Serializable]
    internal class BackgroundTaskInterruptedException<T> : MapException
    {
        private readonly T[] parameters;
        private readonly string localizedErrorMessage;

        public BackgroundTaskInterruptedException(T[] parameters)
            : this(parameters, null)
        {
        }

        /// <summary>
        /// The localized message may be null; the single-argument constructor always passes null.
        /// </summary>
        public BackgroundTaskInterruptedException(T[] parameters, string localizedErrorMessageArg)
        {
            this.parameters = parameters;
            localizedErrorMessage = localizedErrorMessageArg;
        }

        /// <summary>
        /// Gets the parameters of the interrupted task
        /// </summary>
        public T[] Parameters
        {
            // Returns the same array instance the constructor received.
            get { return parameters; }
        }

        /// <summary>
        /// Gets the localized error message
        /// </summary>
        public string ErrorMessage
        {
            // Null when the exception was created without a localized message.
            get { return localizedErrorMessage; }
        }
    }
}
