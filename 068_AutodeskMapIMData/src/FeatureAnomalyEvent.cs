/*
 * Event arguments for reporting a problem with a feature. An abstract base holds the feature, a
 * required message and an optional exception, and two subclasses mark the report as a warning or
 * an error. Their constructors are internal, so only this assembly creates them. Handled is the
 * only mutable member.
 */
using System;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public abstract class FeatureAnomalyEventArgs : EventArgs
    {
        private readonly Feature feature;
        private readonly string message;
        private readonly System.Exception exception;
        private bool handled;

        protected FeatureAnomalyEventArgs(Feature feature, string message, System.Exception exception)
        {
            // Only the message is checked; the feature and the exception may be null.
            if (message == null) throw new ArgumentNullException("message");

            this.feature = feature;
            this.message = message;
            this.exception = exception;
        }

        public Feature Feature { get { return feature; } }
        public string Message { get { return message; } }
        public System.Exception Exception { get { return exception; } }

        /// <summary>
        /// Gets or sets <code>true</code> when the warning is handled somehow and should not be logged.
        /// Default: <code>false</code>
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }
    }

    /// <summary>
    /// Adds nothing to the base; the type itself tells a warning from an error.
    /// </summary>
    public class FeatureWarningEventArgs : FeatureAnomalyEventArgs
    {
        [BlameCallerForException(typeof(ArgumentNullException))]
        internal FeatureWarningEventArgs(Feature feature, string message, System.Exception exception)
            : base(feature, message, exception)
        {
        }
    }

    public class FeatureErrorEventArgs : FeatureAnomalyEventArgs
    {
        [BlameCallerForException(typeof(ArgumentNullException))]
        internal FeatureErrorEventArgs(Feature feature, string message, System.Exception exception)
            : base(feature, message, exception)
        {
        }
    }
}
