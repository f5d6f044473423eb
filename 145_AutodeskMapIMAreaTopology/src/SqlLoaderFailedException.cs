using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
    /// <summary>
    /// Signals that SQL*Loader failed.
    /// Check the sql log for the issue, correct it and restart the Industry Model Authoring Topology.<br />
	/// If you have the database logging enabled, investigate the database.log file for underlying root causes.
    /// </summary>
    [Obsolete("Obsolete exception, use the new API in Data.DAL.Oracle.")]
    [System.Serializable]
    public class SqlLoaderFailedException : IndustryModelException
    {
        /// <summary>
        /// Both constructors share one message. This class does not override FixedResponse, so the
        /// base class decides the response.
        /// </summary>
        internal SqlLoaderFailedException() : base(Properties.Resources.SqlLoaderFailed) { }
        /// <summary>
        /// Keeps the underlying failure as InnerException while using the same message.
        /// </summary>
        internal SqlLoaderFailedException(System.Exception inner) : base(Properties.Resources.SqlLoaderFailed, inner) { }

        /// <summary>
        /// To support exception serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SqlLoaderFailedException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
