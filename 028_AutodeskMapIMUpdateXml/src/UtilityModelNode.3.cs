/*
 * Models a utility model inside an UpdateVersionNode, keyed by a Name that must be unique per type
 * and is compared without regard to case. It holds a default point snap tolerance, line and point
 * feature class names, two observable lists of attribute feature class names, and a topology name
 * and caption. Scalar setters go through the base node's ReplaceValue, and the name-like ones also
 * pass NormalizeToUpper. Changes inside the lists or the caption are raised again as changes of
 * this node's own property. The ...Specified flags control which lists and elements the XML
 * serializer writes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Represents a Utility Model in the configuration file
    /// </summary>
    [Serializable]
    [DebuggerDisplay("UtilityModel: Name={Name}; Op={Operation,nq}")]
    public partial class UtilityModelNode : StructureNode, IWithParent
    {
        /// <summary>
        /// Inits the node
        /// </summary>
        public UtilityModelNode()
        {
            // Sets the snap default to 0.05 and creates both lists, so the NotNull list getters
            // hold for newly built nodes.
            defaultPointSnap = 0.05;
            LineAttrFcNames = new ObservableCollection<string>();
            PointAttrFcNames = new ObservableCollection<string>();
        }

        /// <summary>
        /// Inits the node
        /// </summary>
        protected UtilityModelNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base constructor has already restored the stored snap, so no default is set;
            // the collections are not created here.
        }

        #region Xml serializable properties

        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        [XmlAttribute("Name")]
        [CanBeNull]
        public string Name
        {
            get
            {
                // May be null. GetHashCode and CompareTo handle a null Name.
                return name;
            }
            set
            {
                // The value and NormalizeToUpper are passed to ReplaceValue. LineFcName,
                // PointFcName and TopologyName do the same.
                ReplaceValue(ref name,
                    value,
                    NAME_ATTRIBUTE_NAME,
                    NormalizeToUpper);
            }
        }

        /// <summary>
        /// Default point snapping tolerance
        /// </summary>
        [XmlAttribute]
        public double DefaultPointSnap
        {
            get { return defaultPointSnap; }
            set { ReplaceValue(ref defaultPointSnap, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Feature class with line work
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string LineFcName
        {
            get { return lineFcName; }
            set
            {
                ReplaceValue(ref lineFcName,
                    value,
                    MethodBase.GetCurrentMethod().Name.Substring(4), NormalizeToUpper);
            }
        }

        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        public bool LineAttrFcNamesSpecified
        {
            // The list is written only when it has items and the node is not a delete. A delete
            // node or an empty list leaves the element out of the XML.
            get { return LineAttrFcNames.Count > 0 && Operation != StructureOperation.Delete; }
            set { }
        }

        [XmlArray]
        [NotNull]
        [XmlArrayItem("FeatureClass")]
        public ObservableCollection<string> LineAttrFcNames
        {
            get { return lineAttrFcNames; }
            [DelegationMethod]
            set
            {
                // The name is read here, outside the lambda, because GetCurrentMethod inside the
                // lambda would return the lambda's own method, not "set_LineAttrFcNames".
                var propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                // Every change to the new collection is raised as a change of LineAttrFcNames.
                ReplaceCollection(ref lineAttrFcNames, value, (sender, args) => OnPropertyChanged(propertyName), propertyName);
            }
        }

        /// <summary>
        /// Feature class with point attribute data
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string PointFcName
        {
            get { return pointFcName; }
            set
            {
                ReplaceValue(ref pointFcName,
                    value,
                    MethodBase.GetCurrentMethod().Name.Substring(4), NormalizeToUpper);
            }
        }

        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        public bool PointAttrFcNamesSpecified
        {
            // Same rule as LineAttrFcNamesSpecified, applied to the point list.
            get { return PointAttrFcNames.Count > 0 && Operation != StructureOperation.Delete; }
            set { }
        }

        [NotNull]
        [XmlArray]
        [XmlArrayItem("FeatureClass")]
        public ObservableCollection<string> PointAttrFcNames
        {
            get { return pointAttrFcNames; }
            [DelegationMethod]
            set
            {
                var propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                // Same capture-then-forward pattern as LineAttrFcNames. Collection edits are
                // raised as PointAttrFcNames changes.
                ReplaceCollection(ref pointAttrFcNames, value, (sender, args) => OnPropertyChanged(propertyName), propertyName);
            }
        }

        /// <summary>
        /// Name of the topology
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string TopologyName
        {
            get { return topologyName; }
            set
            {
                ReplaceValue(ref topologyName,
                    value,
                    MethodBase.GetCurrentMethod().Name.Substring(4), NormalizeToUpper);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        public bool TopologyCaptionSpecified
        {
            // Reading this goes through the TopologyCaption getter, so it creates an empty caption
            // if none exists.
            get { return TopologyCaption.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Caption of the topology
        /// </summary>
        /// <value>
        /// The topology caption.
        /// </value>
        [XmlElement]
        [NotNull]
        public ResourceElement TopologyCaption
        {
            get
            {
                if (topologyCaption == null)
                {
                    // Lazy creation keeps the caption non-null. This path passes null as the last
                    // argument, while the setter passes the property name in both places.
                    var propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                    ReplaceResourceElement(ref topologyCaption,
                        new ResourceElement(),
                        TopologyCaption_PropertyChanged,
                        propertyName,
                        null);
                }
                return topologyCaption;
            }
            set
            {
                var propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                ReplaceResourceElement(ref topologyCaption,
                    value,
                    TopologyCaption_PropertyChanged,
                    propertyName,
                    propertyName);
            }
        }

        private void TopologyCaption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Edits inside the caption resource element are raised as a change of TopologyCaption.
            OnPropertyChanged("TopologyCaption");
        }

        #endregion Xml serializable properties

        public override bool Delete()
        {
            // A detached model cannot be deleted and reports false. Otherwise the parent's
            // DeleteChild decides the result.
            if (Parent == null)
            {
                return false;
            }
            return Parent.DeleteChild(this);
        }

        #region Implementation of IComparable<StructureNode>

        public override int CompareTo(StructureNode other)
        {
            var specializedOther = other as UtilityModelNode;
            if (specializedOther == null)
            {
                // A null argument or a node of any other type compares as -1.
                return -1;
            }
            return CompareTo(specializedOther);
        }

        #endregion

        #region Implementation of IComparable, IComparable<UtilityModelNode>, IEquatable<UtilityModelNode>

        /// <summary>
        /// Hashes the object
        /// </summary>
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(Name))
            {
                // A null or empty Name hashes to 0. Other names hash on the Name string.
                return 0;
            }
            return Name.GetHashCode();
        }

        /// <summary>
        /// Checks if equal
        /// </summary>
        public bool Equals([CanBeNull] UtilityModelNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares the object with another
        /// </summary>
        public int CompareTo([CanBeNull] UtilityModelNode other)
        {
            if (other == null)
            {
                return -1;
            }
            // Comparison ignores case under the invariant culture, so "water" and "WATER" give 0
            // and count as equal. A null Name sorts before any non-null name, and two null names
            // compare equal.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [Browsable(false)]
        [DiffIgnore]
        [XmlIgnore]
        public UpdateVersionNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        /// <summary>
        /// This uses the <c>Parent</c> property.
        /// </summary>
        IWithChildren IWithParent.Parent
        {
            set
            {
                // The cast means a parent of another type throws InvalidCastException, while null
                // passes through. The set goes through Parent, so ReplaceParent runs.
                Parent = (UpdateVersionNode)value;
            }
            get
            {
                return Parent;
            }
        }

        /// <summary>
        /// Inits known random values with valid values.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // Models marked for deletion keep their name, so they still match the existing model.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }
            // Builds a random name such as "UTILITY_4217" from the shared generator.
            Name = "UTILITY_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);

            // TopologyName is assigned after Name and reads the name back from the property, so it
            // receives the value as stored.
            TopologyName = Name;
        }
    }
}
