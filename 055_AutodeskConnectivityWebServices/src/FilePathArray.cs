namespace Autodesk.Connectivity.WebServices
{
    // A path of a file in the vault.
    public partial class FilePath
    {
        public string Path { get; set; }
    }

    // The paths found for one requested file name.
    public partial class FilePathArray
    {
        public FilePath[] FilePaths { get; set; }
    }
}
