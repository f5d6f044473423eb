using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// Indicates that the DbWriter has encountered an error. This exception is a wrapper for another internal error,
	/// defined in <see cref="System.Exception.InnerException"/>.
	/// Usually this exception occurs if the same job is executed multiple times and the primary key schema was not
	/// temporarily removed, leading to primary key violations.<br />
	/// Best is to try rerunning the Industry Model Authoring Topology and see if it works.
	/// If you are unable to resolve this error, contact your designated support provider.<br />
	/// If you have the database logging enabled, investigate the database.log file for underlying root causes.
	/// </summary>
	[System.Serializable]
    public class DbWriterException : IndustryModelException
    {
        /// <summary>
        /// The inner message is reused as this message. A null innerException throws a
        /// NullReferenceException here, before the base constructor runs.
        /// </summary>
        internal DbWriterException(System.Exception innerException)
            : base(innerException.Message, innerException)
        { }

        /// <summary>
        /// To support serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DbWriterException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The inner exceptions to be tested by the compensation service.
        /// </summary>
        protected override System.Exception[] InnerExceptionsToTest
        {
            // Only the wrapped exception is offered for testing, not this wrapper.
            get { return new System.Exception[] { InnerException }; }
        }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the fixed response, even though the inner exception is still tested.
            get { return Response.AbortAction; }
        }
    }
}
