namespace Autodesk.DataManagement.Client.Framework.Vault.Interfaces.ExtensionHandlers
{
    /// <summary>
    /// Marks a provider that hands a job on to the extension handlers registered for it.
    /// </summary>
    public interface IExtensionHandlerProvider
    {
    }
}
