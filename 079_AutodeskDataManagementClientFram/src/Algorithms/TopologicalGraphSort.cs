using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Algorithms
{
    /// <summary>
    /// Provides an algorithm for performing a topological sort
    /// with cycle removal.
    /// </summary>
    /// <typeparam name="T">The vertex type.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never),
     Browsable(false)]
    public class TopologicalGraphSort<T> : TopologicalGraphSortBase<T>
    {
        #region Fields
        private Dictionary<T, HashSet<T>> m_modifiedParentToChildVertices =
            new Dictionary<T, HashSet<T>>();
        private Dictionary<T, HashSet<T>> m_modifiedChildToParentVertices =
            new Dictionary<T, HashSet<T>>();
        private HashSet<T> m_unsortedVertices;
        private List<T> m_firstLevel;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes this instance with a given graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public TopologicalGraphSort(Graph<T> graph)
            : base(graph)
        {
            this.RemovedEdges = new HashSet<Edge<T>>();
            this.m_unsortedVertices = 
                new HashSet<T>(this.Graph.Vertices);
            this.m_firstLevel = new List<T>();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets the edges, if any, that were removed to eliminate cycles.
        /// </summary>
        public HashSet<Edge<T>> RemovedEdges { get; private set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Performs the topological sort and returns the 
        /// sorted vertices where each element of the enumerable is
        /// a level of vertices with no dependencies on vertices of subsequent levels.
        /// </summary>
        /// <param name="rootVertices">The root vertices.</param>
        /// <returns>If there are no cycles, the sorted vertices; otherwise <c>null</c>.</returns>
        public Levels<T> Sort(IEnumerable<T> rootVertices)
        {
            // Clearing lets a second Sort report only its own removed edges. The modified
            // adjacency, first level and unsorted set are not reset, so repeated calls build on
            // the earlier results.
            this.RemovedEdges.Clear();
            // Cycles must be broken before leveling, because a vertex on a cycle always keeps a
            // child in the unsorted set and would never be placed.
            this.RemoveCycles(rootVertices);
            return this.CreateLevels();
        }

        /// <inheritdoc />
        protected override Tuple<Levels<T>, HashSet<T>> PopulateFirstLevel()
        {
            Levels<T> levels = new Levels<T>();
            foreach (T v in this.m_firstLevel)
            {
                levels.AddNode(0, v);
            }

            // The unsorted set is handed over by reference, so the base sort removes from this
            // instance's field.
            return new Tuple<Levels<T>, HashSet<T>>(levels, this.m_unsortedVertices);
        }

        /// <inheritdoc cref="TopologicalGraphSortBase{T}.GetChildren"/>
        protected override HashSet<T> GetChildren(T vertex)
        {
            // Only vertices that lost an edge in cycle removal have an entry here; all others fall
            // through to the unmodified graph.
            if (!this.m_modifiedParentToChildVertices.ContainsKey(vertex))
            {
                return base.GetChildren(vertex);
            }

            return this.m_modifiedParentToChildVertices[vertex];
        }

        /// <inheritdoc cref="TopologicalGraphSortBase{T}.GetParents"/>
        protected override HashSet<T> GetParents(T vertex)
        {
            // Parents follow the same override rule as children, so a removed edge is invisible
            // from both ends.
            if (!this.m_modifiedChildToParentVertices.ContainsKey(vertex))
            {
                return base.GetParents(vertex);
            }

            return this.m_modifiedChildToParentVertices[vertex];
        }

        /// <inheritdoc cref="TopologicalGraphSortBase{T}.HasChildren"/>
        protected override bool HasChildren(T vertex)
        {
            // Must agree with GetChildren; a vertex whose every child edge was removed counts as
            // childless and can join level zero.
            if (!this.m_modifiedParentToChildVertices.ContainsKey(vertex))
            {
                return base.HasChildren(vertex);
            }

            return this.m_modifiedParentToChildVertices[vertex].Count > 0;
        }

        /// <summary>
        /// Vertices not reachable from any root are never visited here. They are not placed in
        /// level zero and can reach a later level only through parents of placed vertices.
        /// </summary>
        private void RemoveCycles(IEnumerable<T> rootVertices)
        {
            // (1) create a current path
            HashSet<T> currentPath = new HashSet<T>();

            // (2) create processed node list
            HashSet<T> processedVertices = new HashSet<T>();

            // (3) run an alg over every root node and remove any cycles 
            // encountered using the current path as a base
            foreach (T vertex in rootVertices)
            {
                // The path and processed sets are shared across roots, so a vertex reached from an
                // earlier root is not walked again.
                this.RemoveCycles(vertex, currentPath, processedVertices);
            }
        }

        private void RemoveCycles(
            T currentVertex,
            HashSet<T> currentPath,
            HashSet<T> processedVertices)
        {
            // Each vertex is expanded at most once, which keeps the walk linear in edges and stops
            // a re-entered vertex from being added to the first level twice.
            if (processedVertices.Contains(currentVertex))
            {
                return;
            }

            // (1) add current vertex to current path
            currentPath.Add(currentVertex);

            // (2) for each child 
            List<Edge<T>> edgesToRemove = new List<Edge<T>>();
            // This set is enumerated below, so edges are collected and removed only after the
            // loop; removing during enumeration would throw.
            HashSet<T> childVertices = this.GetChildren(currentVertex);
            foreach (T childVertex in childVertices)
            {
                if (processedVertices.Contains(childVertex))
                {
                    continue;
                }

                // if child is in current path, then
                // cycle exists; remove edge and continue
                if (currentPath.Contains(childVertex))
                {
                    // A child already on the current path closes a cycle, for example A→B→A drops
                    // the edge B→A, recorded as parent B and child A.
                    edgesToRemove.Add(new Edge<T>(currentVertex, childVertex));
                    continue;
                }

                // if not in path, then recurse
                this.RemoveCycles(childVertex, currentPath, processedVertices);
            }

            // Remove the edges
            foreach (Edge<T> edge in edgesToRemove)
            {
                // The original child set is passed so the first override for a parent copies its
                // full child list before the edge is taken out.
                this.RemoveEdge(edge, childVertices);
            }

            // (3) if vertex has no in-edges, then it is front
            // of the line
            if (!this.HasChildren(currentVertex))
            {
                // Checked after edge removal, so a vertex whose only children closed cycles
                // becomes a level-zero leaf.
                this.m_firstLevel.Add(currentVertex);
                this.m_unsortedVertices.Remove(currentVertex);
            }

            // (4) remove current vertex from current path
            processedVertices.Add(currentVertex);
            // The vertex leaves the path on return, so later siblings reaching it are not mistaken
            // for cycles; the processed set keeps it from being walked again.
            currentPath.Remove(currentVertex);
            return;
        }
 
        private void RemoveEdge(Edge<T> edge, HashSet<T> childVertices)
        {
            if (edge == null)
            {
                throw new ArgumentNullException("edge");
            }

            this.RemovedEdges.Add(edge);

            // Cache the parent's vertices, if not already.
            if (!this.m_modifiedParentToChildVertices.ContainsKey(edge.Parent))
            {
                // The copy is made once per parent; later removals for the same parent edit this
                // copy, not the graph's own set.
                this.m_modifiedParentToChildVertices[edge.Parent] =
                    new HashSet<T>(childVertices);
            }

            // Remove from modified
            this.m_modifiedParentToChildVertices[edge.Parent].Remove(edge.Child);

            // Cache the child's parents, if not already.
            if (!this.m_modifiedChildToParentVertices.ContainsKey(edge.Child))
            {
                // Copied from the current parents, which may already be an override, before
                // removing the parent.
                this.m_modifiedChildToParentVertices[edge.Child] =
                    new HashSet<T>(this.GetParents(edge.Child));
            }

            // Remove from modified
            this.m_modifiedChildToParentVertices[edge.Child].Remove(edge.Parent);
        }
        #endregion Methods
    }
}
