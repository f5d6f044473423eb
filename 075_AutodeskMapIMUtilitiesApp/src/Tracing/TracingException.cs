/*
 * Abstract base for tracing errors under UtilitiesException. Each constructor forwards to the
 * base, and the protected serialization constructor lets derived exceptions deserialize.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Utilities.App.Tracing
{
    using Exception = System.Exception;
    [Serializable]
    public abstract class TracingException : UtilitiesException
    {
        #region Constructor

        protected TracingException()
        { }

        protected TracingException(string message)
            : base(message)
        { }

        /// <summary>
        /// Only code in this assembly can construct one with an inner exception.
        /// </summary>
        internal TracingException(string message, Exception innerException)
            : base(message, innerException)
        { }

        protected TracingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
