namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc
{
    internal sealed partial class FilestoreServiceClient
    {
        /// <summary>
        /// The compression header the download operations send.
        /// </summary>
        public CompressionHeader CompressionHeaderValue { get; set; }

        /// <summary>
        /// The file transfer header the upload operations send and the download operations answer.
        /// </summary>
        public FileTransferHeader FileTransferHeaderValue { get; set; }
    }
}
