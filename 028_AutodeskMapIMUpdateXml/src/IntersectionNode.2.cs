/*
 * Holds one intersection definition in the update XML: a primary and a secondary feature class
 * with their where clauses, update statements, tolerances, job ids and a list of job state ids.
 * Each setter hands the old field, the new value and a property name to the base class's
 * ReplaceValue, ReplaceResourceElement, ReplaceCollection or ReplaceParent. The two captions are
 * created lazily and forward their own change events as changes of this node. Ordering and
 * equality use only Name, compared case-insensitively. The parent is an UpdateVersionNode, which
 * Delete asks to remove this node.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	[DebuggerDisplay("Intersection: Name={Name}; Op={Operation,nq}")]
	[Serializable]
	public class IntersectionNode : StructureNode, IWithParent
	{
		/// <summary>
		/// The two tolerance defaults are written straight to the fields, so ReplaceValue does not
		/// run for them. The job-state collection goes through its setter, so ReplaceCollection
		/// receives the handler that reports later edits.
		/// </summary>
		public IntersectionNode()
		{
			toleranceAdjustArea = 0.5;
			bufferSelectionPrimFeatureClass = 0.001;
			ExecuteInJobStates = new ObservableCollection<long>();
		}

		protected IntersectionNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The tolerances and ExecuteInJobStates come from the serialized data, which the base
			// constructor has already restored; setting defaults here would overwrite them.
		}

		#region properties

		#region String properties

		/// <summary>
		///   Gets or sets the keyword <c>Name</c> of this <see cref="IntersectionNode" />.
		/// </summary>
		/// <value>The name of this instance, or null if not set before.</value>
        [CanBeNull]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)] 
        [XmlAttribute("Name")]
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
		/// XmlSerializer reads a companion property named with the Specified suffix to decide
		/// whether to write Caption. Reading Caption here can create the empty element as a side
		/// effect. Values the serializer assigns are discarded.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool CaptionSpecified
		{
			get
			{
				return Caption.RequiresSerialization;
			}
			set
			{
			//ignore
			}
		}

		[XmlElement("Caption")]
		[NotNull]
		public ResourceElement Caption
		{
			get
			{
				// On the first read an empty ResourceElement is created and wired to
				// Caption_PropertyChanged, so the getter never returns null and later edits inside
				// the caption surface as a change of this node.
				if (caption == null)
				{
					ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, null, null);
				}
				return caption;
			}
			set
			{
				ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, null, CAPTION_ELEMENT_NAME);
			}
		}

		[CanBeNull]
		[UniqueConstraintProperty(UniqueConstraintType.UniquePerType)]
		[XmlAttribute]
		public string IntersectionFeatureClassName
		{
			get
			{
				return intersectionFeatureClassName;
			}
			set
			{
				// The feature class name goes through NormalizeToUpper, while Name is stored as
				// given.
				ReplaceValue(ref intersectionFeatureClassName, value, "IntersectionFeatureClassName", NormalizeToUpper);
			}
		}

		[XmlIgnore, Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool IntersectionFeatureClassCaptionSpecified
		{
			get
			{
				// Same pattern as CaptionSpecified: the element is written only when the caption
				// reports RequiresSerialization.
				return IntersectionFeatureClassCaption.RequiresSerialization;
			}
			set
			{
			//ignore
			}
		}

		[XmlElement("IntersectionFeatureClassCaption")]
		[NotNull]
		public ResourceElement IntersectionFeatureClassCaption
		{
			get
			{
				if (intersectionFeatureClassCaption == null)
				{
					ReplaceResourceElement(ref intersectionFeatureClassCaption, new ResourceElement(), IntersectionFeatureClassCaption_PropertyChanged, INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME, null);
				}
				return intersectionFeatureClassCaption;
			}
			set
			{
				ReplaceResourceElement(ref intersectionFeatureClassCaption, value, IntersectionFeatureClassCaption_PropertyChanged, INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME, INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
			}
		}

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
				// The primary and secondary feature class names are normalized with
				// NormalizeToUpper, like IntersectionFeatureClassName.
				ReplaceValue(ref primaryFeatureClassName, value, PRIMARY_FEATURE_CLASS_NAME_ATTRIBUTE_NAME, NormalizeToUpper);
			}
		}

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

		[XmlElement]
		public bool IsStoreGeometry
		{
			get
			{
				return isStoreGeometry;
			}
			set
			{
				ReplaceValue(ref isStoreGeometry, value, "IsStoreGeometry");
			}
		}

		[XmlElement]
		public bool IsAdjustArea
		{
			get
			{
				return isAdjustArea;
			}
			set
			{
				ReplaceValue(ref isAdjustArea, value, "IsAdjustArea");
			}
		}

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
				ReplaceValue(ref whereClausePrimaryFeatureClass, value, "WhereClausePrimaryFeatureClass");
			}
		}

		[XmlElement]
		[CanBeNull]
		public string WhereClauseSecondaryFeatureClass
		{
			get
			{
				return whereClauseSecondaryFeatureClass;
			}
			set
			{
				ReplaceValue(ref whereClauseSecondaryFeatureClass, value, "WhereClauseSecondaryFeatureClass");
			}
		}

		[XmlElement]
		[CanBeNull]
		public string WhereClauseExcludeAdjustment
		{
			get
			{
				return whereClauseExcludeAdjustment;
			}
			set
			{
				ReplaceValue(ref whereClauseExcludeAdjustment, value, "WhereClauseExcludeAdjustment");
			}
		}

		[XmlElement]
		[CanBeNull]
		public string UpdateStatementPrimaryFeatureClass
		{
			get
			{
				return updateStatementPrimaryFeatureClass;
			}
			set
			{
				ReplaceValue(ref updateStatementPrimaryFeatureClass, value, "UpdateStatementPrimaryFeatureClass");
			}
		}

		[XmlElement]
		[CanBeNull]
		public string UpdateStatementSecondaryFeatureClass
		{
			get
			{
				return updateStatementSecondaryFeatureClass;
			}
			set
			{
				ReplaceValue(ref updateStatementSecondaryFeatureClass, value, "UpdateStatementSecondaryFeatureClass");
			}
		}

		/// <summary>
		/// Defaults to 0.5 from the parameterless constructor.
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
				ReplaceValue(ref toleranceAdjustArea, value, "ToleranceAdjustArea");
			}
		}

		/// <summary>
		/// Defaults to 0.001 from the parameterless constructor.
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
				ReplaceValue(ref bufferSelectionPrimFeatureClass, value, "BufferSelectionPrimFeatureClass");
			}
		}

		[XmlElement]
		public long UseJobIdForPrimaryFeatureClass
		{
			get
			{
				return useJobIdForPrimaryFeatureClass;
			}
			set
			{
				ReplaceValue(ref useJobIdForPrimaryFeatureClass, value, "UseJobIdForPrimaryFeatureClass");
			}
		}

		[XmlElement]
		public long UseJobIdForSecondaryFeatureClass
		{
			get
			{
				return useJobIdForSecondaryFeatureClass;
			}
			set
			{
				ReplaceValue(ref useJobIdForSecondaryFeatureClass, value, "UseJobIdForSecondaryFeatureClass");
			}
		}

		#endregion

		#region Collection properties

		[XmlIgnore, Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool ExecuteInJobStatesSpecified
		{
			get
			{
				// The element is left out when the list is empty and also for Delete operations;
				// for example, a Delete node holding three job state ids writes no
				// ExecuteInJobStates element.
				return ExecuteInJobStates.Count > 0 && Operation != StructureOperation.Delete;
			}
			set
			{
			//ignore
			}
		}

		/// <summary>
		///   Gets or sets the <c>ExecuteInJobStates</c>s for this <see cref="IntersectionNode" />.
		/// </summary>
		/// <value>The list of <c>JobStates</c>s oder empty list, if not set before.</value>
		[NotNull]
		[XmlArrayItem("JobStateId")]
		[XmlArray("ExecuteInJobStates")]
		public ObservableCollection<long> ExecuteInJobStates
		{
			get
			{
				return executeInJobStates;
			}
			[Autodesk.Map.IM.Exception.DelegationMethod]
			set
			{
				// A change inside the collection is raised as a property change named by
				// EXECUTE_IN_JOB_STATES_ELEMENT_NAME rather than as a separate collection event.
				ReplaceCollection(ref executeInJobStates, value, (sender, args) => OnPropertyChanged(EXECUTE_IN_JOB_STATES_ELEMENT_NAME), EXECUTE_IN_JOB_STATES_ELEMENT_NAME);
			}
		}

		#endregion

		#endregion properties

		#region methods

		/// <summary>
		/// A node without a parent cannot be removed and returns false; otherwise the parent's
		/// DeleteChild result is returned.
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
		/// Any other node type, and null, returns -1, which places this node first; two
		/// intersections are ordered by name.
		/// </summary>
		public override int CompareTo(StructureNode other)
		{
			// compare the sort criterium
			IntersectionNode otherIntersectionNode = other as IntersectionNode;
			if (otherIntersectionNode == null)
			{
				return -1;
			}
			else
			{
				return CompareTo(otherIntersectionNode);
			}
		}

		/// <summary>
		/// A null or empty name hashes to -1; otherwise the hash comes from the name string.
		/// </summary>
		public override int GetHashCode()
		{
			if (string.IsNullOrEmpty(Name))
			{
				return -1;
			}
			return Name.GetHashCode();
		}

		private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			OnPropertyChanged(CAPTION_ELEMENT_NAME);
		}

		/// <summary>
		/// Edits inside the feature class caption are reported under
		/// INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME.
		/// </summary>
		private void IntersectionFeatureClassCaption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			OnPropertyChanged(INTERSECTION_FEATURE_CLASS_CAPTION_ELEMENT_NAME);
		}

		#endregion

		/// <summary>
		/// Two nodes are equal when their names match ignoring case; a null argument gives -1 from
		/// CompareTo and therefore false.
		/// </summary>
		public bool Equals([CanBeNull] IntersectionNode other)
		{
			return CompareTo(other) == 0;
		}

		public int CompareTo([CanBeNull] IntersectionNode other)
		{
            // compare the sort criterion, which is the Name
            if (other == null)
            {
                return -1;
            }
            else
            {
                // string.Compare sorts a null name before any string and treats two null names as
                // equal, so "Ab" against "AB" gives 0.
                return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
            }
		}

		#region IWithParent Members

		IWithChildren  IWithParent.Parent
		{
			get
			{
				return Parent;
			}
			set
			{
				// The cast means a parent of any other IWithChildren type throws
				// InvalidCastException; null passes through and clears the parent.
				Parent = (UpdateVersionNode) value;
			}
		}

		/// <summary>
		///   Gets or sets the parent of this node.
		/// </summary>
		/// <value>The parent, or null if not set.</value>
		[Browsable(false), XmlIgnore]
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

		#endregion

		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();
			// Delete nodes keep their values, because only the identifying name is needed to
			// remove them.
			if (Operation == StructureOperation.Delete)
			{
				return;
			}

            // Name and IntersectionFeatureClassName take separate random draws, so they usually
            // end up with different numbers.
            Name = "INTERSECTION_" + randomGeneratorForDefaultValues.Next(1, 999999);
            IntersectionFeatureClassName = "INTERSECTION_" + randomGeneratorForDefaultValues.Next(1, 999999);
		}
	}
}
