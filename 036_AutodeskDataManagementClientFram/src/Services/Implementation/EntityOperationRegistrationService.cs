/*
 * Maps each entity class ID to the provider that supports it. A later provider that lists the same
 * class replaces the earlier one, and a lookup of an unregistered class returns null.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    internal class EntityOperationRegistrationService : IEntityOperationRegistrationService
    {
        public void AddProvider(IEntityOperationProvider provider)
        {
            foreach (string entityClassID in provider.SupportedEntityClasses)
            {
                // Keys compare case-sensitively, because the dictionary uses the default string
                // comparer.
                m_providers[entityClassID] = provider;
            }
        }

        public IEntityOperationProvider GetProvider(string entityClassId)
        {
            if (m_providers.ContainsKey(entityClassId))
                return m_providers[entityClassId];
            else
                return null;
        }

        private Dictionary<string, IEntityOperationProvider> m_providers = new Dictionary<string, IEntityOperationProvider>();
    }
}
