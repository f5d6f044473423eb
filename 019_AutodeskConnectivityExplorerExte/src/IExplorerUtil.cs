using Autodesk.Connectivity.Explorer.Extensibility;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    /// <summary>
    /// Utilities that Vault extensions use to interact with the Vault user interface.
    /// </summary>
    public interface IExplorerUtil
    {
        /// <summary>
        /// Updates the file properties.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="props">The props.</param>
        void UpdateFileProperties(Autodesk.Connectivity.WebServices.File file, System.Collections.Generic.Dictionary<Autodesk.Connectivity.WebServices.PropDef, object> props);
        /// <summary>
        /// Goes to the entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        void GoToEntity(Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.IEntity entity);
    }
}
