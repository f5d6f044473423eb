namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem
{
    /// <summary>
    /// What became of one reference when the references of a local file were updated.
    /// </summary>
    public class FileReferenceUpdateStatus
    {
        public enum UpdateStatus
        {
            Unknown,
            Success,
            NotProcessed,
            Error
        }

        public FileReferenceUpdateStatus(FileReference reference)
        {
            Reference = reference;
            Status = UpdateStatus.Unknown;
        }

        public FileReference Reference { get; private set; }

        public UpdateStatus Status { get; set; }

        public string ResultDescription { get; set; }
    }
}
