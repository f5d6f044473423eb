namespace Autodesk.Connectivity.WebServices.WCF.ReplicationSvc
{
    internal sealed partial class ReplicationServiceClient
    {
        /// <summary>
        /// The knowledge library header the operations marked with it send.
        /// </summary>
        public KnowledgeLibraryHeader KnowledgeLibraryHeaderValue { get; set; }
    }
}
