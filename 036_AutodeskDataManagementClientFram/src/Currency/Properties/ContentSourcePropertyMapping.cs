using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Represents a mapping from a property definition id to a content source name and property name.
    /// </summary>
    public sealed class ContentSourcePropertyMapping
    {
        /// <summary>
        /// Property definition Id for which this applies. 
        /// </summary>
        private long m_propDefId;

        /// <summary>
        /// Specific class id for which this mapping applies.
        /// </summary>
        private string m_entityClassId;

        //mapping for this cs prop def for a given class (designation)
        private ContentSourcePropertyDefinition m_contentPropertyDefinition;

        //Overall priority for this mapping. This determines which content source property should win for read operations when there are multiple
        //mappings for a given vault property definition.
        private int m_readPriority;

        /// <summary>
        /// Priority to use when obtaining a write mapping for this property.
        /// </summary>
        private int m_writePriority;

        /// <summary>
        /// Determines whether this property mapping is read only, write only, or read/write. Read only instructs the content source to only obtain this
        /// property value from the CS property, while write instructs the content source to only write values from Vault to CS, never from CS to Vault.
        /// </summary>
        private MappingDirection m_mappingDirection;

        /// <summary>
        /// True if we are allowed to create new values in the content source for this value.
        /// </summary>
        private bool m_createNew;

        /// <summary>
        /// True if this mapping is a default value mapping, meaning it exists only to set values back in Vault if a another mapping has a null value.
        /// </summary>
        private bool m_isDefaultValueMap;



        /// <summary>
        /// 
        /// Creates an instance of ContentSourcePropertyMapping.
        /// 
        /// </summary>
        public ContentSourcePropertyMapping(long propDefId, 
            string entityClassId,
            ContentSourcePropertyDefinition contentPropertyDef, 
            int readPriority,
            int writePriority,
            bool isDefaultValueMap,
            MappingDirection mappingDirection,
            bool createNew)
        {
            // Values are stored as given, with no validation. The content property definition is
            // held by reference, so the copy constructor shares it with its source.
            this.m_propDefId = propDefId;
            this.m_entityClassId = entityClassId;
            this.m_contentPropertyDefinition = contentPropertyDef;
            this.m_readPriority = readPriority;
            this.m_writePriority = writePriority;
            this.m_mappingDirection = mappingDirection;
            this.m_createNew = createNew;
            this.m_isDefaultValueMap = isDefaultValueMap;
        }

        /// <summary>
        /// 
        /// Creates an instance of ContentSourcePropertyMapping. Copy constructor
        /// 
        /// </summary>
        public ContentSourcePropertyMapping(ContentSourcePropertyMapping src) : 
            this(
                src.m_propDefId, 
                src.m_entityClassId, 
                src.m_contentPropertyDefinition, 
                src.m_readPriority, 
                src.m_writePriority, 
                src.m_isDefaultValueMap,
                src.m_mappingDirection, 
                src.m_createNew)
        {            
        }

        /// <summary>
        /// The content source content property that this content source content property mapping maps to. We may have multiple properties that map to the same content source content property.
        /// </summary>
        public ContentSourcePropertyDefinition ContentPropertyDefinition
        {
            // Several mappings may share the same content property definition instance.
            get
            {
                return this.m_contentPropertyDefinition;
            }
        }

        //mapping setter internal for pick list serialization/deserialization during service requests
        public MappingDirection MappingDirection
        {
            get
            {
                return this.m_mappingDirection;
            }
            // Internal so only this assembly can reassign the direction after construction.
            // IsWriteMapping reads it on each call, so the change takes effect at once.
            internal set
            {
                this.m_mappingDirection = value;
            }
        }

        public bool IsWriteMapping
        {
            get
            {
                // A default value map never counts as a write mapping, whatever its direction. It
                // only supplies values back to Vault when another mapping yields null. A write
                // mapping needs WriteToContentSource or ReadWrite.
                return ((!IsDefaultValueMap) && ((MappingDirection == MappingDirection.WriteToContentSource) || (MappingDirection == MappingDirection.ReadWrite)));
            }
        }

        /// <summary>
        /// Reflects whether new values may be created in the content source for this property.
        /// </summary>
        public bool CreateNew
        {
            get
            {
                return this.m_createNew;
            }
        }

        public string EntityClassId
        {
            get
            {
                return this.m_entityClassId;
            }
        }

        public long PropertyDefinitionId
        {
            get
            {
                return this.m_propDefId;
            }
        }

        public bool IsDefaultValueMap
        {
            get
            {
                return this.m_isDefaultValueMap;
            }
        }

        public int ReadPriority
        {
            get 
            { 
                return m_readPriority; 
            }

            // Priorities can be adjusted after construction. Read priority decides which content
            // source property wins a read when several mappings target one property definition.
            set 
            { 
                m_readPriority = value; 
            }
        }

        public int WritePriority
        {
            get 
            { 
                return m_writePriority; 
            }

            // Write priority picks the mapping used when obtaining a write mapping for this
            // property.
            set 
            { 
                m_writePriority = value; 
            }
        }

        /// <summary>
        /// True if both object have the same property definition id, entity class id, content property definition, read priority, write priority,
        /// mapping direction, createNew flag, and default mapping flag.
        /// </summary>
        public override bool Equals(object obj)
        {
            
            // Any other type, or null, falls through and returns false.
            if (obj is ContentSourcePropertyMapping)
            {
                // The cast cannot yield null here, because the type test above has already passed.
                ContentSourcePropertyMapping other = obj as ContentSourcePropertyMapping;

                // Priorities, direction and flags are checked only after id, class and content
                // property match. EntityClassId and ContentPropertyDefinition are dereferenced on
                // this instance, so both must be non-null here.
                if (this.PropertyDefinitionId.Equals(other.PropertyDefinitionId) &&
                    this.EntityClassId.Equals(other.EntityClassId) &&
                    this.ContentPropertyDefinition.Equals(other.ContentPropertyDefinition))
                {
                    // Two mappings to the same content property differ if any priority differs.
                    // The same mapping at another priority is a distinct entry.
                    if (this.ReadPriority.Equals(other.ReadPriority))
                    {
                        if (this.WritePriority.Equals(other.WritePriority))
                        {
                            // A mapping whose direction was reset through the internal setter no
                            // longer equals its earlier copy.
                            if (this.MappingDirection.Equals(other.MappingDirection))
                            {
                                if(this.CreateNew.Equals(other.CreateNew))
                                {
                                    if(this.IsDefaultValueMap.Equals(other.IsDefaultValueMap))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// XOR of property definition id, entity class id, content property definition, read priority, write priority, mapping direction, create new
        /// flag, and default value map flag.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of all eight fields, the same fields Equals compares, so equal mappings hash
            // alike. ReadPriority, WritePriority and MappingDirection can be changed after
            // construction, and that changes the hash. Do not change them while the instance is a
            // key in a hash-based collection.
            return this.m_propDefId.GetHashCode() ^
                   this.m_entityClassId.GetHashCode() ^
                   this.m_contentPropertyDefinition.GetHashCode() ^
                   this.m_readPriority.GetHashCode() ^
                   this.m_writePriority.GetHashCode() ^
                   this.m_mappingDirection.GetHashCode() ^
                   this.m_createNew.GetHashCode() ^
                   this.m_isDefaultValueMap.GetHashCode();
        }
    }
}
