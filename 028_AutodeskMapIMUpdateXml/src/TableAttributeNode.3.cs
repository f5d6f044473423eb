#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;

using JetBrains.Annotations;

using log4net;

using Attribute = Autodesk.Map.IM.Data.Attribute;

#endregion

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Contains properties to create table attribute xml nodes.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("TableAttribute: {Name}, {Type,nq}; Op={Operation,nq}")]
    public partial class TableAttributeNode : StructureNode, IWithParent, IWithChildren, IEquatable<string>
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors.
        /// <summary>
        /// Creates a new instance of <see cref="TableAttributeNode"/> and initializes the internal structures.
        /// </summary>
        public TableAttributeNode()
        {
            type            = DataType.String;
            nullable        = true;
            Relations       = new ObservableCollection<RelationNode>(this);
        }

        /// <summary>
        /// Deserializing constructor.
        /// </summary>
        protected TableAttributeNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }
        #endregion

        #region Serializable properties.
        /// <summary>
        /// Attribute name.
        /// </summary>
        [XmlAttribute("Name")]
        [CanBeNull]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // The name is normalized to upper case when assigned, so stored names never keep
                // the case they were given in.
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Whether or not this attribute is a primary key for the table.
        /// </summary>
        [XmlIgnore]
        public Boolean IsPrimaryKey
        {
            get
            {
                return isPrimaryKey;
            }
            set
            {
                ReplaceValue(ref isPrimaryKey, value, IS_PRIMARY_KEY_ATTRIBUTE_NAME);
            }
        }

        [XmlAttribute("IsPrimaryKey")]
        [CanBeNull]
        [Browsable(false)]
        [DiffIgnore]
        public String IsPrimaryKeyElement
        {
            get
            {
                // False is written as null so the XML attribute is left out, and only key columns
                // carry IsPrimaryKey="true". On reading, a missing or empty attribute means false,
                // while any other text must be a valid xs:boolean or XmlConvert throws.
                return IsPrimaryKey ? XmlConvert.ToString(IsPrimaryKey) : null;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    IsPrimaryKey = XmlConvert.ToBoolean(value);
                }
                else
                {
                    IsPrimaryKey = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the data type of the attribute.
        /// </summary>
        [XmlAttribute]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DataType Type
        {
            get
            {
                return type;
            }
            set
            {
                ReplaceValue(ref type, value, MethodInfo.GetCurrentMethod().Name.Substring(4));   
            }
        }

        /// <summary>
        /// Whether the <see cref="Precision"/> value should be exported to XML or not.
        /// </summary>
        /// <remarks>
        /// This member is required by XML serialization stack.
        /// </remarks>
        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool PrecisionSpecified
        {
            // The Specified getters tie the XML output to the data type. A value such as Precision
            // is written only when the type's decoration includes it, so a string column never
            // emits Precision or Scale. The setters are empty on purpose, so the serializer can
            // assign to them without effect.
            get { return (Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Precision) > 0; }
            set { }
        }

        /// <summary>
        /// Number of digits of the attribute value.
        /// </summary>
        /// <remarks>
        /// Valid only for double parameters.
        /// </remarks>
        /// <seealso cref="PrecisionSpecified"/>
        [XmlAttribute]
        public Int32 Precision
        {
            get
            {
                return precision;
            }
            set
            {
                ReplaceValue(ref precision, value, MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Whether the <see cref="Scale"/> value should be exported to XML or not.
        /// </summary>
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        [DiffIgnore]
        [Browsable(false)]
        public bool ScaleSpecified
        {
            get { return (Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Scale) > 0; }
            set { }
        }

        /// <summary>
        /// Sets number of digits after the decimal point of the attribute value.
        /// </summary>
        [XmlAttribute]
        public Int32 Scale
        {
            get
            {
                return scale;
            }
            set
            {
                ReplaceValue(ref scale, value, MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Whether the <see cref="Length"/> value should be exported to XML or not.
        /// </summary>
        /// <remarks>
        /// This member is required by XML serialization stack.
        /// </remarks>
        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool LengthSpecified
        {
            get { return (Attribute.GetDataTypeDecoration(Type) & DataTypeDecoration.Length) > 0; }
            set { }
        }

        /// <summary>
        /// Sets the maximum number of characters of the attribute value.
        /// </summary>
        [XmlAttribute]
        public Int32 Length
        {
            get
            {
                return length;
            }
            set
            {
                ReplaceValue(ref length, value, MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Gets or sets the measuring unit type of the attribute value.
        /// </summary>
        /// <note>
        /// The value of this parameter must be in conformity with the <see cref="Type"/> of the attribute.
        /// This parameter and the <see cref="MeasuringUnit"/> should not be used useed both, the one overrides the other.
        /// </note>
        [XmlIgnore]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public MeasuringUnitType? MeasuringUnitType
        {
            get
            {
                // Attributes of simple tables carry no unit. The stored value is kept but hidden,
                // so it reappears if the node is moved under a parent that is not a simple table.
                return isParentSimpleTableNode ? null : measuringUnitType;
            }
            set
            {
                if (isParentSimpleTableNode)
                {
                    return;
                }

                ReplaceValue(ref measuringUnitType, value, MethodInfo.GetCurrentMethod().Name.Substring(4));

                // Unit type and unit exclude each other: setting one to a non-null value clears
                // the other. Setting null clears only this one. The two setters call each other
                // only with null, so the chain stops after one step.
                if (value != null)
                {
                    MeasuringUnit = null;
                }
            }
        }

        [DiffIgnore]
        [Browsable(false)]
        [CanBeNull]
        [XmlElement("MeasuringUnitType")]
        public string MeasuringUnitTypeElement
        {
            get
            {
                return MeasuringUnitType != null ? MeasuringUnitType.ToString() : null;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    MeasuringUnitType = null;
                    return;
                }

                MeasuringUnitType = (MeasuringUnitType)Enum.Parse(typeof(MeasuringUnitType), value);
            }
        }

        /// <summary>
        /// Gets or sets the measuring unit of the attribute value.
        /// </summary>
        /// <note>
        /// The value of this parameter must be in conformity with the <see cref="Type"/> of the attribute.
        /// This parameter and <see cref="MeasuringUnitType"/> should not be used both, the one overrides the other.
        /// </note>
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public MeasuringUnit? MeasuringUnit
        {
            get
            {
                return isParentSimpleTableNode ? null : measuringUnit;
            }
            set
            {
                if (isParentSimpleTableNode)
                {
                    return;
                }

                ReplaceValue(ref measuringUnit, value, MethodInfo.GetCurrentMethod().Name.Substring(4));

                if (value != null)
                {
                    MeasuringUnitType = null;
                }
            }
        }

        [DiffIgnore]
        [Browsable(false)]
        [CanBeNull]
        [XmlElement("MeasuringUnit")]
        public string MeasuringUnitElement
        {
            get
            {
                return MeasuringUnit != null ? MeasuringUnit.ToString() : null;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    MeasuringUnit = null;
                    return;
                }

                MeasuringUnit = (MeasuringUnit)Enum.Parse(typeof(MeasuringUnit), value);
            }
        }

        /// <summary>
        /// Gets or sets the default attribute value.
        /// </summary>
        [XmlIgnore]
        [CanBeNull]
        public object Default
        {
            get
            {
                return defaultValue;
            }
            set
            {
                // Convert.GetTypeCode returns Empty for null, so null is accepted and clears the
                // default. Any non-primitive object gives TypeCode.Object and is rejected.
                var typeCode = Convert.GetTypeCode(value);

                if (typeCode == TypeCode.Object)
                {
                    throw new ArgumentException("Only simple types like string, Int32, etc are allowed as default values.", "value");
                }

                // A server time stamp object is stored as its FunctionType. The default then stays
                // a simple value that can be serialized and compared, and ConvertToDalInstance
                // turns it back into a server time stamp.
                if (value is IServerTimeStamp)
                {
                    value = ((IServerTimeStamp)value).FunctionType;
                }

                ReplaceValue(ref defaultValue, value, MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        [XmlElement("Default")]
        [CanBeNull]
        [DiffIgnore]
        [Browsable(false)]
        public object DefaultElement
        {
            get
            {
                // The enum is written as its name so that reading the same document back through
                // this setter restores the TimeStampType value.
                return Default is TimeStampType ? Default.ToString() : Default;
            }
            set
            {
                var strDefaultValue = value as string;
                // Only string input is examined. A Date or Timestamp column whose text names a
                // TimeStampType member, matched case-insensitively, becomes that enum value. Any
                // other text stays a literal string default. Enum.Parse throws ArgumentException
                // on an unknown name, which is the expected case here.
                if (strDefaultValue != null)
                {
                    var currentType = Type;

                    if (currentType == DataType.Date || currentType == DataType.Timestamp)
                    {
                        try
                        {
                            value = (TimeStampType)Enum.Parse(typeof(TimeStampType), strDefaultValue, true);
                        }
                        catch (ArgumentException)
                        {
                            // Be silent.
                        }
                    }
                }

                Default = value;
            }
        }

        /// <summary>
        /// As we reuse the <see cref="ResourceElement"/> class for captions and descriptions we also
        /// need to introduce the *Specified counterparts.
        /// </summary>
        /// <remarks>
        /// For XML serialization only.
        /// </remarks>
        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [DiffIgnore]
        public bool CaptionSpecified
        {
            // A caption is written only when it has content to serialize and resources are not
            // being stripped. The lazy getter always returns an object, so the null test alone
            // would never omit the element.
            get { return !isParentSimpleTableNode && Caption != null && Caption.RequiresSerialization && !StripResourcesOnSerialize ; }
            set { }
        }

        /// <summary>
        /// Contains caption specification of a table attribute.
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public ResourceElement Caption
        {
            get
            {
                if (isParentSimpleTableNode)
                {
                    return null;
                }

                // A missing caption is created on first read and attached with the change
                // callback. The last argument is null, unlike in the setter, so this lazy creation
                // is not announced as a change of Caption.
                if (null == caption)
                {
                    const string propName = nameof(Caption);
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, propName, null);
                }

                return caption;
            }
            set
            {
                if (isParentSimpleTableNode)
                {
                    logger.Warn(Resources.WarningCaptionCannotBeSetForAnAttributeInATable);
                    return;
                }

                const string propName = nameof(Caption);
                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, propName, propName);
            }
        }

        /// <summary>
        /// As we reuse the <see cref="ResourceElement"/> class for captions and descriptions we also
        /// need to introduce the *Specified counterparts.
        /// </summary>
        /// <remarks>
        /// For XML serialization only.
        /// </remarks>
        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [DiffIgnore]
        public bool DescriptionSpecified
        {
            get { return !isParentSimpleTableNode && Description != null && Description.RequiresSerialization && !StripResourcesOnSerialize; }
            set { }
        }

        /// <summary>
        /// Contains description specification of a table attribute.
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public ResourceElement Description
        {
            get
            {
                if (isParentSimpleTableNode)
                {
                    return null;
                }

                // The lazy creation behaves as it does for Caption: the description is attached
                // with its callback and no change is reported for Description itself.
                if (null == description)
                {
                    const string propName = nameof(Description);
                    ReplaceResourceElement(ref description, new ResourceElement(), Description_PropertyChanged, propName, null);
                }

                return description;
            }
            set
            {
                if (isParentSimpleTableNode)
                {
                    logger.Warn(Resources.WarningDescriptionCannotBeSetForAnAttributeInATable);
                    return;
                }

                const string propName = nameof(Description);
                ReplaceResourceElement(ref description, value, Description_PropertyChanged, propName, propName);
            }
        }

        /// <summary>
        /// True if this attribute is a nullable value.
        /// </summary>
        /// <remarks>
        /// This value is valid only for table attribute definition.
        /// If is set to true then this attribute can have a null value
        /// but still contains a definition.
        /// </remarks>
        [XmlAttribute]
        public Boolean Nullable
        {
            get
            {
                return nullable;
            }
            set
            {
                ReplaceValue(ref nullable, value, MethodInfo.GetCurrentMethod().Name.Substring(4));                             
            }
        }
        #endregion

        #region Serializable collections.
                /// <summary>
        /// Whether the <see cref="Relations"/> collection should be exported to XML or not.
        /// </summary>
        /// <remarks>
        /// This member is required by XML serialization stack.
        /// </remarks>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool RelationsSpecified
        {
            // An empty Relations collection is left out of the XML rather than written as an empty
            // array.
            get { return Relations.Count > 0; }
            set { }
        }

        /// <summary>
        /// Contains all relations for this attribute.
        /// </summary>
        [NotNull]
        [XmlArray]
        public ObservableCollection<RelationNode> Relations
        {
            get { return relations; }
            [DelegationMethod]
            set
            {
                // The collection changed event is rewired to the new collection. Handlers of
                // RelationsCollectionChanged are raised with this node as the sender, not the
                // collection.
                ReplaceCollection(ref relations, value, (sender, args) => OnRelationsCollectionChanged(args), MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Relations"/> collection has been changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler RelationsCollectionChanged;

        private void OnRelationsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = RelationsCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Callbacks.
        /// <summary>
        /// A change inside the caption element is reported as a change of Caption, so observers of
        /// this node see edits made to nested resources.
        /// </summary>
        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Caption));
        }

        private void Description_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Description));
        }
        #endregion

        #region Methods.
        /// <summary>
        /// Returns the full name (path) of the attribute.
        /// </summary>
        /// <returns>Full name (path) of the attribute.</returns>
        [NotNull]
        public string GetFullName()
        {
            // A node without a parent gives a name such as ".ATTR_1", because GetParentName
            // returns null.
            return $"{GetParentName()}.{Name}";
        }

        /// <summary>
        /// Returns the parent name.
        /// </summary>
        [CanBeNull]
        private string GetParentName()
        {
            IWithChildren parent = Parent;
            if (parent == null)
            {
                return null;
            }

            var featureClassNode = parent as FeatureClassNode;
            if (featureClassNode != null)
            {
                return featureClassNode.Name;
            }

            var tableNode = parent as TableNode;
            if (tableNode != null)
            {
                return tableNode.Name;
            }

            var commonNode = parent as CommonNode;
            if (commonNode != null)
            {
                return commonNode.Name;
            }

            // Parents of any type other than the three checked above are treated as an error, not
            // given an empty name.
            throw new InvalidOperationException($"Parent.Name cannot be used on types " +
                                                $"with having a parent type of {parent.GetType().Name}");
        }

        /// <summary>
        /// Deletes this attribute.
        /// </summary>
        public override Boolean Delete()
        {
            return Parent != null && Parent.DeleteChild(this);
        }
        #endregion

        /// <summary>
        /// Compares the <b>Name</b> and <b>IsPrimaryKey</b> in order to sort the columns 
        /// and put the primary keys first
        /// </summary>
        /// <param name="other"></param>
        public override int CompareTo(StructureNode other)
        {
            // Any node that is not a TableAttributeNode, including null, orders after this one.
            TableAttributeNode otherAsAttribute = other as TableAttributeNode;
            if (otherAsAttribute == null)
            {
                return -1;
            }
            return CompareTo(otherAsAttribute);
        }
        public override int GetHashCode()
        {
            // A null or empty name hashes to 0 so that unnamed nodes can still go into hash
            // collections.
            if(string.IsNullOrEmpty(Name))
            {
                return 0;
            }
            return Name.GetHashCode();
        }
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public override bool AlwaysIncludeInDiffOutput => IsPrimaryKey;

        #region Equality Members
        /// <summary>
        /// Equality follows CompareTo, so two attributes whose names differ only in case count as
        /// equal when their key flags match. GetHashCode below, however, is case-sensitive.
        /// </summary>
        public bool Equals([CanBeNull] TableAttributeNode other)
        {
            return CompareTo(other) == 0;
        }
        #endregion
        /// <summary>
        /// Key columns sort before the others. Within each group, names are ordered
        /// case-insensitively with invariant culture. For example, the key ID comes before the
        /// non-keys Alpha and beta, and Alpha comes before beta. A null argument sorts after this
        /// node.
        /// </summary>
        public int CompareTo([CanBeNull] TableAttributeNode other)
        {
            if (other == null)
            {
                return -1;
            }
            if (IsPrimaryKey == other.IsPrimaryKey)
            {
                return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
            }
            if (!IsPrimaryKey)
            {
                return 1;
            }
            return -1;
        }

        #region IWithParent Members/Explicit
        /// <summary>
        /// Gets or sets the parent object.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public IWithChildren Parent
        {
            get
            {
                return parent;
            }
            set
            {
                ReplaceParent(ref parent, value, MethodInfo.GetCurrentMethod().Name.Substring(4));
                // This flag must be updated on every parent change because Caption, Description,
                // MeasuringUnit and MeasuringUnitType all read it. Under a TableNode or
                // CommonTableNode those properties read as null and their setters are ignored. The
                // flag is set after ReplaceParent, so listeners notified inside ReplaceParent
                // still see the previous flag.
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

        public bool Contains(IWithParent item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            if (item is RelationNode)
                return Contains((RelationNode) item);

            return false;
        }
        #endregion

        #region IWithChildren Members/Explicit
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
                throw new ArgumentNullException(nameof(itemType));

            if (typeof (RelationNode).IsAssignableFrom(itemType))
                return Relations;

            // Item types this node does not own get an empty array rather than null.
            return new IWithParent[0];
        }

        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            if (item is RelationNode)
                return DeleteChild((RelationNode) item);

            // Relations are the only children this node can delete. Other types are rejected
            // instead of returning false.
            throw new NotSupportedException();
        }
        #endregion

        #region IWithChildren.typed relation members/Explicit
        public bool Contains([NotNull] RelationNode item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            return Relations.Contains(item);
        }

        public bool DeleteChild([NotNull] RelationNode item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            return Relations.Remove(item);
        }
        #endregion

        #region IEquatable<string> Members
        /// <summary>
        /// Unlike Equals(TableAttributeNode), this comparison is ordinal and case-sensitive. Names
        /// are upper-cased on assignment, so a mixed-case argument does not match.
        /// </summary>
        public bool Equals([CanBeNull] string other)
        {
            return string.Equals(Name, other);
        }
        #endregion

        /// <summary>
        /// Sets specific values to be set for creation messages to pass IM API validation.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // A node marked for deletion keeps its real name, because the name identifies the
            // column to remove. Every other node gets a random name that is within limits, from
            // ATTR_1 to ATTR_999999, so it passes validation.
            if (Operation != StructureOperation.Delete)
            {
                Name = $"ATTR_{randomGeneratorForDefaultValues.Next(1, 999999)}";
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="IAttribute"/> from the specified table attribute.
        /// </summary>
        /// <param name="schemaInfo">The IM server schema information.</param>
        [NotNull]
        public IAttribute ConvertToDalInstance([NotNull] ISchemaInfo schemaInfo)
        {
            if (schemaInfo == null)
            {
                throw new ArgumentNullException(nameof(schemaInfo));
            }

            // A RowID column has no creatable definition, so it is refused before any size or
            // default is worked out.
            if (Type == DataType.RowID)
            {
                throw new InvalidOperationException("An attribute of type RowID can't be converted to a DAL instance.");
            }

            int? length = null;
            int? precision = null;
            int? scale = null;

            // We cannot use the IAttribute instance because it is readonly and it is based on the database information.
            // So, we need to build it from scratch.
            DataTypeDecoration decoration = Attribute.GetDataTypeDecoration(Type);
            if ((decoration & DataTypeDecoration.Length) > 0)
            {
                length = Length;
            }

            if ((decoration & DataTypeDecoration.Precision) > 0)
            {
                precision = Precision;
            }

            if ((decoration & DataTypeDecoration.Scale) > 0)
            {
                scale = Scale;
            }

            object defaultVal;
            // A TimeStampType default is a symbolic server function rather than a literal. It is
            // resolved through schemaInfo into the server's time stamp object so the database
            // column gets the matching function default.
            if (Default is TimeStampType)
            {
                defaultVal = schemaInfo.GetServerTimeStamp((TimeStampType)Default);
            }
            else
            {
                defaultVal = Default;
            }

            return schemaInfo.CreateAttribute(Name, Nullable, Type, precision, scale, length, defaultVal);
        }
    }
}
