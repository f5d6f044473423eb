/*
 * Defines the abstract base of the LRS validation exceptions, forwarding to the LrsException
 * constructors.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel
{
    /// <summary>
    /// The base exception class for all LRS validation exceptions.
    /// </summary>
    [Serializable]
    public abstract class LrsValidationException : LrsException
    {
        protected LrsValidationException([NotNull] string message) : base(message) {}

        /// <summary>
        /// Forwards an optional inner exception and command text to LrsException, so a validation
        /// failure can carry the cause and the command that triggered it.
        /// </summary>
        protected LrsValidationException([NotNull] string message, [CanBeNull] System.Exception innerException,
            [CanBeNull] string commandText)
            : base(message, innerException, commandText) {}

        protected LrsValidationException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context) {}
    }
}
