using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Services
{
    /// <summary>This exception is thrown when a specific <see cref="IService"/> class is not registered with a particular <see cref="ServiceRegistry"/>.</summary>
    [Serializable]
    public class ServiceNotRegisteredException : IndustryModelException
    {
        ///<inheritdoc/>
        public ServiceNotRegisteredException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ServiceNotRegisteredException class
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">Contextual information about the source or destination.</param>
        protected ServiceNotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}//namespace
