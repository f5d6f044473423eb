using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Lrs
{
    /// <summary>
    /// The base of the linear reference system's errors (its configuration, definitions, validation and edits).
    /// </summary>
    [Serializable]
    public abstract class LrsException : IMException
    {
        protected LrsException([NotNull] string message) : base(message) {}

        /// <summary>
        /// The command text travels with the exception so a failed statement can be reported.
        /// </summary>
        protected LrsException([NotNull] string message, [CanBeNull] System.Exception innerException, [CanBeNull] string commandText)
            : base(message, innerException, commandText) {}

        protected LrsException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
