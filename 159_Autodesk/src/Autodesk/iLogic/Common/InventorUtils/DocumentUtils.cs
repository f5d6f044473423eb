namespace Autodesk.iLogic.Common.InventorUtils
{
    /// <summary>
    /// Names of documents as iLogic shows them.
    /// </summary>
    public static class DocumentUtils
    {
        /// <summary>
        /// The file name with its extension; a document not saved yet gives its display name.
        /// </summary>
        public static string DisplayNameExt(Inventor.Document doc)
        {
            string fullName = doc.FullFileName;
            if (string.IsNullOrEmpty(fullName))
                return doc.DisplayName;
            return System.IO.Path.GetFileName(fullName);
        }
    }
}
