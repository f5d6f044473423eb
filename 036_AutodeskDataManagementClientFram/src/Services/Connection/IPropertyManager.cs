using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Results;


namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    /// <summary>
    /// The interface for the property manager service.
    /// It provides methods for getting property definitions and property values from entities.
    /// 
    /// Usage examples:
    /// ===============
    /// 
    ///  Get property definitions for a given entity class (aka a "type").
    ///  Returns definitions for user, system, and UDP properties.
    ///  
    ///  <code>
    ///  PropertyDefinitionDictionary propDefs = connection.PropertyManager.GetPropertyDefinitions(itemEntityClassId, null, null);
    ///  </code>
    ///  
    ///  To get the "Title" user property definition for a given entity class,
    ///  
    ///  <code>
    ///  PropertyDefinition titlePropDef = propDefs[PropertyDefinition.SystemNameTitle];
    ///  </code>    ///  
    /// </summary>
    public interface IPropertyManager
    {
        /// <summary>
        /// Gets a property definition by its unique ID aka Property Definition Number.
        /// </summary>
        /// <param name="propDefId">ID of property definition to get.</param>
        /// <returns></returns>
        PropertyDefinition GetPropertyDefinitionById(long propDefId);
        
        /// <summary>
        /// Gets a property definition by its system name.
        /// </summary>
        /// <param name="systemName">System names are defined in the <see cref="PropertyDefinition"/>
        /// class as statics that start with the SystemName prefix (e.g. <see cref="PropertyDefinition.SystemNameCreateUserId"/>).</param>
        /// <returns></returns>
        PropertyDefinition GetPropertyDefinitionBySystemName(string systemName);
        
        /// <summary>
        /// Gets user, system, and UDP property definitions for entities of the given class.
        /// </summary>
        /// <param name="entityClassIdFilter">
        /// Entity classes limit the scope of the property definitions.
        /// This is used to represent different entity types (files, items, changeorders, folders, etc).
        /// 
        /// Use null to return all property definitions regardless of entity class.
        /// </param>
        /// <param name="categoryFilter">
        /// Value can be specified to get only certain categories of property definitions. 
        /// Specify null to not limit by category.
        /// </param>
        /// <param name="filter">Optional filter to limit the results.</param>
        /// <returns>
        /// Property definitions indexed by their <see cref="PropertyDefinition.SystemName">system name</see>.
        /// This means that the <see cref="PropertyDefinition.DisplayName">display name</see> may differ between definitions in the returned dictionary.
        /// </returns>
        PropertyDefinitionDictionary GetPropertyDefinitions(string entityClassIdFilter, EntityCategory categoryFilter, PropertyDefinitionFilter filter);

        /// <summary>
        /// Gets the value for a single entity and property definition.
        /// </summary>
        /// <param name="entity">The entity being queried.</param>
        /// <param name="propDef">The property definition of the property desired.</param>
        /// <param name="settings">
        /// Property value settings used to tweak the type of values returned.
        /// </param>
        /// <returns>
        /// Most property values will be returned as strings.
        /// There are some properties, however, that are best represented by strongly typed 
        /// classes. This service will return those classes rather than converting to strings
        /// so that you can get the full benefit of the information. These classes will utilize
        /// our UserManager, PropertyManager, and FolderCategoryManager services; however, in
        /// some cases, it still may be desirable to reference the application's local settings.
        /// For this reason you can specify to skip those conversions using the settings parameter.
        /// </returns>
        object GetPropertyValue(IEntity entity, PropertyDefinition propDef, PropertyValueSettings settings);
        /// <summary>
        /// Batch form of GetPropertyValue; takes the same settings, so strongly typed values are
        /// converted, or the conversions skipped, in the same way for every entity and definition.
        /// </summary>
        PropertyValues GetPropertyValues(IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> propDefs, PropertyValueSettings settings);
        /// <summary>
        /// Asynchronous form of GetPropertyValues that returns nothing itself; results are
        /// delivered through resultFunc, and the tag is an opaque caller value passed along so that
        /// a callback can match results to its request.
        /// </summary>
        void GetPropertyValuesAsync(
            IEnumerable<IEntity> entities,
            IEnumerable<PropertyDefinition> propDefs,
            PropertyValueSettings settings,
            object tag,
            Func<GetPropertyValuesResults, bool> resultFunc);

        /// <summary>
        /// Lists the property definitions mapped to a content source property, identified by its
        /// provider together with a moniker string.
        /// </summary>
        IEnumerable<ContentSourcePropertyMapping> GetPropertyDefinitionsMappedToContentSourceProperty(
            ContentSourceProvider provider,
            string moniker);

        /// <summary>
        /// Clears every cached property value, so the values read next are fetched afresh instead
        /// of coming from the cache.
        /// </summary>
        void ClearPropertyCache();
        /// <summary>
        /// Clears cached values only for the given entity and the listed definitions, leaving the
        /// rest of the cache intact.
        /// </summary>
        void ClearPropertyCache(IEntity entity, IEnumerable<PropertyDefinition> propDefs);
        /// <summary>
        /// Clears cached values for one entity, with the options deciding what is removed.
        /// </summary>
        void ClearPropertyCache(IEntity entity, PropertyCacheClearOptions clearOptions);

    }
}
