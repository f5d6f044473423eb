using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Provides services to add and get entity styling enablers.
    /// These are predominantly used in file browsers to style entities based on
    /// entity and property instance values.
    /// </summary>
    public interface IEntityStyleService
    {
        /// <summary>
        /// Adds a column style enabler to the list of enablers for the specified
        /// property definition. If <paramref name="clearExisting"/> is true, then all
        /// column style handlers will be removed before the new handler is added.
        /// </summary>
        /// <param name="propDefSystemName">The system name of the property definition for which the
        /// column style handler is to be added.</param>
        /// <param name="GetColumnStyleHandler">The column style handler callback method to be added.</param>
        /// <param name="clearExisting">Should existing column style handlers for this property definition
        /// be cleared?</param>
        void AddColumnStyleHandler(
            string propDefSystemName,
            System.Action<Style, IEntity, PropertyDefinition, object> GetColumnStyleHandler,
            bool clearExisting = false);

        /// <summary>
        /// Adds an entity style enabler to the list of enablers.
        /// If <paramref name="clearExisting"/> is true, then all
        /// entity style handlers will be removed before the new handler is added.
        /// </summary>
        /// <param name="GetEntityStyleHandler">The entity style handler callback method to be added.</param>
        /// <param name="clearExisting">Should existing entity style handlers
        /// be cleared?</param>
        void AddEntityStyleHandler(
            System.Action<Style, IEntity> GetEntityStyleHandler,
            bool clearExisting = false);

        /// <summary>
        /// Get all column style handlers registered for the specified
        /// property definition
        /// </summary>
        /// <param name="propDefSystemName">The system name of the property definition.</param>
        /// <returns>The list of applicable column style handlers.</returns>
        IEnumerable<System.Action<Style, IEntity, PropertyDefinition, object>> GetColumnStyleHandlers(string propDefSystemName);

        /// <summary>
        /// Gets all entity style handlers currently registered.
        /// </summary>
        /// <returns>A list containing all entity style handlers.</returns>
        IEnumerable<System.Action<Style, IEntity>> GetEntityStyleHandlers();
    }
}
