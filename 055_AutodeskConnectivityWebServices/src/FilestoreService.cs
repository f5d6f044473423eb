namespace Autodesk.Connectivity.WebServices
{
    // The file transfer header that goes with the file store's part transfers: the caller sets it
    // before an upload and reads it after a download.
    public sealed partial class FilestoreService
    {
        public FileTransferHeader FileTransferHeaderValue { get; set; }
    }
}
