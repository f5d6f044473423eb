using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.MetaData
{
    /// <summary>
    /// Thrown when a read or write to an attribute field is attempted which is non null
    /// </summary>
    [Serializable]
    public class FieldMustNotBeNullException : IndustryModelException
    {
        /// <summary>
        /// The message is formatted from a localized resource with the field name as argument 0 and
        /// the table name as argument 1.
        /// </summary>
        internal FieldMustNotBeNullException(string name, string tableName)
            : base(string.Format(Properties.Resources.AttributeMustNotBeNull, name, tableName))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldMustNotBeNullException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected FieldMustNotBeNullException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// Thrown when writing a field would violate the uniqueness of a field
    /// </summary>
    [Serializable]
    public class FieldMustBeUniqueException : IndustryModelException
    {
        /// <summary>
        /// The arguments are in the same order as in FieldMustNotBeNullException, with the field
        /// name first and the table name second.
        /// </summary>
        internal FieldMustBeUniqueException(string name, string tableName)
            : base(string.Format(Properties.Resources.AttributeMustBeUnique, name, tableName))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldMustBeUniqueException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected FieldMustBeUniqueException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// Thrown when table creation failed due to missing primary key definition
    /// </summary>
    [Serializable]
    public class NoPrimaryKeyFoundException : IndustryModelException
    {
        /// <summary>
        /// Only the table name is passed, because no key column exists to name.
        /// </summary>
        internal NoPrimaryKeyFoundException(string tableName)
            : base(string.Format(Properties.Resources.NoPrimaryKeyFound, tableName))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoPrimaryKeyFoundException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected NoPrimaryKeyFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// The exception that is thrown when operation is being cancelled.
    /// </summary>
    [Serializable]
    public class MetaDataOperationCanceledException : Autodesk.Map.IM.Exception.OperationCanceledException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataOperationCanceledException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public MetaDataOperationCanceledException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataOperationCanceledException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public MetaDataOperationCanceledException(string message, System.Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataOperationCanceledException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected MetaDataOperationCanceledException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
