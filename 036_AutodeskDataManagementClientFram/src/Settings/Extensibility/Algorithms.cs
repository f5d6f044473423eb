/*
 * Supplies two ready-made decision handlers for pre-upload and pre-acquire events. Each chooses
 * what to do with one file by comparing its local copy with the vault copy.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;

namespace Autodesk.DataManagement.Client.Framework.Vault.Settings.Extensibility
{
    public static class Algorithms
    {
        public static void UploadNewFiles(object sender, UploadFilesSettings.UploadExtensibilityOptions.PreFileUploadEventArgs args)
        {
            // With no existing vault file, the handler returns and leaves the result as the caller
            // set it.
            if (args.FileOp.ExistingFile == null) return;

            FileIdentity identity = Library.FileIdentityCacheService.Cache.GetFileIdentity(args.FileOp.LocalPath, false);
            // Equal checksums mean the content is identical, so the upload is skipped. Otherwise a
            // vault copy modified after the file on disk gives Overwrite, and a disk file that is
            // as new or newer gives Replace.
            if (identity.FileOnDiskIdentity.Checksum == args.FileOp.ExistingFile.Checksum) args.PreFileUploadResult = UploadFilesSettings.PreFileUploadResult.Skip;
            else args.PreFileUploadResult = args.FileOp.ExistingFile.LastModifiedDate > identity.FileOnDiskIdentity.ModifiedTime ? UploadFilesSettings.PreFileUploadResult.Overwrite : UploadFilesSettings.PreFileUploadResult.Replace;
        }

        public static void AcquireNewFiles(object sender, AcquireFilesSettings.AcquireFileExtensibilityOptions.PreFileAcquireEventArgs args)
        {
            // Either flag alone is enough to skip the download; each is tested by its own bitwise
            // mask because the info value can carry several flags at once.
            if ((args.FileAcquisitionInfo & AcquireFilesSettings.AcquireFileOpInfo.IsCanceled) > 0 || (args.FileAcquisitionInfo & AcquireFilesSettings.AcquireFileOpInfo.LocalFileUpToDate) > 0)
                args.PreFileAcquisitionResult = AcquireFilesSettings.PreFileAcquisitionResult.SkipDownload;
            else
            {
                System.IO.FileInfo localFile = new System.IO.FileInfo(args.FileOp.LocalPath.FullPath);
                // Only a local file written strictly after the vault's modified date is kept;
                // equal times lead to OverwriteLocal.
                args.PreFileAcquisitionResult = localFile.LastWriteTime > args.FileOp.File.LastModifiedDate ? AcquireFilesSettings.PreFileAcquisitionResult.KeepLocalFile : AcquireFilesSettings.PreFileAcquisitionResult.OverwriteLocal;
            }
        }
    }
}
