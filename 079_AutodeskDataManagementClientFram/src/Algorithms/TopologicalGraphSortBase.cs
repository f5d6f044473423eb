using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Algorithms
{
    /// <summary>
    /// Base class for all topological graph sorts.
    /// </summary>
    /// <typeparam name="T">The vertex type.</typeparam>
    public abstract class TopologicalGraphSortBase<T>
    {
        #region Constructors
        /// <summary>
        /// Initializes this instance with a given graph.
        /// </summary>
        /// <param name="graph">The graph.</param>
        protected TopologicalGraphSortBase(Graph<T> graph)
        {
            this.Graph = graph;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets the graph to be sorted.
        /// </summary>
        protected Graph<T> Graph { get; private set; }
        #endregion Properties

        /// <summary>
        /// Creates the topologically sorted levels and associates the
        /// vertices with the level.
        /// </summary>
        /// <returns>The topologically sorted levels graph.</returns>
        protected Levels<T> CreateLevels()
        {
            // The derived class seeds level zero and decides which vertices remain to be placed.
            Tuple<Levels<T>, HashSet<T>> t = this.PopulateFirstLevel();

            // Leveling starts from the leaves at level zero and works upward through parents.
            this.sortLevel(0, t.Item1, t.Item2);

            return t.Item1;
        }

        /// <summary>
        /// Gets the child vertices of the given vertex.
        /// </summary>
        /// <remarks>This is primarily made virtual so that
        /// derived algorithms can handle potential cycles</remarks>
        /// <param name="vertex">The vertex whose children are to be
        /// retrieved.</param>
        /// <returns>If there are children, set of child vertices; otherwise an empty set.</returns>
        protected virtual HashSet<T> GetChildren(T vertex)
        {
            return this.Graph.GetChildren(vertex);
        }

        /// <summary>
        /// Gets the parent vertices of the given vertex.
        /// </summary>
        /// <remarks>This is primarily made virtual so that
        /// derived algorithms can handle potential cycles</remarks>
        /// <param name="vertex">The vertex whose parents are to be
        /// retrieved.</param>
        /// <returns>If there are parents, set of parent vertices; otherwise an empty set.</returns>
        protected virtual HashSet<T> GetParents(T vertex)
        {
            return this.Graph.GetParents(vertex);
        }

        /// <summary>
        /// Determines if the given vertex has any child vertices.
        /// </summary>
        /// <remarks>This is primarily made virtual so that
        /// derived algorithms can handle potential cycles</remarks>
        /// <param name="vertex">The vertex to examine.</param>
        /// <returns><c>True</c> if vertex has child vertices; otherwise <c>false</c>.</returns>
        protected virtual bool HasChildren(T vertex)
        {
            return this.Graph.HasChildren(vertex);
        }

        /// <summary>
        /// Populates the initial level(s) of the topological sort output, returning any 
        /// unsorted vertices.
        /// </summary>
        /// <returns>Tuple constisting the sorted levels and any unsorted vertices.</returns>
        protected abstract Tuple<Levels<T>, HashSet<T>> PopulateFirstLevel();

        /// <summary>
        /// A vertex goes to level n+1 only when none of its children is still unsorted, so it sits
        /// above all its dependencies. Recursion depth grows with the number of levels, and it
        /// stops when a level comes out empty. Vertices left in a cycle stay unsorted and are
        /// silently omitted.
        /// </summary>
        private void sortLevel(int currentLevel, Levels<T> levels, HashSet<T> unsortedVertices)
        {
            int nextLevel = currentLevel + 1;
            
            // if current level is empty, return
            if (!levels.HasLevel(currentLevel))
            {
                return;
            }

            // for each node in the current level 
            foreach (T vertex in levels[currentLevel])
            {
                // for each edge between child and currert node where the
                // edge ends yet to be sorted
                foreach (T childVertex in this.GetParents(vertex))
                {
                    if (!unsortedVertices.Contains(childVertex))
                    {
                        continue;
                    }

                    HashSet<T> childVertices = this.GetChildren(childVertex);
                    
                    // if next level exists, skip if another child is already
                    // in the next level
                    if (levels.LevelCount > nextLevel)
                    {
                        // A candidate with a child already in the next level must wait for a
                        // higher level, so it is skipped here and revisited from that child.
                        if (childVertices.Any(v => levels.LevelContainsNode(nextLevel, v)))
                        {
                            continue;
                        }
                    }

                    // If there are no remaining remaining child vertices, add to the next level
                    if (!childVertices.Any(v => unsortedVertices.Contains(v)))
                    {
                        levels.AddNode(nextLevel, childVertex);
                        unsortedVertices.Remove(childVertex);
                    }
                }
            }

            this.sortLevel(nextLevel, levels, unsortedVertices);
        }
    }
}
