/*
 * Represents a label feature class node whose type is always LABEL and which owns a collection of
 * label definitions. Child operations received through the general IWithChildren methods are
 * dispatched by item type: LabelDefNode items go to the LabelDefinitions collection, and all
 * others go to the base class. Validation overrides require the name to end with
 * LABEL_TABLE_SUFFIX, the type to be LABEL, and the direct parent to be either absent, a feature
 * class, or something whose own parent is neither a topic nor a feature class.
 * InitWithValidatingValues generates a name that passes the name check.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable, DebuggerDisplay("LabelFeatureClass: Name={Name}; Op={Operation,nq}")]
    public partial class LabelFeatureClassNode : FeatureClassNode, IWithChildren, IWithParent
    {
        public LabelFeatureClassNode() : base()
        {
            // Assigned through the property setter so that ReplaceCollection attaches the
            // collection-changed handler from the start.
            LabelDefinitions = new ObservableCollection<LabelDefNode>(this);
        }

        protected LabelFeatureClassNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Attributes

        /// <summary>
        /// Only for XML serializer
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public override bool TypeSpecified
        {
            // Always false, so the Type attribute is never written for a label feature class; the
            // setter ignores the value.
            get { return false; }
            // ReSharper disable ValueParameterNotUsed
            set { }
            // ReSharper restore ValueParameterNotUsed
        }

        [XmlIgnore]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [ReadOnly(true)]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DiffIgnore]
        public override FeatureClassType Type
        {
            // The type is fixed at LABEL, and assignments are ignored, so ValidateType can only
            // fail when called directly with another value.
            get { return FeatureClassType.LABEL; }
            set { }
        }

        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        public override string ModelFeatureClass
        {
            get
            {
                return base.ModelFeatureClass;
            }

            set
            {
                base.ModelFeatureClass = value;
            }
        }

        #endregion

        #region Element

        [XmlArray("LabelDefinitions"), NotNull]
        public ObservableCollection<LabelDefNode> LabelDefinitions
        {
            get { return labelDefinitions; }
            [DelegationMethod]
            set
            {
                // ReplaceCollection receives a lambda that forwards each collection change to the
                // LabelDefinitionsCollectionChanged event.
                this.ReplaceCollection(ref labelDefinitions, value,
                                           (sender, args) => OnLabelDefinitionsCollectionChanged(args),
                                           LABEL_DEFINITION_COLLECTION_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Only for XML serializer
        /// </summary>
        [Browsable(false)]
        [DiffIgnore]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool LabelDefinitionsSpecified
        {
            // An empty LabelDefinitions collection is left out of the XML entirely.
            get { return LabelDefinitions.Count > 0; }
            set { }
        }

        public event NotifyCollectionChangedEventHandler LabelDefinitionsCollectionChanged;

        private void OnLabelDefinitionsCollectionChanged([NotNull]NotifyCollectionChangedEventArgs e)
        {
            // Checks for null because the event has no subscribers until one is attached.
            if (LabelDefinitionsCollectionChanged != null)
            {
                LabelDefinitionsCollectionChanged(this, e);
            }
        }

        #endregion

        #region overrides of StructureNode

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region IWithChildren

        public override bool Contains([NotNull]IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // LabelDefNode items are checked in LabelDefinitions, and any other child type is
            // handled by the base class.
            if (item is LabelDefNode)
            {
                return Contains((LabelDefNode) item);
            }

            return base.Contains(item);
        }

        [NotNull]
        public override ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            // IsAssignableFrom also matches subclasses of LabelDefNode, so these also map to
            // LabelDefinitions.
            if (typeof(LabelDefNode).IsAssignableFrom(itemType))
            {
                return LabelDefinitions;
            }

            return base.GetCollectionFromType(itemType);
        }

        public override bool DeleteChild([NotNull]IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item is LabelDefNode)
            {
                // The cast selects the typed overload below, which removes the item from
                // LabelDefinitions.
                return DeleteChild((LabelDefNode) item);
            }

            return base.DeleteChild(item);
        }

        public bool Contains([NotNull]LabelDefNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return LabelDefinitions.Contains(item);
        }

        public bool DeleteChild([NotNull]LabelDefNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Returns false when the item is not in the collection, with no exception.
            return LabelDefinitions.Remove(item);
        }

        #endregion

        #region parent

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get { return (FeatureClassNode) Parent; }
            set { Parent = value; }
        }

        #endregion

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            if (Operation == StructureOperation.Delete) return;

            // Example: a random 42 gives "LABEL_FC_42" followed by LABEL_TABLE_SUFFIX, so the
            // generated name passes ValidateName.
            Name = "LABEL_FC_" + randomGeneratorForDefaultValues.Next(1, 999999) + LABEL_TABLE_SUFFIX;
        }


        protected override ValidationResult ValidateName(string value)
        {
            // The suffix check ignores case; null or empty names fail with the same error as a
            // wrong suffix.
            if (string.IsNullOrEmpty(value) || !value.EndsWith(LABEL_TABLE_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
            {
                return new ValidationResult(ValidationError.LabelFeatureClassNameMustEndWithTBL, 30, value, NAME_ATTRIBUTE_NAME);
            }

            return ValidationResult.Empty;
        }

        protected override ValidationResult ValidateType(FeatureClassType value)
        {
            if (value != FeatureClassType.LABEL)
	        {
                return new ValidationResult(ValidationError.FCIsNotALabelFC, null, this.Name, TYPE_ATTRIBUTE_NAME);
	        }
            return ValidationResult.Empty;
        }

        protected override ValidationResult ValidateParent([CanBeNull]object newDirectParent)
        {
            // A null parent (detached) or a direct feature-class parent is always accepted.
            if (newDirectParent == null || newDirectParent is FeatureClassNode)
            {
                return ValidationResult.Empty;
            }

            IWithParent newParent = newDirectParent as IWithParent;
            if (newParent != null)
            {
                // For any other parent, the check moves one level up: under a topic the label
                // class is rejected, and under a feature class it would become a sub feature
                // class, which is also rejected.
                if (newParent.Parent is TopicNode)
                {
                    return new ValidationResult(ValidationError.LabelFCCannotBeAddedToATopic);
                }

                if (newParent.Parent is FeatureClassNode)
                {
                    return new ValidationResult(ValidationError.LabelFCCannotBeASubFC);
                }
            }

            // Parents that are not IWithParent, or whose own parent is of any other type, are
            // accepted.
            return ValidationResult.Empty;
        }
    }
}
