using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <remarks>
    /// <b>NOTE:</b> Subject to change, which could directly break compatibility with Vault Client Extension Applications.
    /// Recommendation would be to make a copy of the the Class and make the calls from there.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class VaultFolderUtil
    {
        /// <summary>
        /// Calculations the path to a folder all the way down to the root and includes the entire path itself.
        /// For example the path: "$/Designs/Inventor/Small Assembly" will generate a list containg the following entries:<br />
        ///   1. $/Designs/Inventor/Small Assembly<br />
        ///   2. $/Designs/Inventor<br />
        ///   3. $/Designs<br />
        ///   4. $<br />
        /// </summary>
        /// <param name="folderPath">Path of the folder</param>
        /// <returns>Returns all the paths that lead down to the root.</returns>
        public static List<string> CalculatePathsToRoot(string folderPath)
        {
            // Works on '/' separators only; "$/A/B" yields "$/A/B", "$/A", "$".
            List<string> foldersList = new List<string>();

            // An empty input returns an empty list.
            while (folderPath.Length > 0)
            {
                foldersList.Add(folderPath);
                int index = folderPath.LastIndexOf('/');
                // When the only '/' is at index 0 or there is none, the remaining path is the last
                // entry and the loop ends.
                if (index > 0)
                {
                    folderPath = folderPath.Remove(index);
                }
                else
                {
                    folderPath = string.Empty;
                }
            }

            return foldersList;
        }

        public static string GetParentFolderPath(string path)
        {
            // A path with no '/' has no parent and gives an empty string.
            int index = path.LastIndexOf('/');
            if (index < 0)
                return string.Empty;

            return path.Remove(index);
        }

        /// <summary>
        /// A path with no '/' is returned whole as its own name.
        /// </summary>
        public static string GetName(string path)
        {
            int index = path.LastIndexOf('/');
            if (index < 0)
                return path;

            return path.Substring(index + 1);
        }

        public static bool IsPathBelow(string child, string parent)
        {
            // Empty or null on either side counts as not below.
            if(string.IsNullOrEmpty(parent) || string.IsNullOrEmpty(child))
            {
                return false;
            }

            // Comparison ignores case, and a path counts as below itself because the list includes
            // the full child path.
            return CalculatePathsToRoot(child).Select(x => x.ToLower()).Contains(parent.ToLower());
        }
    }
}
