using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Models;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    // The two members of the copy-design dialog that the folder pickers call (the dialog's main
    // part, CopyDesignDialog.Main.cs, sets Instance and the model).
    internal partial class CopyDesignDialog : ThemedXtraForm
    {
        /// <summary>
        /// The open copy-design dialog, or null: Library.CopyDesign hands entities to it rather
        /// than opening a second one.
        /// </summary>
        internal static CopyDesignDialog Instance { get; private set; }

        /// <summary>The copy-design model the dialog works on.</summary>
        private CopyDesignModel m_copyDesignModel;

        /// <summary>
        /// The planned folders of the session: the destination folders of its definitions, and the
        /// folders on their way to the root, that the vault does not hold yet (the server answers
        /// such a path with a negative id), as the folder view shows them as future folders.
        /// </summary>
        internal IEnumerable<string> FutureFolders
        {
            get
            {
                if (m_copyDesignModel == null)
                {
                    return Enumerable.Empty<string>();
                }
                string[] paths = m_copyDesignModel.AllDefinitions.Select(d => d.FolderPath).Where(p => p != null)
                    .SelectMany(VaultFolderUtil.CalculatePathsToRoot)
                    .Distinct(StringComparer.InvariantCultureIgnoreCase).ToArray();
                if (paths.Length == 0)
                {
                    return paths;
                }
                var folders = m_copyDesignModel.Connection.GetWebServiceManagerOrThrow().DocumentService.FindFoldersByPaths(paths);
                return paths.Where((p, i) => folders[i].Id < 0).ToList();
            }
        }
    }
}
