using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// This exception is thrown when the topology should be created, but a topology type with the given name already exists.
	/// </summary>
	[System.Serializable]
    public class TopologyAlreadyExistsException : IndustryModelException
    {
        /// <summary>
        /// The topology name fills the placeholder in the resource message.
        /// </summary>
        internal TopologyAlreadyExistsException(string topologyName)
            : base(
                Properties.Resources.TopologyExists, new string[] { topologyName })
        { }

        /// <summary>
        /// To support exception serialization, for more information ask google.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TopologyAlreadyExistsException(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// The suggested response.
        /// </summary>
        protected override Response? FixedResponse
        {
            // AbortAction is the only response offered, so no other action is suggested for an existing
            // topology type.
            get { return Response.AbortAction; }
        }
	}
}
