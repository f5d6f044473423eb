using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;


namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// The interface for the working folders service.
    /// It provides access to querying the working folders for the vault workspace.
    /// </summary>
    public interface IWorkingFoldersManager
    {
        /// <summary>
        /// Gets the working folder for a given vault folder as configured in the Autodesk Vault Client 
        /// working folders dialog.
        /// </summary>
        /// <param name="vaultFolder">The vault folder as an absolute path.</param>
        /// <returns>
        /// The local file system path of the vault folder.
        /// System variables in the path will be expanded.
        /// The value of this returned string will be null if the working folder was not found.
        /// 
        /// If a granular lookup fails, the next level up the folder hierarchy is used.
        /// For example, if working folder settings exist for a vault path of "$/Designs" and
        /// a path of "$/Designs/SubFolder" is passed in, the returned value will be the same as 
        /// when "$/Designs" is passed in.
        /// </returns>
        /// <remarks>
        /// This method utilizes the connection's serverï¿½based working folder. 
        /// Migrated workspaces have server-based working folder settings. If this workspace does
        /// not have server-based working folders, the connection may use the ACC database to resolve 
        /// the working folder.
        /// </remarks>
        FolderPathAbsolute GetWorkingFolder(string vaultFolder);

        /// <summary>
        /// Gets the working folder for a given vault folder as configured in the Autodesk Vault Client 
        /// working folders dialog.
        /// </summary>
        /// <param name="vaultFolder">The vault folder as an absolute path (e.g. $\Folder\SubFolder).</param>
        /// <param name="expandSysVariables">Setting to specify whether or not to expand system variables to return
        /// the actual folder path.</param>
        /// <returns>
        /// The local file system path of the vault folder.
        /// System variables in the path will be expanded.
        /// 
        /// If a granular lookup fails, the next level up the folder hierarchy is used.
        /// For example, if working folder settings exist for a vault path of "$/Designs" and
        /// a path of "$/Designs/SubFolder" is passed in, the returned value will be the same as 
        /// when "$/Designs" is passed in.
        /// </returns>
        /// <remarks>
        /// This method utilizes the connection's serverï¿½based working folder. 
        /// Migrated workspaces have server-based working folder settings. If this workspace does
        /// not have server-based working folders, the connection may use the ACC database to resolve 
        /// the working folder.
        /// </remarks>
        FolderPathAbsolute GetWorkingFolder(string vaultFolder, bool expandSysVariables);

        /// <summary>
        /// Gets the working folder for a given file.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        FolderPathAbsolute GetWorkingFolder(FileIteration file);

        /// <summary>
        /// Gets the working folder location where the given file
        /// should be downloaded to in the file system.
        /// This takes into account the folder the file is in and all
        /// parent folders to find the configured setting from the
        /// WSB for this connection.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        FilePathAbsolute GetPathOfFileInWorkingFolder(FileIteration file);

        /// <summary>
        /// Gets all working folders as settings for this connection's workspace.
        /// </summary>
        /// <param name="expandSysVariables">
        /// True to expand the working folder paths;
        /// false to return working folder paths with unexpanded system variables.
        /// </param>
        /// <returns>A dictionary where the keys are vault paths and the values are local file system paths.</returns>
        Dictionary<string, FolderPathAbsolute> GetAllWorkingFolders(bool expandSysVariables = true);

        /// <summary>
        /// Sets the working folder for a given vault folder and all subfolders under that vault folder.
        /// 
        /// Assuming vault contents from "$/ParentFolder" recursively:
        /// "$/ParentFolder"
        /// "$/ParentFolder/ChildFolder"
        /// 
        /// and we set the following working folder:
        /// "$/ParentFolder" --> "C:\WorkingFolder"
        /// then all vault files in "$/ParentFolder/ChildFolder" will download to "C:\WorkingFolder\ChildFolder"
        /// </summary>
        /// <param name="vaultFolder">This working folder that applies to same vault folder does NOT directly apply to its subfolders.
        /// This parameter value must be an absolute vault path.</param>
        /// <param name="workingFolder">Any existing working folder for the vault folder will be overwritten by this value.</param>
        void SetWorkingFolder(string vaultFolder, FolderPathAbsolute workingFolder);
        /// <summary>
        /// Removes the working folder setting of one absolute vault path; lookups on that path then
        /// fall back up the hierarchy to the nearest parent that still has a setting.
        /// </summary>
        void ClearWorkingFolder(string vaultFolder);
        /// <summary>
        /// Removes every working folder setting in the workspace, so GetWorkingFolder finds no
        /// mapping for any vault path.
        /// </summary>
        void ClearAllWorkingFolders();
    }
    
    
    /// <summary>
    /// The interface for the working folders service.
    /// It provides access to querying as well as setting the working folders for the connected vault workspace.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IWorkingFoldersManagerInternal : IWorkingFoldersManager
    {
        /// <summary>
        /// Hidden counterpart of GetWorkingFolder(string), taking the same absolute vault path.
        /// </summary>
        FolderPathAbsolute GetWorkingFolder_Internal(string vaultFolder);

        /// <summary>
        /// Hidden counterpart of GetWorkingFolder(string, bool); expandSysVariables decides whether
        /// system variables in the returned path are expanded.
        /// </summary>
        FolderPathAbsolute GetWorkingFolder_Internal(string vaultFolder, bool expandSysVariables);

        /// <summary>
        /// Hidden counterpart of GetWorkingFolder(FileIteration).
        /// </summary>
        FolderPathAbsolute GetWorkingFolder_Internal(FileIteration file);

        /// <summary>
        /// Hidden counterpart of GetPathOfFileInWorkingFolder, giving the local path the file
        /// downloads to.
        /// </summary>
        FilePathAbsolute GetPathOfFileInWorkingFolder_Internal(FileIteration file);
    }
}
