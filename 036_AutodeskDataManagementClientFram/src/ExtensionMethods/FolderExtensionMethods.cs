using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
    internal static class FolderExtensionMethods
    {
        /// <summary>
        /// Always assigns the result to folder.Parent, so a root folder or an unsaved folder ends
        /// up with a null Parent rather than keeping an old value.
        /// </summary>
        public static Folder LoadParentFolder(this Folder folder, Connection vltConn)
        {
            Folder result = null;

            // we do not need to retrieve the parent if the folder has a parentid of -1
            if (folder.ParentId == -1)
            {
                result = null;
            }
            // we do not need to retrieve the parent if the folder id is -1
            else if (folder.Id == -1)
            {
                result = null;
            }
            else
            {
                // Asks the server for just the one parent id. If the id is not in the returned
                // dictionary, the result stays null instead of throwing.
                var parentIds = new List<long>();
                parentIds.Add(folder.ParentId);
                var tempParents = vltConn.FolderManager.GetFoldersByIds(parentIds);
                // if the dictionary contains the parentid
                if (tempParents.ContainsKey(folder.ParentId))
                {
                    result = tempParents[folder.ParentId];
                }
            }
            // Set even when no parent was found, so callers can tell "looked up, none" from a
            // parent that was never loaded.
            folder.Parent = result;
            return result;
        }

        /// <summary>
        /// Keeps the order of the input and does not remove duplicates. An empty sequence gives an
        /// empty array.
        /// </summary>
        public static long[] GetFolderIds(this IEnumerable<Folder> folders)
        {
            var folderIds = new List<long>();
            foreach (var folder in folders)
            {
                folderIds.Add(folder.Id);
            }

            return folderIds.ToArray();
        }
    }
}
