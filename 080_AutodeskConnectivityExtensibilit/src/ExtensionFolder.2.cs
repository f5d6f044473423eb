/*
 * Holds a folder path to scan for extensions, a search depth and an app-store flag, all set once
 * in the constructor. Equality and hashing use only the path.
 */
using System.ComponentModel;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    public class ExtensionFolder
    {
        public enum SearchTypeEnum
        {
            CurrentOnly,
            OneLevelOnly,
            CurrentAndRecurse
        }

        public ExtensionFolder(string path, SearchTypeEnum searchType, bool isAppStore = false)
        {
            Path = path;
            SearchType = searchType;
            IsAppStore = isAppStore;
        }

        public string Path { get; private set; }
        public SearchTypeEnum SearchType { get; private set; }
        public bool IsAppStore { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool Equals(object obj)
        {
            var folder = obj as ExtensionFolder;
            if (folder == null)
                return false;
            // The comparison is ordinal and case-sensitive. Path must be non-null here and in
            // GetHashCode.
            return Path.Equals(folder.Path);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override int GetHashCode()
        {
            return Path.GetHashCode();
        }
    }
}
