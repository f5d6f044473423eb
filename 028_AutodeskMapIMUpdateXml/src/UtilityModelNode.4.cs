/*
 * Models a utility model entry under an UpdateVersionNode. It holds a name, a default point snap,
 * line and point feature class names, their lists of attribute feature classes, and a topology
 * name and caption. Scalar setters route through ReplaceValue, with the names normalized by
 * NormalizeToUpper. The collection setters and the caption subscribe handlers so that inner
 * changes are raised as PropertyChanged on this node. The *Specified properties control which
 * members the XML serializer writes. Identity, ordering and hashing depend only on Name, compared
 * case-insensitively.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DebuggerDisplay("UtilityModel: Name={Name}; Op={Operation,nq}")]
    public partial class UtilityModelNode : StructureNode, IWithParent
    {
        public UtilityModelNode()
        {
            // Both constructors set the snap to 0.05, but only the parameterless one creates the
            // two attribute lists. Because they are assigned through the setters, their change
            // handlers are attached.
            defaultPointSnap = 0.05;

            LineAttrFcNames = new ObservableCollection<string>();
            PointAttrFcNames = new ObservableCollection<string>();
        }

        protected UtilityModelNode([NotNull]SerializationInfo info,StreamingContext context)
            :base(info,context)
        {
            defaultPointSnap = 0.05;
        }

        [CanBeNull]
        [XmlAttribute("Name")]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        public string Name
        {
            get { return name; }
            set
            {
                ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME,NormalizeToUpper);
            }
        }

        [ModifiableByDataModelExtensions]
        [XmlAttribute]
        public double DefaultPointSnap
        {
            get { return defaultPointSnap; }
            set
            {
                // Stripping "set_" from the setter's method name yields "DefaultPointSnap" as the
                // property name.
                this.ReplaceValue(ref defaultPointSnap,value,MethodBase.GetCurrentMethod().Name.Substring(4)/*"DefaultPointSnap"*/);
            }
        }

        /// <summary>
        /// The feature classes that will be processed by the utility topology update service.
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        public string LineFcName
        {
            get { return lineFcName; }
            set
            {
                ReplaceValue(ref lineFcName, value, MethodBase.GetCurrentMethod().Name.Substring(4)/*"LineFcName"*/, NormalizeToUpper);
            }
        }
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        [DiffIgnore]
        [Browsable(false)]
        public bool LineAttrFcNamesSpecified
        {
            get
            {
                // The XML serializer writes LineAttrFcNames only when this is true, meaning the
                // list is non-empty and the operation is not Delete. The empty setter lets
                // deserialization assign the flag without any effect.
                return LineAttrFcNames.Count > 0 && Operation != StructureOperation.Delete;
            }
            set
            {
            }
        }

        /// <summary>
        /// The attribute feature classes to be updated.
        /// </summary>
        [TypeConverter(typeof (Utils.ObservableCollectionElementTypeConverter))]
        [XmlArray]
        [XmlArrayItem("FeatureClass")]
        [NotNull]
        public ObservableCollection<string> LineAttrFcNames
        {
            get { return lineAttrFcNames; }
            [DelegationMethod]
            set
            {
                // The name is captured once here because GetCurrentMethod inside the lambda would
                // return the lambda's own method. Every change to the collection then raises
                // PropertyChanged for "LineAttrFcNames".
                string propName = MethodBase.GetCurrentMethod().Name.Substring(4)/*"LineAttrFcNames"*/;
                this.ReplaceCollection
                    (
                        ref lineAttrFcNames,
                        value,
                        (sender, args) => OnPropertyChanged(propName),
                        propName
                    );
            }
        }

        /// <summary>
        /// The feature classes that will be processed by the utility hole update service.
        /// </summary>
        [CanBeNull]
        [XmlAttribute]
        public string PointFcName
        {
            get { return pointFcName; }
            set
            {
                ReplaceValue(ref pointFcName, value,
                             MethodBase.GetCurrentMethod().Name.Substring(4)/*"PointFcName"*/, NormalizeToUpper);
            }
        }
        [DiffIgnore]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        [Browsable(false)]
        public bool PointAttrFcNamesSpecified
        {
            get
            {
                // This follows the same rule as LineAttrFcNamesSpecified: PointAttrFcNames is
                // written only when it is non-empty and the node is not being deleted.
                return PointAttrFcNames.Count > 0 && Operation != StructureOperation.Delete;
            }
            set
            {
            }
        }

        /// <summary>
        /// The attribute feature classes to be updated.
        /// </summary>
        [NotNull]
        [XmlArray]
        [XmlArrayItem("FeatureClass")]
        [TypeConverter(typeof (Utils.ObservableCollectionElementTypeConverter))]
        public ObservableCollection<string> PointAttrFcNames
        {
            get { return pointAttrFcNames; }
            [DelegationMethod]
            set
            {
                // The property name is computed outside the handler for the same reason as in
                // LineAttrFcNames, so collection changes report "PointAttrFcNames".
                string propName = MethodBase.GetCurrentMethod().Name.Substring(4)/*"PointAttrFcNames"*/;
                this.ReplaceCollection
                    (
                        ref pointAttrFcNames,
                        value,
                        (sender, args) => OnPropertyChanged(propName),
                        propName
                    );
            }
        }


        /// <summary>
        /// The name of the topology.
        /// </summary>
        [XmlAttribute]
        [CanBeNull]
        public string TopologyName
        {
            get { return topologyName; }
            set
            {
                ReplaceValue(ref topologyName, value, MethodBase.GetCurrentMethod().Name.Substring(4)/*"TopologyName"*/, NormalizeToUpper);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [DiffIgnore]
        public bool TopologyCaptionSpecified
        {
            get
            {
                // The caption element is emitted only when the ResourceElement itself reports
                // RequiresSerialization.
                return TopologyCaption.RequiresSerialization;
            }
            set
            {
            }
        }
        /// <summary>
        /// The resource element for the MDF field 'CAPTION' in table SYSTEM_TOPOLOGIES
        /// </summary>
        [NotNull]
        [XmlElement]
        public ResourceElement TopologyCaption
        {
            get
            {
                // On first read an empty ResourceElement is created and hooked up with null as the
                // last argument, whereas the setter passes the property name there. As a result
                // the getter never returns null.
                if (topologyCaption == null)
                {
                    this.ReplaceResourceElement(
                        ref topologyCaption,
                        new ResourceElement(),
                        TopologyCaption_PropertyChanged,
                        MethodBase.GetCurrentMethod().Name.Substring(4)/*"TopologyCaption"*/,
                        null);
                }
                return topologyCaption;
            }
            set
            {
                string propName = MethodBase.GetCurrentMethod().Name.Substring(4)/*"TopologyCaption"*/;
                this.ReplaceResourceElement(
                    ref topologyCaption,
                    value,
                    TopologyCaption_PropertyChanged,
                    propName,
                    propName);
            }
        }
        private void TopologyCaption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Any property change inside the caption element is reported as a change of
            // TopologyCaption on this node.
            OnPropertyChanged("TopologyCaption");
        }


        /// <summary>
        /// A node with no parent returns false; otherwise UpdateVersionNode.DeleteChild decides the
        /// result.
        /// </summary>
        public override bool Delete()
        {
            if (Parent == null)
            {
                return false;
            }
            return Parent.DeleteChild(this);
        }

        /// <returns>A signed number indicating the relative values of this instance and a specified object.</returns>
        public override int CompareTo(StructureNode other)
        {
            // A non-UtilityModelNode or null argument compares as -1.
            UtilityModelNode typedOther = other as UtilityModelNode;
            if(typedOther == null)
            {
                return -1;
            }
            return CompareTo(typedOther);
        }

        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // A null or empty Name hashes to 0; otherwise the hash is the hash of Name as stored.
            if (String.IsNullOrEmpty(Name))
            {
                return 0;
            }
            return Name.GetHashCode();
        }

        public bool Equals([CanBeNull]UtilityModelNode other)
        {
            return CompareTo(other) == 0;
        }

        /// <returns>A signed number indicating the relative values of this instance and a specified object.</returns>
        public int CompareTo([CanBeNull]UtilityModelNode other)
        {
            if(other == null)
            {
                return -1;
            }
            // The comparison uses the invariant culture and ignores case, and String.Compare
            // orders a null Name before any non-null one. For example, "water" and "WATER" compare
            // equal.
            return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public UpdateVersionNode Parent
        {
            get { return parent; }
            set { this.ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4)/*"Parent"*/); }
        }

        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            // Casting here means assigning a parent that is not an UpdateVersionNode throws
            // InvalidCastException.
            set { Parent = (UpdateVersionNode) value; }
        }

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            if (Operation == StructureOperation.Delete)
            {
                // no check when deleting, currently
                return;
            }

            // Unlike relation placeholders, Name is always overwritten, and TopologyName copies
            // the resulting Name, so both carry the same value, such as "UTILITY_4217".
            Name = "UTILITY_" + randomGeneratorForDefaultValues.Next(1, 999999);
            TopologyName = Name;
        }
    }
}
