using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// This exception indicates that the Topology schema could not be validated.
	/// This may result from different causes, e.g. faulty XML or wrong schema settings.
	/// </summary>
	/// <seealso cref="ApplyTopologyException"/>
	[System.Serializable]
    public class InvalidTopologyDefinitionException : IndustryModelException
    {
        /// <summary>
        /// There are no arguments, so the message cannot say which part of the definition failed.
        /// </summary>
        internal InvalidTopologyDefinitionException()
            : base(Properties.Resources.TopologyDefinitionInvalid)
        { }

        /// <summary>
        /// To support serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InvalidTopologyDefinitionException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the only response offered for a definition that cannot be validated.
            get { return Response.AbortAction; }
        }
	}
}
