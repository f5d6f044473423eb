using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Algorithms
{
    /// <summary>
    /// Performs a topological sort without removing cycles.
    /// </summary>
    /// <typeparam name="T">The vertex type.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never),
     Browsable(false)]
    public class TopologicalGraphSortNoCycles<T>: TopologicalGraphSortBase<T>
    {
        #region Constructors
        /// <summary>
        /// Initializes this instance with a given graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public TopologicalGraphSortNoCycles(Graph<T> graph)
            : base(graph)
        {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Performs the topological sort on the graph given on
        /// construction and returns the result.
        /// </summary>
        /// <returns>If there are no cycles, the sorted vertices; otherwise <c>null</c>.</returns>
        public Levels<T> Sort()
        {
            // No cycle removal is done, so vertices on or above a cycle are missing from the
            // returned levels rather than causing a failure.
            return this.CreateLevels();
        }

        /// <inheritdoc />
        protected override Tuple<Levels<T>, HashSet<T>> PopulateFirstLevel()
        {
            Levels<T> levels = new Levels<T>();
            // Every vertex starts unsorted and is removed as it is placed.
            HashSet<T> unsortedVertices = new HashSet<T>(this.Graph.Vertices);

            // for all vertices without out-edges, add to level 0
            HashSet<T> firstVertices = 
                new HashSet<T>(this.Graph.Vertices.Where(v => !this.HasChildren(v)));
            
            foreach (T vertex in firstVertices)
            {
                levels.AddNode(0, vertex);
                unsortedVertices.Remove(vertex);
            }

            return new Tuple<Levels<T>, HashSet<T>>(levels, unsortedVertices);
        }
        #endregion Methods
    }
}
