using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that an operation failed due to a spatial index being in an invalid state.
    /// </summary>
    [Serializable]
    public class InvalidSpatialIndexException : InvalidIndexException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSpatialIndexException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public InvalidSpatialIndexException(System.Exception innerException) : base(innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSpatialIndexException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException"></param>
        /// <param name="commandText"></param>
        public InvalidSpatialIndexException(System.Exception innerException, string commandText) : base(innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSpatialIndexException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InvalidSpatialIndexException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Keeps the base class's choice between generic and table-specific text but uses the
        /// spatial-index resources. TableName comes from InvalidIndexException, so the
        /// table-specific text appears only when a caller has set it.
        /// </summary>
        protected override string ReplacementMessage
        {
            get
            {
                return string.IsNullOrEmpty(TableName) ? Resources.OperationFailedSpatialIndexInvalid
                                                       : string.Format(Resources.OperationFailedSpatialIndexInvalidOnX, TableName);
            }
        }
    }
}
