using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This class represents an attribute definition inside a table.
    /// TableAttributeNode definitions are always added through APPLY.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("TableAttribute: {Name}, {Type,nq}; Op={Operation,nq}")]
    public class TableAttributeNode : StructureNode, IConvertibleToDal<IAttribute>, IWithParent<TableNode>, IWithParent<FeatureClassNode>,
        IWithChildren, IEquatable<string>, IWithParent<CommonNode>
    {
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        private string name;
        private bool isPrimaryKey;
        private DataType type = DataType.String;
        private int precision;
        private int scale;
        private int length;
        private MeasuringUnitType? measuringUnitType;
        private MeasuringUnit? measuringUnit;
        private object defaultValue;
        private ResourceElement caption;
        private ResourceElement description;
        private bool nullable = true;
        private ObservableCollection<RelationNode> relations;
        private IWithChildren parent;
        private bool isParentSimpleTableNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAttributeNode"/> class.
        /// </summary>
        public TableAttributeNode()
        {
            type = DataType.String;
            nullable = true;
            // The deserialization constructor does not create Relations. That collection is
            // expected to come from the serialized data or the base class.
            Relations = new ObservableCollection<RelationNode>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableAttributeNode"/> class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TableAttributeNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The defaults are field initializers, which run before the base constructor restores
            // the stored values.
        }

        /// <summary>
        /// Gets or sets the name of the attribute.
        /// </summary>
        [XmlAttribute]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
        [CanBeNull]
        public string Name
        {
            get { return name; }

            // Names are normalized to upper case on assignment. Lookups through Equals(string) use
            // an ordinal comparison against this upper-cased value, so "attr" does not match a
            // stored "ATTR".
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
        }

        /// <summary>
        /// Primary key value
        /// </summary>
        [XmlIgnore]
        public bool IsPrimaryKey
        {
            get { return isPrimaryKey; }
            set { ReplaceValue(ref isPrimaryKey, value, IS_PRIMARY_KEY_ATTRIBUTE_NAME); }
        }

        /// <summary>
        /// String representation of the primary key value
        /// </summary>
        [XmlAttribute("IsPrimaryKey")]
        [Browsable(false)]
        [CanBeNull]
        public string IsPrimaryKeyElement
        {
            // False is written as null so that the XmlAttribute is omitted, and only true appears
            // in the XML. On read, a missing or empty attribute maps back to false.
            get { return IsPrimaryKey ? XmlConvert.ToString(IsPrimaryKey) : null; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    IsPrimaryKey = false;
                }
                else
                {
                    IsPrimaryKey = XmlConvert.ToBoolean(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the attribute.
        /// </summary>
        [XmlAttribute]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        public DataType Type
        {
            get { return type; }

            set { ReplaceValue(ref type, value); }
        }

        /// <summary>
        /// This is for serializer usage only.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool PrecisionSpecified
        {
            get { return (Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Precision) > 0; }
            set
            { }
        }

        /// <summary>
        /// Gets or sets the precision for the attribute when its type is Float.
        /// </summary>
        [XmlAttribute]
        public int Precision
        {
            get { return precision; }
            set { ReplaceValue(ref precision, value); }
        }

        /// <summary>
        /// This is for serializer usage only.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool ScaleSpecified
        {
            get { return (Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Scale) > 0; }
            set
            { }
        }

        /// <summary>
        /// Gets or sets the scale for the attribute when its type is Float.
        /// </summary>
        [XmlAttribute]
        public int Scale
        {
            get { return scale; }
            set { ReplaceValue(ref scale, value); }
        }

        /// <summary>
        /// This is for serializer usage only.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool LengthSpecified
        {
            get { return (Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Length) > 0; }
            set
            { }
        }

        /// <summary>
        /// Gets or sets the length of string attribute.
        /// </summary>
        [XmlAttribute]
        public int Length
        {
            get { return length; }
            set { ReplaceValue(ref length, value); }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the unit type of the attribute value. The property is used if value does not represent distance or linear measured length.
        /// Can't be used together with the <see cref="MeasuringUnit"/> property.
        /// </para>
        /// <para>The property is not applicable if parent node is <see cref="SimpleTableNode"/>.</para>
        /// </summary>
        /// <value>
        /// The measuring unit type.
        /// </value>
        [XmlIgnore]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        public MeasuringUnitType? MeasuringUnitType
        {
            get
            {
                if (isParentSimpleTableNode)
                    return null;

                return measuringUnitType;
            }
            set
            {
                if (isParentSimpleTableNode)
                    return;

                ReplaceValue(ref measuringUnitType, value);

                // MeasuringUnitType and MeasuringUnit are mutually exclusive. Setting one to a
                // value clears the other through its public setter. That setter only clears in
                // turn when given a value, so passing null ends the chain after one step.
                if (value.HasValue)
                    MeasuringUnit = null;

            }
        }

        /// <summary>
        /// <b>FOR SERIALIZER USE ONLY.</b> Gets or sets the string representation of
        /// <see cref="MeasuringUnitType"/>
        /// </summary>
        /// <value>
        /// The measuring unit type element.
        /// </value>
        [CanBeNull]
        [XmlElement("MeasuringUnitType")]
        [Browsable(false)]
        public string MeasuringUnitTypeElement
        {
            get
            {
                var type = MeasuringUnitType;
                return type == null ? null : MeasuringUnitType.Value.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    MeasuringUnitType = null;
                else
                    MeasuringUnitType = (MeasuringUnitType)Enum.Parse(typeof(MeasuringUnitType), value);
            }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the <see cref="MeasuringUnit"/> of the attribute value. The property is used is value represents distance or linear measued length
        /// Can't be used together with the <see cref="MeasuringUnitType"/> property.
        /// </para>
        /// <para>The property is not applicable if parent node is <see cref="SimpleTableNode"/>.</para>
        /// </summary>
        /// <value>
        /// The measuring unit.
        /// </value>
        [XmlIgnore]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        public MeasuringUnit? MeasuringUnit
        {
            get
            {
                if (isParentSimpleTableNode)
                    return null;

                return measuringUnit;
            }
            set
            {
                if (isParentSimpleTableNode)
                    return;

                ReplaceValue(ref measuringUnit, value);

                // Clearing MeasuringUnitType here is safe from recursion because null does not
                // trigger a further clear in the other setter.
                if (value.HasValue)
                    MeasuringUnitType = null;
            }
        }

        /// <summary>
        /// <b>FOR SERIALIZER USE ONLY.</b> Gets or sets the string representation of <see cref="MeasuringUnit"/>.
        /// </summary>
        /// <value>
        /// The measuring unit element.
        /// </value>
        [XmlElement("MeasuringUnit")]
        [CanBeNull]
        [Browsable(false)]
        public string MeasuringUnitElement
        {
            get
            {
                var unit = MeasuringUnit;
                return unit == null ? null : MeasuringUnit.Value.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    MeasuringUnit = null;
                else
                    MeasuringUnit = (MeasuringUnit)Enum.Parse(typeof(MeasuringUnit), value);
            }
        }

        /// <summary>
        /// Gets or sets the database default value of this attribute. Only simple values allowed, no objects.
        /// </summary>
        [CanBeNull]
        [XmlIgnore]
        public object Default
        {
            get
            {
                return defaultValue;
            }
            set
            {
                // Convert.GetTypeCode returns Object for any non-primitive, non-string value, so
                // arrays, structs and custom objects are rejected. A null value gives
                // TypeCode.Empty and is accepted, which clears the default.
                if (Convert.GetTypeCode(value) == TypeCode.Object)
                    throw new ArgumentException("Only simple types like string, Int32, etc are allowed as default values.", nameof(value));

                // An IServerTimeStamp is reduced to its FunctionType before storing, so the stored
                // default is the enum that ConvertToDalInstance later maps back through
                // schemaInfo.GetServerTimeStamp.
                if (value is IServerTimeStamp)
                    value = ((IServerTimeStamp)value).FunctionType;

                ReplaceValue(ref defaultValue, value);
            }
        }

        /// <summary>
        /// <b>FOR SERIALIZER USE ONLY.</b> Returns a string representation of a timestamp, a default object, and null otherwise.
        /// </summary>
        [CanBeNull]
        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods", Justification = "Only for serializer use.")]
        [Browsable(false)]
        [XmlElement("Default")]
        public object DefaultElement
        {
            get
            {
                // A TimeStampType is written as its enum name so that DefaultElement's setter can
                // parse it back. Other simple values are handed to the serializer unchanged.
                if (Default is TimeStampType)
                    return Default.ToString();

                return Default;
            }
            set
            {
                if (value is string)
                {
                    // Only Date and DateTime columns try to read the text as a TimeStampType name,
                    // case-insensitively. If the text is not such a name, the ArgumentException is
                    // swallowed and the raw string is kept as a literal default. This means Type
                    // must be set before DefaultElement during deserialization, or a timestamp
                    // name is stored as a plain string.
                    switch (Type)
                    {
                        case DataType.Date:
                        case DataType.DateTime:
                            {
                                try
                                {
                                    value = Enum.Parse(typeof(TimeStampType), (string)value, true);
                                }
                                catch (System.ArgumentException)
                                {
                                }
                            }
                            break;
                    }
                }

                Default = value;
            }
        }
        /// <summary>
        /// <b>FOR SERIALIZER USE ONLY</b>. Returns true if <see cref="Caption"/> is exported in the Xml.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool CaptionSpecified
        {
            get
            {
                // do not serialize caption property when serilizing simple tables and queries (query manager editor)
                return !isParentSimpleTableNode && Caption != null && Caption.RequiresSerialization && !StripResourcesOnSerialize;
            }
            set
            { }
        }

        /// <summary>
        /// Gets or sets the "friendly" name used for this attribute.
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public ResourceElement Caption
        {
            get
            {
                // attribute nodes in simple tables does not have compound names by design. if the Caption property was accessed 
                // the caption will be created! (access on the caption property creates a new instance and attaches event handler). 
                // so return "null" instead of an error to be able to display the properties in the property grid.
                if (isParentSimpleTableNode)
                    return null;

                if (caption == null)
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged);

                return caption;
            }
            set
            {
                if (isParentSimpleTableNode)
                {
                    logger.Value.Warn(Resources.WarningCaptionCannotBeSetForAnAttributeInATable);
                    return;
                }

                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, nameof(Caption), nameof(Caption));
            }
        }

        /// <summary>
        /// <b>FOR SERIALIZER USE ONLY</b>. Returns true if <see cref="Description"/> is exported in the Xml.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool DescriptionSpecified
        {
            get
            {
                // do not serialize description property when serilizing simple tables and queries (query manager editor)
                return !isParentSimpleTableNode && Description != null && Description.RequiresSerialization && !StripResourcesOnSerialize;
            }
            set
            { }
        }


        /// <summary>
        /// Gets or sets the "long" name used for this attribute
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public ResourceElement Description
        {
            get
            {
                // attribute nodes in simple tables does not have compound names by design. if the Description property was accessed 
                // the description will be created! (access on the description property creates a new instance and attaches event handler). 
                // so return "null" instead of an error to be able to display the properties in the property grid.
                if (isParentSimpleTableNode)
                    return null;

                if (description == null)
                    ReplaceResourceElement(ref description, new ResourceElement(), Description_PropertyChanged);

                return description;
            }
            set
            {
                if (isParentSimpleTableNode)
                {
                    logger.Value.Warn(Resources.WarningDescriptionCannotBeSetForAnAttributeInATable);
                    return;
                }

                ReplaceResourceElement(ref description, value, Description_PropertyChanged, nameof(Description), nameof(Description));
            }
        }

        /// <summary>
        /// Gets or sets an indicator whether this attribute is nullable or not.
        /// </summary>
        [XmlAttribute]
        public bool Nullable
        {
            get { return nullable; }
            set { ReplaceValue(ref nullable, value); }
        }

        /// <summary>
        /// Indicates whether there are any defined <see cref="Relations"/>
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool RelationsSpecified
        {
            get
            {
                // An empty Relations collection is left out of the XML. This relies on Relations
                // being non-null, which the public constructor guarantees.
                return Relations.Count > 0;
            }
            set
            { }
        }

        /// <summary>
        /// Gets or sets the relations this node defines.
        /// One master attribute may have several relations.
        /// </summary>
        [XmlArray]
        [NotNull]
        public ObservableCollection<RelationNode> Relations
        {
            get { return relations; }

            [DelegationMethod]
            set
            {
                // The handler passes collection changes on as RelationsCollectionChanged with this
                // node as sender. The original sender is dropped.
                ReplaceCollection(ref relations, value, (sender, args) => OnRelationsCollectionChanged(args));
            }
        }

        /// <summary>
        /// This event is raised every time the <see cref="Relations"/> collection has changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler RelationsCollectionChanged;

        private void OnRelationsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            RelationsCollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Set event handlers, proxy to <see cref="StructureNode.OnPropertyChanged(PropertyChangedEventArgs)"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Caption");
        }

        /// <summary>
        /// Set event handlers, proxy to <see cref="StructureNode.OnPropertyChanged(PropertyChangedEventArgs)"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Description_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Description");
        }

        /// <summary>
        /// Construct a full name <see cref="string"/> for this <see cref="TableAttributeNode"/> with the parent object.
        /// </summary>
        /// <returns>Parent.Name + '.' + <see cref="Name"/></returns>
        [NotNull]
        public string GetFullName()
        {
            return string.Format("{0}.{1}", GetParentName(), Name);
        }

        [CanBeNull]
        private string GetParentName()
        {
            var withChildren = Parent;
            if (withChildren == null)
                return null;

            if (withChildren is FeatureClassNode)
                return ((FeatureClassNode)withChildren).Name;

            if (withChildren is TableNode)
                return ((TableNode)withChildren).Name;

            if (withChildren is CommonNode)
                return ((CommonNode)withChildren).Name;

            // Only FeatureClassNode, TableNode and CommonNode parents have a name here. Any other
            // IWithChildren parent makes GetFullName throw, while a null parent yields ".NAME".
            throw new InvalidOperationException($"Parent.Name cannot be used on types with having a parent type of {withChildren.GetType().Name}");
        }

        /// <see cref="IWithParent.Delete()"/>
        public override bool Delete()
        {
            if (Parent == null)
                return false;

            return Parent.DeleteChild(this);
        }

        /// <inheritdoc/>
        public override int CompareTo(StructureNode other)
        {
            // A non-attribute node always compares as greater, and the call is then passed to the
            // typed overload.
            var tableAttributeNode = other as TableAttributeNode;
            if (tableAttributeNode == null)
                return -1;

            return CompareTo(tableAttributeNode);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The hash code uses Name case-sensitively while CompareTo ignores case. Since Name is
            // stored upper-cased, both agree for names set through the property.
            return string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode();
        }

        /// <summary>
        /// Gets a value indicating whether the object of this type should always be included in 
        /// the diff output.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override bool AlwaysIncludeInDiffOutput
        {
            // Primary-key columns are always written into diff output so that the target row can
            // be identified even when the key column itself is unchanged.
            get { return IsPrimaryKey; }
        }

        /// <summary>
        /// Used to determine whether this instance of <see cref="TableAttributeNode"/> and the define <see cref="TableAttributeNode" />
        /// are equal.
        /// </summary>
        /// <param name="other">
        /// The <see cref="TableAttributeNode"/> to compare with this instance of <see cref="TableAttributeNode"/>
        /// </param>
        /// <returns>
        /// True if the specified <see cref="TableAttributeNode" /> is equal to this instance of <see cref="TableAttributeNode"/>; 
        /// otherwise, false.
        /// </returns>
        public bool Equals([CanBeNull] TableAttributeNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Sorts to have primary key attributes on top of the attribute list.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo([CanBeNull] TableAttributeNode other)
        {
            if (other == null)
                return -1;

            // Primary-key attributes sort before all others. Within the same key state they are
            // ordered by name, ignoring case with the invariant culture. A null other sorts after
            // this node, so Equals(null) is false.
            if (IsPrimaryKey == other.IsPrimaryKey)
                return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);

            return IsPrimaryKey ? -1 : 1;
        }

        /// <summary>
        /// Gets the parent of this <see cref="StructureNode"/>.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IWithChildren Parent
        {
            get { return parent; }
            set
            {
                ReplaceParent(ref parent, value);
                // isParentSimpleTableNode is true for any TableNode or CommonTableNode parent, so
                // every unit, caption and description accessor below treats those parents as
                // having none. The flag is recomputed on each assignment, so moving the node to a
                // FeatureClassNode re-enables those properties without clearing values stored
                // while it was hidden.
                isParentSimpleTableNode = value is TableNode || value is CommonTableNode;
            }
        }

        TableNode IWithParent<TableNode>.Parent
        {
            get { return Parent as TableNode; }
            set { Parent = value; }
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get { return Parent as FeatureClassNode; }
            set { Parent = value; }
        }

        CommonNode IWithParent<CommonNode>.Parent
        {
            get { return Parent as CommonNode; }
            set { Parent = value; }
        }

        /// <see cref="IWithChildren.Contains"/>
        public bool Contains(IWithParent item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return item is RelationNode
                   && Contains((RelationNode)item);
        }

        /// <see cref="IWithChildren.GetCollectionFromType"/>
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (typeof(RelationNode).IsAssignableFrom(itemType))
                return Relations;

            // Unknown child types get an empty array rather than null, so callers can enumerate
            // the result without a check.
            return new IWithParent[0];
        }

        /// <see cref="IWithChildren.DeleteChild"/>
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (item is RelationNode)
                return DeleteChild((RelationNode)item);

            // Only RelationNode children exist on an attribute, so any other child type is
            // rejected instead of being reported as not found.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns <b>True</b> if the <paramref name="item"/> is found in the <see cref="Relations"/> collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool Contains([NotNull] RelationNode item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return Relations.Contains(item);
        }

        /// <summary>
        /// Removes the <paramref name="item"/> from the <see cref="Relations"/> collection and returns true if the
        /// <paramref name="item"/> is removed. Otherwise, returns false. Additionally, <b>False</b> is returned if item was not found in <see cref="Relations"/>
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool DeleteChild([NotNull] RelationNode item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return Relations.Remove(item);
        }

        /// <see cref="IEquatable{T}.Equals(T)" />
        public bool Equals([CanBeNull] string other)
        {
            return string.Equals(Name, other);
        }

        /// <see cref="IRequiresPopulatedValuesInternal.InitWithValidatingValues"/>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // If the node should be deleted we don't need to populate any values!
            if (Operation == StructureOperation.Delete)
                return;

            // A random "ATTR_n" name, with n from 1 to 999998, fills a required value for
            // validation. Nodes marked for deletion keep their real name so they can still be
            // matched.
            Name = "ATTR_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }

        /// <see cref="IConvertibleToDal{T}.ConvertToDalInstance"/>
        [NotNull]
        public IAttribute ConvertToDalInstance([NotNull] ISchemaInfo schemaInfo)
        {
            if (schemaInfo == null)
                throw new ArgumentNullException("schemaInfo");

            // RowID columns cannot be turned into an IAttribute, so callers must filter them out
            // before conversion.
            if (Type == DataType.RowID)
                throw new InvalidOperationException("An attribute of type RowID can't be converted to a DAL instance.");

            int? length = null;
            int? precision = null;
            int? scale = null;

            // Only the facets that the type's decoration flags declare are passed on, and the rest
            // stay null. The same flags drive the PrecisionSpecified, ScaleSpecified and
            // LengthSpecified getters, so the XML and the DAL definition agree on which of Length,
            // Precision and Scale apply.
            var decor = Attribute.GetDataTypeDecoration(Type);
            if ((decor & DataTypeDecoration.Length) > 0)
                length = Length;
            if ((decor & DataTypeDecoration.Precision) > 0)
                precision = Precision;
            if ((decor & DataTypeDecoration.Scale) > 0)
                scale = Scale;

            object defaultValue;

            // A TimeStampType default is turned into the schema's own server timestamp expression.
            // Any other default is passed through as stored.
            if (Default is TimeStampType)
                defaultValue = schemaInfo.GetServerTimeStamp((TimeStampType)Default);
            else
                defaultValue = Default;

            return schemaInfo.CreateAttribute(Name, Nullable, Type, precision, scale, length, defaultValue);
        }
    }
}
