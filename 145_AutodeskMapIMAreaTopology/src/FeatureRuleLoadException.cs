using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
    /// <summary>
    /// This exception indicates that the Featurde and their rules could not
    /// be loaded. This usually is a really bad sign and points to a
    /// system inavailability.
    /// Try rerunning the Industry Model Authoring Topology and see if it works.
    /// If you are unable to resolve this error, contact your designated support provider.
    /// </summary>
    [System.Serializable]
	public class FeatureRuleLoadException : IndustryModelException
    {
        /// <summary>
        /// Carries no inner exception, so the underlying cause is not kept.
        /// </summary>
        internal FeatureRuleLoadException()
            : base(Properties.Resources.UnableToLoadFeatureRules)
        { }

        /// <summary>
        /// To support serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FeatureRuleLoadException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the fixed response for rule loading failures.
            get { return Response.AbortAction; }
        }
	}
}
