/*
 * Reads property definitions and property values for one connection, combining what the server
 * returns with what the registered property extension providers add, compute or decorate.
 * GetAllPropertyDefinitions builds the definition set once, and every definition lookup and filter
 * reads from it. GetPropertyValues serves entities from a per-entity cache. For the entities it
 * can't serve, it groups them by entity class and runs the providers' Pre hooks, a server read and
 * the Post hooks, then writes the results back to the cache. One lock guards the cache and the
 * definition field, but server and provider calls run outside it. The parameterless
 * ClearPropertyCache drops both the values and the definitions, so the next lookup rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;

    /// <summary>
    /// The property definitions of a connection and the values of its entities: the server's
    /// definitions and values, with what the registered property extensions add and compute.
    /// Definitions are read once and values are cached until the cache is cleared.
    /// </summary>
    internal class PropertyManager : IPropertyManager
    {
        private readonly Currency.Connections.Connection m_connection;
        private readonly object m_lock = new object();
        /// <summary>
        /// Null until first built, and set back to null by the parameterless ClearPropertyCache.
        /// </summary>
        private PropertyDefinitionDictionary m_propertyDefinitions;
        /// <summary>
        /// Per entity, the values of each definition fetched so far; an entity may hold only some
        /// definitions.
        /// </summary>
        private readonly Dictionary<IEntity, Dictionary<PropertyDefinition, object>> m_valueCache =
            new Dictionary<IEntity, Dictionary<PropertyDefinition, object>>();

        public PropertyManager(Currency.Connections.Connection connection)
        {
            m_connection = connection;
        }

        public PropertyDefinition GetPropertyDefinitionById(long propDefId)
        {
            // Linear scan of all definitions; returns null when no id matches.
            return GetAllPropertyDefinitions().Values.FirstOrDefault(d => d.Id == propDefId);
        }

        public PropertyDefinition GetPropertyDefinitionBySystemName(string systemName)
        {
            PropertyDefinition definition;
            // The dictionary is keyed by system name; returns null when the name is absent.
            return GetAllPropertyDefinitions().TryGetValue(systemName, out definition) ? definition : null;
        }

        /// <summary>
        /// The definitions of the entity class (all classes for null) that pass the filter.
        /// </summary>
        public PropertyDefinitionDictionary GetPropertyDefinitions(string entityClassIdFilter, EntityCategory categoryFilter, PropertyDefinitionFilter filter)
        {
            var result = new PropertyDefinitionDictionary();
            foreach (PropertyDefinition definition in GetAllPropertyDefinitions().Values)
            {
                // A null class filter keeps definitions of every class.
                if (entityClassIdFilter != null && !definition.SupportsEntityClass(entityClassIdFilter))
                    continue;
                if ((filter & PropertyDefinitionFilter.OnlyActive) != 0 && !definition.Active)
                    continue;
                // System and user-defined definitions each need their own include flag; with
                // neither flag set, the result is empty. Example: IncludeUserDefined with
                // OnlyActive keeps only the active, non-system definitions.
                bool wanted = definition.IsSystem
                    ? (filter & PropertyDefinitionFilter.IncludeSystem) != 0
                    : (filter & PropertyDefinitionFilter.IncludeUserDefined) != 0;
                if (wanted)
                    result.Add(definition);
            }
            return result;
        }

        public object GetPropertyValue(IEntity entity, PropertyDefinition propDef, PropertyValueSettings settings)
        {
            // Goes through the batch path, so the single value is cached like any other.
            return GetPropertyValues(new[] { entity }, new[] { propDef }, settings).GetValue(entity, propDef);
        }

        /// <summary>
        /// Cached values come from the cache; the rest from the property extensions and the
        /// server, one server call per entity class.
        /// </summary>
        public PropertyValues GetPropertyValues(IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> propDefs, PropertyValueSettings settings)
        {
            var entityList = entities.ToList();
            var definitions = new PropertyDefinitionDictionary();
            definitions.Add(propDefs);
            var values = new PropertyValues();

            var missing = new List<IEntity>();
            lock (m_lock)
            {
                foreach (IEntity entity in entityList)
                {
                    Dictionary<PropertyDefinition, object> cached;
                    // An entity counts as cached only if every requested definition is cached.
                    // Example: with A and B cached and A and C requested, the entity is refetched
                    // for both A and C.
                    if (m_valueCache.TryGetValue(entity, out cached) && definitions.Values.All(cached.ContainsKey))
                    {
                        foreach (PropertyDefinition definition in definitions.Values)
                            values.SetValue(entity, definition, cached[definition]);
                    }
                    else
                    {
                        missing.Add(entity);
                    }
                }
            }
            // When every entity is cached, no provider or server is called.
            if (!missing.Any())
                return values;

            var providers = GetProviders(settings);
            // Entities without an entity class share the null group.
            foreach (IGrouping<string, IEntity> group in missing.GroupBy(e => e.EntityClass == null ? null : e.EntityClass.Id))
            {
                // A provider with null SupportedEntityClasses applies to every class, including
                // the null group.
                var classProviders = providers.Where(p => p.SupportedEntityClasses == null || p.SupportedEntityClasses.Contains(group.Key)).ToList();
                foreach (IPropertyExtensionProvider provider in classProviders)
                    provider.PreGetPropertyValues(m_connection, group, definitions, values, settings);

                // Only definitions with a positive id that aren't client-computed for this class
                // go to the server; the others are left to the providers.
                var serverDefinitions = definitions.Values
                    .Where(d => d.Id > 0 && d.GetRetrievalAlgorithm(group.Key) != PropertyDefinition.ERetrievalAlgorithm.ClientComputed)
                    .ToList();
                // A null class, or no server-side definitions, skips the server call, so the
                // values come only from the providers.
                if (group.Key != null && serverDefinitions.Any())
                {
                    // Entities sharing an iteration id collapse to the first one, which alone
                    // receives the server values.
                    var entityByIterationId = group.GroupBy(e => e.EntityIterationId).ToDictionary(g => g.Key, g => g.First());
                    PropInst[] instances = m_connection.WebServiceManager.PropertyService.GetProperties(
                        group.Key, entityByIterationId.Keys.ToArray(), serverDefinitions.Select(d => d.Id).ToArray());
                    // A null server response is treated as empty.
                    foreach (PropInst instance in instances ?? new PropInst[0])
                    {
                        IEntity entity;
                        PropertyDefinition definition = serverDefinitions.FirstOrDefault(d => d.Id == instance.PropDefId);
                        // Instances with an unrequested definition id or an unknown entity id are
                        // dropped.
                        if (definition != null && entityByIterationId.TryGetValue(instance.EntityId, out entity))
                            values.SetValue(entity, definition, instance.Val);
                    }
                }

                // The Post hooks run after the server values are set, so they see and may replace
                // them.
                foreach (IPropertyExtensionProvider provider in classProviders)
                    provider.PostGetPropertyValues(m_connection, group, definitions, values, settings);
            }

            // Between the two locks another thread may have cached the same entity; its entries
            // are overwritten one definition at a time.
            lock (m_lock)
            {
                foreach (IEntity entity in missing)
                {
                    Dictionary<PropertyDefinition, object> cached;
                    if (!m_valueCache.TryGetValue(entity, out cached))
                    {
                        cached = new Dictionary<PropertyDefinition, object>();
                        m_valueCache.Add(entity, cached);
                    }
                    // Whatever values holds for each requested definition is cached, even if no
                    // source supplied a value, so the same pairs aren't fetched again until
                    // cleared.
                    foreach (PropertyDefinition definition in definitions.Values)
                        cached[definition] = values.GetValue(entity, definition);
                }
            }
            return values;
        }

        /// <summary>
        /// Reads the values on another thread and hands them, or the error, to resultFunc.
        /// </summary>
        public void GetPropertyValuesAsync(IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> propDefs, PropertyValueSettings settings,
            object tag, Func<GetPropertyValuesResults, bool> resultFunc)
        {
            // The inputs are enumerated on the calling thread, before the task starts.
            var entityList = entities.ToList();
            var definitionList = propDefs.ToList();
            // Returns at once; resultFunc is called on the task's thread.
            Task.Factory.StartNew(() =>
            {
                GetPropertyValuesResults results;
                try
                {
                    results = new GetPropertyValuesResults(GetPropertyValues(entityList, definitionList, settings), tag);
                }
                catch (Exception ex)
                {
                    // On failure the results carry no values, only the tag and the exception.
                    results = new GetPropertyValuesResults(null, tag, ex);
                }
                resultFunc(results);
            });
        }

        public IEnumerable<ContentSourcePropertyMapping> GetPropertyDefinitionsMappedToContentSourceProperty(ContentSourceProvider provider, string moniker)
        {
            // The moniker is compared case-insensitively, and a null provider matches mappings
            // from any provider.
            return GetAllPropertyDefinitions().Values
                .SelectMany(d => d.Mappings.GetAllContentSourcePropertyMapping())
                .Where(m => m.ContentPropertyDefinition != null
                    && string.Equals(m.ContentPropertyDefinition.Moniker, moniker, StringComparison.OrdinalIgnoreCase)
                    && (provider == null || Equals(m.ContentPropertyDefinition.Provider, provider)))
                .ToList();
        }

        public void ClearPropertyCache()
        {
            lock (m_lock)
            {
                m_valueCache.Clear();
                // Forces the definitions to be read again from the server and the providers on
                // next use.
                m_propertyDefinitions = null;
            }
        }

        public void ClearPropertyCache(IEntity entity, IEnumerable<PropertyDefinition> propDefs)
        {
            lock (m_lock)
            {
                Dictionary<PropertyDefinition, object> cached;
                // An entity with no cache entry is left as it is; removing some definitions makes
                // its next request refetch all requested definitions.
                if (m_valueCache.TryGetValue(entity, out cached))
                {
                    foreach (PropertyDefinition definition in propDefs)
                        cached.Remove(definition);
                }
            }
        }

        public void ClearPropertyCache(IEntity entity, PropertyCacheClearOptions clearOptions)
        {
            lock (m_lock)
            {
                // Drops every cached value of the entity.
                m_valueCache.Remove(entity);
            }
        }

        /// <summary>
        /// The registered property extensions, then those the settings add for this call.
        /// </summary>
        private IEnumerable<IPropertyExtensionProvider> GetProviders(PropertyValueSettings settings)
        {
            // Registered providers come first, and the order of this list is the order in which
            // the hooks run.
            var providers = Library.PropertyExtensionRegistration.GetPropertyExtensionProviders().ToList();
            // With null settings only the registered providers are used; providers in the settings
            // that are already registered aren't added twice.
            if (settings != null)
                providers.AddRange(settings.PropertyExtensionProviders.Where(p => !providers.Contains(p)));
            return providers;
        }

        /// <summary>
        /// The server's definitions of every entity class, then the definitions the property
        /// extensions add, then their decorations; read once.
        /// </summary>
        private PropertyDefinitionDictionary GetAllPropertyDefinitions()
        {
            lock (m_lock)
            {
                // Fast path once the definitions are built.
                if (m_propertyDefinitions != null)
                    return m_propertyDefinitions;
            }

            // The build runs outside the lock, so two threads may both build; the first one stored
            // is kept.
            var definitions = new PropertyDefinitionDictionary();
            var idToDefinition = new Dictionary<long, PropertyDefinition>();
            foreach (EntityClass entityClass in m_connection.ConfigurationManager.GetEntityClasses())
            {
                PropDef[] serverDefinitions = m_connection.WebServiceManager.PropertyService.GetPropertyDefinitionsByEntityClassId(entityClass.Id);
                foreach (PropDef serverDefinition in serverDefinitions ?? new PropDef[0])
                {
                    PropertyDefinition definition;
                    // A definition returned for several classes becomes one object with one
                    // association per class.
                    if (!idToDefinition.TryGetValue(serverDefinition.Id, out definition))
                    {
                        // The server's data type is cast to the local enum, and basic search is
                        // set to NotAllowed.
                        definition = new PropertyDefinition(serverDefinition.Id, new PropertyDefinitionToEntityClassAssociation[0],
                            serverDefinition.SysName, serverDefinition.DispName, (PropertyDefinition.PropertyDataType)serverDefinition.Typ,
                            serverDefinition.IsSys, serverDefinition.DfVal, null, serverDefinition.IsAct, PropertyDefinition.EBasicSearch.NotAllowed);
                        idToDefinition.Add(serverDefinition.Id, definition);
                        definitions.Add(definition);
                    }
                    definition.AssociatedEntityClasses.Add(new PropertyDefinitionToEntityClassAssociation(entityClass));
                }
            }

            foreach (IPropertyExtensionProvider provider in Library.PropertyExtensionRegistration.GetPropertyExtensionProviders())
            {
                IEnumerable<PropertyDefinition> custom = provider.GetCustomPropertyDefinitions(m_connection, definitions);
                if (custom != null)
                {
                    // Custom definitions whose system name is already present are skipped, so
                    // server definitions and earlier providers win.
                    foreach (PropertyDefinition definition in custom.Where(d => !definitions.ContainsKey(d.SystemName)))
                        definitions.Add(definition);
                }
            }
            // Decoration runs after every custom definition has been added, so each decorator sees
            // the full set.
            foreach (IPropertyExtensionProvider provider in Library.PropertyExtensionRegistration.GetPropertyExtensionProviders())
                provider.DecoratePropertyDefinitions(m_connection, definitions);

            lock (m_lock)
            {
                // If another thread stored its set first, this build is discarded and that set is
                // returned.
                if (m_propertyDefinitions == null)
                    m_propertyDefinitions = definitions;
                return m_propertyDefinitions;
            }
        }
    }
}
