namespace Autodesk.Connectivity.WebServices
{
    // How the content of a file transfer is compressed.
    public enum Compression
    {
        None,
        Standard,
        Zlib,
    }
}
