/*
 * Computes a least-cost path from any of a set of start items to any of a set of end items. It
 * runs two Dijkstra searches, one growing from the starts and one from the ends, and alternates
 * single steps between them. Trace seeds both priority queues and records an immediate hit when a
 * start item is also an end item. It then calls PerformBidirectionalDijkstraStep, which pops one
 * node, records it in its own visited map, checks the other map for a meeting point and updates
 * the shared resultNode/resultCost through ref parameters. After the searches meet, cheaper
 * pending entries are settled and BuildTracingResult joins the two parent chains into one
 * TracingResult tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
	/// <summary>
	/// Finds the shortest path between start and end edges/nodes by traversing the network in forward and backward direction alternately.
	/// </summary>
	public class BidirectionalDijkstraShortestPath : TracingAlgorithm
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
			get { return int.MaxValue; }
		}

		public override int MinEndItems
		{
			get { return 1; }
		}

		public override int MaxEndItems
		{
			get { return int.MaxValue; }
		}

		public override TraceType TraceType
		{
			get { return TraceType.ShortestPath; }
		}

		public override string TraceTypeName
		{
			get { return Properties.Resources.ShortestPath; }
		}

		/// <summary>
		/// Returns false with a null result when the searches never meet and there is no direct
		/// hit, or when AbortTracing asks to stop. A negative cost on any item it touches throws
		/// NegativeCostsNotSupportedException.
		/// </summary>
		public override bool Trace(IEnumerable<ITopologyItem> startItems, IEnumerable<ITopologyItem> endItems,
		                           Direction direction, bool includeStopFeatures, out TracingResult result)
		{
			if (startItems == null || !startItems.Any())
			{
				throw new InvalidNumberOfStartItemsException();
			}
			if (endItems == null || !endItems.Any())
			{
				throw new InvalidNumberOfEndItemsException();
			}
			// Priorities are accumulated path costs, counting node costs and edge costs along the
			// path; the loops below read NextPriority as the cheapest pending cost in each queue.
			var forwardQueue = new Autodesk.Map.IM.Collections.Generic.PriorityQueue<double, TracingItem>(Comparers.DoubleReverseComparer.Instance);
			var backwardQueue = new Autodesk.Map.IM.Collections.Generic.PriorityQueue<double, TracingItem>(Comparers.DoubleReverseComparer.Instance);
			// Keyed through TopologyItemEqualityComparer, so distinct objects with the same Id
			// count as one reached node.
			var forwardVisited = new HashMap<ITopologyItem, TracingItem>(TopologyItemEqualityComparer.Instance);
			var backwardVisited = new HashMap<ITopologyItem, TracingItem>(TopologyItemEqualityComparer.Instance);
			IDataHints dataHints = DataHints ?? NullDataHints.Instance;

			bool needsForward = (direction & Direction.Forward) != 0;
			bool needsBackward = (direction & Direction.Backward) != 0;

			// The backward search walks edges against the requested direction, so the two bits are
			// swapped: Forward alone becomes Backward, Backward alone becomes Forward, and both
			// bits stay both.
			Direction opposite = (Direction) ((needsForward ? (int) Direction.Backward : 0) |
			                                  (needsBackward ? (int) Direction.Forward : 0));
			INode resultNode = null;
			double resultCost = double.PositiveInfinity;
			result = null;
			// Holds the end ids not yet consumed; a start item whose id is removed here is itself
			// a complete answer and is not seeded again as an end.
			var endItemsDict =
				new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (var endItem in endItems)
			{
				// Skip stop features.
				if (includeStopFeatures || !endItem.IsStopFeature)
				{
					endItemsDict.Add(endItem.Id);
				}
			}
			foreach (var startItem in startItems)
			{
				// Skip stop features.
				if (!includeStopFeatures && startItem.IsStopFeature)
				{
					continue;
				}

				var node = startItem as INode;
				if (node != null)
				{
					double cost = node.Cost;
					if (cost < 0)
					{
						throw new NegativeCostsNotSupportedException(node);
					}
					var item = new TracingItem(node, parent: null);
					// A start node that is also an end is a one-node path costing its own node
					// cost, kept only if cheaper than an earlier direct hit.
					if (endItemsDict.Remove(node.Id))
					{
						if (cost < resultCost)
						{
							result = BuildTracingResult(item, null);
							resultCost = cost;
						}
					}
					else
					{
						// The seed priority is the node's own cost, so every later priority
						// already counts the start node once.
						forwardQueue.Add(cost, item);
						dataHints.PrecacheEdgesList((float) cost, node.Id);
					}
				}
				else
				{
					var edge = startItem as IEdge;
					if (edge != null)
					{
						var edgeItem = new TracingItem(parent: null, item: edge);
						double edgeCost = edge.Cost;
						if (edgeCost < 0)
						{
							throw new NegativeCostsNotSupportedException(edge);
						}
						if (endItemsDict.Remove(edge.Id))
						{
							if (edgeCost < resultCost)
							{
								result = BuildTracingResult(edgeItem, null);
								resultCost = edgeCost;
							}
						}
						else
						{
							var start = edge.StartNode;
							// A start edge seeds the node at each end: its StartNode when the
							// backward bit is set and its EndNode when the forward bit is set. The
							// priority is edge cost plus node cost, and the edge is the item's
							// parent so the path includes it.
							if (start != null && needsBackward && !start.IsStopFeature)
							{
								double startCost = start.Cost;
								if (startCost < 0)
								{
									throw new NegativeCostsNotSupportedException(start);
								}
								var item = new TracingItem(start, edgeItem);
								forwardQueue.Add(edgeCost + startCost, item);
								dataHints.PrecacheEdgesList((float) (edgeCost + startCost), start.Id);
							}
							var end = edge.EndNode;
							if (end != null && needsForward && !end.IsStopFeature)
							{
								double endCost = end.Cost;
								if (endCost < 0)
								{
									throw new NegativeCostsNotSupportedException(end);
								}
								var item = new TracingItem(end, edgeItem);
								forwardQueue.Add(edgeCost + endCost, item);
								dataHints.PrecacheEdgesList((float) (edgeCost + endCost), end.Id);
							}
						}
					}
					else
					{
						throw new NotImplementedException();
					}
				}
			}
			// Seeds the backward search from the end items still in endItemsDict, that is, those
			// not skipped as stop features and not already matched as start items. For end edges
			// the bits are swapped relative to start edges: StartNode needs the forward bit and
			// EndNode the backward bit.
			foreach (var endItem in endItems)
			{
				if (!endItemsDict.Contains(endItem.Id))
				{
					continue;
				}

				var node = endItem as INode;
				if (node != null)
				{
					double cost = node.Cost;
					if (cost < 0)
					{
						throw new NegativeCostsNotSupportedException(node);
					}
					var item = new TracingItem(node, parent: null);
					backwardQueue.Add(cost, item);
					dataHints.PrecacheEdgesList((float) cost, node.Id);
				}
				else
				{
					var edge = endItem as IEdge;
					if (edge != null)
					{
						double edgeCost = edge.Cost;
						if (edgeCost < 0)
						{
							throw new NegativeCostsNotSupportedException(edge);
						}

						var edgeItem = new TracingItem(parent: null, item: edge);
						var start = edge.StartNode;
						if (start != null && needsForward && !start.IsStopFeature)
						{
							double startCost = start.Cost;
							if (startCost < 0)
							{
								throw new NegativeCostsNotSupportedException(start);
							}
							var item = new TracingItem(start, edgeItem);
							backwardQueue.Add(edgeCost + startCost, item);
							dataHints.PrecacheEdgesList((float) (edgeCost + startCost), start.Id);
						}
						var end = edge.EndNode;
						if (end != null && needsBackward && !end.IsStopFeature)
						{
							double endCost = end.Cost;
							if (endCost < 0)
							{
								throw new NegativeCostsNotSupportedException(end);
							}
							var item = new TracingItem(end, edgeItem);
							backwardQueue.Add(edgeCost + endCost, item);
							dataHints.PrecacheEdgesList((float) (edgeCost + endCost), end.Id);
						}
					}
					else
					{
						throw new NotImplementedException();
					}
				}
			}

			// With one queue empty the searches cannot meet, so only a direct start-equals-end hit
			// can be returned.
			if (forwardQueue.Count == 0 || backwardQueue.Count == 0)
			{
				return result != null;
			}

			do
			{
				if (AbortTracing())
				{
					result = null;
					return false;
				}
				// Stops once both frontiers cost at least the best path found; with non-negative
				// costs no later meeting can be cheaper.
				if (result != null && (forwardQueue.NextPriority >= resultCost &&
				                       backwardQueue.NextPriority >= resultCost))
				{
					return true;
				}
				// One forward step and then one backward step. Short-circuiting skips the backward
				// step when the forward step found a meeting or drained its queue, and either case
				// leaves the loop.
				if (PerformBidirectionalDijkstraStep(forwardQueue, forwardVisited, backwardVisited, dataHints, direction,
				                                     backwardTrace: false, relaxEdges: true, resultNode: ref resultNode,
				                                     resultCost: ref resultCost)
				    || forwardQueue.Count == 0
				    || PerformBidirectionalDijkstraStep(backwardQueue, backwardVisited, forwardVisited, dataHints,
				                                        opposite, backwardTrace: true, relaxEdges: true,
				                                        resultNode: ref resultNode, resultCost: ref resultCost))
				{
					// Both searches have met or the forward direction is exhausted.
					break;
				}
			} while (backwardQueue.Count != 0);

			// Settle the remaining queue entries that may still lead to a cheaper meeting node.
			while (forwardQueue.Count != 0 && forwardQueue.NextPriority < resultCost)
			{
				// With relaxEdges false a step only settles queued nodes and checks them for a
				// cheaper meeting; no new neighbours are queued.
				PerformBidirectionalDijkstraStep(forwardQueue, forwardVisited, backwardVisited, dataHints, direction,
				                                 backwardTrace: false, relaxEdges: false, resultNode: ref resultNode,
				                                 resultCost: ref resultCost);
			}
			while (backwardQueue.Count != 0 && backwardQueue.NextPriority < resultCost)
			{
				PerformBidirectionalDijkstraStep(backwardQueue, backwardVisited, forwardVisited, dataHints, opposite,
				                                 backwardTrace: true, relaxEdges: false, resultNode: ref resultNode,
				                                 resultCost: ref resultCost);
			}
			// Without a meeting node, only a direct hit, if any, remains as the result.
			if (resultNode == null)
			{
				return result != null;
			}

			// The meeting node is in both maps: it was recorded in one map when popped and was
			// found in the other.
			result = BuildTracingResult(forwardVisited[resultNode], backwardVisited[resultNode]);
			return true;
		}

		/// <summary>
		/// Pops the cheapest item of one direction and records it as reached. It checks whether the
		/// other direction already reached that node and lowers resultNode/resultCost when the
		/// combined cost is smaller. It can then relax the node's edges into the same queue.
		/// Returns true only when the best meeting improved.
		/// </summary>
		private bool PerformBidirectionalDijkstraStep(Autodesk.Map.IM.Collections.Generic.PriorityQueue<double, TracingItem> nodeQueue,
		                                              HashMap<ITopologyItem, TracingItem> reachedNodes,
		                                              HashMap<ITopologyItem, TracingItem> otherReachedNodes,
		                                              IDataHints hints, Direction direction, bool backwardTrace, bool relaxEdges,
		                                              ref INode resultNode, ref double resultCost)
		{
			var found = false;

			// This is the cost of the node to reach the current node
			double estimatedCost = nodeQueue.NextPriority;

			var tracingItem = nodeQueue.NextValue;
			nodeQueue.RemoveBest();

			var current = (INode) tracingItem.Item;
			// The node is checked and expanded only when Put returns true.
			if (reachedNodes.Put(current, tracingItem))
			{
				// We now have to check whether we have reached the node from the other side as well
				TracingItem otherItem;
				if (otherReachedNodes.TryGetValue(current, out otherItem))
				{
					// estimatedCost already includes the meeting node's cost, so only the other
					// side's ancestors are added and the node counts once. Example: forward
					// priority 5 at node N, with a backward entry for N whose parent edge costs 2
					// and whose grandparent node costs 1, gives 5 + 2 + 1 = 8.
					double combinedCost = estimatedCost;
					while (otherItem.Parent != null)
					{
						otherItem = otherItem.Parent;
						combinedCost += otherItem.Item.Cost;
					}
					if (combinedCost < resultCost)
					{
						resultNode = current;
						resultCost = combinedCost;
						found = true;
					}
				}
				if (relaxEdges)
				{
					var neighbours = current.Edges;
					foreach (var edge in neighbours)
					{
						if (edge.IsStopFeature)
						{
							continue;
						}
                        double edgeCost = edge.Cost;
						if (edgeCost < 0)
						{
							throw new NegativeCostsNotSupportedException(edge);
						}
						var edgeItem = new TracingItem(edge, tracingItem);
						Direction edgeDirection;

						// GetOtherNode also reports the edge's direction as seen from current. The
						// edge is followed only if that direction shares a bit with this search's
						// direction and the far node exists, is not a stop feature and is not yet
						// reached on this side.
						var next = GetOtherNode(current, edge, out edgeDirection);
						if ((edgeDirection & direction) != 0 && next != null &&
						    !next.IsStopFeature && !reachedNodes.ContainsKey(next))
						{
							double nextCost = next.Cost;
							if (nextCost < 0)
							{
								throw new NegativeCostsNotSupportedException(next);
							}
							var nextItem = new TracingItem(next, edgeItem);
							// Example: current at priority 4, edge cost 3 and next node cost 1
							// give next a priority of 8. A node can sit in the queue several times
							// at different costs.
							var cost = estimatedCost + edgeCost + nextCost;
							nodeQueue.Add(cost, nextItem);
							// Hints for next iteration.
							hints.PrecacheEdgesList((float) cost, next.Id);
						}
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Walks forwardItem's chain back to its root, wrapping each item as the parent of the
		/// previous one, so the returned tree starts at a start item. backwardItem's chain, without
		/// backwardItem itself, is then hung below the meeting node as a single-child chain toward
		/// the end item.
		/// </summary>
		private TracingResult BuildTracingResult(TracingItem forwardItem, TracingItem backwardItem)
		{
			var empty = new TracingResult[0];
			TracingResult rootNode = new TracingResult(forwardItem.Item, empty);

			var result = rootNode;
            // Build tracing result from node (or edge) to source node (or edge) 
			var item = forwardItem.Parent;
			while (item != null)
			{
				rootNode = new TracingResult(item.Item, new [] { rootNode });
				item = item.Parent;
			}

            // Now build tracing result from node (or edge) to destination
			item = backwardItem;
			TracingResult allChildren = rootNode;

			if (item != null)
			{
				item = item.Parent;
				while (item != null)
				{
					rootNode = new TracingResult(item.Item, empty);
					// result always points at the current tail of the chain, starting at the
					// TracingResult of forwardItem.
					result.Children = new[] { rootNode };
					result = rootNode;
					item = item.Parent;
				}
			}

			return allChildren;
		}
	}
}
