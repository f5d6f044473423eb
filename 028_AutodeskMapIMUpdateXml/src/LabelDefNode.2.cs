/*
 * Holds one label definition belonging to a feature class node, with serializable settings whose
 * setters pass changes through the base class's Replace helpers so the base node handles change
 * notification. The Name resource element is created on first read, and edits inside it are raised
 * again as a change of the node's name element. Equality, ordering and hashing use the Id when it
 * is at least 1 and otherwise fall back to the name. The ...Specified properties tell the XML
 * serializer whether to write optional elements, and InitWithValidatingValues fills in a generated
 * name and Id unless the node is marked for deletion.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// represents a LabelDef node
    /// </summary>
    [Serializable, DebuggerDisplay("Label Def: Id = {Id}, Name = {Name}; Op={Operation,nq}"), XmlType("LabelDefNode")]
    public class LabelDefNode : StructureNode, IWithParent
    {
        /// <summary>
        /// c-tor
        /// </summary>
        public LabelDefNode()
        {
            // -1 marks the node as having no Id; CompareTo and GetHashCode treat any Id below 1 as
            // unassigned.
            id = -1;
            active = true;
            // New nodes start centered in both directions; the deserialization constructor leaves
            // these fields to the restored values.
            horizontalAlignment = LabelDefHorizontalAlignment.Center;
            verticalAlignment = LabelDefVerticalAlignment.Center;
        }

        #region Serialization

        /// <summary>
        /// c-tor for deserialization
        /// </summary>
        protected LabelDefNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }

        #endregion

        #region attributes

        /// <summary>
        /// Values below 1 count as unassigned, which switches comparison and hashing over to the
        /// name.
        /// </summary>
        [XmlAttribute, PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        public long Id
        {
            get { return id; }
            set { ReplaceValue(ref id, value, "Id"); }
        }

        /// <summary>
        /// compile time indicator to the XML serializer if a name element should be serialized
        /// </summary>
        [XmlIgnore, Obsolete("Only for XML serializer"), Browsable(false)]
        public bool NameSpecified 
        {
            // The Name getter never returns null, so this only asks the element whether it needs
            // writing.
            [UsedImplicitly]get { return Name.RequiresSerialization; }
            // The serializer may set this while reading; the value is ignored because it is always
            // derived from Name.
            set { /* ignored */ }
        }

        [XmlElement("Name"), NotNull]
        public ResourceElement Name
        {
            get
            {
                // Created on first read and wired to Name_PropertyChanged, so callers never get
                // null and edits to the text reach this node's listeners.
                if (name == null)
                {
                    ReplaceResourceElement(ref name,
                        new ResourceElement(), Name_PropertyChanged);
                }
                return name;
            }
            // The handler is passed again so a newly assigned element is also wired for
            // propagation; if the field ends up null, the getter puts an empty element in its
            // place on the next read.
            set { ReplaceResourceElement(ref name, value,
                Name_PropertyChanged, null , NAME_ELEMENT_NAME); }
        }

        [XmlAttribute]
        public bool Active
        {
            get { return active; }
            set { ReplaceValue(ref active, value, "Active"); }
        }


        [XmlAttribute]
        public bool AutoLabel
        {
            get { return autoLabel; }
            set { ReplaceValue(ref autoLabel, value, "AutoLabel"); }
        }

        [XmlAttribute]
        public double AbsoluteOffsetX
        {
            get { return absoluteOffsetX; }
            set { ReplaceValue(ref absoluteOffsetX, value, "AbsoluteOffsetX"); }
        }

        [XmlAttribute]
        public double AbsoluteOffsetY
        {
            get { return absoluteOffsetY; }
            set { ReplaceValue(ref absoluteOffsetY, value, "AbsoluteOffsetY"); }
        }

        [XmlAttribute]
        public double RelativeOffsetX
        {
            get { return relativeOffsetX; }
            set { ReplaceValue(ref relativeOffsetX, value, "RelativeOffsetX"); }
        }

        [XmlAttribute]
        public double RelativeOffsetY
        {
            get { return relativeOffsetY; }
            set { ReplaceValue(ref relativeOffsetY, value, "RelativeOffsetY"); }
        }

        [CanBeNull, XmlElement]
        public string SelectStatement
        {
            get { return selectStatement; }
            set
            {
                ReplaceValue(ref selectStatement, value, "SelectStatement");
            }
        }

        /// <summary>
        /// for Xml Serializer only: specifies wether to serialize sel stmt for example
        /// </summary>
        [XmlIgnore, Obsolete("Only for XML serializer"), Browsable(false)]
        public bool ExampleSpecified 
        {
            // Example is written only when it holds text; null and empty strings are both left
            // out.
            [UsedImplicitly] get { return !string.IsNullOrEmpty(Example); }
            set { /* xml ser */ }
        }

        [CanBeNull, XmlElement]
        public string Example
        {
            get { return example; }
            set
            {
                ReplaceValue(ref example, value, "Example");
            }
        }

        [XmlAttribute]
        public int PositionAlongObject
        {
            get { return positionAlongObject; }
            set { ReplaceValue(ref positionAlongObject, value, "PositionAlongObject"); }
        }

        /// <summary>
        /// The converter and editor show the enum values by their localized names in a property
        /// grid.
        /// </summary>
        [CanBeNull, XmlAttribute]
        [TypeConverter(typeof(LocalizedEnumConverter)), Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public LabelDefHorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { ReplaceValue(ref horizontalAlignment, value, "HorizontalAlignment"); }
        }

        [CanBeNull, XmlAttribute]
        [TypeConverter(typeof(LocalizedEnumConverter)), Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public LabelDefVerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set { ReplaceValue(ref verticalAlignment, value, "VerticalAlignment"); }
        }

        [XmlAttribute]
        public double Orientation
        {
            get { return orientation; }
            set { ReplaceValue(ref orientation, value, "Orientation"); }
        }

        [XmlAttribute]
        public bool IsRelativeOrientation
        {
            get { return isRelativeOrientation; }
            set { ReplaceValue(ref isRelativeOrientation, value, "IsRelativeOrientation"); }
        }

        [XmlAttribute]
        public bool UserSelectsPosition
        {
            get { return userSelectsPosition; }
            set { ReplaceValue(ref userSelectsPosition, value, "UserSelectsPosition"); }
        }

        [XmlAttribute]
        public bool OverwriteLabelTextWithNull
        {
            get { return overwriteLabelTextWithNull; }
            set { ReplaceValue(ref overwriteLabelTextWithNull, value, "OverwriteLabelTextWithNull"); }
        }

        [XmlIgnore, Browsable(false), Obsolete("Only for XML serializer")]
        public bool ScaleSelectStatementSpecified 
        {
            // A null or empty scale statement is left out of the XML, as with Example.
            get { return !string.IsNullOrEmpty(ScaleSelectStatement); }
            set { /* ignored; workaround for XML serializer */ }
        }

        [CanBeNull,
         XmlElement]
        public string ScaleSelectStatement
        {
            get { return scaleSelectStatement; }
            set
            {
                ReplaceValue(ref scaleSelectStatement, value, "ScaleSelectStatement");
            }
        }

        [XmlAttribute]
        public bool Scale
        {
            get { return scale; }
            set { ReplaceValue(ref scale, value, "Scale"); }
        }

        [CanBeNull, XmlAttribute]
        public string Prefix
        {
            get { return prefix; }
            set { ReplaceValue(ref prefix, value, "Prefix"); }
        }


        [CanBeNull, XmlAttribute]
        public string Suffix
        {
            get { return suffix; }
            set { ReplaceValue(ref suffix, value, "Suffix"); }
        }

        [XmlAttribute]
        public bool TextReadable
        {
            get { return textReadable; }
            set { ReplaceValue(ref textReadable, value, "TextReadable"); }
        }

        [CanBeNull, XmlElement]
        public string GeomSelectStatement
        {
            get { return geomSelectStatement; }
            set
            {
                ReplaceValue(ref geomSelectStatement, value, "GeomSelectStatement");
            }
        }
        #endregion

        public override bool Delete()
        {
            // A node without an owner has nothing to be removed from, so deletion reports failure.
            if (Parent == null)
                return false;

            // Removal is done by the owning feature class node, and its result is returned
            // unchanged.
            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other)
        {
            // Any node that is not a LabelDefNode, including null, gives -1, so this node sorts
            // before it.
            var labelDefNode = other as LabelDefNode;
            if (labelDefNode == null)
            {
                return -1;
            }
            return CompareTo(labelDefNode);
        }

        public override int GetHashCode()
        {
            // An assigned Id alone decides the hash, matching CompareTo, which ignores the name
            // once Ids are assigned.
            if (Id >= 1)
                return Id.GetHashCode();
            
           // Unassigned Ids all hash as -1 combined with the name, so Id 0 and Id -3 with equal
           // names hash alike, just as CompareTo calls them equal.
           int retval = (-1).GetHashCode();

            retval = retval ^ Name.GetHashCode();
            return retval;
        }

        /// <summary>
        /// propagate property change of the name
        /// </summary>
        void Name_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Raised under the name element's name, so a change to the text looks like a change of
            // this node's Name.
            OnPropertyChanged(NAME_ELEMENT_NAME);
        }

        #region sorting support

        /// <summary>
        /// Equality is CompareTo returning 0, so null is never equal, because CompareTo gives -1
        /// for it.
        /// </summary>
        public bool Equals([CanBeNull] LabelDefNode other)
        {
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull] LabelDefNode other)
        {
            if (other == null)
                return -1;

            // first compare by id or by content
            var id1 = Id < 1 ? -1 : Id;
            var id2 = other.Id < 1 ? -1 : other.Id;
            
            // Ids below 1 are all mapped to -1 first. For example, Id 0 against Id -5 gives -1
            // against -1, which is equal, and Id 7 against Id 0 gives 7 against -1, so nodes with
            // an assigned Id sort after unassigned ones.
            int compareValue = id1.CompareTo(id2);

            // if both have no id fall back to name
            if (compareValue == 0 && Id < 1 && other.Id < 1)
            {
                // The name breaks the tie only when neither Id is assigned; two nodes with the
                // same assigned Id are equal whatever their names.
                compareValue = Name.CompareTo(other.Name);
            }
            return compareValue;
        }
        #endregion

        #region WithParent

        [Browsable(false), XmlIgnore]
        public FeatureClassNode Parent
        {
            get { return parent; }
            // The owner is not serialized; it is set through this property by the owning node.
            set { ReplaceParent(ref parent, value, "Parent"); }
        }

        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                // A non-null value that is not a FeatureClassNode fails this cast with an
                // InvalidCastException; null passes through.
                Parent = (FeatureClassNode) value;
            }
        }
        #endregion


        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // A node marked for deletion keeps its values; only the base initialization runs.
            if (Operation == StructureOperation.Delete)
                return;
            // The name is replaced when it has no text or fails validation, with a suffix drawn
            // between 1 and 999999, giving for example LABEL_DEF_4821.
            if (!Name.ContainsText || Name.ValidateNode(null).ValidationFailed)
                Name.Text = "LABEL_DEF_" + randomGeneratorForDefaultValues.Next(1, 999999);
            // The Id is always overwritten with a number from 10000 to 999999, so afterwards it is
            // at least 1 and comparison and hashing go by Id rather than name.
            Id = randomGeneratorForDefaultValues.Next(10000, 999999);
        }


    }
}
