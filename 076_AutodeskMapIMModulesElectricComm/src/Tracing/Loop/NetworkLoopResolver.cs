/*
 * Rebuilds a tracing result whose network contains loops into a new result tree. Resolve first
 * turns the input into a graph of Node and Edge objects rooted at the traced item, then adds back
 * edges that end in entries with no children, which close the loops. It then rewrites that graph
 * in place, pass after pass, until a pass changes nothing: dead-end edges become appendixes,
 * unbranched chains become SeriesEdge objects, and edges that IsParallel pairs become a
 * ParallelEdge. Finally, edges are oriented away from the root and the graph is read back as a
 * tracing result. Subscribers to AllowSeries can stop a chain from growing past a node.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;
using Graph = Topobase.Modules.Electric.Common.Tracing.Loop.Graph;
#endregion

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop {
 
  /// <summary>
  /// Тут написан тупой и хрупкий resolver для loop в tracing result
  /// </summary>
  /// <remarks>
  /// Простая цель тут - привести результат из вот такого 
  /// 
  /// 25 -> 26 -> 27 -> 23
  ///  \-> 28 -> 29 --/
  /// 
  /// к такому
  /// 
  /// 25 -> 26 -> 27 -> 23 -> 28 -> 29
  /// 
  /// Все что на этап трассировки выходит нет возможности - тут работаем только с графом
  /// </remarks>
  public class NetworkLoopResolver {
    private readonly IStatusDisplay statusSequence;


    /// <summary>
    /// Delegates to the two-argument constructor with a DummyStatusDisplay, so statusSequence is
    /// never null.
    /// </summary>
    public NetworkLoopResolver(TracingResult resultWithLoops)
      : this(resultWithLoops, new DummyStatusDisplay()) { }


    /// <summary>
    /// Both arguments are required; a null for either throws ArgumentNullException before any state
    /// is set.
    /// </summary>
    public NetworkLoopResolver([NotNull] TracingResult resultWithLoops, [NotNull] IStatusDisplay statusSequence) {
      if ( resultWithLoops == null ) {
        throw new ArgumentNullException(nameof(resultWithLoops));
      }
      if ( statusSequence == null ) {
        throw new ArgumentNullException(nameof(statusSequence));
      }
      this.statusSequence = statusSequence;
      ResultWithLoops = resultWithLoops;
    }


    /// <summary>
    /// Raised for each candidate pair while a series is being extended; a handler that sets Cancel
    /// ends the series at the current node. Handlers receive INode payloads, not graph nodes.
    /// </summary>
    public event EventHandler<SeriesNodeEventArgs> AllowSeries;
    /// <summary>
    /// Copies the delegate to a local before the null check, so a handler removed between the check
    /// and the call cannot cause a null invocation.
    /// </summary>
    private void OnAllowSeries(SeriesNodeEventArgs eventArgs) {
      var handler = AllowSeries;
      if ( handler != null ) {
        handler(this, eventArgs);
      }
    }


    /// <summary>
    /// Set once in the constructor; each call to Resolve rebuilds the graph from it.
    /// </summary>
    public TracingResult ResultWithLoops { get; private set; }


    /// <summary>
    /// Runs the whole pipeline and returns the rebuilt tree, whose root is the root node's own
    /// result. Each call builds a fresh graph, so repeated calls share no graph state.
    /// </summary>
    [CanBeNull]
    public TracingResult Resolve() {
      Node rootNode;
      var graph = BuildGraph(out rootNode);

      // First pass goes breadth-first from the root and folds chains at each node. A node is
      // marked processed only after its series are built, so later nodes skip the edges that touch
      // it.
      var processedNodes = new HashSet<Node>();
      var nodesToProcess = new Queue<Node>(new [] { rootNode });

      do {
        var node = nodesToProcess.Dequeue();
        if ( !processedNodes.Contains(node) ) {
          ICollection<Node> endNodes;
          BuildSeriesEdges(null, node, processedNodes, out endNodes);

          // Series end nodes form the next frontier. Processed ones are filtered both here and on
          // dequeue, because the same node can be queued twice before it is processed.
          foreach ( var n in endNodes.Where(n => !processedNodes.Contains(n)) ) {
            nodesToProcess.Enqueue(n);
          }
          processedNodes.Add(node);
        }
      } while ( nodesToProcess.Count > 0 );

      // Repeats full passes until one reports no change, since each rewrite can expose another.
      // For example, A linked to B by two parallel edges and B linked on to C: merging the pair
      // leaves B with two edges, and the next pass folds A to C into a series.
      while ( Simplify(rootNode) ) {
      }

      // Orientation has to follow simplification, because series and parallel wrappers are created
      // there. GetResolvedChildTracingResult follows only edges whose StartNode is the current
      // node.
      SetFlow(rootNode);
      var resolvedTracingResult = rootNode.GetResolvedChildTracingResult();

      return resolvedTracingResult;
    }


    /// <summary>
    /// Returns the Cancel flag the handlers leave on the arguments; true stops the series before
    /// currentNode.
    /// </summary>
    private bool PreventMerge([CanBeNull] INode previousNode, [NotNull] INode currentNode) {
      var args = new SeriesNodeEventArgs(previousNode, currentNode);
      OnAllowSeries(args);
      return args.Cancel;
    }


    /// <summary>
    /// One breadth-first pass that applies appendix removal, series building and parallel merging
    /// at each node, in that order, and reports whether any of them changed the graph. Neighbours
    /// are taken from either end of each edge, so the traversal does not depend on orientation.
    /// </summary>
    private bool Simplify(Node rootNode) {
      var nodesToProcess = new Queue<Node>(new[] { rootNode });
      var processedNodes = new HashSet<Node>();
      var simplified = false;

      while ( nodesToProcess.Count > 0 ) {
        var currentNode = nodesToProcess.Dequeue();
        if ( !processedNodes.Contains(currentNode) ) {
          var removedAppendix = RemoveAppendixes(currentNode);
          var simplifiedSeries = SimplifySeries(currentNode, processedNodes);
          var simplifiedParallels = SimplifyParallels(currentNode, processedNodes);

          // One change anywhere is enough to make Resolve run another pass.
          simplified |= removedAppendix | simplifiedSeries | simplifiedParallels;

          var childNodes = currentNode.Edges.Select(e => (e.StartNode == currentNode) ? e.EndNode : e.StartNode);
          var nodes = childNodes.Where(n => !processedNodes.Contains(n));

          foreach ( var node in nodes ) {
            nodesToProcess.Enqueue(node);
          }
          processedNodes.Add(currentNode);
        }
      }
      return simplified;
    }


    /// <summary>
    /// Объединяет параллельные линии в одну
    /// </summary>
    /// <remarks>
    /// Логика такая 
    /// - Находим ребра, которые исходят из равных хабов
    /// - Создаем экземпляр <see cref="ParallelEdge"/>
    /// - Удалем из текущего хаба и хаба на другом конце обьнаруженные ребра.
    /// - Вставляем созданное ребро
    /// На вход порлучаем
    /// 
    /// (текущий хаб) 2 -\
    /// (текущий хаб) 3 -+
    /// (текущий хаб) 4 -/
    /// 
    /// Получаем
    /// (текущий хаб) ParallelEdge{2, 3, 4}
    /// </remarks>
    private bool SimplifyParallels(Node node, ICollection<Node> processedNodes) {
      // Only edges with neither end processed are candidates; with fewer than two there is nothing
      // to merge.
      var availableEdges = node.Edges.Where(e => !processedNodes.Contains(e.StartNode) && !processedNodes.Contains(e.EndNode)).ToList();
      if ( availableEdges.Count <= 1 ) {
        return false;
      }

      // Если в рамках одной ноды обнаружены параллельные ребра, то они должны быть "слиты" в одно
      var parallelEdges = new List<ParallelEdge>();
      // ReSharper disable once LoopCanBeConvertedToQuery
      foreach ( var currentEdge in availableEdges.ToList() ) {
        // Groups form around the first edge in list order. For edges 2, 3 and 4 that IsParallel
        // pairs, the pass for 2 removes 2, creates a group holding 2, then adds 3 and 4. That
        // leaves the list empty, so the passes for 3 and 4 find nothing.
        ParallelEdge parallelEdge = null;
        for ( var j = 0; j < availableEdges.Count; j++ ) {
          // Removing the edge itself and each matched edge, stepping j back, keeps grouped edges
          // from seeding or joining another group.
          if ( ReferenceEquals(currentEdge, availableEdges[j]) ) {
            availableEdges.RemoveAt(j--);
          } else if ( currentEdge.IsParallel(availableEdges[j]) ) {
            if ( parallelEdge == null ) {
              parallelEdge = new ParallelEdge(currentEdge.StartNode, currentEdge.EndNode);
              parallelEdge.Parallels.Add(currentEdge);
            }
            var edge = availableEdges[j];
            // Each added member is oriented from the group's start node, which is the seeding
            // edge's own start, so all members agree on direction.
            edge.SetFlow(parallelEdge.StartNode);
            parallelEdge.Parallels.Add(edge);
            availableEdges.RemoveAt(j--);
          }
        }
        if ( parallelEdge != null ) {
          parallelEdges.Add(parallelEdge);
        }
      }

      if ( parallelEdges.Count == 0 ) {
        return false;
      }
      foreach ( var parallelEdge in parallelEdges ) {

        var startNode = parallelEdge.StartNode;
        // The group takes the list position of its first member before the members are removed, so
        // the node's edge order is kept. A missing member means the two ends' lists disagree and
        // aborts with InvalidOperationException.
        var first = startNode.Edges.IndexOf(parallelEdge.Parallels.First());
        startNode.Edges.Insert(first, parallelEdge);
        foreach ( var edge in parallelEdge.Parallels ) {
          if ( !startNode.Edges.Remove(edge) ) {
            throw new InvalidOperationException("Parallel edge not found");
          }
        }

        var endNode = parallelEdge.EndNode;
        // A group whose two ends are the same node was already replaced in that node's list, so it
        // is not inserted twice.
        if ( endNode != startNode ) {
          var last = endNode.Edges.IndexOf(parallelEdge.Parallels.First());
          endNode.Edges.Insert(last, parallelEdge);
          foreach ( var edge in parallelEdge.Parallels ) {
            if ( !endNode.Edges.Remove(edge) ) {
              throw new InvalidOperationException("Parallel edge not found");
            }
          }
        }
        
      }
      return true;
    }


    /// <summary>
    /// Moves child edges out of Edges into Appendixes when their end node has no other edge, or
    /// when they start and end at the same node. Appendixes are no longer touched by the series and
    /// parallel passes, but the node still orients them and emits them first.
    /// </summary>
    private bool RemoveAppendixes(Node node) {
      var appendixes = node.GetChildEdges()
                           .Where(child => !child.EndNode.Edges.Except(new[] { child }).Any() || (child.StartNode == child.EndNode))
                           .ToList();
      if ( appendixes.Count == 0 ) {
        return false;
      }

      foreach ( var appendix in appendixes ) {
        node.Appendixes.Add(appendix);
        node.Edges.Remove(appendix);
      }

      return true;
    }


    /// <summary>
    /// Same series building as the first pass in Resolve, with end nodes discarded; its result
    /// tells Simplify whether a chain was folded.
    /// </summary>
    private bool SimplifySeries(Node currentNode, ICollection<Node> processedNodes) {
      ICollection<Node> endNodes;
      return BuildSeriesEdges(null, currentNode, processedNodes, out endNodes);
    }

    /// <summary>
    /// Tries to start a series along each available edge of node and returns true if at least one
    /// was folded. endNodes gets the node where each attempt stopped, one entry per attempted edge,
    /// or is empty when no edge is available.
    /// </summary>
    private bool BuildSeriesEdges(Edge parentEdge, Node node, ICollection<Node> processedNodes, out ICollection<Node> endNodes) {
      // parentEdge is excluded from the candidates, and both callers here pass null. Edges that
      // touch a processed node are skipped, so finished regions are not rewritten.
      var availableEdges = node.Edges.Except(new[] { parentEdge }).Where(e => !processedNodes.Contains(e.StartNode) && !processedNodes.Contains(e.EndNode)).ToList();
      if ( availableEdges.Count == 0 ) {
        endNodes = new Node[0];
        return false;
      }

      var createdSeries = false;
      endNodes = new List<Node>();
      for ( var i = 0; i < availableEdges.Count; i++ ) {
        var currentEdge = availableEdges[i];
        var series = new SeriesEdge(node);
        series.SeriesOfNodes.Add(currentEdge);

        Node tmp;
        // TryBuildSeriesEdges succeeds only when the chain passed through at least one
        // intermediate node; a lone edge is left as it is.
        if ( TryBuildSeriesEdges(node, series, out tmp) ) {
          // Intermediate nodes are absorbed into the series, so their edge lists are emptied; only
          // node and tmp keep a reference to the new edge.
          foreach ( var n in series.SeriesOfNodes.OfType<Node>() ) {
            n.Edges.Clear();
          }
          series.SetFlow(node);

          var first = (Edge)series.SeriesOfNodes.First();
          // The series takes the slot of its first edge at node and of its last edge at tmp,
          // keeping edge order at both ends. When the chain returns to node, the last edge is only
          // removed, so the series appears once in node's list.
          var indexOfFirst = node.Edges.IndexOf(first);
          node.Edges.RemoveAt(indexOfFirst);
          node.Edges.Insert(indexOfFirst, series);

          var last = (Edge)series.SeriesOfNodes.Last();
          var indexOfLast = tmp.Edges.IndexOf(last);
          tmp.Edges.RemoveAt(indexOfLast);
          if ( !ReferenceEquals(node, tmp) ) {
            tmp.Edges.Insert(indexOfLast, series);
          }

          // Dropping the last edge from the candidates keeps a chain that closed back on node from
          // being walked again from its other end.
          availableEdges.Remove(last);
          createdSeries = true;
        }
        endNodes.Add(tmp);
      }
      return createdSeries;
    }


    /// <summary>
    /// Extends seriesEdge one node and edge at a time away from previousNode, and returns true if
    /// it holds more than its initial edge. Items alternate edge, node, edge, so the last item is
    /// always an edge. Example: from A along A–B, where B has one other edge B–C and C has three
    /// edges, the series becomes [A–B, B, B–C], EndNode is C and the result is true.
    /// </summary>
    private bool TryBuildSeriesEdges(Node previousNode, SeriesEdge seriesEdge, out Node endNode) {
      // достаем последний (ближний) итем из серии    
      var lastNode = seriesEdge.SeriesOfNodes.Last();

      var lastEdge = (Edge)lastNode;
      // endNode is whichever end of the last edge is not previousNode, so the walk works
      // regardless of edge orientation.
      endNode = (lastEdge.StartNode != previousNode) ? lastEdge.StartNode : lastEdge.EndNode;

      // Each stop below records EndNode and succeeds only if an intermediate node was added. The
      // stops are a stop feature, a vetoed merge, a dead end, a branch, a self-loop, or a return
      // to the start node.
      if ( endNode.Payload.IsStopFeature ) {
        seriesEdge.EndNode = endNode;
        return seriesEdge.SeriesOfNodes.Count > 1;
      }

      var lastNodes = lastEdge.GetLastNodes(endNode);

      // An out parameter cannot be used inside a lambda, so it is copied to a local first.
      var endNodeCopy = endNode;
      if ( lastNodes.Any(pn => PreventMerge(pn.Payload, endNodeCopy.Payload)) ) {
        seriesEdge.EndNode = endNode;
        return seriesEdge.SeriesOfNodes.Count > 1;
      }

      // Continuing needs exactly one other edge at endNode: zero means a dead end, and more than
      // one means a branch.
      var availableEdges = endNode.Edges.Except(new[] { lastEdge }).ToArray();
      if ( availableEdges.Count() == 0 ) {
        seriesEdge.EndNode = endNode;
        return seriesEdge.SeriesOfNodes.Count > 1;
      }
      if ( availableEdges.Count() > 1 ) {
        seriesEdge.EndNode = endNode;
        return seriesEdge.SeriesOfNodes.Count > 1;
      }

      var currentEdge = availableEdges[0];
      if ( currentEdge.StartNode == currentEdge.EndNode ) {
        seriesEdge.EndNode = endNode;
        return seriesEdge.SeriesOfNodes.Count > 1;
      }
      // Stops a closed ring from being walked without end once the chain comes back to where it
      // began.
      if ( seriesEdge.StartNode == endNode ) {
        seriesEdge.EndNode = endNode;
        return seriesEdge.SeriesOfNodes.Count > 1;
      }
      seriesEdge.SeriesOfNodes.Add(endNode);
      seriesEdge.SeriesOfNodes.Add(currentEdge);
      // Recurses with endNode as the new previous node; the final out value is the node where the
      // chain stopped.
      return TryBuildSeriesEdges(endNode, seriesEdge, out endNode);
    }


    /// <summary>
    /// Orients edges away from the root in breadth-first order. processedEdges is shared across
    /// nodes, so each edge is turned only by the first node that reaches it, and a node is expanded
    /// only when Put accepts it.
    /// </summary>
    private void SetFlow(Node rootNode) {
      var processedNodes = new HashSet<Node>();
      var nodesToProcess = new Queue<Node>(new[] { rootNode });
      var processedEdges = new HashSet<Edge>();

      do {
        var node = nodesToProcess.Dequeue();
        if ( processedNodes.Put(node) ) {
          ICollection<Node> endNodes;
          node.SetFlow(processedEdges, out endNodes);

          foreach ( var n in endNodes ) {
            nodesToProcess.Enqueue(n);
          }
        }
      } while ( nodesToProcess.Count > 0 );
    }

    /// <summary>
    /// Adds the root item as the root node and adds the tree below it recursively. It then links
    /// edge entries that have no children between their two end nodes, but only when both nodes are
    /// already in the graph and neither is a stop feature.
    /// </summary>
    [NotNull]
    private Graph BuildGraph(out Node rootNode) {
      var graph = new Graph();

      rootNode = graph.AddNode((INode)ResultWithLoops.Item);

      var rootNodeChildren = ChildrenExtension.RemoveIdentical(ResultWithLoops.Children);
      BuildGraph(graph, rootNode, rootNodeChildren);

      // обрабатыаем нереализованные ссылки обратно на корень (если есть)
      var processedNodeChildren = ReachabilityTraceResultExtension.GetNodesTracingResults(ResultWithLoops)
        .SelectMany(tr => ChildrenExtension.RemoveIdentical(tr.Children).Where(ctr => ChildrenExtension.RemoveIdentical(ctr.Children).Length == 0));

      foreach ( var processedNodeChild in processedNodeChildren ) {
        var edge = (IEdge)processedNodeChild.Item;

        Node start;
        Node end;
        // Nodes are matched by Id; an edge with either end missing from the graph is ignored.
        if ( graph.Nodes.TryGetValue(edge.StartNode.Id, out start) && graph.Nodes.TryGetValue(edge.EndNode.Id, out end) ) {
          if ( start.Payload.IsStopFeature || end.Payload.IsStopFeature ) {
            continue;
          }
          graph.AddEdge(edge, start, end);
        }
      }

      return graph;
    }


    /// <summary>
    /// The tree alternates edge entries and node entries: each child is an edge whose own children
    /// are its end node. Edge entries with no children are left for the linking step in BuildGraph
    /// above. Otherwise the first node child becomes the graph node, and the children of all node
    /// children are recursed under it.
    /// </summary>
    private void BuildGraph(Graph graph, Node parent, IEnumerable<TracingResult> children) {
      foreach ( var currentItem in children ) {
        var currentChildren = ChildrenExtension.RemoveIdentical(currentItem.Children);
        if ( currentChildren.Count() == 0 ) {
          continue;
        }
        var currentEdge = (IEdge)currentItem.Item;
        var currentChild = currentChildren.First();

        var currentNode = graph.AddNode((INode)currentChild.Item);
        graph.AddEdge(currentEdge, parent, currentNode);

        var grandChildren = currentChildren.SelectMany(c => ChildrenExtension.RemoveIdentical(c.Children));
        BuildGraph(graph, currentNode, grandChildren);
      }
    }


  }
}
