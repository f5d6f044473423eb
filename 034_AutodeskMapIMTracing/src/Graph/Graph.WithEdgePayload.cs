/*
 * Specializes the graph so that every node and edge it creates is the payload-carrying variant, by
 * overriding each factory and clone hook the base graph calls. Base AddNode, AddEdge and Clone all
 * go through these overrides, so the Cast calls in Nodes and Edges hold for items this graph made.
 * The typed GetNodesFor and GetEdgesFor skip trace items of any other type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Graph;

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

public class Graph<TNode, TEdge> : Graph<TNode>
{
  [NotNullAttribute]
  public new IEnumerable<Node<TNode, TEdge>> Nodes
  {
    // Cast is lazy, so a node of the wrong type would only throw when enumeration reaches it.
    get => base.Nodes.Cast<Node<TNode, TEdge>>();
  }

  [NotNullAttribute]
  public new IEnumerable<Edge<TNode, TEdge>> Edges
  {
    get => base.Edges.Cast<Edge<TNode, TEdge>>();
  }

  [NotNullAttribute]
  [DelegationMethod]
  public new Node<TNode, TEdge> AddNode([CanBeNullAttribute] TNode payload)
  {
    Node<TNode, TEdge> node = new Node<TNode, TEdge>(++this.currentId, payload, 0.0);
    this.AddNodeToList((Node<TNode>) node);
    return node;
  }

  [NotNullAttribute]
  [DelegationMethod]
  public Edge<TNode, TEdge> AddEdge(
    [NotNullAttribute] Node<TNode, TEdge> from,
    [NotNullAttribute] Node<TNode, TEdge> to,
    [CanBeNullAttribute] TEdge payload = default (TEdge))
  {
    if (from == null)
      throw new ArgumentNullException(nameof (from));
    if (to == null)
      throw new ArgumentNullException(nameof (to));
    Edge<TNode, TEdge> edge = new Edge<TNode, TEdge>(++this.currentId, payload, from, to, 0.0);
    this.AddEdgeToList((Edge<TNode>) edge);
    return edge;
  }

  protected override Graph<TNode> CreateNewGraph() => (Graph<TNode>) new Graph<TNode, TEdge>();

    protected override Node<TNode> CreateNewNode(TNode payload)
    {
        return new Node<TNode, TEdge>(++this.currentId, payload, 0.0);
    }

    /// <summary>
    /// Base AddEdge calls this with Node&lt;TNode&gt; arguments, so both are checked at run time to
    /// be payload nodes. Edges made this way start with a default payload.
    /// </summary>
    protected override Edge<TNode> CreateNewEdge(Node<TNode> from, Node<TNode> to)
  {
    if (!(from is Node<TNode, TEdge> startNode))
      throw new ArgumentException("The parameter is not of type Node<TNode, TEdge>.", nameof (from));
    if (!(to is Node<TNode, TEdge> endNode))
      throw new ArgumentException("The parameter is not of type Node<TNode, TEdge>.", nameof (to));
    return new Edge<TNode, TEdge>(++this.currentId, default (TEdge), startNode, endNode, 0.0);
  }

  protected override Node<TNode> CloneNode(Node<TNode> original)
  {
    return new Node<TNode, TEdge>(original.Id, original.Payload, original.Cost);
  }

  /// <summary>
  /// The new endpoints come from the clone's id map, not from the original edge. edge.Id is the
  /// unflagged magnitude, and Graph.Clone reapplies IsStopFeature afterwards.
  /// </summary>
  protected override Edge<TNode> CloneEdge(Edge<TNode> original, Node<TNode> newFrom, Node<TNode> newTo)
  {
    if (!(original is Edge<TNode, TEdge> edge))
      throw new ArgumentException("The parameter is not of type Edge<TNode, TEdge>.", nameof (original));
    if (!(newFrom is Node<TNode, TEdge> originalFrom))
      throw new ArgumentException("The parameter is not of type Node<TNode, TEdge>.", nameof (newFrom));
    if (!(newTo is Node<TNode, TEdge> originalTo))
      throw new ArgumentException("The parameter is not of type Node<TNode, TEdge>.", nameof (newTo));
    return (Edge<TNode>) new Edge<TNode, TEdge>(edge.Id, edge.Payload, originalFrom, originalTo, edge.Cost);
  }

  [NotNullAttribute]
  public new static IEnumerable<Node<TNode, TEdge>> GetNodesFor([CanBeNullAttribute] TracingResult result)
  {
    return Graph<TNode>.GetTopologyItemsFor<Node<TNode, TEdge>>(result);
  }

  [NotNullAttribute]
  public new static IEnumerable<Edge<TNode, TEdge>> GetEdgesFor([CanBeNullAttribute] TracingResult result)
  {
    return Graph<TNode>.GetTopologyItemsFor<Edge<TNode, TEdge>>(result);
  }
}
