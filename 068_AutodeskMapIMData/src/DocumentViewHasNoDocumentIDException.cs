using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Thrown if a document view has no document id.
    /// </summary>
    [Serializable]
    [PublicAPI]
    public class DocumentViewHasNoDocumentIDException : IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentViewHasNoDocumentIDException"/> class.
        /// </summary>
        /// <param name="documentViewId">The id of the document view.</param>
        public DocumentViewHasNoDocumentIDException(Guid documentViewId) 
            : base(String.Format(Resources.ExceptionTextDocumentViewHasNoDocumentID, documentViewId))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentViewHasNoDocumentIDException"/> class with serialized data.
        /// </summary>
        /// <param name="info">A <see cref="SerializationInfo"/> object that stores the serialized object data about the
        /// thrown exception.</param>
        /// <param name="context">A <see cref="StreamingContext"/> object that stores the contextual information about
        /// the source or destination of the thrown exception.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if the <paramref name="info"/> parameter is <c>null</c>.
        /// </exception>
        [PublicAPI]
        protected DocumentViewHasNoDocumentIDException([NotNull] SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
        }
    }
}
