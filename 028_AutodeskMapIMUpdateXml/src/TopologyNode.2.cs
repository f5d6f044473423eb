/*
 * Models topology entries of an update XML document: an abstract base with a name, a caption and a
 * parent version node, and an area variant that adds feature class names, filter expressions and
 * two numeric tolerances. Every setter routes its new value through ReplaceValue,
 * ReplaceResourceElement or ReplaceParent. The property name it passes is cut from the running
 * accessor's method name. Identity rests on Name alone: hashing uses it, and area topologies
 * compare and test equality by it, ignoring case.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Topology
    /// Abstract. Concrete types are <see cref="AreaTopologyNode"/> and <see cref="LogicalTopologyNode"/>
    /// </summary>
    [DebuggerDisplay("Topology: Name={Name}; Op={Operation,nq}")]
    [Serializable]
    public abstract partial class TopologyNode : StructureNode, IWithParent
    {
        #region Constructors

        protected TopologyNode()
        {
        }

        /// <summary>
        /// Deserialization constructor; the stored values are restored by StructureNode from info.
        /// </summary>
        protected TopologyNode([NotNull]SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Properties

        [XmlAttribute("Name")]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        [CanBeNull]
        public string Name
        {
            get { return name; }
            // NormalizeToUpper is passed for the name, unlike the filter expressions below. Name
            // is also the primary key, unique per type.
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); }
        }

        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool CaptionSpecified
        {
            // XmlSerializer reads a public bool named CaptionSpecified to decide whether to write
            // Caption. The setter is empty, so only Caption.RequiresSerialization decides.
            get { return Caption.RequiresSerialization; }
            set { }
        }

        [XmlElement]
        [NotNull]
        public ResourceElement Caption
        {
            get
            {
                // Lazy creation means the getter never returns null. The first read builds an
                // empty ResourceElement and hooks Caption_PropertyChanged. Unlike the setter, it
                // passes null as the last argument.
                if (caption == null)
                {
                    // Inside the getter the method is "get_Caption", so Substring(4) drops the
                    // four-character prefix and leaves "Caption".
                    string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                    ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, propertyName, null);
                }
                return caption;
            }
            set
            {
                // Here the method is "set_Caption", which likewise yields "Caption".
                string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, propertyName, propertyName);
            }
        }

        #endregion Properties

        #region Base class methods overriding

        #region Abstract base class methods implementation

        public override bool Delete()
        {
            // A detached node has nothing to be removed from, so deletion reports false.
            if (Parent == null)
            {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        #endregion Abstract base class methods implementation

        #region System.Object methods overriding

        public override int GetHashCode()
        {
            // Every node with a null or empty name hashes to 0.
            if (String.IsNullOrEmpty(Name))
            {
                return 0;
            }

            return Name.GetHashCode();
        }

        #endregion System.Object methods overriding

        #endregion Base class methods overriding

        #region Event Handler

        /// <summary>
        /// Forwards any change inside the caption element as a change of this node's Caption
        /// property.
        /// </summary>
        private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Caption");
        }

        #endregion
        
        #region IWithParent Members

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        [DiffIgnore]
        public UpdateVersionNode Parent
        {
            get { return parent; }
            // "set_Parent" minus its prefix gives the property name "Parent".
            set { this.ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                // The cast throws InvalidCastException for any IWithChildren that is not an
                // UpdateVersionNode. A null value passes through as null.
                Parent = (UpdateVersionNode) value;
            }
        }

        #endregion
    }

    /// <summary>
    /// The node describes the structure of AreaTopology.
    /// </summary>
    [Serializable]
    public partial class AreaTopologyNode : TopologyNode
    {
        #region Constructors

        public AreaTopologyNode()
        {
            // Defaults for new nodes: 0.08 for arc linearization and 1.0 for the area tolerance.
            arcLinearize = 0.08;
            areaModificationTolerance = 1.0;
            AreaModificationTolerance = 1.0;
        }

        protected AreaTopologyNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        ///  Name of the line feature class.
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string LineFeatureClass
        {
            get { return lineFeatureClass; }
            // Feature class names are upper-cased on assignment. The filter expressions are stored
            // as given.
            set { this.ReplaceValue(ref lineFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4), this.NormalizeToUpper); }
        }

        /// <summary>
        /// The filter expression on line feature.
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        public string LineFilterExpression
        {
            get { return lineFilterExpression; }
            set { this.ReplaceValue(ref lineFilterExpression, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// The name of the centroid feature class.
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string CentroidFeatureClass
        {
            get { return centroidFeatureClass; }
            set { this.ReplaceValue(ref centroidFeatureClass, value, MethodBase.GetCurrentMethod().Name.Substring(4), this.NormalizeToUpper); }
        }

        /// <summary>
        /// The filter expression on centroid feature.
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string CentroidFilterExpression
        {
            get { return centroidFilterExpression; }
            set { this.ReplaceValue(ref centroidFilterExpression, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Arc linearization value.
        /// </summary>
        [ModifiableByDataModelExtensions]
        [XmlAttribute]
        public double ArcLinearize
        {
            get { return arcLinearize; }
            set { this.ReplaceValue(ref arcLinearize, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Maximal permissible area change.
        /// </summary>
        [ModifiableByDataModelExtensions]
        [XmlAttribute]
        public double AreaModificationTolerance
        {
            get { return areaModificationTolerance; }
            set { this.ReplaceValue(ref areaModificationTolerance, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        #endregion Properties

        #region System.Object methods overriding

        /// <summary>
        /// Two area topologies are ordered by name. Any other node, including a logical topology or
        /// null, gives -1, so this node sorts before it.
        /// </summary>
        public override int CompareTo(StructureNode other)
        {
            AreaTopologyNode otherAreaTopo = other as AreaTopologyNode;

            if (otherAreaTopo != null)
                return CompareTo(otherAreaTopo);

            else if (other is LogicalTopologyNode)
                return -1;

            return -1;
        }

        public override int GetHashCode()
        {
            // XOR with the type-name hash keeps an area topology's hash apart from the base name
            // hash. With an empty name the result is just the type-name hash.
            return base.GetHashCode() ^ "AreaTopologyNode".GetHashCode();
        }

        #endregion System.Object methods overriding

        #region IEquatable members

        public bool Equals([CanBeNull] AreaTopologyNode other)
        {
            // Equality ignores every property but Name. A null argument gives -1 from CompareTo,
            // so the result is false.
            return CompareTo(other) == 0;
        }

        #endregion

        #region IComparable members

        public int CompareTo([CanBeNull] AreaTopologyNode other)
        {
            if (other == null)
                return -1;

            // The comparison is invariant-culture and ignores case, so "area_a" and "AREA_A" give
            // 0. String.Compare ranks a null name below any string, and two null names count as
            // equal.
            return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion IComparable members
  
        #region Updater Members

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their existing name and get no generated one.
            if (Operation == StructureOperation.Delete)
                return;

            // Next(1, 999999) excludes its upper bound, so a generated name runs from AREA_TOPO_1
            // to AREA_TOPO_999998, for example AREA_TOPO_4521.
            Name = "AREA_TOPO_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }

        #endregion Updater Members
    }

}
