/*
 * Describes one property exposed by a content source provider: its display name, moniker, mapping
 * direction, create support, data type and classification. All of these are fixed at construction
 * and read through getters. Identity rests solely on the moniker, compared without regard to case,
 * so two definitions with different display names or providers but the same moniker are equal and
 * hash alike. ToString yields the display name.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    public sealed class ContentSourcePropertyDefinition
    {
        public enum ClassificationEnum
        {
            None,
            Standard,
            Custom
        }

        #region Private variables
        private ContentSourceProvider m_contentSourceProvider;
        private string                m_displayName;
        private string                m_moniker;
        private bool                  m_supportCreate;
        private SupportedMappingDirection m_supportedMappingDir;
        private PropertyDefinition.PropertyDataType m_dataType;
        private ClassificationEnum m_classification;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores each argument as given, with no checks. The moniker must be non-null for Equals
        /// and GetHashCode to work, because both call into it.
        /// </summary>
        public ContentSourcePropertyDefinition(ContentSourceProvider provider, string displayName, string moniker, SupportedMappingDirection supportedMappingDir, bool supportCreate, PropertyDefinition.PropertyDataType dataType, ClassificationEnum classification)
        {
            this.m_contentSourceProvider = provider;
            this.m_displayName = displayName;
            this.m_supportedMappingDir = supportedMappingDir;
            this.m_supportCreate = supportCreate;
            this.m_dataType = dataType;
            this.m_moniker = moniker;
            this.m_classification = classification;
        }
        #endregion

        #region Public var
        public string DisplayName
        {
            get
            {
                return m_displayName;
            }
        }

        public ContentSourceProvider Provider
        {
            get
            {
                return m_contentSourceProvider;
            }
        }

        /// <summary>
        /// Hierarchical string separated with "." representing where the property is stored in Vault database.
        /// For example, "{544BFB34-34FB-2233-34FE-2343CE5A2B}.VaultProperties.1".
        ///      {4EBBEC67-9258-4228-A8C7-7202033B70DF} represents the content source
        ///      VaultProperties represents the section
        ///      1 represents the file property def ID.
        /// </summary>
        public string Moniker
        {
            get
            {
                return m_moniker;
            }
        }

        /// <summary>
        /// Check if content source property supports read and write.
        /// </summary>
        public SupportedMappingDirection SupportedMappingDir
        {
            get
            {
                return m_supportedMappingDir;
            }
        }

        public bool SupportCreate
        {
            get
            {
                return m_supportCreate;
            }
        }

        /// <summary>
        /// Derived from the mapping direction: true only for ReadWrite or WriteToContentSource, so
        /// a read-only mapping reports false whatever SupportCreate says.
        /// </summary>
        public bool SupportWrite
        {
            get
            {
                return (m_supportedMappingDir == SupportedMappingDirection.ReadWrite || m_supportedMappingDir == SupportedMappingDirection.WriteToContentSource);
            }
        }

        public PropertyDefinition.PropertyDataType DataType
        {
            get
            {
                return m_dataType;
            }
        }

        public ClassificationEnum Classification
        {
            get
            {
                return m_classification;
            }
        }
        #endregion

        public override string ToString()
        {
            return m_displayName;
        }

        #region Equal Methods

        /// <summary>
        /// Equality ignores case on the moniker, and GetHashCode below ignores case as well.
        /// </summary>
        public override bool Equals(object obj)
        {
            ContentSourcePropertyDefinition csPropDef = obj as ContentSourcePropertyDefinition;
            if (csPropDef == null) return false;

            // Only the moniker is compared; for example, "Src.Sect.1" equals "SRC.sect.1" even if
            // their display names, data types or providers differ, so a HashSet keeps just one of
            // them.
            return m_moniker.Equals(csPropDef.Moniker, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Uses the same case-insensitive comparer as Equals, so equal monikers always give
            // equal hash codes, as dictionaries and sets require.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(m_moniker);
        }

        #endregion
    }
}
