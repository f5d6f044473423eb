using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Rules that uploading and copy design share.
    /// </summary>
    internal static class UploadAndCopyDesignUtil
    {
        /// <summary>
        /// Whether an association of the file, a reference or an attachment, is hidden from the
        /// user because the file is cloaked; the associations of a cloaked file are left out
        /// either way.
        /// </summary>
        public static bool IsCloaked(FileIteration file, bool isReference)
        {
            return file != null && file.IsCloaked;
        }
    }
}
