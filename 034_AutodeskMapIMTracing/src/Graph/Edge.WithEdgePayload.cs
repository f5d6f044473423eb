/*
 * Extends the base edge with a TEdge payload and re-exposes its endpoints as payload-aware nodes.
 * The constructor accepts only Node<TNode, TEdge> endpoints, so the casts in StartNode and EndNode
 * succeed, and still do after Revert swaps them.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Graph;

using System.Diagnostics;
using JetBrains.Annotations;

[DebuggerDisplay(
  "{Id}, Payload: {Payload==null?\"null\" : Payload.ToString(), nq}, Start: {StartNode==null?\"null\":StartNode.Id.ToString(), nq} ({StartNode==null||StartNode.Payload==null?\"\":StartNode.Payload.ToString(), nq}),  End: {EndNode==null?\"null\":EndNode.Id.ToString(), nq} ({EndNode==null||EndNode.Payload==null?\"\":EndNode.Payload.ToString(), nq}), Cost: {Cost}, IsStopFeature: {IsStopFeature}")]
public class Edge<TNode, TEdge> : Edge<TNode>
{
  /// <summary>
  /// Null is allowed and can be changed at any time; edges made through CreateNewEdge start with
  /// the default value.
  /// </summary>
  [CanBeNullAttribute]
  public TEdge Payload { get; set; }

  internal Edge(
    long id,
    [CanBeNullAttribute] TEdge payload,
    [NotNullAttribute] Node<TNode, TEdge> startNode,
    [NotNullAttribute] Node<TNode, TEdge> endNode,
    double cost)
    : base(id, (Node<TNode>) startNode, (Node<TNode>) endNode, cost)
  {
    this.Payload = payload;
  }

  [NotNullAttribute]
  public Node<TNode, TEdge> StartNode => (Node<TNode, TEdge>) base.StartNode;

  [NotNullAttribute]
  public Node<TNode, TEdge> EndNode => (Node<TNode, TEdge>) base.EndNode;
}
