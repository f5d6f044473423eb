/*
 * Describes a logical topology in the update XML: a default flow direction, a default point snap,
 * the feature class names it covers and the allowed pairs of connection names. The pairs are kept
 * as an observable collection and are also offered as a two-column string array. Sorting puts this
 * type after area topologies and before other node types, and it orders logical topologies by Name
 * ignoring case. InitWithValidatingValues gives non-Delete nodes a random name.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	[Serializable]
	public class LogicalTopologyNode : TopologyNode
	{
		/// <summary>
		/// Defaults to downstream flow and a point snap of 0.05.
		/// </summary>
		public LogicalTopologyNode()
		{
			// The defaults are assigned to the fields directly; the collections below go through
			// their setters so ReplaceCollection receives the change handlers.
			defaultFlow = LogicalTopology.Flow.Downstream;
			defaultPointSnap = 0.05;

			AllowedConnectionNames = new ObservableCollection<Pair<string>>();
			FeatureClasses = new ObservableCollection<string>();
		}

		protected LogicalTopologyNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The serialization path leaves the collections, the flow and the snap to the
			// serialized data, which the base constructor has already restored.
		}


		#region properties

		#region String properties

		[TypeConverter(typeof(LocalizedEnumConverter))]
		[XmlAttribute]
		[Editor(typeof(LocalizedEnumEditor), typeof(UITypeEditor))]
		public LogicalTopology.Flow DefaultFlow
		{
			get
			{
				return defaultFlow;
			}
			set
			{
				ReplaceValue(ref defaultFlow, value, "DefaultFlow");
			}
		}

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

		#endregion

		#region Collection properties

		[XmlArray]
		[XmlArrayItem("FeatureClass", typeof (string))]
		[NotNull]
		public ObservableCollection<string> FeatureClasses
		{
			get
			{
				return featureClasses;
			}
            [Autodesk.Map.IM.Exception.DelegationMethod]
            set
            {
                // Edits to the list are reported as a change of the FeatureClasses property.
                ReplaceCollection(ref featureClasses, value, (sender, args) => OnPropertyChanged("FeatureClasses"), "FeatureClasses");
            }
		}

		[XmlArray]
        
		[Editor("Autodesk.IndustryModelEditor.ItemEditor,Autodesk.IndustryModelEditor", typeof(UITypeEditor))]
		[NotNull]
		public ObservableCollection<Pair<string>> AllowedConnectionNames
		{
			get
			{
				return allowedConnectionNames;
			}
			[Autodesk.Map.IM.Exception.DelegationMethod]
			set
			{
                ReplaceCollection(ref allowedConnectionNames, value, (sender, args) => OnPropertyChanged("AllowedConnectionNames"), "AllowedConnectionNames");
			}
		}

		[XmlIgnore, Browsable(false)]
		[NotNull]
		public string[,] AllowedConnectionNamesArray
		{
			get
			{
				// The array is rebuilt on every read with one row per pair: column 0 holds First
				// and column 1 holds Second. For example, pairs (A,B) and (C,D) become
				// {{A,B},{C,D}}, and an empty list gives a 0×2 array. Writing into the returned
				// array does not change the collection.
				string[,] allowedConnectionNamesArray = new string[AllowedConnectionNames.Count,2];
				int index = 0;
				foreach (Pair<string> allowedConnectionsNamePair in AllowedConnectionNames)
				{
					allowedConnectionNamesArray[index, 0] = allowedConnectionsNamePair.First;
					allowedConnectionNamesArray[index, 1] = allowedConnectionsNamePair.Second;
					index++;
				}
				return allowedConnectionNamesArray;
			}
		}

		#endregion

		#endregion properties
		public override int CompareTo(StructureNode other)
		{
			// compare the sort criterium
			LogicalTopologyNode otherLogicalTopologyNode = other as LogicalTopologyNode;
			if (otherLogicalTopologyNode == null)
			{
				// Compared with an area topology this node returns 1 and sorts after it; any other
				// type, including null, returns -1.
				if (other is AreaTopologyNode)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return CompareTo(otherLogicalTopologyNode);
			}
		}

		public override int GetHashCode()
		{
			// The base hash is XORed with the hash of a fixed type name, so it usually differs
			// from the hash of another topology type built from the same base data.
			return base.GetHashCode() ^ ("LogicalTopologyNode".GetHashCode());
		}

		public bool Equals([CanBeNull] LogicalTopologyNode other)
		{
			return CompareTo(other) == 0;
		}

		public int CompareTo([CanBeNull] LogicalTopologyNode other)
		{
            // compare the sort criterion, which is the Name
            if (other == null)
            {
                // A null argument returns -1, so Equals(null) is false.
                return -1;
            }
            else
            {
                return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
            }
		}

		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();
			// Delete nodes keep their values; all others get a name of the form "LOGICAL_TOPO_"
			// followed by a random number.
			if (Operation == StructureOperation.Delete)
			{
				return;
			}
            Name = "LOGICAL_TOPO_" + randomGeneratorForDefaultValues.Next(1, 999999);
		}
	}
}
