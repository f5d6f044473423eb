/*
 * Defines the XML update node for a logical topology, which holds its default flow, its point
 * snap, a list of feature class names and a list of allowed connection pairs. Scalar setters go
 * through ReplaceValue. Collection setters go through ReplaceCollection with a handler that raises
 * a change notification for the whole property. AllowedConnectionNamesArray is a derived
 * two-column view of the pairs, hidden from XML and from diffing. Ordering and equality use the
 * case-insensitive Name. A logical node sorts after an AreaTopologyNode.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Tools.Annotations;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tools.Services.Logging;
using Autodesk.Map.IM.Update.Xml.Output;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    public partial class LogicalTopologyNode : TopologyNode
    {
    	/// <summary>
    	/// Creates both collections here, which is what lets their getters be marked NotNull for
    	/// nodes built in code.
    	/// </summary>
    	public LogicalTopologyNode()
    	{
    		defaultFlow = LogicalTopology.Flow.OutIn;
    		defaultPointSnap = 0.05;

			AllowedConnectionNames = new ObservableCollection<Pair<string>>();
			FeatureClasses = new ObservableCollection<string>();
    	}

    	protected LogicalTopologyNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }

        [XmlAttribute]
        [Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public LogicalTopology.Flow DefaultFlow
        {
            get
            {
                return defaultFlow;
            }
            set
            {
                // Substring(4) strips "set_" from "set_DefaultFlow", so the change is reported
                // under "DefaultFlow".
                ReplaceValue(ref defaultFlow, value, MethodInfo.GetCurrentMethod().Name.Substring(4));
            }
        }

        [XmlAttribute]
        public double DefaultPointSnap
        {
            get { return defaultPointSnap; }
            set { ReplaceValue(ref defaultPointSnap, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlArray]
        [XmlArrayItem("FeatureClass", typeof(string))]
        [NotNull]
        public ObservableCollection<string> FeatureClasses
        {
            get { return featureClasses; }
            [DelegationMethod]
            set
            {
                // The name is read in the setter body and captured by the lambda below. Inside the
                // lambda, GetCurrentMethod would name the anonymous method instead of the setter.
                string propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);

                // The handler reports any change inside the new collection as a change of the
                // FeatureClasses property itself.
                ReplaceCollection(ref featureClasses, value, (sender, args) => OnPropertyChanged(propertyName), propertyName);
            }
        }

        [XmlArray]
        [XmlArrayItem("FeatureClassPair", typeof(Pair<string>))]
        [NotNull]
        [Editor("Autodesk.IndustryModelEditor.ItemEditor,Autodesk.IndustryModelEditor", typeof(UITypeEditor))]
        public ObservableCollection<Pair<string>> AllowedConnectionNames
        {
            get { return allowedConnectionNames; }
            [DelegationMethod]
            set
            {
                string propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);

                ReplaceCollection(ref allowedConnectionNames, value, (sender, args) => OnPropertyChanged(propertyName), propertyName);
            }
        }
        
        /// <summary>
        /// The array is rebuilt from AllowedConnectionNames on every read, so writes to it are
        /// lost. DiffIgnore also keeps RecursiveHelper from walking into it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        [NotNull]
        public string[,] AllowedConnectionNamesArray
        {
            get
            {
                // Row i holds pair i. For example, pairs (A,B) and (C,D) give {{A,B},{C,D}}. An
                // empty list gives a 0×2 array.
                string[,] output = new string[AllowedConnectionNames.Count, 2];

                int i = 0;

                foreach (Pair<string> pair in AllowedConnectionNames)
                {
                    output[i, 0] = pair.First;
                    output[i, 1] = pair.Second;

                    i++;
                }

                return output;
            }
        }

        public override int CompareTo(StructureNode other)
        {
            LogicalTopologyNode typed = other as LogicalTopologyNode;
            
            if (typed == null)
            {
                // Returning 1 here mirrors AreaTopologyNode returning -1 against a logical node,
                // so area nodes always come first.
                if (other is AreaTopologyNode)
                {
                    return 1;
                }

                // Every other non-logical node type, null included, sorts as -1.
                return -1;
            }

            return CompareTo(typed);
        }

        public override int GetHashCode()
        {
            // The type-name constant separates the hash from an area node that has the same base
            // hash.
            return base.GetHashCode() ^ "LogicalTopologyNode".GetHashCode();
        }

        public bool Equals([CanBeNull]LogicalTopologyNode other)
        {
            // True only for a non-null node whose Name matches ignoring case.
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull]LogicalTopologyNode other)
        {
            if (other == null)
            {
                return -1;
            }

            return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their name so they still refer to the existing
            // topology.
            if (Operation == StructureOperation.Delete)
                return;

            // Gives names such as "LOGICAL_TOPO_123", overwriting any earlier name.
            Name = "LOGICAL_TOPO_" + randomGeneratorForDefaultValues.Next(1, 999999);
        }
    }

}
