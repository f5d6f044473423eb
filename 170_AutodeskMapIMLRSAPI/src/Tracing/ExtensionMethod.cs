/*
 * Cuts a tracing result tree into one branch-free stretch plus the results where tracing goes on
 * past a branch; Init uses it to gather stretches breadth-first.
 */
using JetBrains.Annotations;
using System.Linq;
using Autodesk.Map.IM.Tracing;
using System.Collections.Generic;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.LRS.API.Tracing
{
    public static class ExtensionMethod
    {
        public static IList<TracingResult> SimplifyTrace([CanBeNull] this TracingResult tracingResult, out IList<TracingResult> children)
        {
            // A null result gives an empty stretch and no children.
            if (tracingResult == null)
            {
                children = new TracingResult[0];
                return new TracingResult[0];
            }
            List<TracingResult> currentLine = new List<TracingResult>();
            TracingResult item = tracingResult;
            // The start is kept only if it is an INode, and later items are kept unless they are
            // an IEdge.
            if (item.Item is INode )
                currentLine.Add(item);
            while (item.Children.Length == 1)
            {
                item = item.Children[0];
                if (!(item.Item is IEdge))
                    currentLine.Add(item);
            }
            // The walk stops at a result with zero or several children. Each child with children
            // of its own is replaced by its first child, and childless ones are dropped.
            children = item.Children.Where(c => c.Children.Length > 0).Select(c => c.Children[0]).ToArray();
            return currentLine;
        }
    }
}
