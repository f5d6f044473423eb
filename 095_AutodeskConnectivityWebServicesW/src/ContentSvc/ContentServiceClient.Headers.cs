namespace Autodesk.Connectivity.WebServices.WCF.ContentSvc
{
    internal sealed partial class ContentServiceClient
    {
        /// <summary>
        /// The knowledge library header the operations marked with it send.
        /// </summary>
        public KnowledgeLibraryHeader KnowledgeLibraryHeaderValue { get; set; }
    }
}
