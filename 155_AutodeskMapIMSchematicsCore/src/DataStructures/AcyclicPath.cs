using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Properties;

namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{
    /// <summary>
    /// Represents a path between two vertexes. The path can form a loop but cannot cross any node 
    /// twice (except for the start and end if it is a loop) or go over an edge twice.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In <see cref="Edges"></see> the edges will be correctly ordered to form a sequence. To get 
    /// the correct direction use the key you used to create the edge to look up the edge in this 
    /// classes dictionary <see cref="isEdgeReverse"></see>.
    /// </para>
    /// </remarks>
    /// <example>
    /// <para>
    /// Path p with vertexes A to D (capital letters) and edges 1 to 3
    /// e.g.
    /// A --1--> B --3--> C --2--> D
    /// is represented as p.Edges = List(1,3,2), p.StartNode=A, p.EndNode=D
    /// </para>
    /// <para>
    /// Path p with vertexes A to C and edges 1 and 2
    /// e.g.
    /// A &lt;--1-- B --2--> C
    /// </para>
    /// </example>
    public class AcyclicPath<T> : IComparable<AcyclicPath<T>>
        where T : SchemaFeature
    {
        /// <summary>
        /// Read by no member of this class; it is only stored by the constructors.
        /// </summary>
        private Graph<T> graph;
        /// <summary>
        /// Keyed by each edge's Payload.LookupKey; true means the path runs from the edge's
        /// EndVertex to its StartVertex. Filled once by SortEdges and never changed after.
        /// </summary>
        private Dictionary<object, bool> isEdgeReverse;
        private IList<Edge<T>> edges;
        private Point2D startPoint;
        private Point2D endPoint;
        private Vertex<T> startNode;
        private Vertex<T> endNode;

        /// <summary>
        /// Use this overload when the end vertexes are known. The edge list is kept as given for a
        /// single edge and replaced by a sorted copy otherwise, so the caller's list is not
        /// reordered.
        /// </summary>
        public AcyclicPath(Graph<T> graph, Vertex<T> startNode, Vertex<T> endNode, IList<Edge<T>> edges)
        {
            if (graph == null || startNode == null || endNode == null || edges == null)
            {
                throw new ArgumentNullException();
            }

            // An empty path has no start or end to walk from, so at least one edge is required.
            if (edges.Count < 1)
            {
                throw new ArgumentException();
            }

            this.graph = graph;
            this.startNode = startNode;
            this.endNode = endNode;
            this.edges = edges;
            this.isEdgeReverse = new Dictionary<object, bool>(edges.Count);
            SortEdges();
        }

        /// <summary>
        /// Use this overload when only coordinates are known. SortEdges picks the vertexes nearest
        /// to each point as start and end node.
        /// </summary>
        public AcyclicPath(Graph<T> graph, Point2D startPoint, Point2D endPoint, IList<Edge<T>> edges)
        {
            if (graph == null || edges == null)
            {
                throw new ArgumentNullException();
            }

            if (edges.Count < 1)
            {
                throw new ArgumentException();
            }

            this.graph = graph;
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            this.edges = edges;
            this.isEdgeReverse = new Dictionary<object, bool>(edges.Count);
            SortEdges();
        }

        /// <summary>
        /// Accessor for the number of edges in this path.
        /// </summary>
        public int EdgeCount
        {
            get
            {
                return edges.Count;
            }
        }

        /// <summary>
        /// Calculate the total length of this path
        /// </summary>
        public double Length
        {
            get
            {
                double length = 0.0;
                foreach (Edge<T> edge in edges)
                {
                    length += edge.Length;
                }

                return length;
            }
        }

        /// <summary>
        /// Accessor for the edges of this path
        /// </summary>
        public IList<Edge<T>> Edges
        {
            get
            {
                return edges;
            }
        }

        public Point2D StartPoint
        {
            get
            {
                return this.startPoint;
            }
            set
            {
                this.startPoint = value;
            }
        }

        public Point2D EndPoint
        {
            get
            {
                return this.endPoint;
            }

            set
            {
                this.endPoint = value;
            }
        }

        public Vertex<T> StartNode
        {
            get
            {
                return this.startNode;
            }
        }

        public Vertex<T> EndNode
        {
            get
            {
                return this.endNode;
            }
        }

        /// <summary>
        /// Orders by edge count first and uses total length only to break ties. For example, a
        /// 2-edge path of length 50 sorts before a 3-edge path of length 10.
        /// </summary>
        public int CompareTo(AcyclicPath<T> other)
        {
            int compared = this.EdgeCount.CompareTo(other.EdgeCount);
            if (compared == 0)
            {
                compared = this.Length.CompareTo(other.Length);
            }

            return compared;
        }

        /// <summary>
        /// Check if an edge is forward or reverse in this path and return the result.
        /// </summary>
        /// <param name="edgeLookupKey">The key by which the forward or reverse state of an edge 
        /// can be found in the dictionary</param>
        /// <returns>True if the edge is reverse, false if it is forward.</returns>
        public bool IsReversed(object edgeLookupKey)
        {
            if (edgeLookupKey == null)
            {
                throw new ArgumentNullException();
            }

            return isEdgeReverse[edgeLookupKey];
        }

        /// <summary>
        /// Read the edges one by one, discover if they are forward or reverse and put the 
        /// <see cref="Edges"></see> of this path into consecutive order.
        /// </summary>
        private void SortEdges()
        {
            HashMap<Vertex<T>, List<Edge<T>>> vertexEdgeMap = new HashMap<Vertex<T>, List<Edge<T>>>();

            List<Edge<T>> adjacentEdges = null;
            foreach (Edge<T> edge in this.edges)
            {
                if (!vertexEdgeMap.TryGetValue(edge.StartVertex, out adjacentEdges))
                {
                    adjacentEdges = new List<Edge<T>>(2);
                    vertexEdgeMap.Add(edge.StartVertex, adjacentEdges);
                }
                else if (adjacentEdges.Count == 2)
                {
                    throw new DataStructureException(string.Format(Resources.CouldNotBuildAConsecutivePathAtFeature,
                        edge.StartVertex.Payload.AttrFeature.FID, edge.StartVertex.Payload.FClassAttr.Name));
                }

                adjacentEdges.Add(edge);

                if (!vertexEdgeMap.TryGetValue(edge.EndVertex, out adjacentEdges))
                {
                    adjacentEdges = new List<Edge<T>>(2);
                    vertexEdgeMap.Add(edge.EndVertex, adjacentEdges);
                }
                else if (adjacentEdges.Count == 2)
                {
                    throw new DataStructureException(string.Format(Resources.CouldNotBuildAConsecutivePathAtFeature, 
                        edge.EndVertex.Payload.AttrFeature.FID, edge.EndVertex.Payload.FClassAttr.Name));
                }

                adjacentEdges.Add(edge);
            }

            // if the startNode is already given then we can skip the next few lines
            if (startNode == null)
            {
                // Find startNode (it is at or closest to startPoint) and 
                // endNode (it is at or closest to endPoint)
                Point2D vertexPoint;
                double startDistance = double.PositiveInfinity;
                double endDistance = double.PositiveInfinity;
                double distance;
                foreach (KeyValuePair<Vertex<T>, List<Edge<T>>> kvp in vertexEdgeMap)
                {
                    if (kvp.Key.Payload.GeomFeature != null && kvp.Key.Payload.GeomFeature.Geometry != null)
                    {
                        vertexPoint = kvp.Key.Payload.GeomFeature.Geometry.Bounds.CenterPoint.ToPoint2D();
                        distance = startPoint.DistanceTo(vertexPoint);
                        // The strict less-than keeps the first vertex found when two vertexes are
                        // equally distant.
                        if (distance < startDistance)
                        {
                            startDistance = distance;
                            this.startNode = kvp.Key;
                        }

                        distance = endPoint.DistanceTo(vertexPoint);
                        if (distance < endDistance)
                        {
                            endDistance = distance;
                            this.endNode = kvp.Key;
                        }
                    }
                }
            }

            // if we have only one edge left in the path we can skip the next few lines
            // otherwise we have to sort the edges
            if (this.edges.Count == 1)
            {
                // if the start intersects the start vertex then the edges flow start vertex to end vertex
                // else if the start intersects the end vertex then the edges flow end vertex to start vertex
                if (edges[0].StartVertex.Equals(this.startNode))
                {
                    this.isEdgeReverse.Add(edges[0].Payload.LookupKey, false);
                }
                else
                {
                    this.isEdgeReverse.Add(edges[0].Payload.LookupKey, true);
                }
            }
            else
            {
                // Start walking the network from the startNode until we have consecutive routes from startNode to endNode
                // while doing this note the direction of the edges
                List<Edge<T>> correctlySortedEdges = new List<Edge<T>>(this.edges.Count);
                List<Edge<T>> previousEgdes = null;
                Vertex<T> exceptVertex = this.startNode;
                Edge<T> previousEdge = null;
                // The walk needs a chain end to start from, so the start node must touch exactly
                // one edge. On a closed loop every vertex touches two edges, so this check throws.
                if (!vertexEdgeMap.TryGetValue(this.startNode, out previousEgdes) || previousEgdes.Count != 1)
                {
                    throw new DataStructureException(string.Format(Resources.ExceptionStartNodeDoesNotLieAtStartOfTheLine, 
                        this.startNode.Payload.FClassAttr.Caption, this.startNode.Payload.attrFeatureFID, "{0}", "{1}"));
                }

                correctlySortedEdges.Add(previousEdge = previousEgdes[0]);
                // Each vertex is removed once visited. When only the end node is left in the map,
                // every inner vertex has been passed exactly once.
                vertexEdgeMap.Delete(this.startNode);
                // For a chain A-B-C-D the map starts with 4 vertexes. After removing A, the loop
                // visits B and C, which leaves only D.
                while (vertexEdgeMap.Count > 1)
                {
                    // The edge is forward when the walk enters it at its StartVertex. The far
                    // vertex then becomes the next vertex to visit.
                    if (previousEdge.StartVertex.Equals(exceptVertex))
                    {
                        exceptVertex = previousEdge.EndVertex;
                        this.isEdgeReverse.Add(previousEdge.Payload.LookupKey, false);
                    }
                    else
                    {
                        exceptVertex = previousEdge.StartVertex;
                        this.isEdgeReverse.Add(previousEdge.Payload.LookupKey, true);
                    }

                    // Every inner vertex must carry two edges. A single edge here means the edges
                    // do not connect into one chain from the start node.
                    if (!vertexEdgeMap.TryGetValue(exceptVertex, out previousEgdes) || previousEgdes.Count != 2)
                    {
                        throw new DataStructureException(string.Format(Resources.CouldNotVerifyAConsecutivePathAtFeature, exceptVertex.Payload.AttrFeature.FID, exceptVertex.Payload.FClassAttr.Name));
                    }

                    // Take the other edge at this vertex, the one that is not the edge just
                    // walked.
                    if (!previousEgdes[0].Equals(previousEdge))
                    {
                        correctlySortedEdges.Add(previousEdge = previousEgdes[0]);
                    }
                    else if (!previousEgdes[1].Equals(previousEdge))
                    {
                        correctlySortedEdges.Add(previousEdge = previousEgdes[1]);
                    }

                    vertexEdgeMap.Delete(exceptVertex);
                }

                // when we have found only one path left the following should be true (and vice versa)
                if (!vertexEdgeMap.TryGetValue(this.endNode, out previousEgdes) || previousEgdes.Count != 1)
                {
                    throw new DataStructureException(string.Format(Resources.ExceptionEndNodeDoesNotLieAtEndOfTheLine, 
                        this.endNode.Payload.FClassAttr.Caption, this.endNode.Payload.attrFeatureFID, "{0}", "{1}"));
                }

                // The loop only records the direction of edges it has already left, so the last
                // edge is recorded here. It is forward when it ends at the end node.
                this.isEdgeReverse.Add(previousEdge.Payload.LookupKey, !previousEdge.EndVertex.Equals(this.endNode));
                // replace the edges list with the sorted edges list
                this.edges = correctlySortedEdges;
            }
        }
        
        /// <summary>
        /// Checks if two paths have the same start and end node.
        /// </summary>
        /// <param name="obj">The path that should be checked for equality</param>
        /// <returns>True if both paths have the same start and end node.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            AcyclicPath<T> path = obj as AcyclicPath<T>;
            return this.StartNode.Equals(path.StartNode) && this.EndNode.Equals(path.EndNode);
        }

        /// <summary>
        /// Calculates a hash code for a Path.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR ignores order, so the paths A-to-D and D-to-A get the same hash, although Equals
            // still tells them apart.
            return this.StartNode.GetHashCode() ^ this.EndNode.GetHashCode();
        }
    }
}
