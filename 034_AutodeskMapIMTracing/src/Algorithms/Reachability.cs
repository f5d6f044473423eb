/*
 * Collects everything reachable from the start items by breadth-first search, alternating node and
 * edge steps. A node offers its edges that pass the direction and stop checks. An edge offers its
 * start node when tracing backward and its end node when tracing forward. Each item enters the
 * result tree once, as a child of the entry that first reached it, with a shared set recording
 * what is already placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Properties;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
	/// <summary>
	/// Reachability.
    /// 
    /// Only returns <see cref="IEdge"/> and <see cref="INode"/>.
	/// </summary>
	/// <remarks>
	/// Breadth-first search.
	/// </remarks>
	public class Reachability : TracingAlgorithm
	{
		/// <inheritdoc cref="TracingAlgorithm.SupportsDirections" />
		public override bool SupportsDirections => true;
		/// <inheritdoc cref="TracingAlgorithm.SupportsStartEndEdges" />
		public override bool SupportsStartEndEdges => true;
		/// <inheritdoc cref="TracingAlgorithm.MinStartItems" />
		public override int MinStartItems => 1;
		/// <inheritdoc cref="TracingAlgorithm.MaxStartItems" />
		public override int MaxStartItems => int.MaxValue;
		/// <inheritdoc cref="TracingAlgorithm.MinEndItems" />
		public override int MinEndItems => 0;
		/// <inheritdoc cref="TracingAlgorithm.MaxEndItems" />
		public override int MaxEndItems => 0;
		/// <inheritdoc cref="TracingAlgorithm.TraceType" />
		public override TraceType TraceType => TraceType.Reachability;
		/// <inheritdoc cref="TracingAlgorithm.TraceTypeName" />
		public override string TraceTypeName => Resources.Reachability;
		/// <inheritdoc cref="TracingAlgorithm.Trace" />
		public override bool Trace(IEnumerable<ITopologyItem> startItems, IEnumerable<ITopologyItem> endItems,
			Direction direction, bool includeStopFeatures, out TracingResult result)
		{
			Queue<TracingResult> queue = new Queue<TracingResult>();
			Autodesk.Map.IM.Collections.Generic.HashSet<ITopologyItem> processed = new Autodesk.Map.IM.Collections.Generic.HashSet<ITopologyItem>(TopologyItemEqualityComparer.Instance);

			if (startItems == null || !startItems.Any())
				throw new InvalidNumberOfStartItemsException();
			if (endItems != null && endItems.Any())
				throw new InvalidNumberOfEndItemsException();

			IDataHints hints = DataHints ?? NullDataHints.Instance;

			TracingResult[] emptyTracingResult = new TracingResult[0];
			// The default result is a container with a null item; it is returned unchanged when
			// every start item is an excluded stop feature.
			result = new TracingResult(null, emptyTracingResult);
			// Incremented on each precache, this counter gives nodes rising priorities in
			// discovery order, starting from int.MinValue.
			int countEdges = int.MinValue;
			
			bool forward = (direction & Direction.Forward) != 0;
			bool backward = (direction & Direction.Backward) != 0;

			List<TracingResult> r1 = new List<TracingResult>();
			foreach (ITopologyItem item in startItems)
			{
				// Start items may be nodes or edges; included stop features enter the result but
				// are not expanded.
				if (!includeStopFeatures && item.IsStopFeature)
					continue;
				TracingResult tres = new TracingResult(item, emptyTracingResult);
				r1.Add(tres);
				processed.Add(item);
				if (item is INode && !item.IsStopFeature)
					hints.PrecacheEdgesList(countEdges++, item.Id);
				queue.Enqueue(tres);
			}
			if (r1.Count == 0)
				return true;
			// A single start item becomes the root itself; several hang beneath the container.
			if (r1.Count == 1)
				result = r1[0];
			else
				result.Children = r1.ToArray();
			
			// Buffer for the current entry's children, copied into an array and cleared after each
			// use.
			List<TracingResult> r2 = new List<TracingResult>();
			
			while (queue.Count > 0)
			{
				// On abort, the out result still holds the tree built so far.
				if (AbortTracing())
					return false;
				TracingResult current = queue.Dequeue();
				if (current.Item.IsStopFeature)
					continue;
				INode node = current.Item as INode;
				if (node != null)
				{
					ICollection<IEdge> edges = node.Edges;
					foreach (IEdge edge in edges)
					{
						GetOtherNode(node, edge, out Direction d);
						// GetOtherNode reports in d the direction of leaving this node along the
						// edge; edges outside the requested direction are skipped.
						if ((direction & d) == 0)
							continue;
						if (!includeStopFeatures && edge.IsStopFeature)
							continue;
						// Put returns false for an item already recorded, so each edge is queued
						// once.
						if (!processed.Put(edge)) continue;
						
						TracingResult tres = new TracingResult(edge, emptyTracingResult);
						queue.Enqueue(tres);
						r2.Add(tres);
					}

					// Entries that find nothing new keep the empty children array.
					if (r2.Count <= 0) continue;
					current.Children = r2.ToArray();
					r2.Clear();
				}
				else
				{
					IEdge edge = current.Item as IEdge;
					if (edge != null)
					{
						INode one = edge.StartNode;
						// Example: with Direction.Forward, an edge whose EndNode is B yields only
						// B, never its StartNode.
						if (one != null && backward)
						{
							if ((includeStopFeatures || !one.IsStopFeature) && processed.Put(one))
							{
								TracingResult tres = new TracingResult(one, emptyTracingResult);
								queue.Enqueue(tres);
								r2.Add(tres);
								if (!one.IsStopFeature)
									hints.PrecacheEdgesList(countEdges++, one.Id);
							}
						}
						INode other = edge.EndNode;
						if (other != null && forward)
						{
							if ((includeStopFeatures || !other.IsStopFeature) && processed.Put(other))
							{
								TracingResult tres = new TracingResult(other, emptyTracingResult);
								queue.Enqueue(tres);
								r2.Add(tres);
								if (!other.IsStopFeature)
									hints.PrecacheEdgesList(countEdges++, other.Id);
							}
						}

						if (r2.Count <= 0) continue;
						current.Children = r2.ToArray();
						r2.Clear();
					}
					else
						throw new NotImplementedException();
				}
			}
			return true;
		}
	}
}
