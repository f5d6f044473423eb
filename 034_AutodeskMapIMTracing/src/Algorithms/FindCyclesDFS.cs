using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
	/// <summary>
	/// Finds all cycles in the given network.
	/// Stop features are not included. This is an implementation based on a depth first search.
	/// </summary>
	public class FindCyclesDFS : TracingAlgorithm
	{
		public override bool SupportsDirections
		{
			get { return true; }
		}

		public override bool SupportsStartEndEdges
		{
			get { return true; }
		}

		public override int MinStartItems
		{
			get { return 1; }
		}

		public override int MaxStartItems
		{
			get { return 1; }
		}

		public override int MinEndItems
		{
			get { return 0; }
		}

		public override int MaxEndItems
		{
			get { return 0; }
		}

		public override TraceType TraceType
		{
			get { return TraceType.CycleDetection; }
		}

		public override string TraceTypeName
		{
			get { return Properties.Resources.CycleDetection; }
		}

		/// <inheritdoc />
		/// <remarks>Hashmap:
		/// -1 : node is stop feature or was visited before but contains no cycle
		/// 0 : node was not visited yet
		/// x > 0 : node is on current path already, x is it's depth on the path</remarks>
		public override bool Trace(IEnumerable<ITopologyItem> startItems, IEnumerable<ITopologyItem> endItems, Direction direction, bool includeStopFeatures, out TracingResult result)
		{
			// Take(2) checks for exactly one item without enumerating the whole sequence.
			if (startItems == null || startItems.Take(2).Count() != 1)
			{
				throw new InvalidNumberOfStartItemsException();
			}
			// We've already checked that there's one start item
			// ReSharper disable PossibleMultipleEnumeration
			if (endItems != null && endItems.Any())
			{
				// ReSharper restore PossibleMultipleEnumeration
				throw new InvalidNumberOfEndItemsException();
			}
			// itemList is the current path. Entry i pairs the edge used to reach a node with that
			// node, and enumeratorStack holds that node's edge enumerator at the same depth. A
			// node's positive value in nodeDepth is its index in itemList.
			var itemList = new List<KeyValuePair<IEdge, INode>>();
			var nodeDepth = new HashMap<long, int>(EqualityComparers.Int64EqualityComparer.Instance);
			var enumeratorStack = new Stack<IEnumerator<IEdge>>();
			var cycleList = new List<TracingResult> { };
			var noTrace = new TracingResult[] { };
			IDataHints dataHints = DataHints ?? NullDataHints.Instance;
			foreach (ITopologyItem item in startItems)
			{
				// Skip stop features.
				if (!includeStopFeatures && item.IsStopFeature)
				{
					// stop further tracing and return an empty result 
					result = null;
					return false;
				}

				if (item == null)
				{
					throw new ArgumentException();
				}
				var node = item as INode;
				if (node == null)
				{
					var edge = (IEdge)item;
					// For an edge start, Both prefers the end node and falls back to the start
					// node. Combined flags other than these three throw.
					switch (direction)
					{
						case Direction.Forward:
							node = edge.EndNode ?? edge.StartNode;
							break;
						case Direction.Backward:
							node = edge.StartNode ?? edge.EndNode;
							break;
						case Direction.Both:
							node = edge.EndNode == null ? edge.StartNode : edge.EndNode;
							break;
						default:
							throw new ArgumentOutOfRangeException("direction");
					}
					// A stop-feature node here always ends the trace, even when
					// includeStopFeatures is set.
					if (node.IsStopFeature)
					{
						// stop further tracing and return an empty result
						result = null;
						return false;
					}
					itemList.Add(new KeyValuePair<IEdge, INode>(null, node));
					nodeDepth.Add(node.Id, 0);
				}
				else
				{
					itemList.Add(new KeyValuePair<IEdge, INode>(null, node));
					nodeDepth.Add(node.Id, 0);
				}
				dataHints.PrecacheEdgesList(0, node.Id);
				enumeratorStack.Push(node.Edges.GetEnumerator());
			}

			var currentEntry = itemList[0];
			var currentEnumerator = enumeratorStack.Peek();
			while (true)
			{
				// AbortTracing is polled only when another edge is available.
				if (currentEnumerator.MoveNext())
				{
					// Stop on request of the caller
					if (AbortTracing())
					{
						// Dispose the pending enumerators
						while (enumeratorStack.Count > 0)
						{
							enumeratorStack.Pop().Dispose();
						}
						// stop tracing
						result = null;
						return false;
					}
					// Fetch the edge currently pointed to by the enumerator 
					IEdge current = currentEnumerator.Current;
					// Skips the edge the current node was reached by, so it is not taken straight
					// back as a two-item cycle. The start entry has no such edge.
					if (!current.IsIdenticalTo(currentEntry.Key))
					{
						// Retrieve the node which the current edge adds to the network
						Direction edgeDirection;
						var next = GetOtherNode(currentEntry.Value, current, out edgeDirection);
						// Check if the node is valid, if we are allowed to go to that node and whether we're allowed to traverse that edge
						if (next != null && !current.IsStopFeature && (direction & edgeDirection) != 0)
						{
							if (includeStopFeatures || !next.IsStopFeature)
							{
								// Record the depth of the node unless it has been reached before
								if (nodeDepth.Put(next.Id, itemList.Count))
								{
									// A stop feature reached with includeStopFeatures set is
									// recorded as -1. That ends the branch, and no cycle can pass
									// through it.
									if (next.IsStopFeature)
									{
										// Stop features are not traversed any further.
										nodeDepth[next.Id] = -1;
										continue;
									}
									// We're allowed to go and the node is valid, so add the current node to the stack.
									dataHints.PrecacheEdgesList(itemList.Count, next.Id);
									currentEntry = new KeyValuePair<IEdge, INode>(current, next);
									itemList.Add(currentEntry);
									currentEnumerator = next.Edges.GetEnumerator();
									enumeratorStack.Push(currentEnumerator);
									continue;
								}
								// Here the node is either finished (-1) or on the current path at
								// depth otherDepth, which makes current a back edge closing a
								// cycle.
								int otherDepth = nodeDepth[next.Id];
								// if the node has already been visited and no cycle has been found for this node: don't do anything 
								if (otherDepth == -1)
								{
									continue;
								}
								// Build the result list for the resulting cycle
								// The cycle starts with the current edge followed by the nodes and edges on the stack going back to the node visited before
								TracingResult lastNode = new TracingResult(current, noTrace);
								// Example: path A(0), e1 B(1), e2 C(2), plus edge e3 from C back
								// to A, gives the chain A, e1, B, e2, C, e3.
								for (int i = itemList.Count - 1; i > otherDepth; i--)
								{
									lastNode = new TracingResult(itemList[i].Value, new[] { lastNode });
									lastNode = new TracingResult(itemList[i].Key, new[] { lastNode });
								} // Watch out: itemList[otherDepth].Key may be null (Or don't show edge or manually fill in edge).
								lastNode = new TracingResult(itemList[otherDepth].Value, new[] { lastNode });
								// Add the resulting cycle to the list
								cycleList.Add(lastNode);
							}
						}
					}
					continue;
				}
				// The current node's edges are exhausted. It leaves the path and is marked -1, so
				// it is never entered again and back edges to it form no cycle.
				enumeratorStack.Pop();
				currentEnumerator.Dispose();
				// "Erase" the now observed node from the entries hash,
				// to indicate that it is not part of the current set of nodes.
				// We don't need to set depth itself, because this path was fully
				// explored and no cycle was found.
				nodeDepth[currentEntry.Value.Id] = -1;
				int count = itemList.Count;
				itemList.RemoveAt(--count);
				// A count of 0 means the start entry itself was popped and the search is over.
				if (count == 0)
				{
					break;
				}
				currentEntry = itemList[count - 1];
				currentEnumerator = enumeratorStack.Peek();
			}
			if (cycleList.Count == 0)
			{
				result = null;
				return false;
			}
			// The root has no item, and each child is one cycle.
			result = new TracingResult(null, cycleList.ToArray());
			return true;
		}
	}
}
