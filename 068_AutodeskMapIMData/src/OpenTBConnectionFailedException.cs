using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if a topobase database was detected but the connection can not be opened.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class OpenTBConnectionFailedException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTBConnectionFailedException"/> class. 
        /// </summary>
        public OpenTBConnectionFailedException() : base(Resources.ExceptionMessageOpenTBConnectionFailedException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTBConnectionFailedException"/>  class. 
        /// </summary>
        /// <param name="message">The localized description of the exception occurred.</param>
        public OpenTBConnectionFailedException([NotNull] string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTBConnectionFailedException"/>  class. 
        /// </summary>
        /// <param name="message">The localized description of the exception occurred.</param>
        /// <param name="innerException">The inner exception.</param>
        public OpenTBConnectionFailedException([NotNull] string message, [CanBeNull] System.Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTBConnectionFailedException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The Information object.</param>
        /// <param name="context">The Context.</param>
        /// <exception cref="ArgumentNullException"><paramref name="info"/> is <c>null</c>.</exception>
        [PublicAPI]
        protected OpenTBConnectionFailedException(
            [NotNull] SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the fixed response. Override this property in a derived class in order to prohibit values from being passed
        /// to the constructor.
        /// </summary>
        protected override Response? FixedResponse
        {
            // A failed open always reports Retry from this class; subclasses override this
            // property to supply other responses.
            get
            {
                // Retry is returned unconditionally here, so only an overriding subclass can
                // change the reported response.
                return Response.Recalculate;
            }
        }
    }
}
