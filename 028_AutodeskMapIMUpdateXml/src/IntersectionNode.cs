using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Defines xml tags within <c>Intersection</c> areas.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Intersection: Name={Name}; Op={Operation,nq}")]
    public partial class IntersectionNode : StructureNode, IWithParent
    {
        private ResourceElement caption;
        private ResourceElement intersectionFeatureClassCaption;
        private System.Collections.ObjectModel.ObservableCollection<long> executeInJobStates;
        private UpdateVersionNode parent;
        private bool isAdjustArea;
        private bool isStoreGeometry;
        private const string CAPTION_ELEMENT_NAME = "Caption";
        private const string EXECUTE_IN_JOB_STATES_ELEMENT_NAME = "ExecuteInJobStates";
        private const string INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME = "IntersectionFeatureClassCaption";
        private const string NAME_ATTRIBUTE_NAME = "Name";
        private const string PRIMARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME = "PrimaryFeatureClassName";
        private const string SECONDARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME = "SecondaryFeatureClassName";
        private double bufferSelectionPrimFeatureClass = 0.001;
        private double toleranceAdjustArea = 0.5;
        private long useJobIdForPrimaryFeatureClass;
        private long useJobIdForSecondaryFeatureClass;
        private string intersectionFeatureClassName;
        private string name;
        private string primaryFeatureClassName;
        private string secondaryFeatureClassName;
        private string updateStatementPrimaryFeatureClass;
        private string updateStatementSecondaryFeatureClass;
        private string whereClauseExcludeAdjustment;
        private string whereClausePrimaryFeatureClass;
        private string whereClauseSecondaryFeatureClass;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntersectionNode"/> class.
        /// </summary>
        public IntersectionNode()
        {
            // These defaults apply to new nodes; the field initializers hold the same values for
            // the serialization constructor, which bypasses this constructor.
            toleranceAdjustArea = 0.5;
            bufferSelectionPrimFeatureClass = 0.001;
            // The serialization constructor does not create this collection, so it relies on
            // deserialization or the setter to supply it.
            ExecuteInJobStates = new System.Collections.ObjectModel.ObservableCollection<long>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntersectionNode"/> specific to XML serialization/de-serialization.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected IntersectionNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The tolerance and buffer defaults are field initializers, which run before the base
            // constructor restores the stored values, so values missing from the stream stay 0.5
            // and 0.001.
        }
        
        /// <summary>
        /// Gets or sets the name of the intersection.
        /// </summary>
        [CanBeNull]
        [XmlAttribute("Name")]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the caption is specified within the Xml when serializing/de-serializing.
        /// This property is ignored for serialization/de-serialization.
        /// Do not use this to check for a value being specified. Use <see cref="UpdateObject.IsAnyConstraintSpecified"/> instead.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool CaptionSpecified
        {
            get
            {
                // The caption is written only when it reports it needs serialization, so an empty
                // caption is left out of the XML.
                return Caption.RequiresSerialization;
            }

            set
            {
                // ReSharper disable ValueParameterNotUsed
                // ReSharper restore ValueParameterNotUsed
                // IGNORED
            }
        }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        [NotNull]
        [XmlElement("Caption")]
        public ResourceElement Caption
        {
            get
            {
                // The caption is created lazily and never returned as null, matching its NotNull
                // contract.
                if (caption == null)
                {
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, "Caption", null);
                }

                return caption;
            }

            set
            {
                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, "Caption", CAPTION_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the intersection feature class name. This attribute name (multi-character string).
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        [UniqueConstraintProperty(UniqueConstraintType.UniquePerType)]
        public string IntersectionFeatureClassName
        {
            get
            {
                return intersectionFeatureClassName;
            }

            set
            {
                // The intersection feature class name is upper-cased on set and must be unique
                // among intersections.
                ReplaceValue(ref intersectionFeatureClassName, value, "IntersectionFeatureClassName", NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the intersection feature class caption is specified within
        /// the Xml when serializing/de-serializing. This property is ignored for serialization/de-serialization.
        /// Do not use this to check for a value being specified. Use <see cref="UpdateObject.IsAnyConstraintSpecified"/> instead.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool IntersectionFeatureClassCaptionSpecified
        {
            get
            {
                return IntersectionFeatureClassCaption.RequiresSerialization;
            }

            set
            {
                // ReSharper disable ValueParameterNotUsed
                // ReSharper restore ValueParameterNotUsed
                // IGNORED
            }
        }

        /// <summary>
        /// Gets or sets the intersection feature class caption.
        /// </summary>
        [NotNull]
        [XmlElement("IntersectionFeatureClassCaption")]
        public ResourceElement IntersectionFeatureClassCaption
        {
            get
            {
                if (intersectionFeatureClassCaption == null)
                {
                    ReplaceResourceElement(
                        ref intersectionFeatureClassCaption, 
                        new ResourceElement(), 
                        IntersectionFeatureClassCaption_PropertyChanged, 
                        INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME, null);
                }

                return intersectionFeatureClassCaption;
            }

            set
            {
                ReplaceResourceElement(
                    ref intersectionFeatureClassCaption, 
                    value, 
                    IntersectionFeatureClassCaption_PropertyChanged, 
                    INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME,
                    propertyName: INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the primary feature class name. The name of the primary or
        /// entity feature class for the intersection (i.e., the primary SDF feature
        /// class, which is processed first during updates).
        /// </summary>
        [CanBeNull]
        [XmlAttribute("PrimaryFeatureClassName")]
        public string PrimaryFeatureClassName
        {
            get
            {
                return primaryFeatureClassName;
            }

            set
            {
                ReplaceValue(ref primaryFeatureClassName, value, PRIMARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets the secondary feature class name. The name of the second feature
        /// feature class for the intersection (i.e., the SDF feature class, which is adjusted
        /// to fit (cookie cut) the primary feature class, and is processed second during updates)
        /// </summary>
        [CanBeNull]
        [XmlAttribute("SecondaryFeatureClassName")]
        public string SecondaryFeatureClassName
        {
            get
            {
                return secondaryFeatureClassName;
            }

            set
            {
                ReplaceValue(ref secondaryFeatureClassName, value, SECONDARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="SelectedSubset"/> (optional _LOAD_SUBSET_ intersection subset result of disturbed area, 
        /// which is passed to OW while running the filter and label engine) should be stored (true) or not(false). Default is false. This element
        /// serves as optimization for MDF's where subsets still contain features, that are empty (have no visible features and labels);
        /// In this case this element is used to remove these empty subset features from the "_LOAD_SUBSET_"
        /// feature class (if this element and the attribute "IsAdjustArea" both are set to "1" only those features are then inserted into the "_LOAD_SUBSET_" feature class) before OW
        /// does filtering and labeling the intersection  . Before setting this element to "1", consider using the attribute "IsAdjustArea" too, to make processing of updates, which use big
        /// amounts of data, even faster. See also help entries regarding "IsAdjusArea" and "SelectedSubset" in the Map Update Utility help
        /// to get more exact informations about what combinations of the two elements create which intersection results.
        /// </summary>
        [XmlElement]
        public bool IsStoreGeometry
        {
            get
            {
                return isStoreGeometry;
            }

            set
            {
                ReplaceValue(ref isStoreGeometry, value, nameof(IsStoreGeometry));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="SelectedSubset" /> (optional _LOAD_SUBSET_ intersection subset result of disturbed area,
        /// which is passed to OW while running the filter and label engine) should be stored (true) or not(false). Default is false. This element serves as 
        /// optimization for MDF's where subsets still contain features, that are empty (have no visible features and labels); In this case this element is 
        /// used together with the element "<see cref="IsStoreGeometry"/>" to remove these empty subset features from the "_LOAD_SUBSET_" feature class before OW does filtering and labeling the intersection 
        /// (only those features for which <see cref="OW.MoveSelected"/> returns 1 are then inserted into the "_LOAD_SUBSET_" feature class). Before setting this element to "1", consider using the 
        /// element "IsStoreGeometry" too, to make processing of updates, which use big amounts of data, even faster. See also help entries regarding "IsStoreGeometry" and "SelectedSubset"
        /// in the Map Update Utility help to get more exact informations about what combinations of the two elements create which intersection results, and ow-side see information about 
        /// OW methods "HasGeometry" and "MoveSelected" in the Design API help.
        /// </summary>
        [XmlElement]
        public bool IsAdjustArea
        {
            get
            {
                return isAdjustArea;
            }

            set
            {
                ReplaceValue(ref isAdjustArea, value, nameof(IsAdjustArea));
            }
        }

        /// <summary>
        /// Gets or sets the additional where clause for the primary feature class. An additional criteria for selecting records from the primary feature class (not available for LCB datasets).
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public string WhereClausePrimaryFeatureClass
        {
            get
            {
                return whereClausePrimaryFeatureClass;
            }

            set
            {
                ReplaceValue(ref whereClausePrimaryFeatureClass, value, nameof(WhereClausePrimaryFeatureClass));
            }
        }

        /// <summary>
        /// Gets or sets the additional where clause for the secondary feature class. An additional criteria for selecting records from the secondary feature class feature classification (not available for LCB datasets).
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public string WhereClauseSecondaryFeatureClass
        {
            get
            {
                return whereClauseSecondaryFeatureClass;
            }

            set
            {
                ReplaceValue(ref whereClauseSecondaryFeatureClass, value, nameof(WhereClauseSecondaryFeatureClass));
            }
        }

        /// <summary>
        /// Gets or sets an SQL/ Where Clause that would exclude the selection of a record from the Secondary Feature Class
        /// Type features to be used in Cookie Cutting (not available for LCB datasets).
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public string WhereClauseExcludeAdjustment
        {
            get
            {
                return whereClauseExcludeAdjustment;
            }

            set
            {
                ReplaceValue(ref whereClauseExcludeAdjustment, value, nameof(WhereClauseExcludeAdjustment));
            }
        }

        /// <summary>
        /// Gets or sets an SQL update Statement that should be executed on the Primary SDF feature class within the hull polygon feature after the Cookie Cutting
        /// process is complete (not available for LCB datasets).
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public string UpdateStatementPrimaryFeatureClass
        {
            get
            {
                return updateStatementPrimaryFeatureClass;
            }

            set
            {
                ReplaceValue(ref updateStatementPrimaryFeatureClass, value, nameof(UpdateStatementPrimaryFeatureClass));
            }
        }

        /// <summary>
        /// Gets or sets an SQL update Statement that should be executed on the Secondary SDF feature class within the hull polygon feature after the Cookie Cutting
        /// process is complete (not available for LCB datasets).
        /// </summary>
        [CanBeNull]
        [XmlElement]
        public string UpdateStatementSecondaryFeatureClass
        {
            get
            {
                return updateStatementSecondaryFeatureClass;
            }

            set
            {
                ReplaceValue(ref updateStatementSecondaryFeatureClass, value, nameof(UpdateStatementSecondaryFeatureClass));
            }
        }

        /// <summary>
        /// Gets or sets the tolerance for small area removal for all features which are snapped to the Entity extent. The unit of this number is the ground unit 
        /// of the map file.
        /// </summary>
        [XmlElement]
        public double ToleranceAdjustArea
        {
            get
            {
                return toleranceAdjustArea;
            }

            set
            {
                ReplaceValue(ref toleranceAdjustArea, value, nameof(ToleranceAdjustArea));
            }
        }

        /// <summary>
        /// Gets or sets the buffer distance around disturbed Entity before selecting secondary features (from the disturbed area). Normally this buffer is set
        /// to zero (no buffer). The unit of this number is the ground unit of the map file.
        /// </summary>
        [XmlElement]
        public double BufferSelectionPrimFeatureClass
        {
            get
            {
                return bufferSelectionPrimFeatureClass;
            }

            set
            {
                ReplaceValue(ref bufferSelectionPrimFeatureClass, value, nameof(BufferSelectionPrimFeatureClass));
            }
        }

        /// <summary>
        /// Gets or sets the Job ID when the target feature class of the primary feature class of the update references to a predecessor job.
        /// </summary>
        [XmlElement]
        public long UseJobIdForPrimaryFeatureClass
        {
            get
            {
                return useJobIdForPrimaryFeatureClass;
            }

            set
            {
                ReplaceValue(ref useJobIdForPrimaryFeatureClass, value, nameof(UseJobIdForPrimaryFeatureClass));
            }
        }

        /// <summary>
        /// Gets or sets the Job ID when the target feature class of the secondary feature class of the update references to a predecessor job.
        /// </summary>
        [XmlElement]
        public long UseJobIdForSecondaryFeatureClass
        {
            get
            {
                return useJobIdForSecondaryFeatureClass;
            }

            set
            {
                ReplaceValue(ref useJobIdForSecondaryFeatureClass, value, nameof(UseJobIdForSecondaryFeatureClass));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the execute in job states is specified within the Xml when serializing/de-serializing.
        /// This property is ignored for serialization/de-serialization.
        /// Do not use this to check for a value being specified. Use <see cref="UpdateObject.IsAnyConstraintSpecified"/> instead.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public bool ExecuteInJobStatesSpecified
        {
            get
            {
                // Job states are written only when there is at least one and the node is not being
                // deleted.
                return ExecuteInJobStates.Count > 0 && 
                       Operation != StructureOperation.Delete;
            }

            set
            {
                // ReSharper disable ValueParameterNotUsed
                // ReSharper restore ValueParameterNotUsed
                // IGNORED
            }
        }

        /// <summary>
        /// Gets or sets a collection containing the job state ids.
        /// The intersection is only executed when one of the specified job states is currently available to run.
        /// If empty or not defined, the intersection is executed in any job state.
        /// </summary>
        [NotNull]
        [XmlArray("ExecuteInJobStates")]
        [XmlArrayItem("JobStateId")]
        public System.Collections.ObjectModel.ObservableCollection<long> ExecuteInJobStates
        {
            get
            {
                return executeInJobStates;
            }

            [Autodesk.Map.IM.Exception.DelegationMethod]
            set
            {
                ReplaceCollection(ref executeInJobStates, value, (sender, args) => OnPropertyChanged(EXECUTE_IN_JOB_STATES_ELEMENT_NAME), EXECUTE_IN_JOB_STATES_ELEMENT_NAME);
            }
        }
        
        /// <summary>
        /// Marks this node for deletion and removes it from the parent collection.
        /// The node may possibly be re-inserted (<see cref="StructureNode.Revert" />) at a later time by using the
        /// Revert() method, however keep in mind that the object may not be valid
        /// </summary>
        public override bool Delete()
        {
            if (Parent == null)
            {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// Returns a sort order integer value that resides between -1 and 1.
        /// </summary>
        /// <param name="other">Another object for which to get a comparison.</param>
        public override int CompareTo(StructureNode other)
        {
            var node = other as IntersectionNode;
            if (node == null)
            {
                return -1;
            }

            return CompareTo(node);
        }

        /// <summary>
        /// Overrides the <see cref="object.GetHashCode"/> method.
        /// </summary>
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(Name))
            {
                // Unnamed intersections hash to -1, unlike views and indexes, which use 0.
                return -1;
            }

            return Name.GetHashCode();
        }

        /// <summary>
        /// Fired when a property changed on the caption object.
        /// </summary>
        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(CAPTION_ELEMENT_NAME);
        }

        /// <summary>
        /// Fired when a property changed on the table caption.
        /// </summary>
        private void IntersectionFeatureClassCaption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
        }

        #region IEquatable<IntersectionNode> Members

        /// <summary>
        /// Determines whether the specified <see cref="IntersectionNode"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="IntersectionNode"/> to compare with this instance.</param>
        public bool Equals([CanBeNull] IntersectionNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <inheritdoc />
        public int CompareTo([CanBeNull] IntersectionNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // Comparison ignores case with invariant culture, so equality follows that rule too.
            return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion IEquatable<IntersectionNode> Members

        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }

            set
            {
                // The cast throws InvalidCastException for any parent other than an
                // UpdateVersionNode; null passes through.
                Parent = (UpdateVersionNode)value;
            }
        }

        /// <summary>
        /// Gets or sets the parent collection.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public UpdateVersionNode Parent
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

        /// <summary>
        /// Initializes explicit class properties of objects for XML serialization/de-serialization with valid values, 
        /// this is used for class members/properties that are <b>required to have a value</b> for de-serialization after
        /// loading from an XML file. This value is used when a value is not specified in the XML file.
        /// See also <see cref="Autodesk.Map.IM.Exception.ValidationError"/>
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            
            // cancel, when the node should be deleted: delete operation does as least require the name only
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // Both names are always regenerated with separate random draws, for example
            // INTERSECTION_17 and INTERSECTION_903, so they can differ.
            Name = "INTERSECTION_" + randomGeneratorForDefaultValues.Next(1, 999999);
            IntersectionFeatureClassName = "INTERSECTION_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
