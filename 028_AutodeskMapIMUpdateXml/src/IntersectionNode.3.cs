using System;
using System.Reflection;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Exception;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Tools.Validation;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>Container to describe union of <see cref="PrimaryFeatureClass"/> and <see cref="SecondaryFeatureClass"/> <seealso cref="IntersectionFeatureClassName"/>.</summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Intersection: Name={Name}; Op={Operation,nq}")] 
    public partial class IntersectionNode : StructureNode, IWithParent
    {

        /// <summary>Initializes a new instance of the <see cref="IntersectionNode"/> class.</summary>
        public IntersectionNode()
        {
            // Defaults set here apply only to instances built in code; the XML serializer also
            // uses this constructor, so any element present in the file overwrites them
            // afterwards.
            toleranceAdjustArea = .5d;
            bufferSelectionPrimFeatureClass = 0.001d;
            // The collection must exist before any caller or the XmlArray deserializer touches it,
            // since the getter never creates it lazily.
            ExecuteInJobStates = new ObservableCollection<long>();
        }

        /// <summary>All classes deriving from <see cref="StructureNode" /> are required to implement
        /// a protected constructor to support deserialization, since cloning is considered serialization.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> to populate with data. </param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"></see>) for this serialization.</param>
        protected IntersectionNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Values carried in the SerializationInfo are applied by the base constructor, which
            // runs before this body, so no field default is set here: it would win over them.
        }

        /// <summary>Gets or sets the names of this <see cref="IntersectionNode"/> (Name attribute)</summary>
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        [XmlAttribute("Name")]
        [CanBeNull]
        public string Name
        {
            get { return name; }
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME); }
        }

        // ReSharper disable once InconsistentNaming
        /// <summary>Dummy property for xml deserializer.</summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public bool CaptionSpecified
        {
            // The serializer writes the Caption element only when this returns true, so an
            // untouched default caption is left out of the XML.
            get { return Caption.RequiresSerialization; }
            set
            {
                // Ignore, used by xsl to serialize defaulted value
            }
        }

        /// <summary>Gets or sets the caption displayed instead of <see cref="SystemObjectNode.Name"/></summary>
        /// <value>The caption.</value>
        [XmlElement(CAPTION_ELEMENT_NAME), NotNull]
        public ResourceElement Caption
        {
            get
            {
                if (caption == null)
                {
                    // Created lazily with no element name so that a first read does not report the
                    // caption as an explicitly set XML element.
                    ReplaceResourceElement(
                        ref caption,
                        new ResourceElement(),
                        Caption_PropertyChanged,
                        attributeName: null,
                        elementName: null);
                }

                return caption;
            }

            set
            {
                // Unlike the lazy getter, an assigned value is registered under the element name
                // so its changes are tracked as the Caption element.
                ReplaceResourceElement(
                    ref caption,
                    value,
                    Caption_PropertyChanged,
                    attributeName: null,
                    elementName: CAPTION_ELEMENT_NAME);
            }
        }

        /// <summary>Gets or sets the name of the <see cref="FeatureClassNode"/> for this <see cref="IntersectionNode"/>.</summary>
        [UniqueConstraintProperty(UniqueConstraintType.UniquePerType)]
        [XmlAttribute]
        [CanBeNull]
        public string IntersectionFeatureClassName
        {
            get { return intersectionFeatureClassName; }
            set
            {
                // Substring(4) strips the "set_" prefix of the accessor name, so the change is
                // reported as "IntersectionFeatureClassName"; the value is stored upper-cased.
                ReplaceValue(ref intersectionFeatureClassName, value, MethodBase.GetCurrentMethod().Name.Substring(4), NormalizeToUpper);
            }
        }

        // ReSharper disable once InconsistentNaming
        /// <summary>Dummy property for xml deserializer.</summary>
        [Obsolete("Only for XML serializer")]
        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public bool IntersectionFeatureClassCaptionSpecified
        {
            get { return IntersectionFeatureClassCaption.RequiresSerialization; }
            set
            {
                // Ignore, used by xsl to serialize defaulted value
            }
        }

        /// <summary>
        /// Gets or sets the caption displayed instead of <see cref="IntersectionFeatureClassName"/>
        /// </summary>
        /// <value>The Caption of the <see cref="FeatureClass"/> that is generated for all <see cref="IntersectionNode"/>s.</value>
        [NotNull]
        [XmlElement(INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME)]
        public ResourceElement IntersectionFeatureClassCaption
        {
            get 
            {
                if (intersectionFeatureClassCaption == null)
                {
                    // Lazily created like Caption, but registered with the attribute name so the
                    // change notification uses the caption element name.
                    ReplaceResourceElement(
                        ref intersectionFeatureClassCaption,
                        new ResourceElement(),
                        IntersectionFeatureClassCaption_PropertyChanged,
                        attributeName: INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME,
                        elementName: null);
                }

                return intersectionFeatureClassCaption;
            }

            set
            {
                ReplaceResourceElement(
                    ref intersectionFeatureClassCaption,
                    value,
                    IntersectionFeatureClassCaption_PropertyChanged,
                    attributeName: INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME,
                    elementName: INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
            }
        }

        /// <summary>Gets or sets the <see cref="FeatureClassNode.Name"/> of the <see cref="FeatureClassNode"/> for the first feature class of this intersection feature class.</summary>
        [XmlAttribute("PrimaryFeatureClassName")]
        [CanBeNull]
        public string PrimaryFeatureClassName
        {
            get { return primaryFeatureClassName; }
            set
            {
                // Names are stored upper-cased so lookups against feature class names match
                // regardless of the case written in the XML.
                ReplaceValue(ref primaryFeatureClassName, value, PRIMARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>Gets or sets the <see cref="FeatureClassNode.Name"/> of the <see cref="FeatureClassNode"/> for the second feature class of this intersection feature class.</summary>
        [XmlAttribute("SecondaryFeatureClassName")]
        [CanBeNull]
        public string SecondaryFeatureClassName
        {
            get { return secondaryFeatureClassName; }
            set
            {
                ReplaceValue(ref secondaryFeatureClassName, value, SECONDARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>Gets or sets a value indicating whether to calculate intersection geometry.</summary>
        [XmlElement]
        public bool IsStoreGeometry
        {
            get { return isStoreGeometry; }
            set
            {
                // Each setter reports its own property name through the accessor name minus
                // "set_"; renaming the property changes the reported name too.
                ReplaceValue(ref isStoreGeometry, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>Gets or sets a value indicating whether to adjust <see cref="FeatureClass"/> right <see cref="GeometricAlgorithm.Area">area</see>.</summary>
        [XmlElement]
        public bool IsAdjustArea
        {
            get { return isAdjustArea; }
            set
            {
                ReplaceValue(ref isAdjustArea, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Gets or sets the condition used to exclude <see cref="IntersectionNode.PrimaryFeatureClassName"/> for <see cref="IntersectionNode"/> generation and <see cref="IntersectionNode"/>s without modification
        /// during streaming <see cref="IntersectionNode"/> update.
        /// </summary>
        [XmlElement, CanBeNull]
        public string WhereClausePrimaryFeatureClass
        {
            get { return whereClausePrimaryFeatureClass; }
            set { ReplaceValue(ref whereClausePrimaryFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Gets or sets the condition used to exclude <see cref="IntersectionNode.SecondaryFeatureClassName"/> for <see cref="IntersectionNode"/> generation and <see cref="IntersectionNode"/>s without modification
        /// during streaming <see cref="IntersectionNode"/> update.
        /// </summary>
        [XmlElement, CanBeNull]
        public string WhereClauseSecondaryFeatureClass
        {
            get { return whereClauseSecondaryFeatureClass; }
            set { ReplaceValue(ref whereClauseSecondaryFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Gets or sets the condition used to select <see cref="PrimaryFeatureClassName"/> and <see cref="PrimaryFeatureClassName"/> for <see cref="FeatureClass"/> adjustment
        /// during streaming update.
        /// </summary>
        [XmlElement, CanBeNull]
        public string WhereClauseExcludeAdjustment
        {
            get { return whereClauseExcludeAdjustment; }
            set { ReplaceValue(ref whereClauseExcludeAdjustment, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Gets or sets the SQL update statement used to update the area of <see cref="PrimaryFeatureClassName"/>.
        /// </summary>
        /// <remarks>Should contain a {0} for specifying the WHERE clause as defined in <see cref="WhereClausePrimaryFeatureClass"/>.</remarks>
        [XmlElement, CanBeNull]
        public string UpdateStatementPrimaryFeatureClass
        {
            get { return updateStatementPrimaryFeatureClass; }
            set { ReplaceValue(ref updateStatementPrimaryFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Gets or sets the SQL update statement used to update the area of <see cref="SecondaryFeatureClassName"/>.
        /// </summary>
        /// <remarks>Should contain a {0} for specifying the WHERE clause as defined in <see cref="WhereClauseSecondaryFeatureClass"/>.</remarks>
        [XmlElement, CanBeNull]
        public string UpdateStatementSecondaryFeatureClass
        {
            get { return updateStatementSecondaryFeatureClass; }
            set { ReplaceValue(ref updateStatementSecondaryFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>Gets or sets the tolerance value for TOL_ADJUST_AREA.</summary>
        [XmlElement]
        public double ToleranceAdjustArea
        {
            get { return toleranceAdjustArea; }
            set
            {
                // Defaults to 0.5 when the element is absent from the XML, as set in both
                // constructors.
                ReplaceValue(ref toleranceAdjustArea, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Gets or sets a search buffer distance used when selecting the primary feature class.
        /// </summary>
        [XmlElement]
        public double BufferSelectionPrimFeatureClass
        {
            get { return bufferSelectionPrimFeatureClass; }
            set
            {
                // Defaults to 0.001 when the element is absent from the XML.
                ReplaceValue(ref bufferSelectionPrimFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Gets or sets the job id that is to be used for the primary feature class.
        /// It is only applicable when doing a streaming update.
        /// </summary>
        [XmlElement]
        public long UseJobIdForPrimaryFeatureClass
        {
            get { return useJobIdForPrimaryFeatureClass; }
            set
            {
                ReplaceValue(ref useJobIdForPrimaryFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// Gets or sets the job id that is to be used for the secondary feature class.
        /// It is only applicable when doing a streaming update.
        /// </summary>
        [XmlElement]
        public long UseJobIdForSecondaryFeatureClass
        {
            get { return useJobIdForSecondaryFeatureClass; }
            set
            {
                ReplaceValue(ref useJobIdForSecondaryFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>Gets a value indicating whether <see cref="ExecuteInJobStates"/> is created if it is not assigned using the <see cref="ExecuteInJobStates" /> property accessor or using the XML-Deserializer.</summary>
        /// <value><c>true</c> if a new collection instance was created and assigned to <see cref="ExecuteInJobStates"/>.</value>
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore, DiffIgnore]
        public bool ExecuteInJobStatesSpecified
        {
            // Job states are written only when there are some and the node is not being deleted,
            // so delete operations serialize without this list.
            get { return ExecuteInJobStates.Count > 0 && Operation != StructureOperation.Delete; }
            set
            {
                // Ignore, used by xsl to serialize defaulted value
            }
        }

        /// <summary>Gets the list of <see cref="IntersectionNode"/> with combinations of features that are executed during the generation or update.</summary>
        /// <value>The <see cref="IntersectionNode"/>s.</value>
        [XmlArray("ExecuteInJobStates"), XmlArrayItem("JobStateId")]
        [NotNull]
        public ObservableCollection<long> ExecuteInJobStates
        {
            get { return executeInJobStates; }
            [DelegationMethod]
            set
            {
                // Item changes inside the collection are forwarded as a property change of the
                // whole ExecuteInJobStates element.
                ReplaceCollection(ref executeInJobStates, value, (sender, args) => OnPropertyChanged(EXECUTE_IN_JOB_STATES_ELEMENT_NAME), EXECUTE_IN_JOB_STATES_ELEMENT_NAME);
            }
        }

        /// <summary>Invokes <see cref="M:IWithChildren.DeleteChild(IWithChildren)" />
        /// on the parent object, if set.</summary>
        /// <returns>Indicates whether the object was removed.</returns>
        /// <remarks>This method can be defined in derived classes, but should call 
        /// this one as <c>base.Delete()</c> to maintain correct meaning.</remarks>
        public override bool Delete()
        {
            // A detached node cannot remove itself and reports false.
            if (Parent == null)
            {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// Compares this object with the specified behavior node.
        /// </summary>
        /// <remarks>If your structure nodes are sorted by name (e.g. LayerGroups or Feature classes) you should simply compare this by name.</remarks>
        public override int CompareTo(StructureNode other)
        {
            // Any StructureNode that is not an intersection sorts after this one.
            IntersectionNode otherIntersection = other as IntersectionNode;

            if (otherIntersection == null)
            {
                return -1;
            }

            // Dispatches to the typed overload, which orders by Name ignoring case.
            return CompareTo(otherIntersection);
        }

        /// <summary>Returns a hash code for this instance.</summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        /// <remarks>Returns <see cref="Name"/>'s hash or "-1" if not set.</remarks>
        public override int GetHashCode()
        {
            // Null and empty names share the hash -1; this agrees with Equals only because
            // CompareTo treats names case-insensitively while string hashing is case-sensitive, so
            // names differing only in case can compare equal yet hash differently.
            return string.IsNullOrEmpty(Name) ? -1 : Name.GetHashCode();
        }

        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(CAPTION_ELEMENT_NAME);
        }

        private void IntersectionFeatureClassCaption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
        }
        #region IComparable<IntersectionNode>, IEquatable<IntersectionNode> Members

        /// <summary>Compares this object to another <see cref="IntersectionNode"/> (e.g. must be null or have the same names)</summary>
        /// <param name="other">The <see cref="IntersectionNode" /> this object should be compared to.</param>
        /// <returns>
        /// Indicates whether both objects describe the same thing.
        /// </returns>
        public bool Equals([CanBeNull] IntersectionNode other)
        {
            // Equality is defined purely by case-insensitive Name; other properties are not
            // compared.
            return CompareTo(other) == 0;
        }

        /// <summary>Compares this object to another <see cref="IntersectionNode"/> (e.g. nulls come first and are otherwise sorted by <see cref="Name"/>).</summary>
        /// <param name="other">The <see cref="IntersectionNode" /> this object should be compared to.</param>
        /// <returns>
        /// The Compare operation as it was described in <see cref="IntersectionNode"/>
        /// </returns>
        public int CompareTo([CanBeNull] IntersectionNode other)
        {
            if (other == null)
            {
                // A null argument sorts after this instance.
                return -1;
            }

            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        /// <summary>Gets or sets the parent.</summary>
        [CanBeNull]
        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            // The cast throws InvalidCastException if the assigned parent is not an
            // UpdateVersionNode.
            set { Parent = (UpdateVersionNode)value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="UpdateVersion"/> this item belongs to.
        /// </summary>
        [Browsable(false)]
        [DiffIgnore]
        [XmlIgnore]
        [CanBeNull]
        public UpdateVersionNode Parent
        {
            get { return parent; }
            set
            {
                ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>Initializes this instance.</summary>
        /// <remarks>
        /// Sets default values for all properties.
        /// </remarks>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their existing names so the delete still targets the
            // right class.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // Random suffixes in 1..999998 give distinct placeholder names; collisions are
            // possible but unlikely, and the two names are drawn independently.
            Name = "INTERSECTION_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
            IntersectionFeatureClassName = "INTERSECTION_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
