/*
 * Stands in for a set of edges that IsParallel pairs, so the resolver's series and flow passes
 * treat them as a single edge. Orientation, last nodes and output results are all delegated to the
 * members held in Parallels.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Tracing;
using JetBrains.Annotations;
#endregion

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop {
  /// <summary>
  /// Искусственное ребро, объединяющее <see cref="Edge"/>, которые соединяют одни и те же хабы на маршруте
  /// </summary>
  /// <seealso cref="Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop.Edge" />
  [DebuggerDisplay("{StartNode.ID} -> {EndNode.ID}, Parallels: {Parallels.Count}")]
  internal class ParallelEdge : Edge {

    /// <summary>
    /// Has no payload of its own; the resolver adds members to Parallels after construction.
    /// </summary>
    internal ParallelEdge([NotNull]Node startNode, [NotNull]Node endNode)
      : base(null, startNode, endNode) {
      if (endNode == null) {
        throw new ArgumentNullException(nameof(endNode));
      }
      Parallels = new List<Edge>();
    }


    public IList<Edge> Parallels { get; private set; }


    /// <summary>
    /// Reversing the group re-orients every member from baseNode, keeping the members aligned with
    /// the group.
    /// </summary>
    protected override void OnReverse(Node baseNode) {
      foreach (var parallel in Parallels) {
        parallel.SetFlow(baseNode);
      }
    }

    [NotNull]
    public override IEnumerable<Node> GetLastNodes([NotNull] Node baseNode) {
      if (baseNode == null) {
        throw new ArgumentNullException(nameof(baseNode));
      }
      // Offers the last nodes of every member, so an AllowSeries veto on any of them stops a
      // series at this group.
      return Parallels.SelectMany(p => p.GetLastNodes(baseNode));
    }


    [NotNull]
    public override ICollection<TracingResult> GetResolvedChildTracingResult([CanBeNull] out TracingResult endNodeTracingResult) {
      TracingResult dummyEnd;
      var firstResult = Parallels.First().GetResolvedChildTracingResult(out endNodeTracingResult);
      var skipResult = Parallels.Skip(1)
        .SelectMany(p => p.GetResolvedChildTracingResult(out dummyEnd));

      return firstResult.Concat(skipResult).ToList();
    }


  }
}
