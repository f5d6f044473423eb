namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Provides information about a FolderInfo event
    /// </summary>
    public class FolderInfoEventArgs
    {
        private FolderInfo folderInfo;
        /// <summary>
        /// Kept next to the folder so handlers get the full name that was passed in, separate from
        /// whatever FolderInfo reports now. Neither constructor argument is checked for null.
        /// </summary>
        private string originalFullName;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderInfoEventArgs"/> class.
        /// </summary>
        /// <param name="folderInfo">The folder info.</param>
        /// <param name="originalFullName">Name of the original full.</param>
        public FolderInfoEventArgs(FolderInfo folderInfo, string originalFullName)
        {
            this.folderInfo = folderInfo;
            this.originalFullName = originalFullName;
        }

        /// <summary>
        /// Gets information about the folder
        /// </summary>
        public FolderInfo FolderInfo
        {
            get { return folderInfo; }
        }

        /// <summary>
        /// Gets the original fully qualified name of the folder
        /// </summary>
        public string OriginalFullName
        {
            get { return originalFullName; }
        }
    }
}
