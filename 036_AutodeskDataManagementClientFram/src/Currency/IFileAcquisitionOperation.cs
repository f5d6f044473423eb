/*
 * Read-only descriptions of one file acquisition: the file iteration, its local path, an
 * out-of-scope flag and the acquisition option.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;


namespace Autodesk.DataManagement.Client.Framework.Vault.Currency
{
    public interface IFileAcquisitionOperation
    {
        FileIteration File { get; }
        FilePathAbsolute LocalPath { get; }
        bool FileOutOfScope { get; }
        AcquireFilesSettings.AcquisitionOption AcquisitionOption { get; }
    }

    /// <summary>
    /// Internal extension that also exposes the vault path as a plain string.
    /// </summary>
    internal interface IFileAcquisitionOperationWithVaultPath : IFileAcquisitionOperation
    {
        string VaultPath { get; }
    }
}
