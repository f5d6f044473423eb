/*
 * Collects property extension providers in the order they are registered; registering the same
 * provider twice keeps both entries.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    internal class PropertyExtensionRegistrationService : IPropertyExtensionRegistrationService
    {
        public void AddPropertyExtensionProvider(IPropertyExtensionProvider provider)
        {
            m_providers.Add(provider);
        }

        public IEnumerable<IPropertyExtensionProvider> GetPropertyExtensionProviders()
        {
            // Returns the list itself, so providers registered later also appear in a sequence
            // obtained earlier.
            return m_providers;
        }

        private List<IPropertyExtensionProvider> m_providers = new List<IPropertyExtensionProvider>();
    }
}
