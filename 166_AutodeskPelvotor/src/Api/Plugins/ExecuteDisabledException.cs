using System;
using System.Runtime.Serialization;

namespace Autodesk.Pelvotor.Api.Plugins
{
    ///<summary>ExecuteDisabledException occurs when Execute is called on a command that is disabled.</summary>
    [Serializable]
    public class ExecuteDisabledException : InvalidOperationException
    {
        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected ExecuteDisabledException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            //nothing
        }

        /// <summary>
        /// Standard exception constructor set, so the type can be created with or without a message
        /// and inner exception, and serialized.
        /// </summary>
        public ExecuteDisabledException(string message, Exception innerException)
            : base(message, innerException)
        {
            //nothing
        }

        public ExecuteDisabledException(string message)
            : base(message)
        {
            //nothing
        }

        /// <summary>
        /// Leaves the message to the base default used by InvalidOperationException.
        /// </summary>
        public ExecuteDisabledException()
        {
            //nothing
        }
    }
}
