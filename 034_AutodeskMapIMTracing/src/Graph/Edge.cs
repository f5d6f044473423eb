/*
 * Represents a graph edge between two nodes with a mutable cost, and stores the stop-feature flag
 * in the sign of the id. Id always returns the magnitude, so equality, hashing and IsIdenticalTo
 * ignore the flag, and Graph.Clone has to copy IsStopFeature separately.
 */
using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tracing.Graph;

using System;
using System.Diagnostics;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

[DebuggerDisplay(
  "{Id}, Start: {StartNode==null?\"null\":StartNode.Id.ToString(), nq} ({StartNode==null||StartNode.Payload==null?\"\":StartNode.Payload.ToString(), nq}),  End: {EndNode==null?\"null\":EndNode.Id.ToString(), nq} ({EndNode==null||EndNode.Payload==null?\"\":EndNode.Payload.ToString(), nq}), Cost: {Cost}, IsStopFeature: {IsStopFeature}")]
public class Edge<T> : IEdge, ITopologyItem
{
  /// <summary>
  /// The sign carries IsStopFeature: 7 means id 7 unflagged, and -7 means id 7 flagged. Zero cannot
  /// hold the flag because -0 equals 0, but ids from a new graph's counter start at 1.
  /// </summary>
  private long id;
  private Node<T> startNode;
  private Node<T> endNode;
  private double cost;

  internal Edge(
    long id,
    [NotNullAttribute] Node<T> startNode,
    [NotNullAttribute] Node<T> endNode,
    double cost)
  {
    this.id = id;
    this.startNode = startNode;
    this.endNode = endNode;
    this.cost = cost;
  }

  /// <summary>
  /// Swaps the endpoints in place. Id, Cost and the flag are unchanged, so the edge keeps the same
  /// hash code.
  /// </summary>
  public void Revert()
  {
    Node<T> startNode = this.startNode;
    this.startNode = this.endNode;
    this.endNode = startNode;
  }

  [NotNullAttribute]
  public Node<T> StartNode => this.startNode;

  INode IEdge.StartNode => (INode) this.startNode;

  [NotNullAttribute]
  public Node<T> EndNode => this.endNode;

  INode IEdge.EndNode => (INode) this.endNode;

  public long Id => Math.Abs(this.id);

  public bool IsStopFeature
  {
    get => this.id < 0L;
    set
    {
      if (value)
        this.id = -Math.Abs(this.id);
      else
        this.id = Math.Abs(this.id);
    }
  }

  public double Cost
  {
    get => this.cost;
    set => this.cost = value;
  }

  /// <summary>
  /// Matches any topology item whose Id magnitude is the same, whatever its type or stop flag.
  /// </summary>
  public bool IsIdenticalTo(ITopologyItem item) => item != null && item.Id == this.Id;

  /// <summary>
  /// Compares the id magnitude, so toggling IsStopFeature changes neither equality nor the hash
  /// code.
  /// </summary>
  public override bool Equals([CanBeNullAttribute] object obj)
  {
    Edge<T> edge = obj as Edge<T>;
    return edge != null && edge.Id == this.Id;
  }

  public override int GetHashCode() => this.Id.GetHashCode();
}
