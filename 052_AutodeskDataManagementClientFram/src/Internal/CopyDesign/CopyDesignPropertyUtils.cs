using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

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
    }
}
