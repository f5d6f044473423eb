using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Provides the label preperties of a label feature core class.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Label Def: Id = {Id}, Name = {Name}; Op={Operation,nq}")]
    [XmlType("LabelDefNode")]
    public class LabelDefNode : StructureNode, IWithParent
    {
        private FeatureClassNode parent;
        private LabelDefHorizontalAlignment horizontalAlignment = LabelDefHorizontalAlignment.Center;
        private LabelDefVerticalAlignment verticalAlignment = LabelDefVerticalAlignment.Halfline;
        private ResourceElement name;
        private bool active = true;
        private bool autoLabel;
        private bool isRelativeOrientation;
        private bool overwriteLabelTextWithNull;
        private bool scale;
        private bool textReadable;
        private bool userSelectsPosition;
        private const string NAME_ELEMENT_NAME = "Name";
        private double absoluteOffsetX;
        private double absoluteOffsetY;
        private double orientation;
        private double relativeOffsetX;
        private double relativeOffsetY;
        private int positionAlongObject;
        private long id = -1;
        private string example;
        private string geomSelectStatement;
        private string prefix;
        private string scaleSelectStatement;
        private string selectStatement;
        private string suffix;

        #region Constructors

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public LabelDefNode()
        {
            // Id -1 marks a definition with no assigned id yet; CompareTo and GetHashCode treat
            // any id below 1 the same way and fall back to the name.
            id = -1;
            // A new definition starts active with centered alignment on both axes, so it is usable
            // without further setup.
            active = true;
            horizontalAlignment = LabelDefHorizontalAlignment.Center;
            verticalAlignment = LabelDefVerticalAlignment.Halfline;
        }

        #endregion

        /// <inheritdoc />
        protected LabelDefNode([NotNull] SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
            // The defaults of the public constructor are field initializers here, as they must be
            // in place before the base constructor restores the stored values; keep both in sync
            // when a default changes.
        }

        #region Public members

        /// <summary>
        /// Gets or sets the id of this label definition, which is unique within the label table.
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
                ReplaceValue(ref id, value, nameof(Id));
            }
        }

        /// <summary>
        /// This property is only used to tell the serializer whether the <see cref="Name"/> property should be serialized to
        /// the output file
        /// with an element or not. This is necessary because <see cref="Name"/> is of type <see cref="ResourceElement"/>.
        /// </summary>
        /// <seealso cref="Name"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool NameSpecified
        {
            // The Name getter creates an empty ResourceElement on first access, so this check
            // never sees null and never fails on a fresh node.
            get { return Name.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Gets or sets the name. Setting a value will replace the existing
        /// value with the given value and fire a change event next time <see cref="IPropertyChangeNotifyingElement.SubmitChanges" />
        /// will be called.
        /// </summary>
        [XmlElement("Name")]
        [NotNull]
        public ResourceElement Name
        {
            get
            {
                // Lazily creating the element through ReplaceResourceElement also hooks
                // Name_PropertyChanged, so later edits to the text still raise a change for this
                // node.
                if (name == null)
                {
                    ReplaceResourceElement(ref name, new ResourceElement(), Name_PropertyChanged, "Name", null);
                }

                return name;
            }
            set
            {
                // Replacing the element swaps the change handler to the new instance and reports
                // the change under NAME_ELEMENT_NAME.
                ReplaceResourceElement(ref name, value, Name_PropertyChanged, "Name", NAME_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this label definition is active or not. A label definition marked inactive
        /// will not be used anymore.
        /// </summary>
        [XmlAttribute]
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                ReplaceValue(ref active, value, nameof(Active));
            }
        }

        /// <summary>
        /// Gets or sets whether labeling eatures with this definition should be generated automatically.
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
                ReplaceValue(ref autoLabel, value, nameof(AutoLabel));
            }
        }

        /// <summary>
        /// Gets or sets the x-offset in Db units measured from the origin (lower left) of the feature. This value is
        /// not used if <see cref="PositionAlongObject"/> != 0.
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
                ReplaceValue(ref absoluteOffsetX, value, nameof(AbsoluteOffsetX));
            }
        }

        /// <summary>
        /// Gets or sets the y-offset in Db units measured from the origin (lower left) of the feature. This value is
        /// not used if <see cref="PositionAlongObject"/> != 0.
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
                ReplaceValue(ref absoluteOffsetY, value, nameof(AbsoluteOffsetY));
            }
        }

        /// <summary>
        /// Gets or sets the x-offset in percent of x-size of feature measured from the origin (lower left) of feature.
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
                ReplaceValue(ref relativeOffsetX, value, nameof(RelativeOffsetX));
            }
        }

        /// <summary>
        /// Gets or sets the y-offset in percent of y-size of feature measured from the origin (lower left) of feature.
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
                ReplaceValue(ref relativeOffsetY, value, nameof(RelativeOffsetY));
            }
        }

        /// <summary>
        /// Gets or sets the SELECT statement required to retrieve the label from the target feature class.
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
                ReplaceValue(ref selectStatement, value, nameof(SelectStatement));
            }
        }

        /// <summary>
        /// This property is only used to tell the serializer whether the <see cref="Example"/> property should be serialized
        /// to the output file
        /// with an element or not. This is necessary because <see cref="Example"/> is not guaranteed to be specified.
        /// </summary>
        /// <seealso cref="Example"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool ExampleSpecified
        {
            // Both null and empty count as unspecified, so an empty Example is written to the file
            // as no element at all.
            get { return !string.IsNullOrEmpty(Example); }
            set { }
        }
        /// <summary>
        /// Gets or sets an example value resulting from the <see cref="SelectStatement"/>.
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
                ReplaceValue(ref example, value, nameof(Example));
            }
        }

        /// <summary>
        /// Gets or sets a position along the simple object path. 0 = default; 20 = lower left; 50 = middle; 80 = upper right.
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
                ReplaceValue(ref positionAlongObject, value, nameof(PositionAlongObject));
            }
        }

        /// <summary>
        /// Gets or sets how a label text should be horizontally aligned to the specified position.
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public LabelDefHorizontalAlignment HorizontalAlignment
        {
            get
            {
                return horizontalAlignment;
            }
            set
            {
                ReplaceValue(ref horizontalAlignment, value, nameof(HorizontalAlignment));
            }
        }

        /// <summary>
        /// Gets or sets how a label text should be vertically aligned to the specified position.
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public LabelDefVerticalAlignment VerticalAlignment
        {
            get
            {
                return verticalAlignment;
            }
            set
            {
                ReplaceValue(ref verticalAlignment, value, nameof(VerticalAlignment));
            }
        }

        /// <summary>
        /// Gets or sets the orientation as radian (if IsRelativeOrientation == False) or degree (if IsRelativeOrientation == True)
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
                ReplaceValue(ref orientation, value, nameof(Orientation));
            }
        }

        /// <summary>
        /// Gets or sets wether the orientation specifies a relative rotation or an absolut one.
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
                ReplaceValue(ref isRelativeOrientation, value, nameof(IsRelativeOrientation));
            }
        }

        /// <summary>
        /// Gets or sets whether a user should be able to select the label position with the mouse or not.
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
                ReplaceValue(ref userSelectsPosition, value, nameof(UserSelectsPosition));
            }
        }

        /// <summary>
        /// Gets or sets whether the label text should be overwritten with NULL.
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
                ReplaceValue(ref overwriteLabelTextWithNull, value, nameof(OverwriteLabelTextWithNull));
            }
        }

        /// <summary>
        /// This property is only used to tell the serializer whether the <see cref="ScaleSelectStatement"/> property should
        /// be serialized to the output file
        /// with an element or not. This is necessary because <see cref="ScaleSelectStatement"/> is not guaranteed to be
        /// specified.
        /// </summary>
        /// <seealso cref="ScaleSelectStatement"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool ScaleSelectStatementSpecified
        {
            // As with Example, an empty statement is not written, which means it reads back as
            // null rather than as an empty string.
            get { return !string.IsNullOrEmpty(ScaleSelectStatement); }
            set { }
        }

        /// <summary>
        /// Gets or sets an sql statement to determine labeling scale against a specified model feature class.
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
                ReplaceValue(ref scaleSelectStatement, value, nameof(ScaleSelectStatement));
            }
        }

        /// <summary>
        /// Gets or sets whether scale is precomputed or not.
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
                ReplaceValue(ref scale, value, nameof(Scale));
            }
        }

        /// <summary>
        /// Gets or sets a prefix for labeling values. Use Unicode string for text indicator (like '\0x0032' superscript two).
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
                ReplaceValue(ref prefix, value, nameof(Prefix));
            }
        }

        /// <summary>
        /// Gets or sets a suffix for labeling values.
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
                ReplaceValue(ref suffix, value, nameof(Suffix));
            }
        }

        /// <summary>
        /// Gets or sets whether textreading is enabled or not.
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
                ReplaceValue(ref textReadable, value, nameof(TextReadable));
            }
        }

        /// <summary>
        /// Gets or sets the statement that is used to get the geometries where labels should be placed.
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
                ReplaceValue(ref geomSelectStatement, value, nameof(GeomSelectStatement));
            }
        }

        #endregion

        #region Public overrides

        /// <inheritdoc/>
        public override bool Delete()
        {
            // A detached definition has no table to remove it from, so the result is false and
            // nothing changes.
            if (Parent == null)
                return false;

            return Parent.DeleteChild(this);
        }

        /// <inheritdoc cref="object.Equals(object)"/>
        public override int CompareTo(StructureNode other)
        {
            // A node of any other type sorts before this one and never compares equal to it.
            var typedOther = other as LabelDefNode;
            if (typedOther == null)
                return -1;

            return CompareTo(typedOther);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            int hashCode;

            // An unassigned id (below 1) is normalized to -1 and then mixed with the name hash,
            // matching CompareTo, where such nodes are told apart only by name.
            if (Id < 1)
            {
                hashCode = (-1).GetHashCode();
            }
            else
            {
                // With a real id the name is left out, because CompareTo also ignores the name
                // once either id is at least 1.
                hashCode = Id.GetHashCode();
                return hashCode;
            }

            hashCode ^= Name.GetHashCode();

            return hashCode;
        }

        #endregion

        private void Name_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(NAME_ELEMENT_NAME);
        }

        #region IEquatable<LabelDefNode>, IComparable<LabelDefNode>

        /// <inheritdoc cref="object.Equals(object)"/>
        public bool Equals([CanBeNull] LabelDefNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <inheritdoc cref="object.Equals(object)"/>
        public int CompareTo([CanBeNull] LabelDefNode other)
        {
            if (other == null)
                return -1;

            // Ids below 1 all collapse to -1; for example 0 and -5 compare equal here, while 0
            // against 7 gives -1 against 7.
            var idzToCompare = Id < 1 ? -1 : Id;
            var idzTarget = other.Id < 1 ? -1 : other.Id;
            var comparisonResult = idzToCompare.CompareTo(idzTarget);

            // Name decides only when both ids are unassigned; if one side has a real id, the id
            // comparison is final even when it returns 0.
            if ((comparisonResult != 0) || (Id >= 1) || (other.Id >= 1))
                return comparisonResult;

            return Name.CompareTo(other.Name);
        }

        #endregion

        #region IWithParent members

        /// <summary>
        /// Gets or sets the parent node.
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
                ReplaceParent(ref parent, value, "Parent");
            }
        }

        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            // The cast throws InvalidCastException when the new parent is not a FeatureClassNode;
            // null passes through.
            set { Parent = (FeatureClassNode)value; }
        }

        #endregion

        #region Public specific methods

        /// <inheritdoc/>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their values, since only their identity matters for
            // the delete.
            if (Operation == StructureOperation.Delete)
                return;

            // An existing valid name is kept; only a missing or invalid one is replaced with a
            // generated name such as LABEL_DEF_4711.
            if ((!Name.ContainsText) ||
                Name.ValidateNode().ValidationFailed)
            {
                Name.Text = "LABEL_DEF_" + randomGeneratorForDefaultValues.Next(1, 999999);
            }

            // The id is always regenerated, in the range 10000 to 999998, as Next excludes its
            // upper bound. Ids are not checked against the table, so two nodes can receive the
            // same value.
            Id = randomGeneratorForDefaultValues.Next(10000, 999999);
        }

        #endregion

    }
}
