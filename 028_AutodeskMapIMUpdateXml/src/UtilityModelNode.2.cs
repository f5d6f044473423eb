using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Node for one utility model entry. Identity for sorting and equality is the case-insensitive
    /// Name; the line, point and topology names are stored upper-cased through NormalizeToUpper.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("UtilityModel: Name={Name}; Op={Operation,nq}")]
    public class UtilityModelNode : StructureNode, IWithParent
    {
        /// <summary>
        /// Required by the serialization subsystem / tests.
        /// </summary>
        [UsedImplicitly]
        public UtilityModelNode()
        {
            // The parameterless constructor starts with a 0.05 snap distance and empty attribute
            // class lists, so the XML serializer can fill the lists without meeting null.
            defaultPointSnap = 0.05;
            LineAttrFcNames=new ObservableCollection<string>();
            PointAttrFcNames=new ObservableCollection<string>();
        }

        /// <summary>
        /// Binary deserialization sets the snap default before the base restores fields. The
        /// attribute class collections are not created here.
        /// </summary>
        protected UtilityModelNode([NotNull] System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            defaultPointSnap = 0.05;
        }

        /// <summary>
        /// Unique name of UtilityModel definition. Used as key in UTIL_MODELS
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
                // Names are upper-cased on set, so "utility_1" is stored as "UTILITY_1".
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        /// <summary>
        /// The Default snapping distance (if not specified for Geometric Networks)
        /// </summary>
        [XmlAttribute]
        public double DefaultPointSnap
        {
            get
            {
                return defaultPointSnap;
            }
            set
            {
                ReplaceValue(ref defaultPointSnap, value, "DefaultPointSnap");
            }
        }

        /// <summary>
        /// Name of the Polyline feature class
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        public string LineFcName
        {
            get
            {
                return lineFcName;
            }
            set
            {
                ReplaceValue(ref lineFcName, value, "LineFcName" , NormalizeToUpper);
            }
        }

        /// <summary>
        /// Only for Serializer.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool LineAttrFcNamesSpecified
        {
            get
            {
                // Lists are written only when they have entries and the node is not a delete, so a
                // delete entry carries just its key.
                return (LineAttrFcNames.Count > 0 && Operation != StructureOperation.Delete);
            }
            // ReSharper disable once ValueParameterNotUsed
            set
            {
            }
        }

        /// <summary>
        /// The collection of the Identifier Assigned By Asset line attribute class
        /// </summary>
        [NotNull]
        [XmlArray]
        [XmlArrayItem("FeatureClass")]
        public ObservableCollection<string> LineAttrFcNames
        {
            get
            {
                return lineAttrFcNames;
            }
            [DelegationMethod]
            set
            {
                // Each replaced collection is hooked so that any add or remove in it raises
                // LineAttrFcNames changed on this node.
                ReplaceCollection(ref lineAttrFcNames, value, (sender, args) =>
                {
                    OnPropertyChanged("LineAttrFcNames");
                },"LineAttrFcNames");
            }
        }

        /// <summary>
        /// The Name of the Point Feature Class
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        public string PointFcName
        {
            get
            {
                return pointFcName;
            }
            set
            {
                ReplaceValue(ref pointFcName, value, "PointFcName", NormalizeToUpper);
            }
        }
        
        /// <summary>
        /// Only for Serializer.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool PointAttrFcNamesSpecified
        {
            get
            {
                // Same rule as for the line list: empty lists and delete operations leave the
                // element out of the XML.
                return (PointAttrFcNames.Count > 0 && Operation != StructureOperation.Delete);
            }
            // ReSharper disable once ValueParameterNotUsed
            set
            {
            }
        }

        /// <summary>
        /// The collection of the Identifier Assigned By Asset point attribute class
        /// </summary>
        [NotNull]
        [XmlArray]
        [XmlArrayItem("FeatureClass")]
        public ObservableCollection<string> PointAttrFcNames
        {
            get
            {
                return pointAttrFcNames;
            }
            [DelegationMethod]
            set
            {
                // Changes inside the point collection surface as a PointAttrFcNames change on the
                // node.
                ReplaceCollection(ref pointAttrFcNames, value, (sender, args) =>
                {
                    OnPropertyChanged("PointAttrFcNames");
                }, "PointAttrFcNames");
            }
        }

        /// <summary>
        /// Name of the Geometric Network
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        public string TopologyName
        {
            get
            {
                return topologyName;
            }
            set
            {
                ReplaceValue(ref topologyName, value, "TopologyName" , NormalizeToUpper);
            }
        }

        /// <summary>
        /// Only for Serializer.
        /// </summary>
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool TopologyCaptionSpecified
        {
            get
            {
                // The caption element is written only when the resource element reports content
                // worth saving.
                return TopologyCaption.RequiresSerialization;
            }
            // ReSharper disable once ValueParameterNotUsed
            set
            {
            }
        }

        [NotNull, XmlElement]
        public ResourceElement TopologyCaption
        {
            get
            {
                // A caption is created and wired on first read, so the getter never returns null
                // even after deserialization left the field empty.
                if (topologyCaption == null)
                {
                    ReplaceResourceElement(ref topologyCaption, new ResourceElement(), TopologyCaption_PropertyChanged, "TopologyCaption");
                }
                return topologyCaption;
            }
            set
            {
                ReplaceResourceElement(ref topologyCaption, value, TopologyCaption_PropertyChanged, "TopologyCaption", "TopologyCaption");
            }
        }

        private void TopologyCaption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged("TopologyCaption");
        }

        #region Overrides

        /// <summary>
        /// Assumes the parent <see cref="UpdateVersionNode"/> contains us and removes us from there.
        /// </summary>
        public override bool Delete()
        {
            // A detached node has nothing to remove from and reports failure rather than throwing.
            if (Parent == null)
            {
                return false;
            }
            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// UtilityModelNodes are considered less than any other StructureNodes
        /// </summary>
        public override int CompareTo(StructureNode other)
        {
            // Any other StructureNode type makes this node sort first; two utility models compare
            // by name.
            var otherAsUm = other as UtilityModelNode;
            if (otherAsUm == null)
            {
                return -1;
            }
            return CompareTo(otherAsUm);
        }

        public override int GetHashCode()
        {
            // Null and empty names share hash 0. The name hash is case-sensitive, while CompareTo
            // ignores case.
            if (string.IsNullOrEmpty(Name))
            {
                return 0;
            }
            return Name.GetHashCode();
        }

        public bool Equals([CanBeNull] UtilityModelNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Null sorts last, everything else is sorted by case-insensitive <see cref="Name"/>.
        /// </summary>
        public int CompareTo([CanBeNull] UtilityModelNode other)
        {
            // A non-null node sorts before null.
            if (other == null)
            {
                return -1;
            }
            // Comparison is case-insensitive and culture-invariant, so "Water" and "WATER" count
            // as equal.
            return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        #region parent

        /// <summary>
        /// The parent node (<see cref="UpdateVersionNode"/>) that contains this node.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public UpdateVersionNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                ReplaceParent(ref parent, value);
            }
        }

        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                // The cast throws if the parent is not an UpdateVersionNode.
                Parent = (UpdateVersionNode)value;
            }
        }

        #endregion parent

        /// <summary>
        /// Creates sane values for a new node
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // Make sure no other properties are set if this node is deleted
            if (Operation == StructureOperation.Delete)
            {
                // A deleted node keeps only its key, so no generated values are added.
                return;
            }

            // Need to set invalid but completely generic names, levelling prep will add the needed suffixes
            Name = "UTILITY_"+XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
            // The topology takes the same generated name, for example "UTILITY_4711" for both.
            TopologyName = Name;
            
        }
    }
}
