using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    /// <summary>
    /// So the caller can specify how the tree should be displayed, and how the user can control its display.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public class SelectVaultFolderSettings
    {
        /// <summary>
        /// Contains folder and subfolders future names required to select
        /// key is for parent folder path
        /// </summary>
        Dictionary<string, HashSet<string>> m_futureFolders =
            new Dictionary<string, HashSet<string>>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Contructor with only the required values
        /// </summary>
        /// <param name="conn">The connection to use for connecting to the Vault.</param>
        public SelectVaultFolderSettings(Connection conn)
        {
            // The connection is stored as given, with no null check.
            VaultConnection = conn;

            // Default settings
            this.AllowNewFolderCreation = true;
            this.ShowLinkedFolders = true;
            // The setting is unsigned, so a negative expansion depth cannot be assigned.
            this.InitialLevelsOfTreeExpansion = 1;
            // Left off by default so that InitialSelectedFolderPath is used unless the caller opts
            // in.
            this.RestoreLastFolderPath = false;
            // Always created here and only settable inside the class, so callers set handlers on
            // this instance instead of replacing it.
            this.OptionsExtensibility = new SelectVaultFolderExtensibilityOptions();
            // Stays false until AddFutureFolders is called, which is the only public way to enable
            // it.
            this.AreFutureFoldersEnabled = false;
        }

        /// <summary>
        /// The connection to use for connecting to the Vault.
        /// </summary>
        public Connection VaultConnection { get; private set; }

        /// <summary>
        /// Allows to save current tree structure path (folders) for later 
        /// restore when opening new Select Folder dialog
        /// </summary>
        public string PersistenceKey { get; set; }

        /// <summary>
        /// How many levels of the Vault folder tree should be expanded initially.
        /// </summary>
        public uint InitialLevelsOfTreeExpansion { get; set; }

        /// <summary>
        /// Allows or disallows the creation of a new folder on the client side.
        /// </summary>
        public bool AllowNewFolderCreation { get; set; }

        /// <summary>
        /// Allows to override the root folder.
        /// </summary>
        public IEnumerable<Folder> RootFolders { get; set; }

        /// <summary>
        /// Determines whether the user can toggle linked folders visibility.  A linked
        /// folder is one that is linked to the parent, and other versions of the
        /// parent in different libraries (e.g. in the release library).
        /// </summary>
        public bool ShowLinkedFolders { get; set; }

        /// <summary>
        /// Caption for the dialog.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Initial name of a folder that is being created, or null.
        /// </summary>
        public string InitialFolderNameForNewFolders { get; set; }

        /// <summary>
        /// Initial folder selected, if any.  It should be the full folder path, e.g.
        /// $/Designs/Quiz.  Note that the folder returned might not be the same
        /// case as the folder passed in, because Vault file names and folders are
        /// not case-sensitive.
        /// </summary>
        public string InitialSelectedFolderPath { get; set; }

        /// <summary>
        /// If RestoreLastFolderPath is true then last folder path saved in PersistenceKey is restored as initial
        /// path and takes precedence over InitialSelectedFolderPath.
        /// </summary>
        public bool RestoreLastFolderPath { get; set; }

        /// <summary>
        /// The single folder name drawn in the cone by title
        /// </summary>
        public string FolderCone { get; set; }

        /// <summary>
        /// HelpContext for passed to IExtensibleDialog
        /// </summary>
        public object HelpContext { get; set; }

        /// <summary>
        /// Add folders to consider in folder path existence validation process
        /// </summary>
        /// <param name="requiredFolderPaths">Required folder paths</param>
        public void AddFutureFolders(IEnumerable<string> requiredFolderPaths)
        {
            // The flag is set before the loop, so it turns on even for an empty sequence; a null
            // sequence throws here after the flag is already set.
            AreFutureFoldersEnabled = true;

            // Distinct compares paths case-sensitively, while the dictionary keys ignore case, so
            // paths that differ only in case still reach the same parent entries.
            foreach (var requiredFolderPath in requiredFolderPaths.Distinct())
            {
                string parentPath = null;
                string[] splittedPath = requiredFolderPath.Split('/');
                if (splittedPath.Any())
                {
                    foreach (var subfolder in splittedPath)
                    {
                        // The first segment is kept only as the starting parent and is never
                        // recorded as a child. For "$/Designs/Quiz", "$" maps to "Designs", then
                        // "$/Designs" maps to "Quiz".
                        if (parentPath == null)
                        {
                            parentPath = subfolder;
                        }
                        else
                        {
                            // This keys the entry by the full parent path built so far, so one
                            // parent collects every child name found across all given paths.
                            m_futureFolders.Add(parentPath, subfolder);
                            // The key is rebuilt with "/" from the split segments, so lookups must
                            // pass parent paths joined the same way.
                            parentPath = parentPath + "/" + subfolder;
                        }
                    }
                }
            }
        }

        internal bool AreFutureFoldersEnabled { get; set; }

        internal IEnumerable<string> GetFutureFolderNames(string parentPath)
        {
            // The lookup ignores case to match the key comparer, since Vault folder names are not
            // case-sensitive.
            if (m_futureFolders.ContainsKey(parentPath))
            {
                return m_futureFolders[parentPath];
            }
            else
            {
                // Callers get null rather than an empty sequence when no future folders were
                // registered under this parent.
                return null;
            }
        }
        
        /// <summary>
        /// Extension points for Select Vault folder dialog settings.
        /// </summary>
        public class SelectVaultFolderExtensibilityOptions
        {
            /// <summary>
            /// Extensibility delegate that determines enable/disable of OK button.
            /// </summary>
            public Func<Folder, string, bool> CanSelectFolderHandler { get; set; }

            /// <summary>
            /// Extensibility option to customize the visual style of folders listed in the dialog.
            /// </summary>
            public Action<Style, IEntity> GetRowStyleHandler { get; set; }
        }

        /// <summary>
        /// Settings extensibility
        /// </summary>
        public SelectVaultFolderExtensibilityOptions OptionsExtensibility { get; private set; }
    }
}
