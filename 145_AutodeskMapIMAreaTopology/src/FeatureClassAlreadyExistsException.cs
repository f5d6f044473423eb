using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// This exception is thrown when we quit due to an already existing FeatureClass.
	/// </summary>
	[System.Serializable]
    public class FeatureClassAlreadyExistsException : IndustryModelException
    {
        /// <summary>
        /// The feature class name is the single argument formatted into the resource message.
        /// </summary>
        internal FeatureClassAlreadyExistsException(string fcName)
            :
            base(Properties.Resources.FeaturClassAlreadyExists, new string[] { fcName })
        { }

        /// <summary>
        /// To support exception serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FeatureClassAlreadyExistsException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the fixed response, so processing stops instead of reusing the existing
            // feature class.
            get { return Response.AbortAction; }
        }
	}
}
