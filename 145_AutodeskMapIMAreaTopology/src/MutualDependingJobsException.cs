using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// Indicates there are mutual dependend Area Jobs. Try to refresh the job dependencies.
	/// </summary>
	[System.Serializable]
	public class MutualDependingJobsException : IndustryModelException
	{
		/// <summary>
		/// The message is fixed, so the jobs in the cycle are not named.
		/// </summary>
		internal MutualDependingJobsException() : base(Autodesk.Map.IM.AreaTopology.Properties.Resources.MutualDependingJobs) { }

        /// <summary>
        /// To support exception serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected MutualDependingJobsException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the fixed response for mutually dependent jobs.
            get { return Response.AbortAction; }
        }
    }
}
