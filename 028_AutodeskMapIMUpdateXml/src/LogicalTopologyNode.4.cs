/*
 * Represents a logical topology node with a default flow, a default point-snap value, a list of
 * feature class names and a list of allowed connection pairs. Assigning either collection goes
 * through ReplaceCollection with a handler that raises PropertyChanged under that collection's
 * property name. The pairs can also be read as an n×2 string array. Among topology nodes, logical
 * topologies sort after area topologies and before other types, and compare with each other by
 * name, ignoring case. InitWithValidatingValues generates a random name.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Update.Xml.Utils;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    public partial class LogicalTopologyNode : TopologyNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalTopologyNode"/> class.
        /// </summary>
        public LogicalTopologyNode()
        {
            // New nodes start with automatic flow and a point snap of 0.05.
            defaultFlow = LogicalTopology.Flow.Auto;
            defaultPointSnap = 0.05;
            // Assigned through the setters so the change handlers are attached from construction
            // onward.
            this.AllowedConnectionNames = new System.Collections.ObjectModel.ObservableCollection<Pair<string>>();
            this.FeatureClasses = new System.Collections.ObjectModel.ObservableCollection<string>();
        }

        /// <summary>
        /// The deserialization path sets no defaults and does not create the two collections; they
        /// are expected to be restored by the base constructor or assigned later.
        /// </summary>
        protected LogicalTopologyNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }

        [ModifiableByDataModelExtensions]
        [XmlAttribute]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        [Editor(typeof(LocalizedEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public LogicalTopology.Flow DefaultFlow
        {
            get { return defaultFlow; }
            set { this.ReplaceValue(ref defaultFlow, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        [ModifiableByDataModelExtensions]
        [XmlAttribute]
        public Double DefaultPointSnap
        {
            get { return defaultPointSnap; }
            set { this.ReplaceValue(ref defaultPointSnap, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }
        [XmlArray, NotNull]
        [XmlArrayItem("FeatureClass", typeof(string))]
        // When a property of the referenced (non-value) objects is changed,
        // this node should let UI know about it as well (by raising PropertyChanged event via OnPropertyChanged()).
        [TypeConverter(typeof(ObservableCollectionElementTypeConverter))]
        public System.Collections.ObjectModel.ObservableCollection<string> FeatureClasses
        {
            get { return featureClasses; }
            [DelegationMethod]
            set
            {
                // The setter's method name is set_FeatureClasses, so Substring(4) gives
                // "FeatureClasses"; it is captured so the delegate raises the change under that
                // name.
                string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);

// ReSharper disable ExplicitCallerInfoArgument
                this.ReplaceCollection(ref featureClasses, value, delegate { OnPropertyChanged(propertyName); }, propertyName);
            }
        }

        [NotNull]
        [XmlArray]
        [XmlArrayItem("FeatureClassPair", typeof(Pair<string>))]
        [Editor("Autodesk.IndustryModelEditor.ItemEditor,Autodesk.IndustryModelEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public System.Collections.ObjectModel.ObservableCollection<Pair<string>> AllowedConnectionNames
        {
            get { return allowedConnectionNames; }
            [DelegationMethod]
            set
            {
                // The same idiom yields "AllowedConnectionNames" for this collection's change
                // notifications.
                string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);

// ReSharper disable ExplicitCallerInfoArgument
                this.ReplaceCollection(ref allowedConnectionNames, value, delegate { OnPropertyChanged(propertyName); }, propertyName);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        [NotNull]
        public string[,] AllowedConnectionNamesArray
        {
            get
            {
                // Row i holds pair i, with First in column 0 and Second in column 1. Example:
                // pairs (A,B) and (C,D) give {{A,B},{C,D}}, and an empty collection gives a 0×2
                // array.
                string[,] array = new string[this.AllowedConnectionNames.Count, 2];
                int i = 0;
                foreach (Pair<string> pair in this.AllowedConnectionNames)
                {
                    array[i, 0] = pair.First;
                    array[i, 1] = pair.Second;
                    i++;
                }

                return array;
            }
        }

        public override int CompareTo(StructureNode other)
        {
            LogicalTopologyNode comparedObject = other as LogicalTopologyNode;
            if (comparedObject == null)
            {
                // An area topology sorts before this node (1), and null or any other type sorts
                // after it (-1).
                return other is AreaTopologyNode ? 1 : -1;
            }

            return this.CompareTo(comparedObject);
        }

        public override int GetHashCode()
        {
            // The type name is XORed into the base hash so a logical topology and a different node
            // type with the same base hash still differ.
            return base.GetHashCode() ^ "LogicalTopologyNode".GetHashCode();
        }


        public bool Equals([CanBeNull]LogicalTopologyNode other)
        {
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull]LogicalTopologyNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // Names are compared ignoring case in the invariant culture, so "Net" and "NET" count
            // as equal.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their existing name.
            if (Operation == StructureOperation.Delete) return;

            Name = "LOGICAL_TOPO_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }
}
