using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using Exception = System.Exception;
    /// <summary>
    /// This exception indicates that something went wrong while performing an operation that was internal, but not
    /// necessarily illegal. When this exception is thrown, it does not necessarily means something 'illegal' was done.
    /// This exception is to be a supertype of any other exception that represents internal exceptions.
    /// </summary>
    [Serializable]
    public class StructureInternalException : ElectricException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message. Should be localized.</param>
        public StructureInternalException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message. Should be localized.</param>
        /// <param name="innerException">The inner exception.</param>
        public StructureInternalException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" />.</param>
        /// <param name="context">The <see cref="StreamingContext" />.</param>
        public StructureInternalException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    /// <summary>
    /// This exception indicates that a structure with the given FID cannot be found. This is indicative of a database
    /// inconsistency.
    /// </summary>
    [Serializable]
    public sealed class StructureNotFoundException : StructureInternalException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message.</param>
        public StructureNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="structureFID">The FID of the structure that could not be found.</param>
        public StructureNotFoundException(long structureFID) :
            this(structureFID, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="structureFID">The FID of the structure that could not be found.</param>
        /// <param name="innerException">The inner exception.</param>
        public StructureNotFoundException(long structureFID, Exception innerException) :
            base(string.Format(Properties.Resources.exception_StructureFID0NotFound, structureFID), innerException)
        {
            // Only this constructor sets StructureFID. The string and serialization constructors
            // leave it at 0, so a zero FID can mean the value was never supplied rather than a
            // real FID.
            StructureFID = structureFID;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" />.</param>
        /// <param name="context">The <see cref="StreamingContext" />.</param>
        public StructureNotFoundException(SerializationInfo info,
                                          StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the structure FID.
        /// </summary>
        public long StructureFID { get; private set; }
    }

    /// <summary>
    /// This exception indicates that a (geometrical) link between a structure and a conductor could not be found.
    /// </summary>
    [Serializable]
    public class NoGeometricalLinkException : StructureInternalException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message. Should be localized.</param>
        public NoGeometricalLinkException(string message) :
            base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" />.</param>
        /// <param name="context">The <see cref="StreamingContext" />.</param>
        public NoGeometricalLinkException(SerializationInfo info,
                                          StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conductor">Conductor</param>
        /// <param name="structure">Structure</param>
        public NoGeometricalLinkException(Feature conductor, Feature structure) :
            base(
                string.Format(Properties.Resources.exception_Feature01IsNotLinkedToFeature23,
                    conductor.FeatureClass.Caption, conductor.FID, structure.FeatureClass.Caption,
                    structure.FID))
        {
        }
    }

    /// <summary>
    /// This exception indicates that a feature does not have all required attributes that it should have to be used
    /// as an internal feature.
    /// </summary>
    [Serializable]
    public class InvalidInternalFeatureException : StructureInternalException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" />.</param>
        /// <param name="context">The <see cref="StreamingContext" />.</param>
        public InvalidInternalFeatureException(SerializationInfo info,
                                               StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidInternalFeatureException(string message) :
            base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public InvalidInternalFeatureException(Feature feature) :
            base(
                string.Format(Properties.Resources.exception_InvalidInternalFeature01AttriNoFound,
                    feature.FeatureClass.Caption,
                    feature.FID))
        {
        }
    }

    /// <summary>
    /// This exception indicates that a feature does not have all required attributes that it should have to be used
    /// as a structure.
    /// </summary>
    [Serializable]
    public class InvalidStructureFeatureException : StructureInternalException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" />.</param>
        /// <param name="context">The <see cref="StreamingContext" />.</param>
        public InvalidStructureFeatureException(SerializationInfo info,
                                                StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidStructureFeatureException(string message) :
            base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public InvalidStructureFeatureException(Feature feature) :
            base(
                string.Format(Properties.Resources.exception_InvalidStructureFeature01AttriNoFound,
                    feature.FeatureClass.Caption,
                    feature.FID))
        {
        }
    }

    /// <summary>
    /// Serializable exception to represent the error during creating internal feature
    /// </summary>
    /// <remarks>This exception is to represent the error during creating internal feature</remarks>
    [Serializable]
    public class CreateInternalFailedException : StructureInternalException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" />.</param>
        /// <param name="context">The <see cref="StreamingContext" />.</param>
        public CreateInternalFailedException(SerializationInfo info,
                                             StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The message.</param>
        public CreateInternalFailedException(string message) :
            base(message)
        {
        }
    }
}
