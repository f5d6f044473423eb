using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Models;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    /// <summary>
    /// Which file properties a copy-design rule can act on. A copy writes property values into
    /// the new file through the write mappings of the file class, so only a property with such a
    /// mapping can be given a behavior.
    /// </summary>
    internal static partial class CopyDesignPropertyUtils
    {
        const string FileClassId = "FILE";

        /// <summary>
        /// A user-defined, active property of the server with a write mapping on files.
        /// </summary>
        internal static bool ValidCopyableProperty(PropertyDefinition propDef)
        {
            return propDef != null && !propDef.IsSystem && propDef.Id != 0 && propDef.Active
                   && HasFileWriteMapping(propDef);
        }

        /// <summary>
        /// The system properties of the dictionary that are written into files (as a file name or
        /// part number can be), in the dictionary's order.
        /// </summary>
        internal static IEnumerable<PropertyDefinition> MappableSystemPropertyPropDefs(PropertyDefinitionDictionary propDefs)
        {
            return propDefs.Values.Where(p => p.IsSystem && HasFileWriteMapping(p)).ToList();
        }

        static bool HasFileWriteMapping(PropertyDefinition propDef)
        {
            return propDef.Mappings != null && propDef.Mappings.GetAllContentSourcePropertyMapping().Any(
                m => m.IsWriteMapping && string.Equals(m.EntityClassId, FileClassId, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The copy-design columns of files: the file class's property definitions of the vault.
        /// Files take the default copy-design values, so no value is given here.
        /// </summary>
        internal class FileCopyDesignPropertyExtension : ICopyDesignPropertyExtension
        {
            public IEnumerable<PropertyDefinition> GetAvailablePropertyDefinitions(Connection vltConn, bool doNotCacheAnyProperty = false)
            {
                return GetAvailablePropertyDefinitions(vltConn, PropertyDefinitionFilter.IncludeAll, doNotCacheAnyProperty);
            }

            public IEnumerable<PropertyDefinition> GetAvailablePropertyDefinitions(Connection vltConn, PropertyDefinitionFilter propDefFilter, bool doNotCacheAnyProperty = false)
            {
                List<PropertyDefinition> propDefs = vltConn.PropertyManager.GetPropertyDefinitions(FileClassId, null, propDefFilter).Values.ToList();
                if (doNotCacheAnyProperty)
                {
                    propDefs.ForEach(p => p.SetDoNotCache(true, FileClassId));
                }
                return propDefs;
            }

            public bool TryGetPropertyValue(CopyDesignReference copyDesignReference, string propDefSystemName, out object value)
            {
                value = null;
                return false;
            }
        }
    
        /// <summary>
        /// The column settings of a tree of reference rows: a tree's rows can't be grouped or
        /// filtered by column, so each column is set so; a view opens the columns it filters by.
        /// </summary>
        internal static void ConfigureReferenceColumnSettings(DynamicColumnConfiguration configuration)
        {
            foreach (string systemName in configuration.PropertyDefinitions.Keys.ToList())
            {
                ColumnSettings settings = configuration.GetColumnSettings(systemName);
                if (settings != null)
                {
                    settings.CanBeGrouped = false;
                    settings.CanBeFiltered = false;
                }
            }
        }

        /// <summary>
        /// The column settings of definition rows: as a tree's, each column can't be grouped or
        /// filtered by until a view opens it.
        /// </summary>
        internal static void ConfigureDefinitionColumnSettings(DynamicColumnConfiguration configuration)
        {
            ConfigureReferenceColumnSettings(configuration);
        }

        private static List<PropertyDefinition> s_definitionCustomPropDefs;

        /// <summary>
        /// The columns that definition rows compute themselves (their entity and the derived-entity
        /// extensions answer them): source name, definition id, destination path and whether one is
        /// set, action, action status and reference count.
        /// </summary>
        internal static IEnumerable<PropertyDefinition> DefinitionCustomPropDefs
        {
            get
            {
                if (s_definitionCustomPropDefs == null)
                {
                    var propDefs = new List<PropertyDefinition> { DefinitionEntity.SourceNamePropDef };
                    propDefs.Add(computed("CopyDesign:DefinitionId", Resource.CopyDesignDefinitionIdPropDefDisplayName, PropertyDefinition.PropertyDataType.Numeric));
                    propDefs.Add(computed("CopyDesign:HasDestinationPath", Resource.CopyDesignHasDestinationPathPropDefDisplayName, PropertyDefinition.PropertyDataType.Bool));
                    propDefs.Add(computed("CopyDesign:DestinationPath", Resource.CopyDesignDestinationPathPropDefDisplayName, PropertyDefinition.PropertyDataType.String));
                    propDefs.Add(computed("CopyDesign:Action", Resource.CopyDesignActionPropDefDisplayName, PropertyDefinition.PropertyDataType.String));
                    propDefs.Add(computed("CopyDesign:ActionStatus", Resource.CopyDesignActionStatusPropDefDisplayName, PropertyDefinition.PropertyDataType.ImageInfo));
                    propDefs.Add(computed("CopyDesign:ReferenceCount", Resource.CopyDesignReferenceCountPropDefDisplayName, PropertyDefinition.PropertyDataType.Numeric));
                    s_definitionCustomPropDefs = propDefs;
                }
                return s_definitionCustomPropDefs;
            }
        }

        private static PropertyDefinition computed(string systemName, string displayName, PropertyDefinition.PropertyDataType type)
        {
            var propDef = new PropertyDefinition(0, null, systemName, displayName, type);
            propDef.AssociatedEntityClasses.Add(new PropertyDefinitionToEntityClassAssociation(DerivedEntity.DerivedEntityClass));
            propDef.SetDoNotCache(true);
            propDef.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
            return propDef;
        }

        /// <summary>
        /// Gives reference rows the values that the copy-design property extensions hold for their
        /// references (the first extension that has a value wins); other rows are left alone.
        /// </summary>
        internal class ReferenceEntityPropertyProvider : IPropertyExtensionProvider
        {
            private readonly Connection m_connection;
            private readonly CopyDesignModel m_model;
            private readonly Dictionary<string, ICopyDesignPropertyExtension> m_extensions;

            public ReferenceEntityPropertyProvider(Connection connection, CopyDesignModel model, Dictionary<string, ICopyDesignPropertyExtension> extensions)
            {
                m_connection = connection;
                m_model = model;
                m_extensions = extensions;
            }

            public string[] SupportedEntityClasses
            {
                get { return new string[] { DerivedEntity.DerivedEntityClass.Id }; }
            }

            public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
            {
                return Enumerable.Empty<PropertyDefinition>();
            }

            public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
            {
            }

            public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
            {
                if (m_extensions == null)
                {
                    return;
                }
                foreach (ReferenceEntity entity in entities.OfType<ReferenceEntity>())
                {
                    foreach (PropertyDefinition propDef in propDefs.Values)
                    {
                        foreach (ICopyDesignPropertyExtension extension in m_extensions.Values)
                        {
                            object value;
                            if (extension.TryGetPropertyValue(entity.Reference, propDef.SystemName, out value))
                            {
                                resultValues.SetValue(entity, propDef, value);
                                break;
                            }
                        }
                    }
                }
            }

            public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
            {
            }
        }
    }
}
