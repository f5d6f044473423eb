/*
 * Extension handler provider that updates a file's references from the UpdateFileReferencesModel
 * it is handed.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Models.ExtensionHandlers;

namespace Autodesk.DataManagement.Client.Framework.Vault.Interfaces.ExtensionHandlers
{
    public interface IFileReferencesProvider : IExtensionHandlerProvider
    {
        void UpdateReferences(UpdateFileReferencesModel model);
    }
}
