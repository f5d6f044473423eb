using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that an operation failed due to an attribute index being in an invalid state.
    /// </summary>
    [Serializable]
    public class InvalidIndexException : DatabaseException, IHasTableName, IConfigurationRelatedException
    {
        /// <summary>
        /// Delegates with an empty command text. The message shown to the user does not come from
        /// the constructor but from ReplacementMessage, which depends on TableName.
        /// </summary>
        public InvalidIndexException(System.Exception innerException) : this(innerException, string.Empty) { }

        /// <summary>
        /// Passes an empty message to the base on purpose. Message is overridden to build the
        /// localized text from TableName when it is read, so a table name set after construction
        /// still appears in the text.
        /// </summary>
        public InvalidIndexException(System.Exception innerException, string commandText) : base(string.Empty, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidIndexException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InvalidIndexException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Settable after construction so the code that raises the exception can attach the table
        /// once it is known. Marked as extra info so it is reported beside the message.
        /// </summary>
        [IndustryModelExceptionExtraInfo]
        public string TableName { get; set; }

        /// <summary>
        /// Uses the replacement text whenever it is non-empty and falls back to the base message
        /// only when it is null or empty.
        /// </summary>
        public override string Message
        {
            get
            {
                string message = ReplacementMessage;
                return string.IsNullOrEmpty(message) ? base.Message : message;
            }
        }

        /// <summary>
        /// Derived classes override this to supply their own wording. With no table name the
        /// generic text is used; otherwise the table name fills the format placeholder.
        /// </summary>
        protected virtual string ReplacementMessage
        {
            get
            {
                return string.IsNullOrEmpty(TableName) 
                    ? Resources.OperationFailedIndexInvalid
                    : string.Format(Resources.OperationFailedIndexInvalidOnX, TableName);
            }
        }
    }
}
