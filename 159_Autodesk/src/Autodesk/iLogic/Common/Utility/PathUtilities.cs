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
    }
}
