using System.Globalization;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// Inconsitent jobs indicates a pass-job builder could not include all dependent jobs, because
	/// it is in another pass. Try to refresh the job dependencies.
	/// </summary>
	[System.Serializable]
	public class JobInconsistentException : IndustryModelException
	{
        /// <summary>
        /// The job id is formatted with the current culture. With a CultureInfo like de-DE, large
        /// ids could show group separators, depending on the resource format.
        /// </summary>
        internal JobInconsistentException(long jobId)
            : base(string.Format(CultureInfo.CurrentCulture, Autodesk.Map.IM.AreaTopology.Properties.Resources.JobInconsistent, jobId))
        { }

        /// <summary>
        /// To support exception serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected JobInconsistentException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the fixed response for inconsistent job passes.
            get { return Response.AbortAction; }
        }
	}
}
