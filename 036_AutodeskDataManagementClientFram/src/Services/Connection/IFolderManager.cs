using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;


namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// The interface for the folder manager service.
    /// It provides methods for querying and creating/updating/deleting folders in the vault.
    /// To get an instance of this service, access the <see cref="VDF.Vault.Currency.Connections.Connection.FolderManager"/> property.
    /// </summary>
    public interface IFolderManager
    {
        /// <summary>
        /// Gets an array of characters that are not permitted in a folder name.
        /// </summary>
        char[] InvalidFolderCharacters { get; }

        /// <summary>
        /// Get the Root Folder
        /// </summary>
        Folder RootFolder { get; }
        
       /// <summary>
        /// Returns the child folders of the given folder.
        /// If a folder has no children, an empty container (read-only IEnumberale) is returned.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="recurse">True for recursive, false for only the children.</param>
        /// <param name="includeCloaked">
        /// Setting to determine whether or not to include cloaked folders in the results.
        /// The value of True means that cloaked folders will be included in the results.
        /// </param>
        /// <returns></returns>
        IEnumerable<Folder> GetChildFolders(Folder folder, bool recurse, bool includeCloaked);

        /// <summary>
        /// Returns the child folders for each of the given folders.
        /// If a folder has no children, an empty container (read-only IEnumberale) is returned.
        /// The dictionary returned is such that the key is one of the given folders, and the value is a read-only list of its children.
        /// </summary>
        /// <param name="folders"></param>
        /// <param name="recurse">True for recursive, false for only the children.</param>
        /// <param name="includeCloaked">
        /// Setting to determine whether or not to include cloaked folders in the results.
        /// The value of True means that cloaked folders will be included in the results.
        /// </param>
        /// <returns></returns>
        Dictionary<Folder, IEnumerable<Folder>> GetChildFolders(
            IEnumerable<Folder> folders,
            bool recurse,
            bool includeCloaked);

        /// <summary>
        /// Id-based overload of the batch child lookup, keyed by folder id with child folder ids as
        /// values, so callers can avoid building Folder objects they only need ids from.
        /// </summary>
        Dictionary<long, IEnumerable<long>> GetChildFolders(
            IEnumerable<long> folderIds,
            bool recurse,
            bool includeCloaked);

        /// <summary>
        /// Batch lookup from folder ids to Folder entities; the result is keyed by the requested
        /// id, so duplicate ids in the input can map to only one entry.
        /// </summary>
        IDictionary<long, Folder> GetFoldersByIds(IEnumerable<long> folderIds);

        /// <summary>
        /// Determines whether the given folder name is valid, and, if not, returns a valid variation of it.
        /// </summary>
        /// <param name="folderName">The folder name to check.</param>
        /// <param name="adjustedFolderName">
        /// If the given name was successfully converted to a valid folder name,
        /// the valid folder name (may be the same as the given name) is returned here.
        /// </param>
        /// <returns>
        /// More details on the result are provided using the <see cref="ValidateNameErrorCode"/> enum.
        /// </returns>
        ValidateNameErrorCode ValidateFolderName(string folderName, out string adjustedFolderName);

        /// <summary>
        /// Creates a new folder.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="folderName">Name of the new folder.</param>
        /// <param name="isLibraryFolder">Whether or not this is a library folder.</param>
        /// <param name="category">Desired category for the new folder.</param>
        /// <returns></returns>
        Folder CreateFolder(Folder parentFolder, string folderName, bool isLibraryFolder, EntityCategory category);

        /// <summary>
        /// Given folder paths, will ensure each of the folders (including all parent folders) have been created in the vault.
        /// If a folder already exists and is accessible, it will be untouched. If a folder has been deleted (version becomes -1) 
        /// or is otherwise inaccessible, it will be undeleted (version will be set back to 1).
        /// To check if any folders needed to be undeleted, check the return value and compare the version of the returned folder to one.
        /// If the version is greater than one, then the folder did not need to be created.
        /// </summary>
        /// <param name="folderPaths">The absolute vault paths that are to exist in the vault.</param>
        /// <param name="progressReporter"></param>
        /// <returns>
        /// Folder entries are returned for all of the matching paths. That is to say, if there are five unique paths, there will be five folders returned.
        /// </returns>
        Dictionary<FolderPathAbsolute, Folder> EnsureFolderPathsExist(
            IEnumerable<FolderPathAbsolute> folderPaths,
            IProgressReporter progressReporter = null);



    }
}
