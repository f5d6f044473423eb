/*
 * Maintains a graph as two hash sets, one of nodes and one of edges, and keeps each node's own
 * edge list in step with the edge set on every add and remove. Nodes and edges take their ids from
 * one shared counter through virtual factory methods, which subclasses override to produce richer
 * types. Clone rebuilds the whole graph through the same hooks. The static helpers flatten a
 * TracingResult tree into the items of one type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Graph;

using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

public class Graph<T> : ICloneable
{
  /// <summary>
  /// Holds the last id handed out. It is pre-incremented, so the first item of a new graph gets id
  /// 1, and Clone copies it so the copy continues the same sequence.
  /// </summary>
  protected long currentId;
  private readonly Autodesk.Map.IM.Collections.Generic.HashSet<Node<T>> nodes;
  private readonly Autodesk.Map.IM.Collections.Generic.HashSet<Edge<T>> edges;
  /// <summary>
  /// Built on the first access to Nodes or Edges and returned on every later access.
  /// </summary>
  private ReadOnlyCollection<Node<T>, Autodesk.Map.IM.Collections.Generic.HashSet<Node<T>>> nodesOuter;
  private ReadOnlyCollection<Edge<T>, Autodesk.Map.IM.Collections.Generic.HashSet<Edge<T>>> edgesOuter;

  public Graph()
  {
    this.nodes = new Autodesk.Map.IM.Collections.Generic.HashSet<Node<T>>((IEqualityComparer<Node<T>>) EqualityComparers.DefaultEqualityComparer<Node<T>>.Instance);
    this.edges = new Autodesk.Map.IM.Collections.Generic.HashSet<Edge<T>>((IEqualityComparer<Edge<T>>) EqualityComparers.DefaultEqualityComparer<Edge<T>>.Instance);
  }

  [NotNullAttribute]
  public ICollection<Node<T>> Nodes
  {
    get
    {
      if (this.nodesOuter == null)
        this.nodesOuter = new ReadOnlyCollection<Node<T>, Autodesk.Map.IM.Collections.Generic.HashSet<Node<T>>>(this.nodes);
      return (ICollection<Node<T>>) this.nodesOuter;
    }
  }

  [NotNullAttribute]
  public ICollection<Edge<T>> Edges
  {
    get
    {
      if (this.edgesOuter == null)
        this.edgesOuter = new ReadOnlyCollection<Edge<T>, Autodesk.Map.IM.Collections.Generic.HashSet<Edge<T>>>(this.edges);
      return (ICollection<Edge<T>>) this.edgesOuter;
    }
  }

  [NotNullAttribute]
  public Node<T> AddNode([CanBeNullAttribute] T payload)
  {
    Node<T> node = this.CreateNewNode(payload);
    this.AddNodeToList(node);
    return node;
  }

  /// <summary>
  /// A node that still has edges throws InvalidOperationException, and a node not in this graph
  /// throws ArgumentOutOfRangeException. Use RemoveNodeWithEdges to drop the edges as well.
  /// </summary>
  public void RemoveNode([NotNullAttribute] Node<T> node)
  {
    if (node == null)
      throw new ArgumentNullException(nameof (node));
    if (node.Edges.Count > 0)
      throw new InvalidOperationException();
    if (!this.nodes.Remove(node))
      throw new ArgumentOutOfRangeException(nameof (node));
  }

  public void RemoveNodeWithEdges([NotNullAttribute] Node<T> node)
  {
    if (node == null)
      throw new ArgumentNullException(nameof (node));
    // The node is removed from the set before its edges, so a node that is not in the graph fails
    // without touching any edge.
    if (!this.nodes.Remove(node))
      throw new ArgumentOutOfRangeException(nameof (node));
    foreach (Edge<T> edge in node.Edges)
    {
      this.edges.Remove(edge);
      // The removed node's own edge list is not changed here, which keeps the collection being
      // enumerated stable. Only the opposite endpoint is updated, and a self-loop updates neither
      // end.
      if (node != edge.StartNode)
        edge.StartNode.RemoveEdge(edge);
      if (node != edge.EndNode)
        edge.EndNode.RemoveEdge(edge);
    }
  }

  [NotNullAttribute]
  [DelegationMethod]
  public Edge<T> AddEdge([NotNullAttribute] Node<T> from, [NotNullAttribute] Node<T> to)
  {
    if (from == null)
      throw new ArgumentNullException(nameof (from));
    if (to == null)
      throw new ArgumentNullException(nameof (to));
    Edge<T> edge = this.CreateNewEdge(from, to);
    this.AddEdgeToList(edge);
    return edge;
  }

  public void RemoveEdge([NotNullAttribute] Edge<T> edge)
  {
    if (edge == null)
      throw new ArgumentNullException(nameof (edge));
    // The graph's set is checked first, so an edge from another graph throws before either
    // endpoint's list is changed.
    if (!this.edges.Remove(edge))
      throw new ArgumentOutOfRangeException(nameof (edge));
    edge.StartNode.RemoveEdge(edge);
    edge.EndNode.RemoveEdge(edge);
  }

  protected void AddNodeToList([NotNullAttribute] Node<T> node) => this.nodes.Add(node);

  protected void AddEdgeToList([NotNullAttribute] Edge<T> edge)
  {
    Node<T> startNode = edge.StartNode;
    Node<T> endNode = edge.EndNode;
    Node<T> node;
    // Each endpoint must be found in the node set, and the stored object must be that endpoint
    // itself. Both checks run before anything is added, so a failed call leaves the graph
    // unchanged.
    if (!this.nodes.TryGetItem(startNode, out node) || startNode != node)
      throw new ArgumentException("The edge defines a StartNode which is not part of this graph.", nameof (edge));
    if (!this.nodes.TryGetItem(endNode, out node) || endNode != node)
      throw new ArgumentException("The edge defines an EndNode which is not part of this graph.", nameof (edge));
    this.edges.Add(edge);
    startNode.AddEdge(edge);
    endNode.AddEdge(edge);
  }

  [NotNullAttribute]
  protected virtual Graph<T> CreateNewGraph() => new Graph<T>();

  [NotNullAttribute]
  protected virtual Node<T> CreateNewNode([CanBeNullAttribute] T payload)
  {
    return new Node<T>(++this.currentId, payload, 0.0);
  }

  [NotNullAttribute]
  protected virtual Edge<T> CreateNewEdge([NotNullAttribute] Node<T> from, [NotNullAttribute] Node<T> to)
  {
    return new Edge<T>(++this.currentId, from, to, 0.0);
  }

  [NotNullAttribute]
  protected virtual Node<T> CloneNode([NotNullAttribute] Node<T> original)
  {
    return new Node<T>(original.Id, original.Payload, original.Cost);
  }

  [NotNullAttribute]
  protected virtual Edge<T> CloneEdge(
    [NotNullAttribute] Edge<T> original,
    [NotNullAttribute] Node<T> newFrom,
    [NotNullAttribute] Node<T> newTo)
  {
    return new Edge<T>(original.Id, newFrom, newTo, original.Cost);
  }

  /// <summary>
  /// Nodes are copied first and indexed by id, so each edge can be rebuilt between the copied
  /// endpoints rather than the originals. CreateNewGraph and the clone hooks let a subclass return
  /// its own types. The stop flags are set after cloning because the hooks build items from Id,
  /// which drops the flag. Items are added to the sets directly, without the endpoint checks of
  /// AddEdgeToList.
  /// </summary>
  [NotNullAttribute]
  public virtual Graph<T> Clone()
  {
    Graph<T> graph = this.CreateNewGraph();
    graph.currentId = this.currentId;
    HashMap<long, Node<T>> hashMap = new HashMap<long, Node<T>>((IEqualityComparer<long>) EqualityComparers.Int64EqualityComparer.Instance);
    foreach (Node<T> node in this.nodes)
    {
      Node<T> node1 = this.CloneNode(node);
      node1.IsStopFeature = node.IsStopFeature;
      graph.nodes.Add(node1);
      hashMap.Add(node.Id, node1);
    }
    foreach (Edge<T> edge1 in this.edges)
    {
      Node<T> node2 = hashMap[edge1.StartNode.Id];
      Node<T> node3 = hashMap[edge1.EndNode.Id];
      Edge<T> edge2 = this.CloneEdge(edge1, node2, node3);
      edge2.IsStopFeature = edge1.IsStopFeature;
      graph.edges.Add(edge2);
      node2.AddEdge(edge2);
      node3.AddEdge(edge2);
    }
    return graph;
  }

  object ICloneable.Clone() => (object) this.Clone();

  [NotNullAttribute]
  public static IEnumerable<Node<T>> GetNodesFor([CanBeNullAttribute] TracingResult result)
  {
    return Graph<T>.GetTopologyItemsFor<Node<T>>(result);
  }

  [NotNullAttribute]
  public static IEnumerable<Edge<T>> GetEdgesFor([CanBeNullAttribute] TracingResult result)
  {
    return Graph<T>.GetTopologyItemsFor<Edge<T>>(result);
  }

  /// <summary>
  /// Walks the result tree breadth first and yields only items of type TResult, each one only when
  /// nodeIds.Put accepts its id. A null result yields nothing. The walk runs lazily, step by step,
  /// as the caller enumerates.
  /// </summary>
  [NotNullAttribute]
  protected static IEnumerable<TResult> GetTopologyItemsFor<TResult>([CanBeNullAttribute] TracingResult result) where TResult : class, ITopologyItem
  {
    if (result == null)
      yield break;
    Autodesk.Map.IM.Collections.Generic.HashSet<long> nodeIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>((IEqualityComparer<long>) EqualityComparers.Int64EqualityComparer.Instance);
    Queue<TracingResult> queue = new Queue<TracingResult>();
    queue.Enqueue(result);
    while (queue.Count > 0)
    {
      TracingResult current = queue.Dequeue();
      TResult i = current.Item as TResult;
      if (i != null && nodeIds.Put(i.Id))
        yield return i;
      for (int index = 0; index < current.Children.Length; ++index)
        queue.Enqueue(current.Children[index]);
    }
  }
}
