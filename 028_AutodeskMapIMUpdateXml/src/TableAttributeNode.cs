using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This class describes the attribute's infos that stored in a table.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("TableAttribute: {Name}, {Type,nq}; Op={Operation,nq}")]
    public class TableAttributeNode : StructureNode, IConvertibleToDal<IAttribute>, IWithParent, IWithParent<TableNode>, IWithParent<FeatureClassNode>, IWithParent<CommonNode>, IWithChildren, IEquatable<string>
    {
        private const string IS_PRIMARY_KEY_ATTRIBUTE_NAME = "IsPrimaryKey";
        private const string NAME_ATTRIBUTE_NAME = "Name";

        #region fields

        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        private string name;
        private bool isPrimaryKey;
        private DataType type = DataType.Varchar2;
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

        #endregion fields

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Update.Xml.TableAttributeNode"/> class.
        /// </summary>
        public TableAttributeNode()
        {
            type = DataType.Varchar2;
            nullable = true;
            // The collection is created through the property setter so the change handler is
            // attached; the serialization constructor skips this, so Relations stays null until
            // assigned there.
            Relations = new ObservableCollection<RelationNode>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Update.Xml.TableAttributeNode"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected TableAttributeNode([NotNull] SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The defaults of the parameterless constructor (a nullable varchar) are field
            // initializers, which run before the base constructor restores the stored values.
        }

        #endregion constructors

        #region Name

        /// <summary>
        /// Attribute's name
        /// </summary>
        [XmlAttribute("Name")]
        [CanBeNull]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
        public string Name
        {
            get => this.name;
            // The name is normalized to upper case, so names compare equal in the diff regardless
            // of the case used in the XML.
            set => this.ReplaceValue(ref this.name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
        }

        #endregion Name

        #region IsPrimaryKey

        /// <summary>
        /// Flag indicating whether the attributes is primary key or not
        /// </summary>
        [XmlIgnore]
        public bool IsPrimaryKey
        {
            get => this.isPrimaryKey;
            set => this.ReplaceValue(ref this.isPrimaryKey, value, IS_PRIMARY_KEY_ATTRIBUTE_NAME);
        }

        /// <summary>
        /// Element that represents IsPrimaryKey
        /// </summary>
        [XmlAttribute("IsPrimaryKey")]
        [CanBeNull]
        [DiffIgnore]
        [Browsable(false)]
        public string IsPrimaryKeyElement
        {
            // False is written as a missing attribute rather than "false", keeping XML output
            // small; the setter maps a missing or empty attribute back to false.
            get => this.IsPrimaryKey ? XmlConvert.ToString(this.IsPrimaryKey) : null;
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    this.IsPrimaryKey = XmlConvert.ToBoolean(value);
                    return;
                }

                this.IsPrimaryKey = false;
            }
        }

        #endregion IsPrimaryKey

        #region Type

        /// <summary>
        /// Attribute's type
        /// </summary>
        [XmlAttribute]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public DataType Type
        {
            get => this.type;
            set => this.ReplaceValue(ref this.type, value, "Type");
        }

        #endregion Type

        #region Precision

        /// <summary>
        /// True if precision is needed
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool PrecisionSpecified
        {
            // The serializer writes Precision only when the data type uses precision, so the
            // stored value is ignored for types that don't. The empty setter lets the XML
            // serializer assign the flag without effect.
            get => (Attribute.GetDataTypeDecoration(this.Type) & DataTypeDecoration.Precision) > 0;
            set { }
        }

        /// <summary>
        /// Attribute's precision
        /// </summary>
        [XmlAttribute]
        public int Precision
        {
            get => this.precision;
            set => this.ReplaceValue(ref this.precision, value, "Precision");
        }

        #endregion Precision

        #region Scale

        /// <summary>
        /// True if scale is needed
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool ScaleSpecified
        {
            get => (Attribute.GetDataTypeDecoration(this.Type) & DataTypeDecoration.Scale) > 0;
            set { }
        }

        /// <summary>
        /// Attribute's scale.
        /// </summary>
        [XmlAttribute]
        public int Scale
        {
            get => this.scale;
            set => this.ReplaceValue(ref this.scale, value, "Scale");
        }

        #endregion Scale

        #region Length

        /// <summary>
        /// True if length is needed
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool LengthSpecified
        {
            get => (Attribute.GetDataTypeDecoration(this.Type) & DataTypeDecoration.Length) > 0;
            set { }
        }

        /// <summary>
        /// Attribute's length
        /// </summary>
        [XmlAttribute]
        public int Length
        {
            get => this.length;
            set => this.ReplaceValue(ref this.length, value, "Length");
        }

        #endregion Length

        #region MeasuringUnitType

        /// <summary>
        /// Gets or sets the type of the unit.
        /// </summary>
        /// <value>The metrical unit.</value>
        [XmlIgnore]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public MeasuringUnitType? MeasuringUnitType
        {
            get
            {
                // Attributes of a plain table or common table have no unit information, so the
                // getter reports null even when a value was stored before the parent was assigned.
                if (this.isParentSimpleTableNode)
                {
                    return null;
                }

                return this.measuringUnitType;
            }

            set
            {
                // Writes are dropped without a warning while the parent is a plain table, so
                // values read from XML before the parent is set are kept but values set afterwards
                // are lost.
                if (this.isParentSimpleTableNode)
                {
                    return;
                }

                // The unit type and the concrete unit exclude each other: setting one to a value
                // clears the other. Setting null does not clear the other, which keeps the mutual
                // clearing from recursing forever.
                this.ReplaceValue(ref this.measuringUnitType, value, "MeasuringUnitType");
                if (value.HasValue)
                {
                    this.MeasuringUnit = null;
                }
            }
        }

        /// <summary>
        /// The element that represents MeasuringUnitType
        /// </summary>
        [XmlElement("MeasuringUnitType")]
        [CanBeNull]
        [DiffIgnore]
        [Browsable(false)]
        public string MeasuringUnitTypeElement
        {
            get => this.MeasuringUnitType.HasValue ? this.MeasuringUnitType.Value.ToString() : null;
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.MeasuringUnitType = null;
                    return;
                }

                this.MeasuringUnitType = (MeasuringUnitType)Enum.Parse(typeof(MeasuringUnitType), value);
            }
        }

        #endregion MeasuringUnitType

        #region MeasuringUnit

        /// <summary>
        /// Gets or sets the measuring unit.
        /// </summary>
        /// <value>The measuring unit.</value>
        [XmlIgnore]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public MeasuringUnit? MeasuringUnit
        {
            get
            {
                if (this.isParentSimpleTableNode)
                {
                    return null;
                }

                return this.measuringUnit;
            }

            set
            {
                if (this.isParentSimpleTableNode)
                {
                    return;
                }

                this.ReplaceValue(ref this.measuringUnit, value, "MeasuringUnit");
                // Mirrors the unit type setter; only a non-null unit clears the unit type, so the
                // two setters never call each other more than once.
                if (value.HasValue)
                {
                    this.MeasuringUnitType = null;
                }
            }
        }

        /// <summary>
        /// The element that represents measuring unit
        /// </summary>
        [XmlElement("MeasuringUnit")]
        [CanBeNull]
        [DiffIgnore]
        [Browsable(false)]
        public string MeasuringUnitElement
        {
            get => this.MeasuringUnit.HasValue ? this.MeasuringUnit.Value.ToString() : null;
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.MeasuringUnit = null;
                    return;
                }

                this.MeasuringUnit = (MeasuringUnit)Enum.Parse(typeof(MeasuringUnit), value);
            }
        }

        #endregion MeasuringUnit

        #region Default

        /// <summary>
        /// Attribute's default value
        /// </summary>
        [XmlIgnore]
        [CanBeNull]
        public object Default
        {
            get => this.defaultValue;
            set
            {
                // Convert.GetTypeCode returns Empty for null, so null is accepted as "no default";
                // only values whose type code is Object, i.e. non-primitive types, are rejected.
                var typeCode = Convert.GetTypeCode(value);
                if (typeCode == TypeCode.Object)
                {
                    throw new ArgumentException(
                        "Only simple types like string, Int32, etc are allowed as default values.", "value");
                }

                // A server timestamp is stored as its function type, so the default stays a simple
                // enum that serializes to XML and is turned back into a server timestamp by
                // ConvertToDalInstance.
                if (value is IServerTimeStamp serverTimeStamp)
                {
                    value = serverTimeStamp.FunctionType;
                }

                this.ReplaceValue(ref this.defaultValue, value, "Default");
            }
        }

        /// <summary>
        /// The element that represents Default
        /// </summary>
        [XmlElement("Default")]
        [CanBeNull]
        [DiffIgnore]
        [Browsable(false)]
        public object DefaultElement
        {
            // The timestamp enum is written as its name so the XML holds a readable token; other
            // defaults are written as-is.
            get => this.Default is TimeStampType ? this.Default.ToString() : this.Default;
            set
            {
                if (value is string)
                {
                    // Only date and datetime columns try to read the string as a timestamp
                    // keyword, case-insensitively; for any other type a string like "Now" stays a
                    // literal string.
                    switch (this.Type)
                    {
                        case DataType.DateTime:
                        case DataType.Date:
                            try
                            {
                                // The type must already be set for this branch to be taken, so the
                                // XML reader has to fill Type before the Default element; Type is
                                // an XML attribute and is read before child elements.
                                value = (TimeStampType)Enum.Parse(typeof(TimeStampType), (string)value, true);
                            }
                            catch (ArgumentException)
                            {
                                // value = value/custom string. => just do nothing.
                                break;
                            }

                            break;
                    }
                }

                this.Default = value;
            }
        }

        #endregion Default

        #region Caption

        /// <summary>
        /// True if Caption is needed
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public new bool CaptionSpecified
        {
            // Caption is written only for attributes that are not in a plain table, that actually
            // hold resource text, and when resources are not being stripped.
            get => !this.isParentSimpleTableNode && this.Caption is
                {
                    RequiresSerialization: true
                } && !StripResourcesOnSerialize;

            set { }
        }

        /// <summary>
        /// Attribute's Caption
        /// </summary>
        [XmlElement]
        [CanBeNull]
        public new ResourceElement Caption
        {
            get
            {
                if (this.isParentSimpleTableNode)
                {
                    return null;
                }

                // Reading the caption creates an empty resource element on first access and
                // subscribes to its changes, so the getter never returns null outside a plain
                // table.
                if (this.caption == null)
                {
                    this.ReplaceResourceElement(ref this.caption, new ResourceElement(), this.Caption_PropertyChanged, "Caption", null);
                }

                return this.caption;
            }

            set
            {
                if (this.isParentSimpleTableNode)
                {
                    // Setting a caption on an attribute of a plain table is rejected with a logged
                    // warning instead of an exception.
                    logger.Value.Warn(Properties.Resources.WarningCaptionCannotBeSetForAnAttributeInATable);
                    return;
                }

                // Replacing the element moves the change subscription to the new element so edits
                // inside it raise PropertyChanged for Caption.
                this.ReplaceResourceElement(ref this.caption, value, this.Caption_PropertyChanged, "Caption", "Caption");
            }
        }

        #endregion Caption

        #region Description

        /// <summary>
        /// True if Description is needed
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public new bool DescriptionSpecified
        {
            get => !this.isParentSimpleTableNode && this.Description is
                {
                    RequiresSerialization: true
                } && !StripResourcesOnSerialize;

            set { }
        }

        /// <summary>
        /// Attribute's description
        /// </summary>
        [XmlElement]
        [CanBeNull]
        public new ResourceElement Description
        {
            get
            {
                if (this.isParentSimpleTableNode)
                {
                    return null;
                }

                if (this.description == null)
                {
                    this.ReplaceResourceElement(ref this.description, new ResourceElement(), this.Description_PropertyChanged, "Description", null);
                }

                return this.description;
            }

            set
            {
                if (this.isParentSimpleTableNode)
                {
                    logger.Value.Warn(Properties.Resources.WarningDescriptionCannotBeSetForAnAttributeInATable);
                    return;
                }

                this.ReplaceResourceElement(ref this.description, value, this.Description_PropertyChanged, "Description", "Description");
            }
        }

        #endregion Description

        #region Nullable

        /// <summary>
        /// Flag indicating whether this attribute is nullable
        /// </summary>
        [XmlAttribute]
        public bool Nullable
        {
            get => this.nullable;
            set => this.ReplaceValue(ref this.nullable, value, "Nullable");
        }

        #endregion Nullable

        #region Relations

        /// <summary>
        /// True if Relation is needed
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool RelationsSpecified
        {
            // An empty relation list is left out of the XML entirely.
            get => this.Relations.Count > 0;
            set { }
        }

        /// <summary>
        /// Relation child nodes
        /// </summary>
        [XmlArray]
        [NotNull]
        public ObservableCollection<RelationNode> Relations
        {
            get => this.relations;
            [DelegationMethod]
            set => this.ReplaceCollection(ref this.relations, value, (sender, args) => this.OnRelationsCollectionChanged(args), "Relations");
        }

        /// <summary>
        /// Occurs when collection of relation node children changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler RelationsCollectionChanged;

        /// <summary>
        /// Call if collection of relationnode changed
        /// </summary>
        /// <param name="e">The event argument</param>
        private void OnRelationsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = this.RelationsCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Relations

        #region Private Methods

        /// <summary>
        /// Raise the Caption_PropertyChanged event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">PropertyChangedEventArgs as argument</param>
        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Caption");
        }

        /// <summary>
        /// Raise the Description_PropertyChanged event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">PropertyChangedEventArgs as argument</param>
        private void Description_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Description");
        }

        #endregion Private Methods

        #region Public methods

        /// <summary>
        /// Gets the full qualified name of the TableAttribute
        /// </summary>
        /// <returns>Full qualified name of the TableAttribute</returns>
        [NotNull]
        public string GetFullName()
        {
            return String.Format(CultureInfo.CurrentCulture, "{0}.{1}", this.GetParentName(), this.Name);
        }

        /// <summary>
        /// Gets the name of the parent element
        /// </summary>
        /// <returns>Parent element name</returns>
        [CanBeNull]
        private string GetParentName()
        {
            IWithChildren parent = this.Parent;
            if (parent == null)
            {
                return null;
            }

            if (parent is FeatureClassNode)
            {
                return ((FeatureClassNode)parent).Name;
            }

            if (parent is TableNode)
            {
                return ((TableNode)parent).Name;
            }
            if (parent is CommonNode)
            {
                return ((CommonNode)parent).Name;
            }

            // Only feature class, table and common parents carry a name here; any other parent
            // type makes GetFullName throw rather than produce a partial name.
            throw new InvalidOperationException(
                String.Format(
                    CultureInfo.CurrentCulture, "Parent.Name cannot be used on types with having a parent type of {0}",
                    parent.GetType().Name));
        }

        /// <summary>
        /// Attempts to remove this structure node from its parent
        /// </summary>
        /// <returns>Returns true, if the structure node has been removed, otherwise false.</returns>
        public override bool Delete()
        {
            if (this.Parent == null)
            {
                return false;
            }

            return this.Parent.DeleteChild(this);
        }

        #endregion Public methods

        #region StructureNode

        /// <summary>
        /// Compare with other nodes
        /// </summary>
        /// <param name="other">The other node</param>
        /// <returns>Compare result</returns>
        public override int CompareTo(StructureNode other)
        {
            // Any node that is not a table attribute sorts after this one.
            if (!(other is TableAttributeNode attributeNode))
            {
                return -1;
            }

            return this.CompareTo(attributeNode);
        }

        /// <summary>
        /// Get hash code for the current node
        /// </summary>
        /// <returns>HashCode</returns>
        public override int GetHashCode()
        {
            // Null and empty names share hash 0. The hash depends on the mutable name, so renaming
            // a node stored in a hash set or dictionary breaks lookup.
            if (String.IsNullOrEmpty(this.Name))
            {
                return 0;
            }

            return this.Name.GetHashCode();
        }

        #endregion StructureNode

        #region Properties

        /// <summary>
        /// Indicator if prev with new nod should always be compared
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public override bool AlwaysIncludeInDiffOutput => this.IsPrimaryKey;

        #endregion Properties

        #region IEquatable<TableAttributeNode> Members

        /// <summary>
        /// Determines if current node and the other node is equal
        /// </summary>
        /// <param name="other">The other node</param>
        /// <returns><c>true</c> if they are equal, otherwise <c>false</c></returns>
        public bool Equals([CanBeNull] TableAttributeNode other)
        {
            return this.CompareTo(other) == 0;
        }

        #endregion IEquatable<TableAttributeNode> Members

        #region IComparable<TableAttributeNode> Members

        /// <summary>
        /// Compares the current object with another object of the same type and returns an integer that indicates whether the
        /// current object precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// An object that indicates whether the current instance precedes, follows, or occurs in the same position in the
        /// sort order as <paramref name="other"/>.
        /// </returns>
        public int CompareTo([CanBeNull] TableAttributeNode other)
        {
            // A null other sorts after this node, so Equals(null) is false.
            if (other == null)
            {
                return -1;
            }

            // Primary keys sort before all other attributes; within each group names are compared
            // case-insensitively, e.g. "ID" before "NAME".
            if (this.IsPrimaryKey == other.IsPrimaryKey)
            {
                return String.Compare(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
            }

            if (!this.IsPrimaryKey)
            {
                return 1;
            }

            return -1;
        }

        #endregion IComparable<TableAttributeNode> Members

        #region IWithParent Members

        /// <summary>
        /// Gets or sets the parent
        /// </summary>
        /// <value>The parent.</value>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public IWithChildren Parent
        {
            get => this.parent;
            set
            {
                this.ReplaceParent(ref this.parent, value, "Parent");
                // The flag is recomputed on every parent change, so moving the node from a feature
                // class to a plain table silently hides units, caption and description, and moving
                // it back exposes the stored values again because the fields themselves are not
                // cleared.
                this.isParentSimpleTableNode = value is TableNode || value is CommonTableNode;
            }
        }

        TableNode IWithParent<TableNode>.Parent
        {
            get => this.Parent as TableNode;
            set => this.Parent = value;
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get => this.Parent as FeatureClassNode;
            set => this.Parent = value;
        }

        CommonNode IWithParent<CommonNode>.Parent
        {
            get => this.Parent as CommonNode;
            set => this.Parent = value;
        }

        /// <summary>
        /// Determines whether this object contains a child with the specified item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>
        /// 	<c>true</c> if the specified item is contained; otherwise <c>false</c>.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="item"/> is a null reference.</exception>
        public bool Contains(IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Only relation nodes can be children; any other item is reported as not contained
            // instead of throwing.
            return item is RelationNode && this.Contains((RelationNode)item);
        }

        /// <summary>
        /// Gets the collection for the specific type.
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="itemType"/> is a null reference.</exception>
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (typeof(RelationNode).IsAssignableFrom(itemType))
            {
                return this.Relations;
            }

            // Types other than relations get an empty array, so callers can iterate without null
            // checks.
            return new IWithParent[] { };
        }

        #endregion IWithParent Members

        #region IWithChildren Members

        /// <summary>
        /// Deletes the child.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is a null reference.</exception>
        /// <exception cref="NotSupportedException"><paramref name="item"/> is not of type RelationNode.</exception>
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item is RelationNode)
            {
                return this.DeleteChild((RelationNode)item);
            }

            // Only relation nodes can be removed from an attribute.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether this table attribute contains the specific relation node.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// 	<c>true</c> if the current collection contains item; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is a null reference.</exception>
        public bool Contains([NotNull] RelationNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return this.Relations.Contains(item);
        }

        /// <summary>
        /// Deletes the relation node.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>true if <paramref name="item"/> is successfully removed; otherwise, false. This method also returns false if <paramref name="item"/> was not found in the current collection.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is a null reference.</exception>
        public bool DeleteChild([NotNull] RelationNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return this.Relations.Remove(item);
        }

        #endregion IWithChildren Members

        #region IEquatable<string> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals([CanBeNull] string other)
        {
            // Unlike CompareTo this comparison is case-sensitive, although names set through the
            // property are already upper case.
            return Object.Equals(this.Name, other);
        }

        #endregion IEquatable<string> Members

        #region Overrides 

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            if (this.Operation == StructureOperation.Delete)
            {
                return;
            }

            // Validation test data gets a random name in the range ATTR_1 to ATTR_999998;
            // attributes marked for deletion keep their name so the delete still targets the right
            // column.
            this.Name = "ATTR_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }

        #endregion Overrides
        #region IConvertibleToDal<IAttribute> Members

        /// <summary>
        /// Converts to dal instance.
        /// </summary>
        /// <param name="schemaInfo"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="schemaInfo"/> is a null reference.</exception>
        [NotNull]
        public IAttribute ConvertToDalInstance([NotNull] ISchemaInfo schemaInfo)
        {
            if (schemaInfo == null)
            {
                throw new ArgumentNullException("schemaInfo");
            }

            // Row id columns are not created through the DAL attribute factory, so converting one
            // is an error.
            if (this.Type == DataType.RowID)
            {
                throw new InvalidOperationException("An attribute of type RowID can't be converted to a DAL instance.");
            }

            int? length = null;
            int? precision = null;
            int? scale = null;

            // Length, precision and scale are passed only when the data type uses them; otherwise
            // null is passed, whatever value the node holds.
            DataTypeDecoration dataTypeDecoration = Attribute.GetDataTypeDecoration(this.Type);
            if ((dataTypeDecoration & DataTypeDecoration.Length) > 0)
            {
                length = this.Length;
            }

            if ((dataTypeDecoration & DataTypeDecoration.Precision) > 0)
            {
                precision = this.Precision;
            }

            if ((dataTypeDecoration & DataTypeDecoration.Scale) > 0)
            {
                scale = this.Scale;
            }

            object defaultValue;

            // A timestamp keyword is turned into the database server's own timestamp expression;
            // other defaults go through unchanged.
            if (this.Default is TimeStampType)
            {
                defaultValue = schemaInfo.GetServerTimeStamp((TimeStampType)this.Default);
            }
            else
            {
                defaultValue = this.Default;
            }

            return schemaInfo.CreateAttribute(this.Name, this.Nullable, this.Type, precision, scale, length, defaultValue);
        }

        #endregion IConvertibleToDal<IAttribute> Members
    }
}
