namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// Images used for design view nodes.
    /// </summary>
    internal enum ImageIds
    {
        /// <summary>
        /// Keys for design view node images.
        /// </summary>
        Attachments,
        FolderClosed,
        FolderClosedLocked,
        Pin,
        Unpin
    }
}
