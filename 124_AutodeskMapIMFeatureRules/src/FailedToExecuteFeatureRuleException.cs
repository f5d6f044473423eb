using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// The exception that is thrown when a feature rule fails to run.
    /// </summary>
    [Serializable]
    public class FailedToExecuteFeatureRuleException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailedToExecuteFeatureRuleException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        internal FailedToExecuteFeatureRuleException(string message)
          : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailedToExecuteFeatureRuleException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        internal FailedToExecuteFeatureRuleException(string message, IndustryModelException inner)
          : base(message, (System.Exception) inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailedToExecuteFeatureRuleException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="info"/> parameter is null.</exception>
        /// <exception cref="SerializationException">The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).</exception>
        protected FailedToExecuteFeatureRuleException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}
