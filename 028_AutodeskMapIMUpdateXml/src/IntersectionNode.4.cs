/*
 * Describes one intersection between a primary and a secondary feature class as a serializable
 * node: names, captions, SQL clauses, tolerances and job settings, written as XML attributes and
 * elements. Every setter passes its value and a property or element name to one of the Replace
 * helpers, and the two caption handlers and the collection lambda forward changes inside child
 * objects as a change of this node's own property. The Specified properties follow the
 * XmlSerializer convention and decide whether an optional element is written. Identity rests on
 * Name alone, compared without regard to case, and the node is attached to an UpdateVersionNode
 * parent, which performs deletion.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DebuggerDisplay("Intersection: Name={Name}; Op={Operation,nq}")]
    public partial class IntersectionNode : StructureNode, IWithParent
    {
        #region Constructors

        /// <summary>
        /// Sets defaults only for nodes built in code; the serialization constructor leaves the
        /// stored values in place.
        /// </summary>
        public IntersectionNode()
        {
            toleranceAdjustArea = 0.5;
            bufferSelectionPrimFeatureClass = 0.001;
            // Creating the collection here lets ExecuteInJobStatesSpecified read Count on a new
            // node without a null check.
            ExecuteInJobStates = new ObservableCollection<long>();
        }

        /// <summary>
        /// Deserialization bypasses the parameterless constructor; the two tolerances come from the
        /// serialized data. The ExecuteInJobStates collection is not created here; it must
        /// come from the serialized data or through the setter.
        /// </summary>
        protected IntersectionNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }

        #endregion

        #region members

        /// <summary>
        /// Can be <see langword="null"/> when empty (i.e. no children)
        /// </summary>
        [XmlAttribute("Name")]
        [CanBeNull]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        public string Name
        {
            get { return name; }
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME); }
        }

        /// <summary>
        /// XmlSerializer writes the Caption element only when this returns true; the setter does
        /// nothing because the value is always derived from Caption.
        /// </summary>
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        public bool CaptionSpecified { get { return Caption.RequiresSerialization; } set { } }

        [NotNull]
        [XmlElement("Caption")]
        public ResourceElement Caption
        {
            get
            {
                // Creates an empty ResourceElement on first read, so the getter never returns null
                // and callers can edit the caption in place.
                if (caption == null)
                {
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, null, null);
                }
                return caption;
            }
            set { ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, null, CAPTION_ELEMENT_NAME); }
        }

        [XmlAttribute]
        [CanBeNull]
        [UniqueConstraintProperty(UniqueConstraintType.UniquePerType)]
        public string IntersectionFeatureClassName
        {
            get { return intersectionFeatureClassName; }
            // GetCurrentMethod().Name is "set_IntersectionFeatureClassName"; Substring(4) drops
            // the "set_" prefix and leaves the property name. The same pattern names the change in
            // the other setters below, and NormalizeToUpper is handed to the helper along with the
            // value.
            set { ReplaceValue(ref intersectionFeatureClassName, value, MethodInfo.GetCurrentMethod().Name.Substring(4), NormalizeToUpper); }
        }

        [DiffIgnore]
        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool IntersectionFeatureClassCaptionSpecified
        {
            get { return IntersectionFeatureClassCaption.RequiresSerialization; }
            set { }
        }

        [NotNull]
        [XmlElement("IntersectionFeatureClassCaption")]
        public ResourceElement IntersectionFeatureClassCaption
        {
            get
            {
                // Same lazy creation as Caption, but it passes the element name as the fourth
                // argument where the Caption getter passes null.
                if (intersectionFeatureClassCaption == null)
                {
                    ReplaceResourceElement(ref intersectionFeatureClassCaption, new ResourceElement(), IntersectionFeatureClassCaption_PropertyChanged,
                        INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME, null);
                }
                return intersectionFeatureClassCaption;
            }
            set
            {
                ReplaceResourceElement(ref intersectionFeatureClassCaption, value, IntersectionFeatureClassCaption_PropertyChanged,
                    INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME, INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
            }
        }

        [CanBeNull]
        [XmlAttribute("PrimaryFeatureClassName")]
        public string PrimaryFeatureClassName
        {
            get { return primaryFeatureClassName; }
            set { ReplaceValue(ref primaryFeatureClassName, value, PRIMARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
        }

        /// <summary>
        /// Can be <see langword="null"/> when we always use featureclass name (naming convention)
        /// </summary>
        [XmlAttribute("SecondaryFeatureClassName")]
        [CanBeNull]
        public string SecondaryFeatureClassName
        {
            set { ReplaceValue(ref secondaryFeatureClassName, value, SECONDARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
            get { return secondaryFeatureClassName; }
        }

        [XmlElement]
        public bool IsStoreGeometry
        {
            get { return isStoreGeometry; }
            // The value goes through the same helper as the string properties, with no normalizer.
            set { this.ReplaceValue(ref isStoreGeometry, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlElement]
        [ModifiableByDataModelExtensions]
        public bool IsAdjustArea
        {
            get { return isAdjustArea; }
            set { this.ReplaceValue(ref isAdjustArea, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        #region Multirow

        [XmlElement]
        [CanBeNull]
        [Editor(typeof(ExternalSqlEditor), typeof(UITypeEditor))]
        [ModifiableByDataModelExtensions]
        public string WhereClausePrimaryFeatureClass
        {
            // The text is kept as given, with no normalizer. The other where and update clauses in
            // this group work the same way.
            get { return whereClausePrimaryFeatureClass; }
            set { ReplaceValue(ref whereClausePrimaryFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlElement]
        [CanBeNull]
        [Editor(typeof(ExternalSqlEditor), typeof(UITypeEditor))]
        [ModifiableByDataModelExtensions]
        public string WhereClauseSecondaryFeatureClass
        {
            get { return whereClauseSecondaryFeatureClass; }
            set { ReplaceValue(ref whereClauseSecondaryFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlElement]
        [CanBeNull]
        [Editor(typeof(ExternalSqlEditor), typeof(UITypeEditor))]
        [ModifiableByDataModelExtensions]
        public string WhereClauseExcludeAdjustment
        {
            get { return whereClauseExcludeAdjustment; }
            set { ReplaceValue(ref whereClauseExcludeAdjustment, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlElement]
        [CanBeNull]
        [Editor(typeof(ExternalSqlEditor), typeof(UITypeEditor))]
        public string UpdateStatementPrimaryFeatureClass
        {
            get { return updateStatementPrimaryFeatureClass; }
            set { ReplaceValue(ref updateStatementPrimaryFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlElement]
        [CanBeNull]
        [Editor(typeof(ExternalSqlEditor), typeof(UITypeEditor))]
        public string UpdateStatementSecondaryFeatureClass
        {
            get { return updateStatementSecondaryFeatureClass; }
            set { ReplaceValue(ref updateStatementSecondaryFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        #endregion Multirow

        #region Tolerance

        [XmlElement]
        [ModifiableByDataModelExtensions]
        public double ToleranceAdjustArea
        {
            get { return toleranceAdjustArea; }
            // A new node starts at 0.5 from the parameterless constructor.
            set { this.ReplaceValue(ref toleranceAdjustArea, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlElement]
        [ModifiableByDataModelExtensions]
        public double BufferSelectionPrimFeatureClass
        {
            get { return bufferSelectionPrimFeatureClass; }
            // A new node starts at 0.001 from the parameterless constructor.
            set { this.ReplaceValue(ref bufferSelectionPrimFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        #endregion Tolerance

        #region Job differences

        [XmlElement]
        public long UseJobIdForPrimaryFeatureClass
        {
            get { return useJobIdForPrimaryFeatureClass; }
            set { this.ReplaceValue(ref useJobIdForPrimaryFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlElement]
        public long UseJobIdForSecondaryFeatureClass
        {
            get { return useJobIdForSecondaryFeatureClass; }
            set { this.ReplaceValue(ref useJobIdForSecondaryFeatureClass, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [DiffIgnore]
        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool ExecuteInJobStatesSpecified
        {
            // Both conditions must hold. For example, two job state ids on a node whose Operation
            // is Delete give false, so the list is left out of the XML.
            get { return (ExecuteInJobStates.Count > 0) && (Operation != StructureOperation.Delete); }
            set { }
        }

        [XmlArray("ExecuteInJobStates")]
        [XmlArrayItem("JobStateId")]
        [NotNull]
        [TypeConverter(typeof(ObservableCollectionElementTypeConverter))]
        public ObservableCollection<long> ExecuteInJobStates
        {
            get { return executeInJobStates; }
            // The lambda reports any change inside the collection as a change of the
            // ExecuteInJobStates element, not just a swap of the whole collection.
            [DelegationMethod] set { this.ReplaceCollection(ref executeInJobStates, value, (sender, args) => OnPropertyChanged(EXECUTE_IN_JOB_STATES_ELEMENT_NAME), EXECUTE_IN_JOB_STATES_ELEMENT_NAME); }
        }

        #endregion Job differences

        #endregion members

        #region Methods

        public override bool Delete()
        {
            // A node with no parent can't be removed and reports false without changing anything.
            if (Parent == null)
            {
                return false;
            }

            // The result is whatever the parent's DeleteChild returns.
            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other)
        {
            // Any node that isn't an IntersectionNode, null included, sorts as -1; otherwise the
            // typed overload compares the names.
            var convertedOther = other as IntersectionNode;
            if (convertedOther == null)
            {
                return -1;
            }

            return CompareTo(convertedOther);
        }

        public override int GetHashCode()
        {
            // Null and empty names share the hash -1.
            if (string.IsNullOrEmpty(Name))
            {
                return -1;
            }

            return Name.GetHashCode();
        }

        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Forwards a change inside the caption object as a change of this node's Caption
            // element.
            OnPropertyChanged(CAPTION_ELEMENT_NAME);
        }

        private void IntersectionFeatureClassCaption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Forwards a change inside the intersection feature class caption as a change of that
            // element.
            OnPropertyChanged(INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
        }

        #region IEquatable<Intersection> members

        /// <summary>
        /// Conceptual identity (considering compound name)
        /// </summary>
        public bool Equals([CanBeNull] IntersectionNode other)
        {
            // Nodes are equal when their names match without regard to case, so "Int_A" equals
            // "INT_A". A null argument gives -1 and so false.
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull] IntersectionNode other)
        {
            if (other == null)
            {
                return -1;
            }
            // string.Compare puts a null name before any string and treats two null names as
            // equal, so two unnamed nodes compare as 0.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion IEquatable<Intersection> members

        #endregion Methods

        #region IWithParent Members
        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                // The cast throws InvalidCastException for any IWithChildren that isn't an
                // UpdateVersionNode; null passes through and clears the parent.
                Parent = (UpdateVersionNode)value;
            }
        }

        [DiffIgnore]
        [XmlIgnore]
        [Browsable(false)]
        public UpdateVersionNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                // Substring(4) turns "set_Parent" into "Parent" for the helper.
                this.ReplaceParent(ref parent, value, MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        #endregion

        #region StructureNode members
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked Delete keep their current names; only the other operations get
            // generated values.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }
            else
            {
                // Name
                Name = "INTERSECTION_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
                // Intersection FeatureClass Name
                IntersectionFeatureClassName = "INTERSECTION_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
            }
        }
        #endregion
    }
}
