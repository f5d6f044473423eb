using System;
using System.ComponentModel;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Algorithms
{
    /// <summary>
    /// Class to hold a topologically sorted level hierarchy of nodes.
    /// </summary>
    /// <typeparam name="T">The node type.</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never),
     Browsable(false)]
    public class Levels<T>
    {
        #region members
        Dictionary<int, HashSet<T>> m_levels = new Dictionary<int, HashSet<T>>();
        #endregion
        /// <summary>
        ///  No-arg constructor for <see cref="Levels{T}" />.
        /// </summary>
        public Levels()
        {
        }
        
        /// <summary>
        /// Add a node to the given level.
        /// </summary>
        /// <param name="levelId">The ordinal level id.</param>
        /// <param name="node">The node to add.</param>
        public bool AddNode(int levelId, T node)
        {
            // Negative ids are rejected by returning false rather than throwing.
            bool success = (levelId >= 0);

            if (success)
            {
                // Goes through an extension method on the dictionary; per HasLevel, a level exists
                // only once a node has been added.
                this.m_levels.Add(levelId, node);
            }

            return success;
        }

        /// <summary>
        /// Remove all nodes from all levels.
        /// </summary>
        public void ClearLevels()
        {
            this.m_levels.Clear();
        }

        /// <summary>
        /// Determine if given level has any nodes.
        /// </summary>
        /// <param name="levelId">The level id to check.</param>
        /// <returns><b>True</b> if level has any nodes; otherwise <b>false</b>.</returns>
        public bool HasLevel(int levelId)
        {
            return this.m_levels.ContainsKey(levelId);
        }

        /// <summary>
        /// Determines if a given level contains the given node.
        /// </summary>
        /// <remarks>
        /// The manager assumes equality checks based upon the <see cref="object.GetHashCode" />
        /// and <see cref="object.Equals(object)" /> members.
        /// </remarks>
        /// <param name="levelId">The level id to check</param>
        /// <param name="node">The node to check.</param>
        /// <returns><b>True</b> if the given node is element of the given level; otherwise <b>false</b></returns>
        public bool LevelContainsNode(int levelId, T node)
        {
            // The key check comes first, because the indexer would throw for an absent level.
            return this.m_levels.ContainsKey(levelId) && 
                   this.m_levels[levelId].Contains(node);
        }
        
        /// <summary>
        /// Gets the level count.
        /// </summary>
        public int LevelCount
        {
            get
            {
                // This counts populated levels, not the highest id. With sequential ids from zero,
                // LevelCount greater than n means level n exists.
                return m_levels.Count;
            }
        }

        /// <summary>
        /// Gets the nodes of a given level id.
        /// </summary>
        /// <returns>A collection of the nodes in the given level.</returns>
        public IEnumerable<T> this[int levelId]
        {
            get
            {
                HashSet<T> nodes;
                this.m_levels.TryGetValue(levelId, out nodes);

                // A missing level yields a fresh empty set, so callers can enumerate any id
                // without a null check.
                return nodes ?? (new HashSet<T>());
            }
        }
    } // end of class Levels<T>
}
