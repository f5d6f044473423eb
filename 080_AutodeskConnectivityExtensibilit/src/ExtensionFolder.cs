using System;
using System.ComponentModel;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// Represents a folder to search for extensions and their search characteristics.
    /// </summary>
    public class ExtensionFolder
    {
        /// <summary>
        /// Initializes a new instance of the ExtensionFolder class.
        /// </summary>
        /// <param name="path">Container folder path</param>
        /// <param name="searchType">The search characteristics of the folder</param>
        /// <param name="isAppStore">Determines association with the appstore (e.g. Vault Extensions)</param>
        public ExtensionFolder(String path, SearchTypeEnum searchType, bool isAppStore = false)
        {
            // Path is stored as given, without normalization, so C:\Ext and C:\Ext\ count as
            // different folders.
            this.Path = path;
            this.SearchType = searchType;
            this.IsAppStore = isAppStore;
        }
        /// <summary>
        /// Gets the folder path to search for extensions
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Get the search characteristics of the folder
        /// </summary>
        public SearchTypeEnum SearchType { get; private set; }

        /// <summary>
        /// Get whether the folder is an application store folder 
        /// </summary>
        public bool IsAppStore { get; private set; }

        /// <summary>
        /// The search characteristics of a folder.
        /// </summary>
        public enum SearchTypeEnum
        {
            /// <summary>
            /// Search only this folder for extensions.
            /// </summary>
            CurrentOnly,
            /// <summary>
            /// Search only the immediate subdirectories for extensions
            /// </summary>
            OneLevelOnly,
            /// <summary>
            /// Search this folder and recursively through all subdirectories.
            /// </summary>
            CurrentAndRecurse
        }

        /// <summary>
        /// Equality uses Path alone, compared ordinally and case-sensitively. Folders that differ
        /// only in SearchType or IsAppStore are equal, so a set keeps only the first of them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool Equals(object obj)
        {
            // Any object that is not an ExtensionFolder, including null, is unequal.
            ExtensionFolder extensionFolder = obj as ExtensionFolder;
            if (null == extensionFolder) return false;
            return this.Path.Equals(extensionFolder.Path);
        }

        /// <summary>
        /// Hashes only Path to stay consistent with Equals.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override int GetHashCode()
        {
            return this.Path.GetHashCode();
        }
    }
}
