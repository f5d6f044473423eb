using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Represents a custom property that can be associated to one or more entities
    /// </summary>
    /// <remarks>The value must be Marshal-by-Value for Vault communications to work on the client</remarks>
    public sealed partial class PropertyDefinition : ICloneable
    {
        /// <summary>
        /// Represents a poperty type (definition)
        /// </summary>
        public enum PropertyDataType
        {
            /// <summary>
            /// String property definition
            /// </summary>
            String = 0,
            /// <summary>
            /// Numeric property definition
            /// </summary>
            Numeric = 1,
            /// <summary>
            /// Boolean property definition
            /// </summary>
            Bool = 2,
            /// <summary>
            /// DateTime property definition
            /// </summary>
            DateTime = 3,
            /// <summary>
            /// Image property definition.
            /// The system allows you to define but does not support searches against such properties.
            /// </summary>
            Image = 4,
            /// <summary>
            /// Image info property definition
            /// </summary>
            ImageInfo = 5,

            /// <summary>
            /// <see cref="System.Object"/> property definition.
            /// The system allows to define such property but does not support searches against them.
            /// </summary>
            Object = 6,

            /// <summary>
            /// No property type specification
            /// </summary>
            NotSpecified = 7,
        }

        /// <summary>
        /// Represents the capability for this property to be accepted as a search criteria in a basic search
        /// </summary>
        public enum EBasicSearch
        {
            /// <summary>
            /// The search capability is enabled
            /// </summary>
            Searched = 0,
            /// <summary>
            /// The search capability is disabled but can be enabled later
            /// </summary>
            NotSearched = 1,
            /// <summary>
            /// The property cannot be searched (possibly due to its datatype)
            /// </summary>
            NotAllowed = 2,
        }

        /// <summary>
        /// Represents an Enumerated Value (a possible property value)
        /// </summary>
        [ImmutableObject(true)]
        public class EnumeratedValue
        {
            /// <summary>
            /// Represents a Enumerated Value (a possible property value)
            /// </summary>
            private EnumeratedValue()
            { }

            /// <summary>
            /// Represents a Enumerated Value (a possible property value)
            /// </summary>
            /// <param name="value">Value assumed by the property</param>
            public EnumeratedValue(object value)
            {
                // The value is stored as given; Display stays null when value is null, so ToString
                // then returns null.
                Value = value;

                if (value != null)
                {
                    // DateTime values show only the short date in the current culture, so two
                    // values on the same day but at different times display alike while Equals
                    // still tells them apart.
                    if (value is DateTime)
                        Display = ((DateTime)value).ToShortDateString();
                    else
                        Display = value.ToString();
                }
            }

            /// <summary>
            /// Represents a Enumerated Value (a possible property value)
            /// </summary>
            /// <param name="value">Value assumed by the property</param>
            /// <param name="display">Display equivalent</param>
            public EnumeratedValue(object value, string display)
            {
                // Display is taken as given and is never derived from value, so the two may
                // disagree.
                Value = value;
                Display = display;
            }

            /// <summary>
            /// The value assumed by the property.
            /// </summary>
            public object Value { get; set; }

            /// <summary>
            /// Equivalent display value.
            /// </summary>
            public string Display { get; set; }

            /// <summary>
            /// Override of standard ToString
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return Display;
            }

            /// <summary>
            /// Override of standard Equals
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                // Equality depends only on Value; two entries with the same value but different
                // Display text are equal.
                EnumeratedValue ev = obj as EnumeratedValue;

                if (ev == null) return false;
                // A null Value equals only another null Value.
                if (Value == null && ev.Value != null) return false;
                if (Value == null && ev.Value == null) return true;

                // Comparison uses the runtime type's Equals, so a boxed int 1 and a boxed double
                // 1.0 are not equal.
                return Value.Equals(ev.Value);
            }

            /// <summary>
            /// Override of standard GetHashCode
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // Null values all hash to -1, which agrees with Equals treating two nulls as
                // equal.
                if (Value == null) return -1;
                return Value.GetHashCode();
            }

            /// <summary>
            /// Returns an array of enumerated value objects from a list of enumerated values
            /// </summary>
            /// <param name="valueList">List of enumerated values</param>
            /// <returns></returns>
            internal static object[] ToValueObjectArray(IList<EnumeratedValue> valueList)
            {
                // A null list maps to a null array, not an empty one, so callers can tell "no
                // list" from "empty list".
                object[] values = null;

                if (valueList != null)
                {
                    values = new object[valueList.Count];
                    for (int i = 0; i < valueList.Count; i++)
                    {
                        // Display text is dropped; only the raw values are carried across.
                        values[i] = valueList[i].Value;
                    }
                }

                return values;
            }

            /// <summary>
            /// Returns a list of enumerated values from an array of objects
            /// </summary>
            /// <param name="valueList">List of enumerated values to treat as objects</param>
            /// <returns></returns>
            internal static IList<EnumeratedValue> ToEnumeratedValueList(object[] valueList)
            {
                // A null array maps to a null list; an empty array maps to an empty list.
                List<EnumeratedValue> values = null;

                if (valueList != null)
                {
                    values = new List<EnumeratedValue>();
                    // Each entry gets a Display derived by the one-argument constructor, so custom
                    // display text is not restored on this path.
                    foreach (object o in valueList)
                        values.Add(new EnumeratedValue(o));
                }

                return values;
            }
        }

        // Core properties
        private long m_id = -1;

        private string m_systemName;
        private string m_displayName;
        private PropertyDataType m_dataType;
        private bool m_active = true;
        private EBasicSearch m_basicSearch;
        private object m_defaultValue;
        private IList<EnumeratedValue> m_valueList;

        /// <summary>
        /// Constraints to this custom property determined for all or specific entity classes in the system
        /// </summary>
        private DefinitionConstraints m_constraints = new DefinitionConstraints();

        // Dependent objects
        private List<PropertyDefinitionToEntityClassAssociation> m_associatedEntities = new List<PropertyDefinitionToEntityClassAssociation>();

        /// <summary>
        /// Mappings start non-null here, but the copy constructor and the setter can leave them
        /// null.
        /// </summary>
        private PropertyMappings m_propertyMapping = new PropertyMappings();
        private List<PropertyDefinition> m_dependencies = new List<PropertyDefinition>();

        /// <summary>
        /// Cache behavior (default for this property)
        /// </summary>
        private bool m_defaultCacheBehavior = false;
        /// <summary>
        /// Cached behavior setting by entity class name, overriding the default
        /// </summary>
        private Dictionary<string, bool> m_cacheBehaviorByEntityClass = new Dictionary<string, bool>();

        /// <summary>
        /// Whether or not this property definition indicates a system property
        /// </summary>
        /// <value><strong>True</strong> if this Property Definition indicates a system
        /// property; otherwise set to <strong>false</strong></value>
        public bool IsSystem { get; internal set; }

        /// <summary>
        /// Create an instance of a PropertyDefinition object
        /// </summary>
        public PropertyDefinition()
        {
            // Plain construction leaves the id at -1, so IsCalculated stays false until Id is set.
            IsSystem = false;
            IsDynamic = false;
            m_defaultRetrievalAlgorithm = ERetrievalAlgorithm.Standard;
        }

        /// <summary>
        /// Create an instance of a PropertyDefinition object
        /// </summary>
        /// <param name="id">Unique identifier for the property</param>
        /// <param name="eclassesAssocs">Entity classes this definition applies to</param>
        /// <param name="systemName">Unique system name</param>
        /// <param name="displayName">GUI/User display name</param>
        /// <param name="dataType">Data type for this property</param>
        /// <param name="isSystem">Is this a system property?</param>
        /// <param name="defaultValue">Default value of this property</param>
        /// <param name="lovs">List of values supported by this property (if any)</param>
        /// <param name="isActive">Is this an active property?</param>
        /// <param name="basicSearch">Searchability of this property in Basic Search</param>
        public PropertyDefinition(long id, IEnumerable<PropertyDefinitionToEntityClassAssociation> eclassesAssocs,
            string systemName, string displayName, PropertyDataType dataType, bool isSystem, object defaultValue, IList<EnumeratedValue> lovs,
            bool isActive, EBasicSearch basicSearch)
        {
            // The lovs list is kept by reference, so later edits by the caller show through
            // ValueList.
            m_id = id;
            m_systemName = systemName;
            m_displayName = displayName;
            m_dataType = dataType;
            m_active = isActive;
            m_basicSearch = basicSearch;
            m_defaultValue = defaultValue;
            m_valueList = lovs;

            IsSystem = isSystem;
            IsDynamic = false;

            // The associations are copied, so the caller's sequence can change without affecting
            // this definition.
            if (eclassesAssocs != null)
                m_associatedEntities = new List<PropertyDefinitionToEntityClassAssociation>(eclassesAssocs.ToArray());
            else
                m_associatedEntities = new List<PropertyDefinitionToEntityClassAssociation>();

            // Id 0 marks a calculated property, so its default retrieval hint is ClientComputed;
            // any other id starts as Standard.
            m_defaultRetrievalAlgorithm = (id == 0) ? ERetrievalAlgorithm.ClientComputed : ERetrievalAlgorithm.Standard;
        }
        /// <summary>
        /// Create an instance of a PropertyDefinition object
        /// </summary>
        /// <param name="id">Unique identifier for the property</param>
        /// <param name="eclassesAssocs">Entity classes this definition applies to</param>
        /// <param name="systemName">Unique system name</param>
        /// <param name="displayName">GUI/User display name</param>
        /// <param name="dataType">Data type for this property</param>
        public PropertyDefinition(long id, List<PropertyDefinitionToEntityClassAssociation> eclassesAssocs,
            string systemName, string displayName, PropertyDataType dataType)
        {
            // Searchability defaults to NotAllowed and there is no default value or value list in
            // this form.
            m_id = id;
            m_systemName = systemName;
            m_displayName = displayName;
            m_dataType = dataType;
            m_active = true;
            m_basicSearch = EBasicSearch.NotAllowed;
            m_defaultValue = null;
            m_valueList = null;

            IsSystem = false;
            IsDynamic = false;

            if (eclassesAssocs != null)
                m_associatedEntities = new List<PropertyDefinitionToEntityClassAssociation>(eclassesAssocs.ToArray());
            else
                m_associatedEntities = new List<PropertyDefinitionToEntityClassAssociation>();

            m_defaultRetrievalAlgorithm = (id == 0) ? ERetrievalAlgorithm.ClientComputed : ERetrievalAlgorithm.Standard;
        }

        /// <summary>
        /// Creates an instance of a planning PropertyDefinition object with the intention that system-assigned values will be added later.
        /// </summary>
        /// <param name="systemName">Unique system name</param>
        public PropertyDefinition(string systemName)
        {
            // Id 0 makes this definition calculated, yet unlike the other constructors the
            // retrieval hint stays Standard.
            m_id = 0;
            m_systemName = systemName;
            m_active = true;
            m_basicSearch = EBasicSearch.NotAllowed;
            m_defaultValue = null;
            m_valueList = null;

            IsSystem = false;
            IsDynamic = false;

            // DisplayName and DataType keep their defaults: null and String (0).
            m_defaultRetrievalAlgorithm = ERetrievalAlgorithm.Standard;

            m_associatedEntities = new List<PropertyDefinitionToEntityClassAssociation>();
        }

        /// <summary>
        /// The property needs to support copy operations (if requested)
        /// </summary>
        /// <param name="propDef"></param>
        public PropertyDefinition(PropertyDefinition propDef)
        {
            // Copies are mostly one level deep: lists and dictionaries are new, but the
            // EnumeratedValue, association and dependency objects they hold are shared with the
            // source.
            m_id = propDef.m_id;
            m_systemName = propDef.m_systemName;
            m_displayName = propDef.m_displayName;
            m_dataType = propDef.m_dataType;
            IsSystem = propDef.IsSystem;
            m_active = propDef.m_active;
            m_basicSearch = propDef.m_basicSearch;

            // The nullable search flag is copied as is, so a copy keeps following IsCalculated
            // when the source never set it.
            m_isSearchable = propDef.m_isSearchable;

            m_defaultCacheBehavior = propDef.m_defaultCacheBehavior;
            m_cacheBehaviorByEntityClass = new Dictionary<string, bool>(propDef.m_cacheBehaviorByEntityClass);

            IsDynamic = propDef.IsDynamic;
            m_defaultRetrievalAlgorithm = propDef.m_defaultRetrievalAlgorithm;
            m_entityClassRetrievalAlgorithms = new Dictionary<string,ERetrievalAlgorithm>(propDef.m_entityClassRetrievalAlgorithms);

            // DefaultValue is shared by reference with the source.
            m_defaultValue = propDef.m_defaultValue;
            if (propDef.m_valueList != null)
                m_valueList = new List<EnumeratedValue>(propDef.m_valueList);

            // Constraints are cloned one by one, so editing them on the copy leaves the source
            // unchanged.
            m_constraints = new DefinitionConstraints(propDef.m_constraints);

            m_associatedEntities = new List<PropertyDefinitionToEntityClassAssociation>(propDef.m_associatedEntities);
            // A null mapping stays null rather than becoming an empty PropertyMappings.
            if (propDef.m_propertyMapping != null)
                m_propertyMapping = (PropertyMappings)propDef.m_propertyMapping.Clone();
            else
                m_propertyMapping = null;

            if (propDef.Dependencies != null)
                m_dependencies = new List<PropertyDefinition>(propDef.Dependencies);
        }

        #region Entity Property Accessor Properties
        /// <summary>
        /// Unique identifier for this definition
        /// </summary>
        public long Id
        {
            get { return m_id; }
            internal set { m_id = value; }
        }

        /// <summary>
        /// Determins if this property was IDs as being calculated
        /// </summary>
        public bool IsCalculated
        {
            // Id 0 (InternalPropertyId) is the only value that means calculated; the -1 of an
            // unset id does not.
            get { return m_id == 0; }
        }

        /// <summary>
        /// Flag to indicate a dynamic (on-demand) property definition
        /// </summary>
        public bool IsDynamic { get; set; }

        public const int InternalPropertyId = 0;
        #endregion

        /// <summary>
        /// Unique system name of the property definition (no symbols)
        /// </summary>
        public string SystemName
        {
            get { return m_systemName; }
            internal set { m_systemName = value; }
        }

        /// <summary>
        /// Display name for GUI purposes
        /// </summary>
        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

        /// <summary>
        /// Type of data assigned to the property
        /// </summary>
        public PropertyDataType DataType
        {
            get { return m_dataType; }
            set { m_dataType = value; }
        }

        /// <summary>
        /// Returns the <see cref="Type"/> of the property based on the PropertyDataType.
        /// </summary>
        public Type ManagedDataType
        {
            get
            {
                // ImageInfo maps to string like String does; NotSpecified and any undefined enum
                // value give null.
                switch (m_dataType)
                {
                    case PropertyDataType.Numeric:
                        return typeof(double);
                    case PropertyDataType.DateTime:
                        return typeof(DateTime);
                    case PropertyDataType.String:
                        return typeof(string);
                    case PropertyDataType.Bool:
                        return typeof(bool);
                    case PropertyDataType.Image:
                        return typeof(byte[]);
                    case PropertyDataType.ImageInfo:
                        return typeof(string);
                    case PropertyDataType.Object:
                        return typeof(object);
                    default:
                        return null;
                }

            }
        }

        /// <summary>
        /// Used to identify if this property is active in the vault
        /// </summary>
        public bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        /// <summary>
        /// Used to identify if this property can be searched in the basic client Search
        /// </summary>
        public EBasicSearch BasicSearch
        {
            get { return m_basicSearch; }
            set { m_basicSearch = value; }
        }

        /// <summary>
        /// Default value to assume for properties of this type if not provided at creation
        /// </summary>
        public object DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        /// <summary>
        /// List of enumerated values if defined by the system
        /// </summary>
        public IList<EnumeratedValue> ValueList
        {
            get { return m_valueList; }
            set { m_valueList = value; }
        }

        /// <summary>
        /// Tests if this property definition has any enumerated (list) values
        /// </summary>
        public bool HasListValues
        {
            // A non-null but empty list counts as having no list values.
            get { return m_valueList != null && m_valueList.Count > 0; }
        }

        /// <summary>
        /// Strong-typed list of entity class objects this definition is associated to
        /// </summary>
        public List<PropertyDefinitionToEntityClassAssociation> AssociatedEntityClasses
        {
            // The live list is returned, so callers add or remove associations on this definition
            // directly.
            get { return m_associatedEntities; }
        }

        /// <summary>
        /// Property mappings for this propery if any are specified
        /// </summary>
        public PropertyMappings Mappings
        {
            get { return m_propertyMapping; }
            set { m_propertyMapping = value; }
        }

        /// <summary>
        /// Constraints that apply to this property
        /// </summary>
        public DefinitionConstraints Constraints
        {
            get { return m_constraints; }
            set { m_constraints = value; }
        }

        /// <summary>
        /// Retrieves the collection of property definitions that depend on this definition.
        /// </summary>
        public IEnumerable<PropertyDefinition> Dependencies
        { get { return m_dependencies; } }

        /// <summary>
        /// Adds a dependency for this property
        /// </summary>
        /// <param name="propDef">Property definition that depends on this definition</param>
        public void AddDependency(PropertyDefinition propDef)
        {
            // Duplicates are detected with PropertyDefinition.Equals, so only the system name
            // matters.
            if (!m_dependencies.Contains(propDef))
                m_dependencies.Add(propDef);
        }

        #region Client Configuration Support

        private bool? m_isSearchable;

        /// <summary>
        /// Flag to indicate whether to allow searches using this property
        /// </summary>
        public bool IsSearchable
        {
            get
            {
                // When never set explicitly, calculated properties (id 0) are not searchable and
                // all others are.
                if (m_isSearchable.HasValue == false)
                    return !IsCalculated;
                return m_isSearchable.Value;
            }
            set
            {
                m_isSearchable = value;
            }
        }

        /// <summary>
        /// Tests if this property supports a given entity class via its Associated Entity Classes property.
        /// </summary>
        /// <param name="entityClassName">name of the entity class.</param>
        /// <returns><c>true</c> if supported; otherwise <c>false</c>.</returns>
        public bool SupportsEntityClass(string entityClassName)
        {
            // Matches the entity class Id, not its display name, ignoring case; an empty
            // association list supports nothing.
            return AssociatedEntityClasses.Where(e => e.EntityClass.Id.Equals(entityClassName, StringComparison.InvariantCultureIgnoreCase)).Any();
        }

        public enum ERetrievalAlgorithm
        {
            ClientComputed,
            Standard,
            Expensive,
            RequiresOwnThread,
        }

        /// <summary>
        /// Gets the hint used by Client to determine how to retrieve an instance of a particular entity class.
        /// </summary>
        /// <param name="entityClassName">Name of the entity class or null to access the default.</param>
        public ERetrievalAlgorithm GetRetrievalAlgorithm(string entityClassName)
        {
            ERetrievalAlgorithm algorithm;
            // Per-class keys are compared case-sensitively, unlike SupportsEntityClass; an unknown
            // class falls back to the default.
            if (entityClassName != null && m_entityClassRetrievalAlgorithms.TryGetValue(entityClassName, out algorithm))
                return algorithm;
            return m_defaultRetrievalAlgorithm;
        }
        private ERetrievalAlgorithm m_defaultRetrievalAlgorithm = ERetrievalAlgorithm.Standard;
        private Dictionary<string, ERetrievalAlgorithm> m_entityClassRetrievalAlgorithms = new Dictionary<string, ERetrievalAlgorithm>();

        /// <summary>
        /// Sets the hint used when determining how to retrieve property data.
        /// </summary>
        /// <param name="algorithm">Algorithm to use</param>
        /// <param name="entityClassName">Entity class name to which the algorithm applies (if null, specifies default)</param>
        public void SetRetrievalAlgorithm(ERetrievalAlgorithm algorithm, string entityClassName = null)
        {
            // A null class name sets the default; any other string, even an empty one, sets a
            // per-class override.
            if (entityClassName == null)
                m_defaultRetrievalAlgorithm = algorithm;
            else
                m_entityClassRetrievalAlgorithms[entityClassName] = algorithm;
        }

        /// <summary>
        /// Gets the cache behavior for a file property in the Vault GUI client
        /// </summary>
        /// <param name="entityClassName">name of the entity class to which the instance value applies or null to get default.</param>
        /// <returns></returns>
        public bool GetDoNotCache(string entityClassName)
        {
            bool doNotCache;
            // Case-sensitive lookup; a class with no override gets the default, which starts as
            // false (cache).
            if (entityClassName != null && m_cacheBehaviorByEntityClass.TryGetValue(entityClassName, out doNotCache))
                return doNotCache;
            return m_defaultCacheBehavior;
        }

        /// <summary>
        /// Sets the cache behavior for a file property in the Vault GUI client for a specific entity class
        /// </summary>
        /// <param name="entityClassName">name of the entity class to which the value applies or null to specify default.</param>
        /// <param name="doNotCache">whether this property should be cached or not</param>
        public void SetDoNotCache(bool doNotCache, string entityClassName = null)
        {
            // A null class name changes the default for every class without its own override.
            if (entityClassName == null)
                m_defaultCacheBehavior = doNotCache;
            else
                m_cacheBehaviorByEntityClass[entityClassName] = doNotCache;
        }
        #endregion

        #region System.Object Member Overrides
        /// <summary>
        /// Returns a copy of the PropertyDefinition instance
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new PropertyDefinition(this);
        }

        /// <summary>
        /// Returns true if is equal (which based only on SystemName)
        /// </summary>
        /// <param name="obj">Instance to compare</param>
        /// <returns>True if the are equal objects otherwise returns false</returns>
        public override bool Equals(object obj)
        {
            // Only the system name is compared, ordinal and case-sensitive, so definitions with
            // different ids but the same name are equal.
            if (obj is PropertyDefinition)
            {
                PropertyDefinition propDef = obj as PropertyDefinition;

                return m_systemName.Equals(propDef.SystemName);
            }
            else
                return false;
        }
        /// <summary>
        /// Gets the hash code for the property definition instance
        /// </summary>
        /// <returns>Hash code calculated from its system name</returns>
        public override int GetHashCode()
        {
            // Hashing the system name keeps this consistent with Equals; a null system name throws
            // here and in Equals.
            return m_systemName.GetHashCode();
        }
        /// <summary>
        /// Override to return the display name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns null when no display name has been set, as with the single-name constructor.
            return DisplayName;
        }
        #endregion
    }
}
