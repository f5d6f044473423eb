using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// This exception is thrown when the specified JobStates is not supported.
	/// </summary>
	[System.Serializable]
    public class JobStatesNotSupportedException : IndustryModelException
    {
        /// <summary>
        /// Has no parameter, so the message cannot name the JobStates value that was rejected.
        /// </summary>
        internal JobStatesNotSupportedException()
            : base(Properties.Resources.JobStatesNotSupported)
        { }

        /// <summary>
        /// To support exception serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected JobStatesNotSupportedException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the fixed response for unsupported job states.
            get { return Response.AbortAction; }
        }
	}
}
