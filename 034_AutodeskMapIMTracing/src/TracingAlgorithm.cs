/*
 * Defines the common contract for a trace algorithm. It has capability properties a caller can
 * check before calling Trace, an optional cancellation callback polled through AbortTracing, and a
 * helper that steps across an edge. Trace returns a bool and hands back the result tree through
 * its out parameter.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.Tracing;

using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;
using JetBrains.Annotations;

[DebuggerDisplay(
  "{TraceType}, Directions: {SupportsDirections}, StartEndEdges: {SupportsStartEndEdges}, Min/Max Start: {MinStartItems}/{MaxStartItems}, Min/Max End: {MinEndItems}/{MaxEndItems}")]
public abstract class TracingAlgorithm
{
  private IsCancelRequested cancelChecker;
  private IDataHints dataHints;
  public delegate bool IsCancelRequested();

  public abstract bool SupportsDirections { get; }

  public abstract bool SupportsStartEndEdges { get; }

  public abstract int MinStartItems { get; }

  public abstract int MaxStartItems { get; }
  public abstract int MinEndItems { get; }
  public abstract int MaxEndItems { get; }

  public abstract TraceType TraceType { get; }
  public abstract string TraceTypeName { get; }
    
  public TracingAlgorithm.IsCancelRequested CancelChecker
    {
      get => this.cancelChecker;
      set => this.cancelChecker = value;
    }

  public IDataHints DataHints
    {
      get => this.dataHints;
      set => this.dataHints = value;
    }

  public abstract bool Trace(
    IEnumerable<ITopologyItem> startItems,
    IEnumerable<ITopologyItem> endItems,
    Direction direction,
    bool includeStopFeatures,
    out TracingResult result);

  /// <summary>
  /// With no callback set, tracing is never cancelled.
  /// </summary>
  protected bool AbortTracing() => this.cancelChecker != null && this.cancelChecker();

  protected INode GetOtherNode(INode node, IEdge edge) => this.GetOtherNode(node, edge, out Direction _);

  /// <summary>
  /// Returns the endpoint opposite node and the direction of that step. Example: for edge 3→8, node
  /// 3 gives 8 with Forward, node 8 gives 3 with Backward, and a self-loop 3→3 gives 3 with Both. A
  /// node that matches neither end gets the start node with Backward. When node is null, the start
  /// node is preferred, then the end node, and if both are missing the result is null with Both.
  /// </summary>
  protected INode GetOtherNode(INode node, IEdge edge, out Direction direction)
  {
    INode startNode = edge.StartNode;
    INode endNode = edge.EndNode;
    if (node == null)
    {
      if (startNode == null)
      {
        if (endNode == null)
        {
          direction = Direction.Both;
          return null;
        }

        direction = Direction.Forward;
        return endNode;
      }

      direction = Direction.Backward;
      return startNode;
    }

    // A missing start node means the step can only go forward to the end node, whatever node is
    // passed.
    if (startNode == null)
    {
      direction = Direction.Forward;
      return endNode;
    }

    if (startNode.Id == node.Id)
    {
      if (endNode != null && endNode.Id == node.Id)
      {
        direction = Direction.Both;
        return node;
      }

      direction = Direction.Forward;
      return endNode;
    }

    direction = Direction.Backward;
    return startNode;
  }
}
