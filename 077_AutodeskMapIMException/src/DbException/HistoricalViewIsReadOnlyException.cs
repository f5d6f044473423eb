/*
 * Specializes the job read-only exception for historical views. The public constructors supply a
 * fixed resource message and optional SQL text, and the protected one forwards a subclass's
 * message. Nothing is overridden, so all other behavior is that of JobIsReadOnlyException.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    [Serializable()]
    public class HistoricalViewIsReadOnlyException : JobIsReadOnlyException
    {
        /// <summary>
        /// Chains with an empty command text.
        /// </summary>
        public HistoricalViewIsReadOnlyException(Exception innerException) : this(innerException,
            string.Empty)
        {
        }

        public HistoricalViewIsReadOnlyException(Exception innerException, string commandText)
            : base(
            Resources.HistoricalViewReadOnly, innerException, commandText)
        {
        }

        protected HistoricalViewIsReadOnlyException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected HistoricalViewIsReadOnlyException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }
}
