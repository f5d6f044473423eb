using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// The exception that is thrown when no spatial query service is registered.
    /// </summary>
    [Serializable]
    public class SpatialQueryServiceNotRegisteredException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the SpatialQueryServiceNotRegisteredException class.
        /// </summary>
        public SpatialQueryServiceNotRegisteredException()
            : this(Properties.Resources.SpatialQueryServiceNotRegistered)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SpatialQueryServiceNotRegisteredException class with a specified 
        /// error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        protected SpatialQueryServiceNotRegisteredException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SpatialQueryServiceNotRegisteredException class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The context of the serialized stream.</param>
        protected SpatialQueryServiceNotRegisteredException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
