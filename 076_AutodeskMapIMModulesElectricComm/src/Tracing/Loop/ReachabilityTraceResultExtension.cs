/*
 * Extension methods that walk a tracing result tree breadth-first, using a queue instead of
 * recursion. HighlightResult collects the Fid of every descendant BaseFeature and highlights them
 * all in one call. GetNodesTracingResults lazily yields every result whose item is an INode, and
 * GetNodesCount counts these. GetNodeTracingResultsWithParent steps down two levels at a time and
 * pairs each node result with the node result it was reached from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tracing.Loop
{
    public static class ReachabilityTraceResultExtension
    {
        public static void HighlightResult([NotNull] this TracingResult result, [NotNull] MapLogic mapLogic)
        {
            if (result == null) { throw new ArgumentNullException(nameof(result)); }
            if (mapLogic == null) { throw new ArgumentNullException(nameof(mapLogic)); }

            // Only the root's children are queued, so the root's own feature is never highlighted.
            var resultQueue = new Queue<TracingResult>();
            foreach (var tracingResult in result.Children)
                resultQueue.Enqueue(tracingResult);

            var nodes = new List<long>();
            while (resultQueue.Count > 0)
            {
                var tracingResult = resultQueue.Dequeue();
                foreach (var child in tracingResult.Children)
                    resultQueue.Enqueue(child);

                // Items that are not a BaseFeature add no Fid, but their children were already
                // queued and are still visited.
                if (tracingResult.Item is BaseFeature feature)
                    nodes.Add(feature.Fid);
            }

            // The map is updated in one call with all collected Fids; if none were found, an empty
            // array is passed.
            mapLogic.HighlightFeatures(nodes.ToArray(), MapLogic.HighlightModes.Highlight, false);
        }

        [Obsolete("Use GetNodesCount")]
        public static long NodesCount(this TracingResult result)
        {
            return result.GetNodesCount();
        }

        public static long GetNodesCount([NotNull] this TracingResult result)
        {
            if (result == null) { throw new ArgumentNullException(nameof(result)); }

            // The root is counted when it is a node, so it is subtracted again. For example, a
            // node root with two descendant nodes yields 3, so the method returns 2; an edge root
            // with the same descendants returns 2 without subtracting.
            var netSize = (int)result.GetNodesTracingResults().Count();
            if (result.Item is INode)
                netSize--;

            return netSize;
        }

        [NotNull]
        public static IEnumerable<TracingResult> GetNodesTracingResults([NotNull] this TracingResult result)
        {
            // Wrapping the root in an array makes it part of the walk, so a node root is itself
            // yielded.
            return GetNodesTracingResults(new[] { result });
        }

        [NotNull]
        public static IEnumerable<TracingResult> GetNodesTracingResults([NotNull] this IEnumerable<TracingResult> results)
        {
            // This method is an iterator, so the null check runs when enumeration starts, not when
            // the method is called.
            if (results == null) { throw new ArgumentNullException(nameof(results)); }

            var resultQueue = new Queue<TracingResult>();
            foreach (var tracingResult in results)
                resultQueue.Enqueue(tracingResult);

            while (resultQueue.Count > 0)
            {
                var tracingResult = resultQueue.Dequeue();
                foreach (var child in tracingResult.Children)
                    resultQueue.Enqueue(child);

                if (tracingResult.Item is INode)
                    yield return tracingResult;
            }
        }

        [NotNull]
        public static IEnumerable<ParentChildTracingResult> GetNodeTracingResultsWithParent([NotNull] this TracingResult result)
        {
            if (result == null) { throw new ArgumentNullException(nameof(result)); }

            var resultQueue = new Queue<ParentChildTracingResult>();

            // Loop traces previous node to start feature
            if (result.Item is IEdge)
            {
                // An edge root contributes nothing itself; each of its children becomes a
                // top-level entry with no parent.
                var children = result.Children
                    .Select(t => new ParentChildTracingResult(parent: null, current: t));
                foreach (var child in children)
                    resultQueue.Enqueue(child);
            }
            else if (result.Item is INode)
            {
                resultQueue.Enqueue(new ParentChildTracingResult(parent: null, current: result));
            }
            else
                throw new NotSupportedException();

            while (resultQueue.Count > 0)
            {
                var tr = resultQueue.Dequeue();
                yield return tr;

                // Grandchildren are taken and the level in between is skipped, so each yielded
                // entry is two levels below its parent entry, which is recorded as tr.
                var children = tr.Children
                                 .SelectMany(c => c.Children);
                foreach (var child in children)
                    resultQueue.Enqueue(new ParentChildTracingResult(parent: tr, current: child));
            }
        }

        /// <summary>
        /// Copies the item and children of the current result and adds the result it was reached
        /// from; Parent is null for top-level entries.
        /// </summary>
        public class ParentChildTracingResult : TracingResult
        {
            public ParentChildTracingResult([CanBeNull] TracingResult parent, [NotNull] TracingResult current)
                : base(current.Item, current.Children)
            {
                if (current == null) { throw new ArgumentNullException(nameof(current)); }

                this.Parent = parent;
            }

            [CanBeNull]
            public TracingResult Parent { get; private set; }
        }
    }
}
