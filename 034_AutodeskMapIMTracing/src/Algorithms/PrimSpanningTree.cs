/*
 * Grows a tree from one start node. Usable edges of the tree go into a cost-keyed priority queue.
 * Each dequeued edge that joins a tree node to a new node attaches that node beneath it and queues
 * the new node's edges. A map from tree nodes to their result entries lets each new edge entry be
 * appended to its parent, and stop features end growth on their branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Properties;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
    /// <summary>
	/// Minimum spanning tree (Prim's algorithm) that stops at stop features.
    /// 
    /// Returns the start <see cref="INode"/> and the <see cref="IEdge"/> and <see cref="INode"/> items of the tree.
    /// </summary>
    public class PrimSpanningTree : TracingAlgorithm
	{		
		/// <inheritdoc cref="TracingAlgorithm.SupportsDirections" />
		public override bool SupportsDirections => false;
		/// <inheritdoc cref="TracingAlgorithm.SupportsStartEndEdges" />
		public override bool SupportsStartEndEdges => false;
		/// <inheritdoc cref="TracingAlgorithm.MinStartItems" />
		public override int MinStartItems => 1;
		/// <inheritdoc cref="TracingAlgorithm.MaxStartItems" />
		public override int MaxStartItems => 1;
		/// <inheritdoc cref="TracingAlgorithm.MinEndItems" />
		public override int MinEndItems => 0;
		/// <inheritdoc cref="TracingAlgorithm.MaxEndItems" />
		public override int MaxEndItems => 0;
		/// <inheritdoc cref="TracingAlgorithm.TraceType" />
		public override TraceType TraceType => TraceType.MinSpanningTree;
		/// <inheritdoc cref="TracingAlgorithm.TraceTypeName" />
		public override string TraceTypeName => Resources.MinSpanningTree;
		/// <inheritdoc cref="TracingAlgorithm.Trace" />
		public override bool Trace(IEnumerable<ITopologyItem> startItems, IEnumerable<ITopologyItem> endItems,
			Direction direction, bool includeStopFeatures, out TracingResult result)
		{
			// Take(2) checks for exactly one start item without enumerating a longer sequence.
			if (startItems == null || startItems.Take(2).Count() != 1)
				throw new InvalidNumberOfStartItemsException();
			if (endItems != null && endItems.Any())
				throw new InvalidNumberOfEndItemsException();
			if (direction != Direction.Both)
				throw new DirectionNotSupportedException();
			HashMap<ITopologyItem, TracingResult> processed = new HashMap<ITopologyItem, TracingResult>(TopologyItemEqualityComparer.Instance);
			// Edges are keyed by cost through a reversed double comparer; NextValue and RemoveBest
			// take the edge this queue ranks best.
			Autodesk.Map.IM.Collections.Generic.PriorityQueue<double, IEdge> queue = new Autodesk.Map.IM.Collections.Generic.PriorityQueue<double, IEdge>(Comparers.DoubleReverseComparer.Instance);
			// A null DataHints falls back to NullDataHints, so the precache calls below need no
			// null checks.
			IDataHints hints = DataHints ?? NullDataHints.Instance;
			TracingResult[] emptyTracingResult = ContainerManipulators.CollectingArrayManipulator<TracingResult>.Instance.CreateContainer(null);

            INode start = null;
			foreach (ITopologyItem item in startItems)
				start = item as INode;
			if (start == null)
				throw new EdgesNotSupportedException();
			// The start entry is the root returned on success; node and edge entries alternate
			// beneath it.
			TracingResult startTracingResult = new TracingResult(start, emptyTracingResult);
			
			// A start stop feature yields itself, or an entry with a null item when stop features
			// are excluded.
			if (start.IsStopFeature)
			{
				result = includeStopFeatures ? startTracingResult : new TracingResult(null, emptyTracingResult);
				return true;
			}
			processed.Add(start, startTracingResult);
			hints.PrecacheEdgesList(0, start.Id);
			foreach (IEdge edge in start.Edges)
			{
				if (edge.IsStopFeature)
					continue;
				INode node = GetOtherNode(start, edge);
				if (node == null)
					continue;
				queue.Add(edge.Cost, edge);
				// Stop nodes are never expanded, so their edge lists are not precached; the
				// priority passed is this edge's own cost, not a path total.
				if (!node.IsStopFeature)
					hints.PrecacheEdgesList((float) edge.Cost, node.Id);
			}
			while (queue.Count > 0)
			{
				if (AbortTracing())
				{
					result = null;
					return false;
				}

				IEdge edge = queue.NextValue;
				queue.RemoveBest();
				TracingResult pres;
                INode next;
				// The endpoint already in the tree becomes the parent entry; an edge with neither
				// endpoint in the tree is dropped.
				if (processed.TryGetValue(edge.StartNode, out pres))
					next = edge.EndNode;
				else if (processed.TryGetValue(edge.EndNode, out pres))
					next = edge.StartNode;
				else
					continue;
				
				// An edge can be queued more than once, and an edge closing a cycle leads to a
				// node already attached; both are ignored here.
				if (!processed.ContainsKey(next))
				{
					TracingResult tracingResult = new TracingResult(next, emptyTracingResult);
					processed.Add(next, tracingResult);
					// The node is registered even when excluded, so later edges to it are ignored;
					// an excluded stop node leaves only the edge entry, as a leaf.
					if (!includeStopFeatures && next.IsStopFeature)
						tracingResult = new TracingResult(edge, emptyTracingResult);
                    else
						tracingResult = new TracingResult(edge, new[] {tracingResult});
					TracingResult[] container = pres.Children;
					// Put takes the array by ref, so the possibly replaced array is written back
					// to the parent entry.
					ContainerManipulators.CollectingArrayManipulator<TracingResult>.Instance.Put(ref container, tracingResult, null);
					pres.Children = container;

					// A stop node is attached but never expanded, so tracing ends there.
					if (!next.IsStopFeature)
						foreach (IEdge nedge in next.Edges)
						{
							if (nedge.IsStopFeature)
								continue;
							INode node = GetOtherNode(next, nedge);
							if (node == null || processed.ContainsKey(node))
								continue;
							queue.Add(nedge.Cost, nedge);
							if (!node.IsStopFeature)
								hints.PrecacheEdgesList((float) nedge.Cost, node.Id);
						}
				}
			}

			result = startTracingResult;
			return true;
		}
	}
}
