/*
 * Holds the path of the extension handler manager's configuration file and the section parsed from
 * it. Setting the path loads the section at once. Reading the section marks it as used, and after
 * that the setter throws for any value. Before that, the path may be set again only with the same
 * full path.
 */
using System;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionHandlers.Schemas;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    internal class ApplicationConfigurationService : IApplicationConfigurationService
    {
        public FilePathAbsolute ExtensionHandlerManagerConfigFilePath
        {
            get
            {
                return m_extensionHandlerManagerConfigFilePath;
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }

                // The comparison is exact and case-sensitive. Setting the same path again passes
                // and reloads the section; a different path throws.
                if (m_extensionHandlerManagerConfigFilePath != null &&
                    !m_extensionHandlerManagerConfigFilePath.FullPath.Equals(value.FullPath))
                {
                    throw new System.InvalidOperationException("Cannot set the path for the ExtensionHandlerManager's configuration file more than once");
                }

                // This runs after the path comparison, so once the section has been read, even the
                // same path is refused.
                if (m_configSectionAccessed)
                {
                    throw new System.InvalidOperationException("Cannot set the path for the ExtensionHandlerManager's configuration file after the ExtensionHandlerManager has already been used");
                }

                // Set the path
                m_extensionHandlerManagerConfigFilePath = value;

                // Load the new ExtensionHandlerManagerConfigurationSelection from this path
                m_extHandlerConfigSection = ExtensionHandlerManagerConfigurationSection.Load(m_extensionHandlerManagerConfigFilePath);
            }
        }

        /// <summary>
        /// This is kept "internal" because external users shouldn't have a need to
        /// parse the file themselves.
        /// </summary>
        internal ExtensionHandlerManagerConfigurationSection ExtensionHandlerConfigSection
        {
            get
            {
                // This flag is set even when no path was ever set and the section returned is
                // null. From then on every set attempt throws.
                m_configSectionAccessed = true;
                return m_extHandlerConfigSection;
            }
        }


        #region Implementation
        private FilePathAbsolute    m_extensionHandlerManagerConfigFilePath;
        private bool                m_configSectionAccessed;

        private ExtensionHandlerManagerConfigurationSection m_extHandlerConfigSection;
        #endregion
    }
}
