/*
 * Keeps three independent read options: icon sizes keyed by property system name, one flag for the
 * status icon size, and an ordered, duplicate-free list of extension providers. Callers fill these
 * through the setters and add method, and readers query them afterwards. Any name that has no
 * entry, null included, reads back as Small_16.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// How property values are read: the icon size of each image property (small unless set),
    /// the size of the status icons, and extra property extension providers for the read.
    /// </summary>
    public class PropertyValueSettings
    {
        /// <summary>
        /// Keys use the default case-sensitive string comparison, so names differing only in case
        /// are separate entries.
        /// </summary>
        private readonly Dictionary<string, ShellIconSize> m_propertyIconSizes = new Dictionary<string, ShellIconSize>();
        private readonly List<IPropertyExtensionProvider> m_extensionProviders = new List<IPropertyExtensionProvider>();

        public PropertyValueSettings()
        {
        }

        public bool UseLargeVaultStatusIcons { get; set; }

        public IEnumerable<IPropertyExtensionProvider> PropertyExtensionProviders
        {
            // Hands out the live list itself, so providers added later also show up here.
            get { return m_extensionProviders; }
        }

        public ShellIconSize GetPropertyIconSize(string propertySystemName)
        {
            ShellIconSize size;
            // The null check is needed because Dictionary.TryGetValue throws on a null key.
            if (propertySystemName != null && m_propertyIconSizes.TryGetValue(propertySystemName, out size))
            {
                return size;
            }
            return ShellIconSize.Small_16;
        }

        public void SetPropertyIconSize(string propertySystemName, ShellIconSize iconSize)
        {
            // The indexer replaces any earlier size for the name, but a null name throws here even
            // though the getter accepts null.
            m_propertyIconSizes[propertySystemName] = iconSize;
        }

        public void AddPropertyExtensionProvider(IPropertyExtensionProvider provider)
        {
            // A null provider is ignored, and a provider already held (by Equals) is not added
            // twice, so the list keeps first-added order.
            if (provider != null && !m_extensionProviders.Contains(provider))
            {
                m_extensionProviders.Add(provider);
            }
        }
    }
}
