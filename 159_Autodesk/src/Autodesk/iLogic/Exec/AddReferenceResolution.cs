using System;
using System.IO;

namespace Autodesk.iLogic.Exec
{
    /// <summary>
    /// Turns the name a rule's AddReference line gives into the file it means.
    /// </summary>
    internal static class AddReferenceResolution
    {
        /// <summary>
        /// A name that ends in neither .dll nor .exe (such as "System.Drawing") means a .dll; a rooted path is taken as written; any other
        /// name is handed to find, which looks it up in the rule folders.
        /// </summary>
        internal static string ResolveOne(string addReference, Func<string, string> find)
        {
            string fileName = addReference.Trim().Trim('"');
            string extension = Path.GetExtension(fileName);
            if (!extension.Equals(".dll", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".exe", StringComparison.OrdinalIgnoreCase))
                fileName += ".dll";
            if (Path.IsPathRooted(fileName))
                return fileName;
            return find(fileName);
        }
    }
}
