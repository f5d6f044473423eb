using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem
{
    /// <summary>
    /// One reference inside a local file that an update points at a new target path.
    /// </summary>
    public class FileReference
    {
        public FileReference(string refId, FilePathAbsolute path, string sourceTag)
        {
            RefId = refId;
            Path = path;
            SourceTag = sourceTag;
        }

        /// <summary>
        /// The id of the reference inside the parent file.
        /// </summary>
        public string RefId { get; private set; }

        /// <summary>
        /// The path the reference is to point at.
        /// </summary>
        public FilePathAbsolute Path { get; private set; }

        /// <summary>
        /// The kind of relationship the reference came from.
        /// </summary>
        public string SourceTag { get; private set; }
    }
}
