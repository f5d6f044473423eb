using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework
{
    /// <summary>
    /// Graph utility
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class GraphUtil
    {
        /// <summary>
        /// Perform a breadth first search (BFS) on a graph
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="initial"> The node to start traversing from.</param>
        /// <param name="funcGetChildren"> Given a node, return its child nodes. </param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "initial", Justification = "Intended name.")]
        public static IEnumerable<T> BreadthFirstTraversal<T>(T initial, Func<T, IEnumerable<T>> funcGetChildren)
        {
            // Wraps the single start node so both overloads share one traversal.
            return BreadthFirstTraversal(initial.ToSingleItemEnumerable(), funcGetChildren);
        }

        /// <summary>
        /// Perform a breadth first search (BFS) on a graph
        /// </summary>
        public static IEnumerable<T> BreadthFirstTraversal<T>(IEnumerable<T> initials, Func<T, IEnumerable<T>> funcGetChildren)
        {
            // All start nodes are queued up front, so they are yielded before any child. A start
            // node listed twice is still yielded once.
            Queue<T> q = new Queue<T>(initials);
            HashSet<T> visited = new HashSet<T>();
            while (q.Count != 0)
            {
                T current = q.Dequeue();
                // A node can be queued more than once before it is dequeued, for example when two
                // parents share a child. Add returns false on the repeat, so each node is yielded
                // and expanded once, and cycles end.
                if (visited.Add(current))
                {
                    // The traversal is lazy: children are requested only when the caller asks for
                    // the next item. Stopping early leaves the rest of the graph unvisited.
                    yield return current;
                    // Skips children already yielded. Children queued but not yet dequeued are
                    // caught by the check above.
                    IEnumerable<T> children = funcGetChildren(current).Where(c => !visited.Contains(c));
                    q.EnqueueRange(children);
                }
            }
        }

        /// <summary>
        /// Perform a depth first search (DFS) on a graph
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="initial"> The node to start traversing from</param>
        /// <param name="funcGetChildren"> Given a node, return its child nodes.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "initial", Justification = "Intended name.")]
        public static IEnumerable<T> DepthFirstTraversal<T>(T initial, Func<T, IEnumerable<T>> funcGetChildren)
        {
            return DepthFirstTraversal(initial.ToSingleItemEnumerable(), funcGetChildren);
        }

        /// <summary>
        /// Perform a depth first search (DFS) on a graph
        /// </summary>
        public static IEnumerable<T> DepthFirstTraversal<T>(IEnumerable<T> initial, Func<T, IEnumerable<T>> funcGetChildren)
        {
            // Stack<T> pushes the start nodes in order, so the last one is popped first.
            Stack<T> stack = new Stack<T>(initial);
            HashSet<T> visited = new HashSet<T>();
            while (stack.Count != 0)
            {
                T current = stack.Pop();
                if (visited.Add(current))
                {
                    yield return current;
                    var children = funcGetChildren(current);
                    // Children are pushed unfiltered. Ones already visited are discarded by the
                    // check when they are popped.
                    stack.PushRange(children);
                }
            }
        }
    }
}
