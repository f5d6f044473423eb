using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// A node representation of <see cref="FeatureClass"/> on a label table (<see cref="FeatureClassType.Label"/>).
    /// </summary>
    [Serializable]
    [DebuggerDisplay("LabelFeatureClass: Name={Name}; Op={Operation,nq}")]
    public class LabelFeatureClassNode : FeatureClassNode, IWithChildren, IWithParent, IWithParent<FeatureClassNode>
    {
        private const string LABEL_TABLE_SUFFIX = "_TBL";
        private const string TYPE_ATTRIBUTE_NAME = "Type";
        private ObservableCollection<LabelDefNode> labelDefinitions;
        private const string LABEL_DEFINITION_COLLECTION_ELEMENT_NAME = "LabelDefinitions";

        #region Constructors

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public LabelFeatureClassNode()
        {
            // The collection is created with this node as owner. The deserialization constructor
            // does not create it, so that path relies on the serializer or base class to supply
            // it.
            LabelDefinitions = new ObservableCollection<LabelDefNode>(this);
        }

        #endregion

        /// <inheritdoc />
        protected LabelFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        #region Public members

        /// <summary>
        /// This property is only used by the serializer and has no meaning. Label feature classes are always of type label.
        /// </summary>
        /// <seealso cref="Type"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public override bool TypeSpecified
        {
            // Always false, so Type is never written; the type is implied by the node kind.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets the type of this feature class, that is, <see cref="FeatureClassType.Label"/>.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [ReadOnly(true)]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public override FeatureClassType Type
        {
            get
            {
                // The type is fixed; the setter ignores every value, so a deserialized or assigned
                // type cannot change it.
                return FeatureClassType.Label;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the model feature class this feature class is refering to.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public override string ModelFeatureClass
        {
            get { return base.ModelFeatureClass; }
            set { base.ModelFeatureClass = value; }
        }

        /// <summary>
        /// Gets or sets the label definitions available for this feature class.
        /// These are rules which define how labels should appear for this feature class.
        /// </summary>
        [NotNull]
        [XmlArray("LabelDefinitions")]
        public ObservableCollection<LabelDefNode> LabelDefinitions
        {
            get { return labelDefinitions; }
            [DelegationMethod]
            set
            {
                // Replacing the collection rewires the change handler so that
                // LabelDefinitionsCollectionChanged keeps firing for the new instance.
                ReplaceCollection(
                    ref labelDefinitions, 
                    value,
                    (sender, args) => { OnLabelDefinitionsCollectionChanged(args); }
                    ,LABEL_DEFINITION_COLLECTION_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// This property is only used to tell the serializer whether the <see cref="LabelDefinitions"/> collection should be serialized to the output file
        /// with an element or not. This is necessary because <see cref="LabelDefinitions"/> is not guaranteed to be non-null. It also cannot be null because
        /// of interface requirements.
        /// </summary>
        /// <seealso cref="LabelDefinitions"/>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool LabelDefinitionsSpecified
        {
            // An empty list is not written, which means it reads back as the empty collection
            // created in the constructor.
            get { return LabelDefinitions.Count > 0; }
            set { }
        }

        #endregion

        /// <summary>
        /// Occurs when there was a change to the collection of <see cref="LabelDefinitions"/>.
        /// </summary>
        public event NotifyCollectionChangedEventHandler? LabelDefinitionsCollectionChanged;


        private void OnLabelDefinitionsCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
        {
            LabelDefinitionsCollectionChanged?.Invoke(this, e);
        }

        #region Public overrides

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Overridden without change; label definitions play no part in the hash.
            return base.GetHashCode();
        }

        #endregion

        #region IWithChildren, IWithParent methods
        /// <inheritdoc />
        public override bool Contains(IWithParent item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Label definitions are looked up in this node's own list; all other child kinds go to
            // the base feature class.
            if (item is LabelDefNode)
                return Contains((LabelDefNode)item);

            return base.Contains(item);
        }

        /// <inheritdoc />
        [NotNull]
        public override ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null) throw new ArgumentNullException(nameof(itemType));

            // IsAssignableFrom also routes subclasses of LabelDefNode to LabelDefinitions.
            if (typeof(LabelDefNode).IsAssignableFrom(itemType))
            {
                return LabelDefinitions;
            }
            return base.GetCollectionFromType(itemType);
        }

        /// <inheritdoc />
        public override bool DeleteChild(IWithParent item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            if (item is LabelDefNode)
                return DeleteChild((LabelDefNode)item);

            return base.DeleteChild(item);
        }

        /// <inheritdoc />
        public bool Contains([NotNull] LabelDefNode item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return LabelDefinitions.Contains(item);
        }

        /// <inheritdoc />
        public bool DeleteChild([NotNull] LabelDefNode item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Returns false when the item is not in the list; removal relies on the collection's
            // equality, which for definitions is CompareTo == 0.
            return LabelDefinitions.Remove(item);
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get { return Parent as FeatureClassNode; }
            set { Parent = value; }
        }


        #endregion

        #region Public specific methods

        /// <summary>
        /// Initializes this LabelFeatureClass with valid values so it won't fail validations.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            if (Operation == StructureOperation.Delete)
                return;

            // The generated name always ends with LABEL_TABLE_SUFFIX, so it passes ValidateName;
            // the random part ranges from 1 to 999998.
            Name = "LABEL_FC_" + randomGeneratorForDefaultValues.Next(1, 999999) + LABEL_TABLE_SUFFIX;
        }
        #endregion

        #region Protected and Private members and overrides

        /// <inheritdoc />
        protected override ValidationResult ValidateName(string value)
        {
            // The suffix is checked case-insensitively; a null or empty name fails with the same
            // error as a wrong suffix.
            if (string.IsNullOrEmpty(value) || !value.EndsWith(LABEL_TABLE_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
            {
                return new ValidationResult(
                    ValidationError.LabelFeatureClassNameMustEndWithTBL,
                    30,
                    value,
                    NAME_ATTRIBUTE_NAME);
            }

            return ValidationResult.Empty;
        }

        /// <inheritdoc/>
        protected override ValidationResult ValidateType(FeatureClassType value)
        {
            // Type always returns Label, so this can fail only if the base class validates a value
            // passed in some other way.
            if (value != FeatureClassType.Label)
            {
                return new ValidationResult(
                    ValidationError.FCIsNotALabelFC,
                    null,
                    Name,
                    TYPE_ATTRIBUTE_NAME);
            }

            return ValidationResult.Empty;
        }

        /// <inheritdoc/>
        protected override ValidationResult ValidateParent([CanBeNull] Object newDirectParent)
        {
            // A label class may sit under a feature class or be detached; only some other parent
            // is inspected further.
            if ((newDirectParent == null) || (newDirectParent is FeatureClassNode))
                return ValidationResult.Empty;

            IWithParent withParent = newDirectParent as IWithParent;
            if (withParent != null)
            {
                // Rejection is decided by the parent's own parent: under a topic, or nested below
                // another feature class. Any other parent passes.
                if (withParent.Parent is TopicNode)
                    return new ValidationResult(ValidationError.LabelFCCannotBeAddedToATopic);
                if (withParent.Parent is FeatureClassNode)
                    return new ValidationResult(ValidationError.LabelFCCannotBeASubFC);
            }

            return ValidationResult.Empty;
        }

        #endregion

    }
}
