using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    /// <summary>
    /// Interface to allow you to override default Copy Design properties and add new one into Copy Design Dialog Box. When implemented, it also ties the User Defined properties with the interface.
    /// </summary>
    internal interface ICopyDesignPropertyExtension
    {
        /// <summary>
        /// Gets the property definitions that are used by copy design
        /// </summary>
        /// <param name="vltConn">Vault connection</param>
        /// <param name="doNotCacheAnyProperty">if true, do not cache the property in windows forms client</param>
        /// <returns>Collection of property definitions</returns>
        IEnumerable<PropertyDefinition> GetAvailablePropertyDefinitions(Connection vltConn, bool doNotCacheAnyProperty = false);

        /// <summary>
        /// Gets the filtered property definitions that are used by copy design
        /// </summary>
        /// <param name="vltConn">Vault Connection</param>
        /// <param name="propDefFilter">Property Filter</param>
        /// <param name="doNotCacheAnyProperty">if true, do not cache the property in windows forms client</param>
        /// <returns>Collection of Property definitions</returns>
        IEnumerable<PropertyDefinition> GetAvailablePropertyDefinitions(Connection vltConn, PropertyDefinitionFilter propDefFilter, bool doNotCacheAnyProperty = false);

        /// <summary>
        /// Get value for a specified property definition and copy design reference
        /// </summary>
        /// <param name="propDefSystemName">System Name of the Property Definition</param>
        /// <param name="value">Property value, it is optional for specific Property Definition</param>
        /// <returns>True  - If handled the programmed code of Property Definition, if false could not handle the property definition, continue with default CD Behavior of Property Definition </returns>
        bool TryGetPropertyValue(CopyDesignReference copyDesignReference, string propDefSystemName, out object value);
    }
}
