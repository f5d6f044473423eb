/*
 * Walks the topology depth first from one or more start items and builds a tree of TracingResult
 * nodes, in which each item hangs under the item it was first reached from. Start items are
 * filtered and deduplicated into roots. Each root is then paired on an explicit stack with an
 * enumerator over its neighbours from Next. A single processed set across all branches keeps any
 * item from appearing twice. Child lists are gathered in a dictionary and copied onto their parent
 * when the parent's entry leaves the stack.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
	/// <summary>
	/// Depth-first search of everything reachable from the start items along the given directions.
	/// 
	/// Only returns <see cref="IEdge"/> and <see cref="INode"/>; each item appears once, under the item it was first reached from.
	/// </summary>
	public class AdvancedDepthFirstSearch : TracingAlgorithm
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
		public override TraceType TraceType => TraceType.AdvancedDepthFirstSearch;
		/// <inheritdoc cref="TracingAlgorithm.TraceTypeName" />
		public override string TraceTypeName => "Depth-first search";
		/// <inheritdoc cref="TracingAlgorithm.Trace" />
		public override bool Trace(IEnumerable<ITopologyItem> startItems, IEnumerable<ITopologyItem> endItems,
			Direction direction, bool includeStopFeatures, out TracingResult result)
		{
			// These checks reject start or end items that break MinStartItems or MaxEndItems.
			if (startItems == null || !startItems.Any())
				throw new InvalidNumberOfStartItemsException();
			if (endItems != null && endItems.Any())
				throw new InvalidNumberOfEndItemsException();

			TracingResult[] empty = new TracingResult[0];
			// With no usable start item, the caller gets this empty root with no item.
			result = new TracingResult(null, empty);
			var processed = new Autodesk.Map.IM.Collections.Generic.HashSet<ITopologyItem>(TopologyItemEqualityComparer.Instance);
			var roots = new List<TracingResult>();
			foreach (ITopologyItem item in startItems)
			{
				// An item for which Put returns false, such as a repeat, is skipped, and so is a
				// stop feature when stop features are excluded.
				if ((!includeStopFeatures && item.IsStopFeature) || !processed.Put(item))
					continue;
				roots.Add(new TracingResult(item, empty));
			}
			if (roots.Count == 0)
				return true;
			// A single root becomes the result itself; several roots hang under the empty root.
			if (roots.Count == 1)
				result = roots[0];
			else
				result.Children = roots.ToArray();

			// The stack holds each result with the items reached from it; an entry is popped once all of them are visited.
			var stack = new Stack<KeyValuePair<TracingResult, IEnumerator<ITopologyItem>>>();
			var children = new Dictionary<TracingResult, List<TracingResult>>();
			// Pushed in reverse so the first start item ends up on top and is explored first.
			for (int i = roots.Count - 1; i >= 0; i--)
				stack.Push(new KeyValuePair<TracingResult, IEnumerator<ITopologyItem>>(roots[i], Next(roots[i].Item, direction).GetEnumerator()));
			while (stack.Count > 0)
			{
				// Checked on every step so a long trace can be cancelled; the partly built result
				// stays in result.
				if (AbortTracing())
					return false;
				var top = stack.Peek();
				// A stop feature that reaches the stack stays in the result, but its neighbours
				// are never followed.
				if (top.Key.Item.IsStopFeature || !top.Value.MoveNext())
				{
					stack.Pop();
					if (children.TryGetValue(top.Key, out List<TracingResult> list))
						top.Key.Children = list.ToArray();
					continue;
				}
				ITopologyItem next = top.Value.Current;
				// A skipped neighbour leaves the parent on top, so the next pass moves the
				// parent's enumerator on.
				if (next == null || (!includeStopFeatures && next.IsStopFeature) || !processed.Put(next))
					continue;
				var tres = new TracingResult(next, empty);
				if (!children.TryGetValue(top.Key, out List<TracingResult> siblings))
					children[top.Key] = siblings = new List<TracingResult>();
				siblings.Add(tres);
				// The new child goes on top, so its whole branch is finished before its later
				// siblings are visited.
				stack.Push(new KeyValuePair<TracingResult, IEnumerator<ITopologyItem>>(tres, Next(next, direction).GetEnumerator()));
			}
			return true;
		}

		private IEnumerable<ITopologyItem> Next(ITopologyItem item, Direction direction)
		{
			if (item is INode node)
			{
				foreach (IEdge edge in node.Edges)
				{
					// GetOtherNode reports in d the direction of the edge as seen from this node;
					// the edge is yielded only when d shares a flag with the requested direction.
					GetOtherNode(node, edge, out Direction d);
					if ((direction & d) != 0)
						yield return edge;
				}
			}
			else if (item is IEdge edge)
			{
				// From an edge, Backward leads to its start node and Forward to its end node; with
				// both flags set, both nodes are yielded.
				if ((direction & Direction.Backward) != 0)
					yield return edge.StartNode;
				if ((direction & Direction.Forward) != 0)
					yield return edge.EndNode;
			}
		}
	}
}
