/*
 * Abstract base that looks up the features linked to this feature and splits them into segments
 * and nodes. Each query builds a set of feature class IDs, passes it to GetLinkedFeatures, filters
 * the results by class, and wraps them with Segment.Get or StructuralNode.Get. The results are
 * returned in collections bound to the same Connection.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using Topology = Autodesk.Map.IM.Data.Doc.Topologies.Topology;
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
	public abstract class StructuralFeature : MixedTopologyFeatureItem
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof (StructuralFeature));

		protected StructuralFeature([NotNull] Feature feature)
			: base(feature)
		{
		}

		protected StructuralFeature([NotNull] Feature feature, [NotNull] LogicalTopology topology)
			: base(feature, topology)
		{
		}

		protected StructuralFeature([NotNull] UtilityFeature utilityFeature)
			: base(utilityFeature)
		{
		}

		/// <summary>
		/// Does nothing here, so subclasses can override it to drop any data they cache.
		/// </summary>
		public virtual void EmptyCache()
		{
		}

		public LineStringFeatureItemCollection<ISegment> GetConnectedSegments()
		{
			// Holds only the segment class ID, which limits the lookup to segments.
			var setFeatureClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			FeatureClass segementFeatureClass = Segment.GetGeometryFeatureClass(Connection);
			setFeatureClassIds.Put(segementFeatureClass.ID);

			HashMap<long, Feature> hashMap = GetLinkedFeatures(setFeatureClassIds);
			var res = new List<ISegment>(hashMap.Count);
			foreach (Feature feature in hashMap.Values)
			{
				// Checks each returned feature's class again before wrapping it as a segment.
				if (feature.FeatureClass.ID == segementFeatureClass.ID)
				{
					res.Add(Segment.Get(feature));
				}
			}
			return new LineStringFeatureItemCollection<ISegment>(Connection, res);
		}

		public GeometryFeatureItemCollection<IPointLogicalTopologyFeatureItem> GetConnectedNodes()
		{
			var setFeatureClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			FeatureClass segementFeatureClass = Segment.GetGeometryFeatureClass(Connection);

			// Requests every base class of the topology except the segment class.
			foreach (FeatureClass featureClass in Topology.BaseClasses)
			{
				if (featureClass.ID != segementFeatureClass.ID)
				{
					setFeatureClassIds.Put(featureClass.ID);
				}
			}
			HashMap<long, Feature> hashMap = GetLinkedFeatures(setFeatureClassIds);
			var res = new List<IPointLogicalTopologyFeatureItem>(hashMap.Count);
			foreach (Feature feature in hashMap.Values)
			{
				// Skips segments again so that StructuralNode.Get only receives non-segment
				// features.
				if (feature.FeatureClass.ID != segementFeatureClass.ID)
				{
					res.Add(StructuralNode.Get(feature));
				}
			}
			return new GeometryFeatureItemCollection<IPointLogicalTopologyFeatureItem>(Connection, res);
		}

		[NotNull]
		protected static Topology GetTopology([NotNull] TBConnection connection)
		{
			// Takes the structure topology from the ElectricHelper instance for the given
			// connection.
			return ElectricHelper.GetInstance(connection).StructureTopology;
		}
	}
}
