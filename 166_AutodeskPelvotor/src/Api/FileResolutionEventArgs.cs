using System;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A file reference about to be resolved without asking the user: a handler that resolves it sets
    /// Handled, the file to open and the reference to store.
    /// </summary>
    public class FileResolvingEventArgs : EventArgs
    {
        internal FileResolvingEventArgs(FileReferenceResolver resolver, string fileReference, bool isDownloadFile)
        {
            Resolver = resolver;
            FileReference = fileReference;
            IsDownloadFile = isDownloadFile;
        }

        public FileReferenceResolver Resolver { get; private set; }

        public string FileReference { get; private set; }

        public bool IsDownloadFile { get; private set; }

        public bool Handled { get; set; }

        public string FileNameToOpen { get; set; }

        public string ResolvedFileReference { get; set; }
    }

    /// <summary>
    /// A file reference that was resolved: the local file after a download and the reference
    /// resolved, where the resolution gave them.
    /// </summary>
    public class FileResolvedEventArgs : EventArgs
    {
        internal FileResolvedEventArgs(FileReferenceResolver resolver, string fileReference, bool isLocalFileExternallyResolvedAfterDownload, string localFileNameAfterDownload, string resolvedFileReference)
        {
            Resolver = resolver;
            FileReference = fileReference;
            IsLocalFileExternallyResolvedAfterDownload = isLocalFileExternallyResolvedAfterDownload;
            LocalFileNameAfterDownload = localFileNameAfterDownload;
            ResolvedFileReference = resolvedFileReference;
        }

        public FileReferenceResolver Resolver { get; private set; }

        public string FileReference { get; private set; }

        public bool IsLocalFileExternallyResolvedAfterDownload { get; private set; }

        public string LocalFileNameAfterDownload { get; private set; }

        public string ResolvedFileReference { get; private set; }
    }

    /// <summary>
    /// A file reference about to be resolved by asking the user: a handler that answers sets Handled,
    /// the response and the file reference resolved.
    /// </summary>
    public class FileInteractiveResolvingEventArgs : EventArgs
    {
        internal FileInteractiveResolvingEventArgs(FileReferenceResolver resolver, string fileReference, bool isDownloadFile)
        {
            Resolver = resolver;
            FileReference = fileReference;
            IsDownloadFile = isDownloadFile;
        }

        public FileReferenceResolver Resolver { get; private set; }

        public string FileReference { get; private set; }

        public bool IsDownloadFile { get; private set; }

        public bool Handled { get; set; }

        public FileResolutionResponse Response { get; set; }

        public string ResolvedFileReference { get; set; }
    }

    /// <summary>
    /// A file reference that was resolved by asking: the response and the path given, which may be
    /// null.
    /// </summary>
    public class FileInteractiveResolvedEventArgs : EventArgs
    {
        internal FileInteractiveResolvedEventArgs(FileReferenceResolver resolver, string fileReference, bool isDownloadFile, FileResolutionResponse response, string filePathIfLocallyDownloaded)
        {
            Resolver = resolver;
            FileReference = fileReference;
            IsDownloadFile = isDownloadFile;
            Response = response;
            FilePathIfLocallyDownloaded = filePathIfLocallyDownloaded;
        }

        public FileReferenceResolver Resolver { get; private set; }

        public string FileReference { get; private set; }

        public bool IsDownloadFile { get; private set; }

        public FileResolutionResponse Response { get; private set; }

        public string FilePathIfLocallyDownloaded { get; private set; }
    }
}
