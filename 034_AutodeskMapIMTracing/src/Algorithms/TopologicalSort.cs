/*
 * Orders the start nodes by depth-first search along allowed directions, returning them as a chain
 * in which each entry has the previously finished node as its only child. A map of start nodes
 * still to place drives an outer loop. A second map flags each visited node as on the current path
 * or finished, and reaching a node still on the path is a cycle, which fails the trace. Nodes
 * visited in between are walked, but only start nodes enter the result.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Properties;

namespace Autodesk.Map.IM.Tracing.Algorithms
{
    /// <summary>
    /// Returns a sorting that is topological.
    /// 
    /// Only returns <see cref="INode"/>.
    /// </summary>
    public class TopologicalSort : TracingAlgorithm
    {
	    /// <inheritdoc cref="TracingAlgorithm.SupportsDirections" />
	    public override bool SupportsDirections => true;
	    /// <inheritdoc cref="TracingAlgorithm.SupportsStartEndEdges" />
	    public override bool SupportsStartEndEdges => false;
	    /// <inheritdoc cref="TracingAlgorithm.MinStartItems" />
	    public override int MinStartItems => 1;
	    /// <inheritdoc cref="TracingAlgorithm.MaxStartItems" />
	    public override int MaxStartItems => int.MaxValue;
	    /// <inheritdoc cref="TracingAlgorithm.MinEndItems" />
	    public override int MinEndItems => 0;
	    /// <inheritdoc cref="TracingAlgorithm.MaxEndItems" />
	    public override int MaxEndItems => 0;
	    /// <inheritdoc cref="TracingAlgorithm.TraceType" />
	    public override TraceType TraceType => TraceType.TopologicalSort;
	    /// <inheritdoc cref="TracingAlgorithm.TraceTypeName" />
	    public override string TraceTypeName => Resources.TopologicalSort;
	    /// <inheritdoc cref="TracingAlgorithm.Trace" />
	    public override bool Trace(IEnumerable<ITopologyItem> startItems, IEnumerable<ITopologyItem> endItems,
		    Direction direction, bool includeStopFeatures, out TracingResult result)
	    {
		    if (startItems == null || !startItems.Any())
			    throw new InvalidNumberOfStartItemsException();

        // Keyed by Id, so start nodes with the same Id count once.
        HashMap<long, INode> remaining = new HashMap<long, INode>(EqualityComparers.Int64EqualityComparer.Instance);
		    foreach (ITopologyItem item in startItems)
		    {
				if (item == null)
					throw new System.ArgumentException();
				INode node = item as INode;
				if (node == null)
					throw new EdgesNotSupportedException();
				remaining.Put(node.Id, node);
			}

        if (endItems != null)
				    if (endItems.Any())
					    throw new InvalidNumberOfEndItemsException();

		    IDataHints hints = DataHints ?? NullDataHints.Instance;
		    int priority = 0;
		    // An excluded stop feature among the start nodes fails the whole trace.
		    foreach (INode item in remaining.Values)
		    {
			    if (item.IsStopFeature && !includeStopFeatures)
			    {
				    result = null;
				    return false;
			    }
			    hints.PrecacheEdgesList(priority++, item.Id);
		    }
		    // The flag is true while a node is on the current depth-first path and false once all
		    // its edges are done.
		    HashMap<long, bool> processed = new HashMap<long, bool>(EqualityComparers.Int64EqualityComparer.Instance);
			result = null;

		    // The last remaining node needs no search; it is placed at the root after the loop.
		    while (remaining.Count > 1)
			{
				KeyValuePair<IEdge, INode> first = default;
				IEnumerator<IEdge> it = null;
				{
					// Only the first remaining node is taken each round; a stop feature is placed
					// at once without searching from it.
					foreach (INode r in remaining.Values)
					{
						first = new KeyValuePair<IEdge, INode>(null, r);
						// always add stop features immediately to result
						if (r.IsStopFeature)
						{
							processed.Add(r.Id, false);
							result = result == null
								? new TracingResult(r, new TracingResult[0])
								: new TracingResult(r, new[] {result});
							remaining.Delete(r.Id);
							break;
						}
						processed.Add(r.Id, true);
						it = r.Edges.GetEnumerator();
						break;
					}
					if (it != null)
					{
						Stack<KeyValuePair<IEdge, INode>> path = new Stack<KeyValuePair<IEdge, INode>>();
						Stack<IEnumerator<IEdge>> itStack = new Stack<IEnumerator<IEdge>>();

						while (true)
						{
							while (it.MoveNext())
							{
								if (AbortTracing())
								{
									it.Dispose();
									while (itStack.Count > 0)
										itStack.Pop().Dispose();
									result = null;
									return false;
								}
								IEdge edge = it.Current;
								// first.Key is the edge the walk arrived by, so stepping straight
								// back is not treated as a cycle.
								if (edge.IsIdenticalTo(first.Key) || edge.IsStopFeature)
									continue;
								INode other = GetOtherNode(first.Value, edge, out Direction d);
								if (other == null || (direction & d) == 0)
									continue;
								if (!includeStopFeatures && other.IsStopFeature) continue;
								// When Put finds the Id already present, a finished node is
								// skipped. A node still on the path closes a cycle, so the trace
								// fails after disposing every open enumerator.
								if (!processed.Put(other.Id, true))
								{
									if (!processed[other.Id]) continue;
									it.Dispose();
									while (itStack.Count > 0)
										itStack.Pop().Dispose();
									result = null;
									return false;
								}
								hints.PrecacheEdgesList(path.Count + 1, other.Id);

								// Descend: the current frame and its enumerator are saved so the
								// walk resumes there once the child finishes.
								path.Push(first);
								first = new KeyValuePair<IEdge, INode>(edge, other);
								itStack.Push(it);
								it = other.Edges.GetEnumerator();
							}

							processed[first.Value.Id] = false;
							// Example: starts A and B with a usable edge from A to B, and A taken
							// first. B finishes first and becomes the result, leaving one node.
							// The loop breaks, and A is wrapped around B after it, giving A then
							// B.
							if (remaining.ContainsKey(first.Value.Id))
							{
								result = result == null
									? new TracingResult(first.Value, new TracingResult[0])
									: new TracingResult(first.Value, new[] { result });
								remaining.Delete(first.Value.Id);
								if (remaining.Count == 1)
									break;
							}
							
							it.Dispose();
							// An empty path means this search is complete; the outer loop picks
							// the next remaining start node.
							if (path.Count == 0)
								break;
							it = itStack.Pop();
							first = path.Pop();
						}
					}
				}
			}

			foreach (INode item in remaining.Values)
			{
				result = result == null
					? new TracingResult(item, new TracingResult[0])
					: new TracingResult(item, new[] { result });
				remaining.Delete(item.Id);
				break;
			}

			return true;
		}
    }
}
