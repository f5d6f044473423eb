/*
 * Names an upload operation another upload depends on, with a source and reference ID.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    public interface IFileUploadDependency
    {
        IFileUploadOperation Operation { get; }
        string Source { get; }
        string RefId { get; }
    }
}
