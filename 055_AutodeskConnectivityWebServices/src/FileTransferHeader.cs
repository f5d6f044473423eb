namespace Autodesk.Connectivity.WebServices
{
    // The header of one part of a file transfer: its compression, its size before compression and
    // whether it completes the file.
    public partial class FileTransferHeader
    {
        public Compression Compression { get; set; }

        public long UncompressedSize { get; set; }

        public bool IsComplete { get; set; }
    }
}
