/*
 * Graph node that wraps an INode and holds the edges attached to it, plus the dead-end edges moved
 * aside as appendixes. After the resolver has simplified the graph, SetFlow orients this node's
 * edges outward. GetResolvedChildTracingResult then follows the edges that start here to rebuild a
 * tracing result tree, emitting each node at most once.
 */
namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop {
  #region Using
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  using Autodesk.Map.IM.Tools.Extensions;
  using Autodesk.Map.IM.Tracing;
  using Autodesk.Map.IM.Tracing.Data;
  using JetBrains.Annotations;
  #endregion

  /// <summary>
  /// Узел графа сети
  /// </summary>
  /// <remarks> Оборачивает <see cref="INode"/> и хранит примыкающие ребра <see cref="Edge"/></remarks>
  [DebuggerDisplay("{ID} Edges: {Edges.Count}, Appendixes: {Appendixes.Count}")]
  internal class Node : SeriesItem, IEquatable<Node> {
    internal Node([NotNull] INode payload) : base(payload) {
      // ReSharper disable once JoinNullCheckWithUsage
      if (payload == null) {
        throw new ArgumentNullException(nameof(payload));
      }

      Edges = new List<Edge>();
      Appendixes = new List<Edge>();
    }


    [NotNull]
    public new INode Payload { get { return (INode)base.Payload; } }


    public IList<Edge> Edges { get; private set; }


    public IList<Edge> Appendixes { get; private set; }


    /// <summary>
    /// Equality is by ID only; a null argument throws instead of returning false.
    /// </summary>
    public bool Equals([NotNull] Node other) {
      if (other == null) {
        throw new ArgumentNullException(nameof(other));
      }
      return this.ID == other.ID;
    }


    //  Задаем направление ребрам
    public void SetFlow([NotNull] ICollection<Edge> handledEdges, [NotNull] out ICollection<Node> endNodes) {
      // Orients appendixes, then ordinary edges, away from this node, skipping any edge already in
      // handledEdges. endNodes lists the far ends of the newly oriented ordinary edges and of all
      // appendixes.
      if (handledEdges == null) {
        throw new ArgumentNullException(nameof(handledEdges));
      }
      foreach (var childEdge in Appendixes.Where(e => handledEdges.Put(e))) {
        childEdge.SetFlow(this);
      }

      var childEdges = Edges.Where(e => handledEdges.Put(e)).ToList();
      foreach (var childEdge in childEdges) {
        childEdge.SetFlow(this);
      }
      endNodes = childEdges.Select(e => e.EndNode).Concat(Appendixes.Select(a => a.EndNode)).ToList();
    }


    [NotNull]
    public TracingResult GetResolvedChildTracingResult() {
      // Starts a fresh visited set, so the reachable graph is emitted once under this node's own
      // result.
      var processedNodes = new HashSet<Node>();
      TracingResult tracingResultToContinue;
      var resolvedChildTracingResult = GetResolvedChildTracingResult(processedNodes, out tracingResultToContinue);

      var result = GetTracingResult();
      result.Children = resolvedChildTracingResult.ToArray();
      return result;
    }


    [NotNull]
    public override ICollection<TracingResult> GetResolvedChildTracingResult([CanBeNull] out TracingResult endNodeTracingResult) {
      endNodeTracingResult = GetTracingResult();
      return new[] { endNodeTracingResult };
    }


    [NotNull]
    public ICollection<TracingResult> GetResolvedChildTracingResult(
      [NotNull] HashSet<Node> processedNodes, [CanBeNull] out TracingResult tracingResultToContinue) {

      if (processedNodes == null) {
        throw new ArgumentNullException(nameof(processedNodes));
      }
      // A node reached a second time, for example through a loop, yields nothing; this is what
      // keeps loops out of the output tree.
      if (!processedNodes.Put(this)) {
        tracingResultToContinue = null;
        return new TracingResult[0];
      }

      var resolvedChildTracingResult = new List<TracingResult>();
      // Appendix results come first. The appendix's end node subtree is hung under the result the
      // edge reports through its out parameter, but only when that subtree is non-empty.
      foreach (var appendix in Appendixes) {
        TracingResult appendixStartResult;
        resolvedChildTracingResult.AddRange(appendix.GetResolvedChildTracingResult(out appendixStartResult));

        if (!processedNodes.Contains(appendix.EndNode)) {
          TracingResult tmp;
          var res = appendix.EndNode.GetResolvedChildTracingResult(processedNodes, out tmp);
          if (res.Count > 0) {
            appendixStartResult.Children = res.ToArray();
          }
        }
      }

      // Only edges oriented out of this node are followed, so SetFlow must have run first. The
      // continuation is the first such edge's start result.
      var childEdges = Edges.Where(e => e.StartNode == this).ToList();

      tracingResultToContinue = null;
      foreach (var childEdge in childEdges) {
        TracingResult startResult;
        resolvedChildTracingResult.AddRange(childEdge.GetResolvedChildTracingResult(out startResult));
        TracingResult tmp;
        startResult.Children = childEdge.EndNode.GetResolvedChildTracingResult(processedNodes, out tmp).ToArray();

        if (tracingResultToContinue == null) {
          tracingResultToContinue = startResult;
        }
      }

      return resolvedChildTracingResult;
    }


    [NotNull]
    public IEnumerable<Edge> GetChildEdges() {
      return Edges.Where(e => e.StartNode == this);
    }


  }

}
