using System;
using System.IO;

namespace iLogic
{
    /// <summary>
    /// File name matching for external rules.
    /// </summary>
    internal static class FileUtil
    {
        /// <summary>
        /// True when the full file name ends with the given last path levels, ignoring case; a
        /// partial name without extension matches any of the rule file extensions.
        /// </summary>
        internal static bool MatchesPartialPath(string lastLevels, string fullFileName)
        {
            if (string.IsNullOrEmpty(lastLevels) || string.IsNullOrEmpty(fullFileName))
                return false;
            string full = Normalize(fullFileName);
            foreach (string candidate in ExternalRuleFinder.AddExtensions(Normalize(lastLevels)))
            {
                if (string.Equals(full, candidate, StringComparison.OrdinalIgnoreCase)
                    || full.EndsWith("/" + candidate, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A relative name is taken relative to the folder of the document; an absolute name, or a
        /// document not saved yet, leaves the name as it is.
        /// </summary>
        internal static string AbsoluteFileNameRelativeToDoc(string fileName, Inventor.Document doc, Inventor.InventorServerObject app, bool checkDocFolder)
        {
            if (string.IsNullOrEmpty(fileName) || Path.IsPathRooted(fileName) || doc == null)
                return fileName;
            string docFile = doc.FullFileName;
            if (!checkDocFolder || string.IsNullOrEmpty(docFile))
                return fileName;
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(docFile), fileName));
        }

        /// <summary>
        /// The name of a file to be written: a relative name is taken relative to the folder of the
        /// document.
        /// </summary>
        internal static string NewFileNameRelativeToDoc(string fileName, Inventor.Document doc)
        {
            return AbsoluteFileNameRelativeToDoc(fileName, doc, null, true);
        }

        static readonly string[] InventorExtensions = { ".ipt", ".iam", ".idw", ".dwg", ".ipn", ".ide" };

        /// <summary>
        /// True when the name ends with the extension of a document type of the host.
        /// </summary>
        internal static bool IsInventorFilename(string name, Inventor.InventorServerObject app)
        {
            string extension = Path.GetExtension(name.Trim());
            foreach (string known in InventorExtensions)
            {
                if (string.Equals(extension, known, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim();
        }
    }
}
