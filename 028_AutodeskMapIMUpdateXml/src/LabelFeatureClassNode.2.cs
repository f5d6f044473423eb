using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Label feature class node.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("LabelFeatureClass: Name={Name}; Op={Operation,nq}")]
    public partial class LabelFeatureClassNode : FeatureClassNode, IWithChildren, IWithParent<FeatureClassNode>
    {
        /// <summary>
        /// Initializes a new instance of the Autodesk.Map.IM.Update.Xml.LabelFeatureClassNode class.
        /// </summary>
        public LabelFeatureClassNode()
        {
            // The collection is created with this node as its owner, so LabelDefinitions is never
            // null from construction onward.
            LabelDefinitions = new ObservableCollection<LabelDefNode>(this);
        }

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
        protected LabelFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { 
        }
        #endregion // Serialization-Methods

        #region [Obsolete("Only for XML serializer")]

        /// <summary>
        /// Only for XML serializer.
        /// </summary>
        [DiffIgnore]
        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public override bool TypeSpecified
        {
            // Type is always Label and is not written to XML, so there is never a type attribute
            // to mark as present.
            get { return false; }
            set { }
        }

        #endregion

        #region Type
        /// <summary>
        /// Type of FC.
        /// </summary>
        [TypeConverter(typeof(Tools.Localization.LocalizedEnumConverter))]
        [Editor(typeof(Tools.Localization.LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        [DiffIgnore]
        [ReadOnly(true)]
        public override FeatureClassType Type
        {
            // The type is fixed: the setter drops any value, so a label feature class cannot be
            // turned into another kind.
            get { return FeatureClassType.Label; }
            set { }
        }
        #endregion

        #region ModelFeatureClass
        /// <summary>
        /// Specifies model FC.
        /// </summary>
        [Browsable(false), XmlIgnore, DiffIgnore]
        public override string ModelFeatureClass
        {
            get { return base.ModelFeatureClass; }
            set { base.ModelFeatureClass = value; }
        }
        #endregion // ModelFeatureClass

        #region LabelDefinitions

        // Label Definitions
        /// <summary>
        /// Defines label definitions for this label structure.
        /// </summary>
        [NotNull]
        [XmlArray("LabelDefinitions")]
        public ObservableCollection<LabelDefNode> LabelDefinitions
        {
            get { return labelDefinitions; }
            [DelegationMethod]
            set { ReplaceCollection(ref labelDefinitions, value, (sender, args) => OnLabelDefinitionsCollectionChanged(args), LABEL_DEFINITION_COLLECTION_ELEMENT_NAME); }
        }

        /// <summary>
        /// Only for XML serializer.
        /// </summary>
        [Browsable(false)]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        public bool LabelDefinitionsSpecified
        { get { return LabelDefinitions.Count > 0; } set { } }
        #endregion // LabelDefinitions

        #region Events

        /// <summary>
        /// Occurs when the label definitions collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler LabelDefinitionsCollectionChanged;

        void OnLabelDefinitionsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            // Copying the delegate is not needed here, but a handler removed on another thread
            // between the check and the call would still be invoked.
            if (LabelDefinitionsCollectionChanged != null)
                LabelDefinitionsCollectionChanged(this, e);
        }
        #endregion // Events

        #region Overrides

        /// <summary>
        /// Serves as a hash function for the class node.
        /// </summary>
        /// A hash code for the current LabelFeatureClassNode.
        public override int GetHashCode()
        {
            // Overridden only together with equality members elsewhere; the hash stays that of the
            // base node.
            return base.GetHashCode();
        }

        #endregion // Overrides

        #region Child/parent interface implementations

        /// <summary>
        /// Whether this Label feature class contains given child item.
        /// </summary>
        /// <param name="item">
        /// label definition node
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="item"/> is <c>null</c>.
        /// </exception>
        /// <returns>
        /// true, if <paramref name="item"/> is contained in parent, false otherwise
        /// </returns>
        public override bool Contains([NotNull] IWithParent item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            var labelDefNode = item as LabelDefNode;
            // Label definitions are looked up in this class's own collection; every other child
            // kind goes to the base feature class handling.
            return labelDefNode != null
                ? Contains(labelDefNode)
                : base.Contains(item);
        }

        /// <summary>
        /// Returns collection, that contains children with given type.
        /// </summary>
        /// <param name="itemType">
        /// Type of child items in collection.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="itemType"/> is <c>null</c>.
        /// </exception>
        /// <returns>
        /// Collection of items of given type.
        /// </returns>
        [NotNull]
        public override ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            // Any subtype of LabelDefNode maps to the label definitions collection; all other
            // types fall back to the base class.
            return typeof(LabelDefNode).IsAssignableFrom(itemType)
                ? (ICollection)LabelDefinitions
                : base.GetCollectionFromType(itemType);
        }

        /// <summary>
        /// Deletes child by value.
        /// </summary>
        /// <param name="item">
        /// Child to delete.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="item"/> is <c>null</c>.
        /// </exception>
        /// <returns>
        /// <c>true</c> if child is successfully found and removed; otherwise, <c>false</c>. This method also returns <c>false</c>
        /// if item was not found in the original collection.
        /// </returns>
        public override bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            var labelDefNode = item as LabelDefNode;
            // Label definitions are removed from this node's list; other children are passed to
            // the base class.
            return labelDefNode != null
                ? DeleteChild(labelDefNode)
                : base.DeleteChild(item);
        }

        /// <summary>
        /// Returns true if collection contains child with value equal to <paramref name="item"/>.
        /// </summary>
        /// <param name="item">
        /// Value, which contains collection or not.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="item"/> is <c>null</c>.
        /// </exception>
        /// <returns>
        /// True, if collection contains child with value of <paramref name="item"/>; otherwise, false.
        /// </returns>
        public bool Contains([NotNull] LabelDefNode item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // Membership uses the collection's equality, which for label definitions compares ids,
            // or names when neither has an id.
            return labelDefinitions.Contains(item);
        }


        /// <summary>
        /// Deletes child with value of <paramref name="item"/>, if any.
        /// </summary>
        /// <param name="item">
        /// Item to delete.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="item"/> is <c>null</c>.
        /// </exception>
        /// <returns>
        /// <c>True</c> if removed successfully; otherwise, <c>false</c>. This method also returns <c>false</c>
        /// if item was not contained in collection originally.
        /// </returns>
        public bool DeleteChild([NotNull] LabelDefNode item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return labelDefinitions.Remove(item);
        }

        /// <summary>
        /// Gets or sets label FC's parent.
        /// </summary>
        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get
            {
                // The explicit interface exposes the parent typed as FeatureClassNode; the cast
                // fails if the stored parent is some other container.
                return (FeatureClassNode)Parent;
            }
            set
            {
                Parent = value;
            }
        }

        #endregion // Child/parent interface implementations

        #region StructureNode implementations

        /// <summary>
        /// Initializes this structure node with random, but valid values.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // A node being deleted keeps its name, since the name identifies what to delete.
            if (Operation == StructureOperation.Delete)
                return;

            // The generated name ends with the label table suffix so that it passes ValidateName.
            Name = "LABEL_FC_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999) + LABEL_TABLE_SUFFIX;
        }

        #endregion // StructureNode implementations

        #region Validations

        /// <summary>
        /// Returns true if <paramref name="value"/> is a valid FC name.
        /// </summary>
        /// <param name="value">
        /// New value for the name
        /// </param>
        /// <returns>
        /// True if value is valid; otherwise false.
        /// </returns>
        protected override ValidationResult ValidateName(string value)
        {
            // The suffix check ignores case, so a name with the suffix in lower case is accepted;
            // null or empty names always fail.
            if (string.IsNullOrEmpty(value) ||
                !value.EndsWith(LABEL_TABLE_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
            { 
                return new ValidationResult(
                    ValidationError.LabelFeatureClassNameMustEndWithTBL,
                    30,
                    value,
                    NAME_ATTRIBUTE_NAME);
            }

            return ValidationResult.Empty;
        }

        /// <summary>
        /// Returns true if new <paramref name="value"/> of Type is correct.
        /// </summary>
        /// <param name="value">
        /// New value type to check.
        /// </param>
        /// <returns>
        /// True if type is correct, false otherwise.
        /// </returns>
        protected override ValidationResult ValidateType(FeatureClassType value)
        {
            if (value != FeatureClassType.Label)
                return new ValidationResult(ValidationError.FCIsNotALabelFC, null, Name, TYPE_ATTRIBUTE_NAME);

            return ValidationResult.Empty;
        }

        /// <summary>
        /// Gives you a chance to decline parenting by specific parent type.
        /// Must not validate duplicates!
        /// </summary>
        /// <param name="newDirectParent">
        /// Specific new parenting object, which potentially could be valid parent for our object/node.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the parenting is valid; otherwise, <see langword="false" />.
        /// </returns>
        protected override ValidationResult ValidateParent([CanBeNull] object newDirectParent)
        {
            // No parent, or a feature class as direct parent, is accepted. Duplicate checks are
            // left to other code.
            if (newDirectParent == null || newDirectParent is FeatureClassNode)
                return ValidationResult.Empty;

            var parent = newDirectParent as IWithParent;
            if (parent != null)
            {
                // A parent that itself sits under a topic or under a feature class is refused, so
                // a label class cannot be placed in a topic or nested as a sub feature class.
                if (parent.Parent is TopicNode)
                    return new ValidationResult(ValidationError.LabelFCCannotBeAddedToATopic);

                if (parent.Parent is FeatureClassNode)
                    return new ValidationResult(ValidationError.LabelFCCannotBeASubFC);
            }

            // Any other parent object is accepted.
            return ValidationResult.Empty;
        }

        #endregion // Validations
    }
}
