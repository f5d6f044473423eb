using System.Collections.Generic;
using System.IO;

namespace Autodesk.iLogic.Common.Utility
{
    public static class PathUtilities
    {
        /// <summary>
        /// The folders that hold the given one: its parent, the parent's parent, up to the root.
        /// The folder itself is not in the list.
        /// </summary>
        public static IEnumerable<string> GetAncestry(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
                yield break;
            string current = Path.GetDirectoryName(folderPath.TrimEnd('\\', '/'));
            while (!string.IsNullOrEmpty(current))
            {
                yield return current;
                current = Path.GetDirectoryName(current);
            }
        }

        /// <summary>
        /// True when the two paths name the same file or folder (full paths compared ignoring case
        /// and a closing separator).
        /// </summary>
        public static bool PathsAreEqual(string path1, string path2)
        {
            return string.Equals(Normalize(path1), Normalize(path2), System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the folder lies inside the other one (or is that folder).
        /// </summary>
        public static bool IsSubdirectoryOf(string folder, string possibleParent)
        {
            string child = Normalize(folder);
            string parent = Normalize(possibleParent);
            return string.Equals(child, parent, System.StringComparison.OrdinalIgnoreCase)
                || child.StartsWith(parent + Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string path)
        {
            return Path.GetFullPath(path).TrimEnd('\\', '/');
        }
    }
}
