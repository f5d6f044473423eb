using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// The content source property mappings of one property definition.
    /// </summary>
    public sealed class PropertyMappings : ICloneable
    {
        private readonly List<ContentSourcePropertyMapping> m_contentSourceMappings = new List<ContentSourcePropertyMapping>();

        public void AddContentSourcePropertyMapping(ContentSourcePropertyMapping mapping)
        {
            if (mapping == null)
            { throw new ArgumentNullException("mapping"); }
            m_contentSourceMappings.Add(mapping);
        }

        /// <summary>
        /// A copy holding copies of the mappings.
        /// </summary>
        public object Clone()
        {
            var copy = new PropertyMappings();
            foreach (ContentSourcePropertyMapping mapping in m_contentSourceMappings)
            { copy.m_contentSourceMappings.Add(new ContentSourcePropertyMapping(mapping)); }
            return copy;
        }

        public IEnumerable<ContentSourcePropertyMapping> GetAllContentSourcePropertyMapping()
        {
            return m_contentSourceMappings.ToArray();
        }

        /// <summary>
        /// The mappings for one entity class and one content source provider (by system name).
        /// </summary>
        public IEnumerable<ContentSourcePropertyMapping> GetContentSourcePropertyMappings(string entityClassId, string providerSystemName)
        {
            return m_contentSourceMappings.Where(m =>
                string.Equals(m.EntityClassId, entityClassId, StringComparison.OrdinalIgnoreCase)
                && m.ContentPropertyDefinition != null && m.ContentPropertyDefinition.Provider != null
                && string.Equals(m.ContentPropertyDefinition.Provider.SystemName, providerSystemName, StringComparison.OrdinalIgnoreCase)).ToArray();
        }
    }
}
