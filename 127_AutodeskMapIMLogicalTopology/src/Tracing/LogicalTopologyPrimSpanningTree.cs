using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
	using Autodesk.Map.IM.Collections.Generic;
	using Autodesk.Map.IM.Data.Doc.Topologies;

	/// <summary>
	/// Implements a minimum spanning technique to searches entire network topology.
	/// </summary>
	public class  LogicalTopologyPrimSpanningTree : TracingAlgorithm {

		/// <summary>
		/// The name of the algorithm.
		/// </summary>
		private static string name = new PrimSpanningTree().TraceTypeName;

		/// <summary>
		/// Feature class IDs whose features act as tree nodes; a start item must belong to one of
		/// these classes.
		/// </summary>
		private HashSet<long> pointFcIds;

		/// <summary>
		/// Feature class IDs whose features act as the links between two point features; such a
		/// link is never a tree node by itself.
		/// </summary>
		private HashSet<long> lineFcIds;

		/// <summary>
		/// Callers go through Create, which builds both sets only after checking that the topology
		/// keeps point and line classes strictly alternating.
		/// </summary>
		private LogicalTopologyPrimSpanningTree(HashSet<long> pointFcIds, HashSet<long> lineFcIds) {
            this.pointFcIds = pointFcIds;
            this.lineFcIds = lineFcIds;
		}

		/// <summary>
		/// Gets the minimum number of allowed start items.
		/// For <see cref="PrimSpanningTree"/> this is 1.
		/// </summary>
		public override int MinStartItems {
			get { return 1; }
		}

		/// <summary>
		/// Gets the maximum number of allowed start items.
		/// For <see cref="PrimSpanningTree"/> this is 1.
		/// </summary>
		public override int MaxStartItems {
			get { return 1; }
		}

		/// <summary>
		/// Gets the minimum number of allowed end items.
		/// For <see cref="PrimSpanningTree"/> this is 0.
		/// </summary>
		public override int MinEndItems {
			get { return 0; }
		}

		/// <summary>
		/// Gets the maximum number of allowed end items.
		/// For <see cref="PrimSpanningTree"/> this is 0.
		/// </summary>
		public override int MaxEndItems {
			get { return 0; }
		}

		/// <summary>
		/// Gets whether the algorithm supports directions.
		/// For <see cref="PrimSpanningTree"/> this is <c>false</c>.
		/// </summary>
		public override bool SupportsDirections {
			get { return false; }
		}

		/// <summary>
		/// Gets whether the algorithm supports start and end edges.
		/// For <see cref="PrimSpanningTree"/> this is <c>false</c>.
		/// </summary>
		public override bool SupportsStartEndEdges {
			get { return false; }
		}

		/// <summary>
		/// Gets the algorithm related <see cref="TraceType"/>.
		/// </summary>
		public override TraceType TraceType {
			get { return TraceType.MinSpanningTree; }
		}

		/// <summary>
		/// Gets the name of the algorithm.
		/// </summary>
		public override string TraceTypeName {
			get { return name; }
		}

		/// <summary>
		/// Searches the network topology for a prim spanning forest.
		/// </summary>
		/// <returns>Returns <c>true</c> if the search was successful.</returns>
		public override bool Trace(IEnumerable<ITopologyItem> startItems, IEnumerable<ITopologyItem> endItems,
								   Direction direction, bool includeStopFeatures, out TracingResult result)
		{
			// Take(2) counts at most two items, so an oversized or lazy sequence is not walked in
			// full just to reject it.
			if (startItems == null || startItems.Take(2).Count() != 1) {
				throw new InvalidNumberOfStartItemsException();
			}

			// Get feature for start node.
			IBaseFeature startItem = null;
			foreach (ITopologyItem item in startItems) {
				if (startItem != null)
					throw new ArgumentException();

				if (item is IEdge) {
					throw new EdgesNotSupportedException();
				}

				startItem = item as IBaseFeature;
				if (startItem == null)
					throw new ArgumentException();

				if (!pointFcIds.Contains(startItem.FeatureClassId))
					throw new ArgumentException();
			}

			if (endItems != null && endItems.Any()) {
				throw new InvalidNumberOfEndItemsException();
			}

			if (direction != Direction.Both) {
				throw new DirectionNotSupportedException();
			}

			// Initialize basic objects
			TracingResult[] empty = new TracingResult[] { };
			// Holds the ids of point features already joined to the tree; the start node is added
			// first, so it is never reached a second time.
			HashSet<long> foundItems = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			foundItems.Add(startItem.Id);

			result = new TracingResult(startItem, empty);
			TracingResult activeItem = result;
			// The reverse comparer gives a min-first queue, so RemoveBest yields the cheapest
			// pending point-line-point hop, as Prim's algorithm requires.
			PriorityQueue<float, KeyValuePair<TracingResult, ITopologyItem[]>> activeTasks
				= new PriorityQueue<float, KeyValuePair<TracingResult, ITopologyItem[]>>(Comparers.SingleReverseComparer.Instance);

			// The delegate is copied into a local once, so replacing CancelChecker during a trace
			// has no effect on this run.
			IsCancelRequested cancelCheck = CancelChecker;
			do {
				// Check for cancellation.
				if (cancelCheck != null && cancelCheck()) {
					// On cancel, result already holds the partial tree built so far, but false
					// tells the caller not to rely on it.
					return false;
				}

				// Perform search including all possible connections
				IBaseFeature feature = (IBaseFeature)activeItem.Item;
				// A stop feature joins the tree only when stop features are included, and no
				// hops are queued from it, so the search never passes through it.
				if (!feature.IsStopFeature) {
					foreach (IEdge edge in feature.Edges) {
						IBaseFeature otherNode = (IBaseFeature)base.GetOtherNode(feature, edge);
						// A point neighbour, or a neighbour with more than two edges, breaks the
						// point-line-point pattern, so the whole trace fails rather than return a
						// partial tree.
						if (pointFcIds.Contains(otherNode.FeatureClassId) || otherNode.Edges.Count > 2) {
							throw new ConnectionsNotSupportedException(otherNode);
						}

						if (lineFcIds.Contains(otherNode.FeatureClassId)) {
							foreach (IEdge nextEdge in otherNode.Edges) {
								if (nextEdge.Id != edge.Id) {
									IBaseFeature next = (IBaseFeature)base.GetOtherNode(otherNode, nextEdge);
									if (lineFcIds.Contains(next.FeatureClassId)) {
										// Two line features joined directly break the same pattern
										// and are rejected in the same way.
										throw new ConnectionsNotSupportedException(otherNode);
									} else if (pointFcIds.Contains(next.FeatureClassId)) {
										// Already-joined points are skipped here only to keep the
										// queue small; the Put check when dequeuing is what
										// enforces it.
										if (!foundItems.Contains(next.Id) && (includeStopFeatures || !next.IsStopFeature)) {
											ITopologyItem[] nextPath = new ITopologyItem[] { edge, otherNode, nextEdge, next };
											// Hop cost is edge plus line feature plus edge; the
											// far point's own cost is not counted. Example: costs
											// 1, 5, 1 give 7.
											float nextCost = (float)(edge.Cost + otherNode.Cost + nextEdge.Cost);
											// The task records the parent result, so the new
											// branch is attached under the node it was found from.
											activeTasks.Add(nextCost, new KeyValuePair<TracingResult, ITopologyItem[]>(activeItem, nextPath));
										}
									}
								}
							}
						}
					}
				}

				// Search for next right child.
				while (true) {
					if (activeTasks.IsEmpty) {
						activeItem = null;
						break;
					}

					KeyValuePair<TracingResult, ITopologyItem[]> nextTask = activeTasks.NextValue;
					activeTasks.RemoveBest();

					ITopologyItem[] path = nextTask.Value;
					long lastId = path[path.Length - 1].Id;
					// Put returns false for an id already present, so a point reached earlier by a
					// cheaper hop drops this costlier copy.
					if (!foundItems.Put(lastId))
						continue;

					TracingResult nextResult = new TracingResult(path[path.Length - 1], empty);
					activeItem = nextResult;

					// Descend to root
					for (int i = path.Length - 2; i >= 0; i--) {
						nextResult = new TracingResult(path[i], new TracingResult[] { nextResult });
					}

					TracingResult parent = nextTask.Key;

					// Add new child
					if (parent.Children.Length == 0) {
						parent.Children = new TracingResult[] { nextResult };
					} else {
						TracingResult[] children = new TracingResult[parent.Children.Length + 1];
						parent.Children.CopyTo(children, 0);
						children[parent.Children.Length] = nextResult;
						parent.Children = children;
					}
					break;
				}
			} while (activeItem != null);
			return true;
		}

		/// <summary>
		/// Checks if a certain <see cref="FeatureClass"/> is part of
		/// the point topology.
		/// </summary>
		/// <param name="fc">The <see cref="FeatureClass"/> to check.</param>
		/// <returns>Returns <c>true</c> if the feature class is part of
		/// the point topology and <c>false</c> otherwise.</returns>
		public bool IsPoint(FeatureClass fc) {
			return pointFcIds.Contains(fc.ID);
		}

		/// <summary>
		/// Checks if a certain <see cref="FeatureClass"/> is part of
		/// the line topology.
		/// </summary>
		/// <param name="fc">The <see cref="FeatureClass"/> to check.</param>
		/// <returns>Returns <c>true</c> if the feature class is part of
		/// the line topology and <c>false</c> otherwise.</returns>
		public bool IsLine(FeatureClass fc) {
			return lineFcIds.Contains(fc.ID);
		}

		/// <summary>
		/// Tries to create a new instance of <see cref="LogicalTopologyPrimSpanningTree"/>.
		/// </summary>
		/// <param name="topology">The topology that will be traversed.</param>
		/// <returns>Returns a new instance of <see cref="LogicalTopologyPrimSpanningTree"/>
		/// if the topology is supported and <c>null</c> otherwise.</returns>
		public static LogicalTopologyPrimSpanningTree Create(LogicalTopology topology) {
			HashSet<long> pointFcs, lineFcs;
			if (AnalyzeTopologyFeatureClasses(topology, out pointFcs, out lineFcs)) {
				return new LogicalTopologyPrimSpanningTree(pointFcs, lineFcs);
			}
			return null;
		}

		/// <summary>
		/// Checks if a certain topology is supported by <see cref="LogicalTopologyPrimSpanningTree"/>.
		/// </summary>
		/// <param name="topology">The topology that will be traversed.</param>
		/// <returns>Returns <c>true</c> if the topology is supported and <c>false</c>
		/// otherwise.</returns>
		public static bool IsSupported(LogicalTopology topology) {
			HashSet<long> pointFcs, lineFcs;
			return AnalyzeTopologyFeatureClasses(topology, out pointFcs, out lineFcs);
		}

		private static bool AnalyzeTopologyFeatureClasses(LogicalTopology topology, out HashSet<long> pointFcs, out HashSet<long> lineFcs) {
			pointFcs = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			lineFcs = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (FeatureClass fc in topology.BaseClasses) {
				switch (fc.Type) {
					case FeatureClassType.Point:
					case FeatureClassType.Centroid:
						pointFcs.Add(fc.ID);
						break;
					case FeatureClassType.LineString:
					case FeatureClassType.CompoundLineString:
						lineFcs.Add(fc.ID);
						break;
				}
			}
			// At least one point class and one line class are needed; otherwise there is nothing
			// to alternate.
			if (pointFcs.Count == 0 || lineFcs.Count == 0) {
				return false;
			}

			HashMap<long, ICollection<TopologyFcSplit>> topologyFcSplits
				= new HashMap<long, ICollection<TopologyFcSplit>>(EqualityComparers.Int64EqualityComparer.Instance);

			HashMap<TopologyFcSplit, FeatureClass> featureClassForTopology = new HashMap<TopologyFcSplit, FeatureClass>();
			foreach (FeatureClass fc in topology.FeatureClasses) {
				TopologyDef topologyDef = topology.TopologyDefs[fc];
				ICollection<TopologyFcSplit> trackFcSplits = topologyDef.TopologyFcSplitList;
				topologyFcSplits.Add(fc.ID, trackFcSplits);

				foreach (TopologyFcSplit trackFcSplit in trackFcSplits) {
					featureClassForTopology.Add(trackFcSplit, fc);
				}
			}

			// Rejects the topology if any point class may connect directly to another point class.
			foreach (long item in pointFcs) {
				foreach (TopologyFcSplit fcSplit in topologyFcSplits[item]) {
					foreach (TopologyFcSplit allowedFcSplit in topology.GetAllowedTopologySplitFc(fcSplit)) {
						if (pointFcs.Contains(featureClassForTopology[allowedFcSplit].ID)) {
							return false;
						}
					}
				}
			}

			// Rejects the topology if any line class may connect directly to another line class.
			foreach (long item in lineFcs) {
				foreach (TopologyFcSplit fcSplit in topologyFcSplits[item]) {
					foreach (TopologyFcSplit allowedFcSplit in topology.GetAllowedTopologySplitFc(fcSplit)) {
						if (lineFcs.Contains(featureClassForTopology[allowedFcSplit].ID)) {
							return false;
						}
					}
				}
			}
			return true;
		}
	}
}
