namespace Autodesk.Map.IM.Tracing
{
    /// <summary>
    /// Selects the tracing type that should be used.
    /// </summary>
    public enum TraceType
    {
        /// <summary>
        /// The shortest path between two nodes. Does not support directions.
        /// </summary>
        ShortestPath = 1,
        /// <summary>
        /// Minimum spanning tree. Does not support directions.
        /// </summary>
        MinSpanningTree = 2,
        /// <summary>
        /// Breadth-first search of everything reachable. Includes reachability along the specified directions.
        /// </summary>
        Reachability = 3,
        /// <summary>
        /// Detects cycles. Includes cycle detection along the specified directions.
        /// </summary>
        CycleDetection = 4,
        /// <summary>
        /// Sorts a path along the specified directions. Ignores <see cref="Data.IEdge"/>.
        /// </summary>
        TopologicalSort = 5,
        /// <summary>
        /// Depth-first search of everything reachable. Includes reachability along the specified directions.
        /// </summary>
        AdvancedDepthFirstSearch = 6,
    }
}
