/*
 * Defines an abstract, serializable exception base for feature container errors, built on the
 * industry model exception, and one sealed subclass for the too-many-columns case. Every
 * constructor only forwards its arguments to the matching base constructor, so the base exception
 * handles the message, the inner exception, the parameters and the serialized state.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
    [Serializable]
    public abstract class FeatureContainerException : IndustryModelException
    {
        protected FeatureContainerException()
            : base()
        {
        }

        protected FeatureContainerException(string message)
            : base(message)
        {
        }

        protected FeatureContainerException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        protected FeatureContainerException(string message, System.Exception innerException, params string[] parameters)
            : base(message, innerException, parameters)
        {
        }

        /// <summary>
        /// This serialization constructor lets subclasses marked Serializable rebuild their state
        /// from SerializationInfo during deserialization.
        /// </summary>
        protected FeatureContainerException(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class ToManyColumsException : FeatureContainerException
    {
        /// <summary>
        /// Only the message-based constructors are offered; the base overload that takes extra
        /// string parameters is not exposed here.
        /// </summary>
        public ToManyColumsException(string message)
            : base(message)
        {
        }

        public ToManyColumsException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public ToManyColumsException(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
