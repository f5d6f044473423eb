using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Label definition node.
    /// </summary>
    [Serializable]
    [XmlType("LabelDefNode")]
    [DebuggerDisplay("Label Def: Id = {Id}, Name = {Name}; Op={Operation,nq}")]
    public partial class LabelDefNode : StructureNode, IWithParent
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the Autodesk.Map.IM.Update.Xml.LabelDefNode class.
        /// </summary>
        public LabelDefNode()
        {
            // Id -1 marks a definition with no id yet; CompareTo and GetHashCode treat every id
            // below 1 the same way.
            id = -1;
            active = true;
            horizontalAlignment = LabelDefHorizontalAlignment.CENTER;
            verticalAlignment = LabelDefVerticalAlignment.MID;
        }
        #endregion

        #region Serialization-Methods

        /// <summary>
        /// Copy constructor for generic serialization mechanism.
        /// </summary>
        /// <param name="info">
        /// serialization info
        /// </param>
        /// <param name="context">
        /// streaming context
        /// </param>
        protected LabelDefNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }
        #endregion // Serialization-Methods

        #region Atributes

        /// <summary>
        /// ID of the label definition.
        /// </summary>
        [XmlAttribute]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        public long Id
        {
            get
            {
                return id;
            }
            set
            {
                // The property name passed for change notification is taken from the setter method
                // name with its prefix cut off, so renaming the property changes the reported name
                // too.
                base.ReplaceValue(ref id, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool NameSpecified
        {
            // The name element is written only when the resource element says it needs
            // serialization, not whenever it exists.
            get { return Name.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [NotNull]
        [XmlElement("Name")]
        public ResourceElement Name
        {
            get
            {
                // The getter never returns null: it creates an empty ResourceElement on first
                // access and wires the change handler, which is what lets NameSpecified and the
                // comparisons read Name without a null check.
                if (name == null)
                    ReplaceResourceElement(ref name, new ResourceElement(), Name_PropertyChanged);

                return name;
            }
            set
            {
                ReplaceResourceElement(ref name, value, Name_PropertyChanged, null, NAME_ELEMENT_NAME);
            }
        }
        #endregion // Attributes

        #region Properties

        /// <summary>
        /// Configures label active or not.
        /// </summary>
        [XmlAttribute]
        public bool Active
        {
            get { return active; }
            set { ReplaceValue(ref active, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH)); }
        }

        /// <summary>
        /// whether automatically show label
        /// </summary>
        [XmlAttribute]
        public bool AutoLabel
        {
            get
            {
                return autoLabel;
            }
            set
            {
                base.ReplaceValue(ref autoLabel, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Sets the absolute X offset to the feature when creating a label
        /// </summary>
        [XmlAttribute]
        public double AbsoluteOffsetX
        {
            get
            {
                return absoluteOffsetX;
            }
            set
            {
                base.ReplaceValue(ref absoluteOffsetX, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Sets the absolute Y offset to the feature when creating a label
        /// </summary>
        [XmlAttribute]
        public double AbsoluteOffsetY
        {
            get
            {
                return absoluteOffsetY;
            }
            set
            {
                base.ReplaceValue(ref absoluteOffsetY, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Sets the relative X offset to the feature when creating a label
        /// </summary>
        [XmlAttribute]
        public double RelativeOffsetX
        {
            get
            {
                return relativeOffsetX;
            }
            set
            {
                base.ReplaceValue(ref relativeOffsetX, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Sets the relative Y offset to the feature when creating a label
        /// </summary>
        [XmlAttribute]
        public double RelativeOffsetY
        {
            get
            {
                return relativeOffsetY;
            }
            set
            {
                base.ReplaceValue(ref relativeOffsetY, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Config label select stmt.
        /// </summary>
        [XmlElement]
        [CanBeNull]
        public string SelectStatement
        {
            get
            {
                return selectStatement;
            }
            set
            {
                ReplaceValue(ref selectStatement, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Only for XML serializer.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool ExampleSpecified
        {
            // Example is written to XML only when it has text, so null and empty both leave the
            // element out.
            get { return !string.IsNullOrEmpty(Example); }
            set { }
        }

        /// <summary>
        /// The label text example. This text is shown in edit dialogs.
        /// </summary>
        [XmlElement]
        [CanBeNull]
        public string Example
        {
            get
            {
                return example;
            }
            set
            {
                ReplaceValue(ref example, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Config label placement along line.
        /// </summary>
        [XmlAttribute]
        public int PositionAlongObject
        {
            get
            {
              return positionAlongObject;
            }
            set
            {
              base.ReplaceValue(ref positionAlongObject, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Config horizontal alignment.
        /// </summary>
        [XmlAttribute]
        [TypeConverter(typeof(Tools.Localization.LocalizedEnumConverter))]
        [Editor(typeof(Tools.Localization.LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CanBeNull]
        public LabelDefHorizontalAlignment HorizontalAlignment
        {
            get
            {
                return horizontalAlignment;
            }
            set
            {
                base.ReplaceValue(ref horizontalAlignment, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Config vertical alignment.
        /// </summary>
        [XmlAttribute]
        [TypeConverter(typeof(Tools.Localization.LocalizedEnumConverter))]
        [Editor(typeof(Tools.Localization.LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CanBeNull]
        public LabelDefVerticalAlignment VerticalAlignment
        {
            get
            {
                return verticalAlignment;
            }
            set
            {
                base.ReplaceValue(ref verticalAlignment, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// The angle at which the labels text is drawn in radians.
        /// </summary>
        [XmlAttribute]
        public double Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                base.ReplaceValue(ref orientation, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// If set to false, Absolute Orientation is used. If set to true, Relative Orientation is used
        /// </summary>
        [XmlAttribute]
        public bool IsRelativeOrientation
        {
            get
            {
                return isRelativeOrientation;
            }
            set
            {
                base.ReplaceValue(ref isRelativeOrientation, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Indicates whether the application should ask the user to define the label's position.
        /// </summary>
        [XmlAttribute]
        public bool UserSelectsPosition
        {
            get
            {
                return userSelectsPosition;
            }
            set
            {
                base.ReplaceValue(ref userSelectsPosition, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Indicates that whether the text string is to be null in all instances of this definition.
        /// </summary>
        [XmlAttribute]
        public bool OverwriteLabelTextWithNull
        {
            get
            {
                return overwriteLabelTextWithNull;
            }
            set
            {
                base.ReplaceValue(ref overwriteLabelTextWithNull, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Only for XML serializer.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool ScaleSelectStatementSpecified
        { get { return !string.IsNullOrEmpty(ScaleSelectStatement); } set { } }

        /// <summary>
        /// Configures scale select stmt
        /// </summary>
        [XmlElement]
        [CanBeNull]
        public string ScaleSelectStatement
        {
            get
            {
                return scaleSelectStatement;
            }
            set
            {
                ReplaceValue(ref scaleSelectStatement, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }
        /// <summary>
        /// Configures scaling.
        /// </summary>
        [XmlAttribute]
        public bool Scale
        {
            get
            {
                return scale;
            }
            set
            {
                base.ReplaceValue(ref scale, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Prefix for label value.
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string Prefix
        {
            get
            {
                return prefix;
            }
            set
            {
                ReplaceValue(ref prefix, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Suffix for label value.
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string Suffix
        {
            get
            {
                return suffix;
            }
            set
            {
                ReplaceValue(ref suffix, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Configures label readible/always upright.
        /// </summary>
        [XmlAttribute]
        public bool TextReadable
        {
            get
            {
                return textReadable;
            }
            set
            {
                base.ReplaceValue(ref textReadable, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Select statement for the label geometry.
        /// </summary>
        [XmlElement]
        [CanBeNull]
        public string GeomSelectStatement
        {
            get
            {
                return geomSelectStatement;
            }
            set
            {
                ReplaceValue(ref geomSelectStatement, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }
        #endregion // Properties

        #region StructureNode implementation

        /// <summary>
        /// Deletes Label definition from LabelFeatureClass.
        /// </summary>
        public override bool Delete()
        {
            // A detached definition has nothing to remove it from, so deletion reports failure
            // instead of throwing.
            if (Parent == null)
                return false;

            return Parent.DeleteChild(this);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// CompareTo implementation for internal sorting
        /// (e.g. along references in validation).
        /// </summary>
        /// <param name="other">
        /// Target, with which this one should be compared with.
        /// </param>
        /// <returns>
        /// An Integer that indicates the relationship of comparison
        /// </returns>
        public override int CompareTo(StructureNode other)
        {
            var otherAsParent = other as LabelDefNode;
            // Any node that is not a LabelDefNode, and null, sort after this one, so a
            // LabelDefNode always precedes other node kinds.
            return otherAsParent == null ? -1 : CompareTo(otherAsParent);
        }

        /// <summary>
        /// Serves as a hash function for the label definition node.
        /// </summary>
        /// A hash code for the current LabelDefNode.
        public override int GetHashCode()
        {
            // Kept consistent with CompareTo: a positive id alone identifies the node, otherwise
            // the name is mixed with the hash of -1. Two unsaved nodes with equal names therefore
            // hash alike, matching Equals.
            if (Id >= 1)
                return Id.GetHashCode();

            var hashCode = (-1).GetHashCode();
            hashCode ^= Name.GetHashCode();
            return hashCode;
        }
        #endregion // Overrides

        #region Connecting to GUI

        private void Name_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // A change inside the nested resource element is reported as a change of this node's
            // Name property.
            OnPropertyChanged(NAME_ELEMENT_NAME);
        }

        /// <summary>
        /// Returns true if both item have the same content.
        /// </summary>
        /// <param name="other">
        /// LabelDefNode item, which should be checked if it has same content or not.
        /// </param>
        /// <returns>
        /// True, if otherItem has the same content; false otherwise.
        /// </returns>
        public bool Equals([CanBeNull] LabelDefNode other)
        {
            // Equality is defined by CompareTo rather than by content, so two nodes with the same
            // id but different texts or offsets count as equal.
            return 0 == CompareTo(other);
        }

        /// <summary>
        /// Compares the current LabelDefNode to another given LabelDefNode.
        /// </summary>
        /// <param name="other">
        /// LabelDefNode, which should be compared to current one, or null
        /// </param>
        /// <returns>
        /// -1 if <paramref name="other"/> is null; otherwise the comparison of the ids,
        /// or of the names if neither node has a valid id.
        /// </returns>
        public int CompareTo([CanBeNull] LabelDefNode other)
        {
            if (other == null)
                return -1;

            var id = Id < 1 ? -1 : Id;
            var otherId = other.Id < 1 ? -1 : other.Id;
            var compareById = id.CompareTo(otherId);
            // Ids below 1 are folded to -1, so any two unsaved nodes compare equal by id. Names
            // decide only when both ids are unset; for example ids 0 and -5 both become -1 and
            // fall through to the names, while ids 0 and 7 give -1 versus 7 and stop at the id
            // comparison.
            return compareById != 0 || id >= 1 || otherId >= 1
                ? compareById
                : Name.CompareTo(other.Name);
        }

        #endregion // Connecting to GUI

        #region Child parent interface implementations

        /// <summary>
        /// Parent of label definition.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public FeatureClassNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                base.ReplaceParent(ref parent, value, MethodInfo.GetCurrentMethod().Name.Substring(METHOD_PREFIX_LENGTH));
            }
        }

        /// <summary>
        /// Gets or sets Label definition's parent.
        /// </summary>
        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                // The cast throws InvalidCastException when the given parent is not a
                // FeatureClassNode; null passes through and detaches.
                Parent = (FeatureClassNode)value;
            }
        }

        #endregion // Child parent interface implementations

        #region StructureNode implementations

        /// <summary>
        /// Initializes this LabelDefinition with random, but valid values.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their values, because only the key is needed to
            // delete them.
            if (Operation == StructureOperation.Delete)
                return;

            // An existing valid name is kept; only an empty or failing name is replaced by a
            // random one.
            if (!Name.ContainsText || Name.ValidateNode(null).ValidationFailed)
                Name.Text = "LABEL_DEF_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
            // The random id is at least 10000, so it is always positive and is used by CompareTo
            // and GetHashCode instead of the name.
            Id = XmlUpdateNode.randomGeneratorForDefaultValues.Next(10000, 999999);
        }
        #endregion  // StructureNode implementations

    }
}
