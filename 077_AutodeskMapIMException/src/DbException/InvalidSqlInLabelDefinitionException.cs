using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that an SQL statement is not acceptable. 
    /// <para>This is for instance the case, of a label definition contains a "group by", "union", "intersect" or similar SQL clause.</para> 
    /// </summary>
    [Serializable]
    public sealed class InvalidSqlInLabelDefinitionException : DatabaseException
    {
        /// <summary>
        /// Uses the localized label-definition message by default. The command text may be null
        /// here, unlike most sibling classes, which pass string.Empty.
        /// </summary>
        public InvalidSqlInLabelDefinitionException([CanBeNull] System.Exception innerException, [CanBeNull] string commandText = null)
            : this(Resources.MessageTextInvalidSqlInLabelDefinitionException, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message, inner exception and command text.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        /// <param name="commandText"></param>
        public InvalidSqlInLabelDefinitionException([NotNull] string message, [CanBeNull] System.Exception innerException, [CanBeNull] string commandText)
            : base(message, innerException, commandText) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Exception.DbException.InvalidSqlInLabelDefinitionException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        private InvalidSqlInLabelDefinitionException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Always returns the localized resource text, ignoring the message given to the
        /// constructor. The constructor message is still reachable through MessageEnhanced.
        /// </summary>
        public override string Message => Resources.MessageTextInvalidSqlInLabelDefinitionException;

        /// <summary>
        /// Exposes the message given to the constructor, which Message hides. It is marked as extra
        /// info so the detailed text is still reported.
        /// </summary>
        [NotNull]
        [IndustryModelExceptionExtraInfo]
        public string MessageEnhanced => base.Message;

        /// <summary>
        /// Keeps any response the base class decides on and falls back to aborting the action only
        /// when the base returns null.
        /// </summary>
        protected internal override Response? FixedResponse => base.FixedResponse ?? Response.AbortAction;
    }
}
