/*
 * Holds a graph as two keyed lists, one for vertices and one for edges, which the caller can
 * supply or which are created empty. Elements are added under a lookup key, with the payload used
 * when no key is given. Each public Add, Remove and Contains that takes an element dispatches on
 * its runtime type to the matching list. Removing by element also disposes it, while Remove by key
 * and Clear only drop list entries.
 */
using System;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;

namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{

    public class Graph<T> 
        where T : SchemaFeature
    {
        private GraphElementList<Vertex<T>, T> vertexes;
        private GraphElementList<Edge<T>, T> edges;


        public Graph()
            : this(new GraphElementList<Vertex<T>, T>(),
                   new GraphElementList<Edge<T>, T>())
        {
            
        }


        public Graph(GraphElementList<Vertex<T>, T> vertexes, GraphElementList<Edge<T>, T> edges)
        {
            this.vertexes = vertexes;
            this.edges = edges;
        }


        
        /// <summary>
        /// Sums both lists; for example, 4 vertices and 3 edges give 7.
        /// </summary>
        public int Count
        {
            get { return Vertexes.Count + Edges.Count; }
        }

        
        public GraphElementList<Vertex<T>, T> Vertexes
        {
            get { return vertexes; }
        }

        
        public GraphElementList<Edge<T>, T> Edges
        {
            get { return edges; }
        }

        
        /// <summary>
        /// Vertices are searched first, so a key present in both lists yields the vertex; returns
        /// null when neither list holds the key.
        /// </summary>
        public GraphElement<T> this[object lookupKey]
        {
            get {
                GraphElement<T> element = null;
                if (Vertexes.Contains(lookupKey))
                    element = Vertexes[lookupKey];
                if (element == null && Edges.Contains(lookupKey))
                    element = Edges[lookupKey];
                return element;
            }
        }

        
        public void Clear()
        {
            Vertexes.Clear();
            Edges.Clear();
        }

       
        public void Add(GraphElement<T> element)
        {
            Add(element.Payload, element);
        }

        
        /// <summary>
        /// Elements that are neither Vertex&lt;T&gt; nor Edge&lt;T&gt; are ignored without error.
        /// </summary>
        public void Add(object lookupKey, GraphElement<T> element)
        {
            if (element is Vertex<T>)
            {
                Add(lookupKey, (Vertex<T>) element);
            }
            else if (element is Edge<T>)
            {
                Add(lookupKey, (Edge<T>) element);
            }
        }

        
        /// <summary>
        /// A null key throws here, and a key already in the list makes the underlying dictionary
        /// throw ArgumentException.
        /// </summary>
        private void Add(object lookupKey, Vertex<T> vertex)
        {
            if (lookupKey == null)
                throw new ArgumentNullException();

            Vertexes.Add(lookupKey, vertex);
        }

        
        private void Add(object lookupKey, Edge<T> edge)
        {
            if (lookupKey == null)
                throw new ArgumentNullException();

            Edges.Add(lookupKey, edge);
        }

        
        /// <summary>
        /// Removes the key from both lists without disposing the removed elements; an absent key is
        /// ignored.
        /// </summary>
        public void Remove(object lookupKey)
        {
            if (lookupKey == null)
                throw new ArgumentNullException();

            Vertexes.Remove(lookupKey);
            Edges.Remove(lookupKey);
        }


        public void Remove(GraphElement<T> element)
        {
            if (element is Vertex<T>)
            {
                Remove((Vertex<T>)element);
            }
            else if (element is Edge<T>)
            {
                Remove((Edge<T>)element);
            }
        }

        
        private void Remove(Vertex<T> vertex)
        {
            Vertexes.Remove(vertex);
            vertex.Dispose();
        }

        
        /// <summary>
        /// Disposing the edge calls Edge.Remove on both ends, which empties its slots and drops it
        /// from each vertex that still lists it.
        /// </summary>
        private void Remove(Edge<T> edge)
        {
            Edges.Remove(edge);
            edge.Dispose();
        }

        
        /// <summary>
        /// Any element that is neither a vertex nor an edge, including null, yields false.
        /// </summary>
        public bool Contains(GraphElement<T> element)
        {
            if (element is Vertex<T>)
                return Contains((Vertex<T>)element);
            else
                return element is Edge<T> && Contains((Edge<T>)element);
        }

        
        /// <summary>
        /// Checks keys only; passing a GraphElement binds to the other overload, which also matches
        /// by element equality.
        /// </summary>
        public bool Contains(object lookupKey)
        {
            return Vertexes.Contains(lookupKey) || Edges.Contains(lookupKey);
        }

        
        private bool Contains(Vertex<T> vertex)
        {
            return Vertexes.Contains(vertex);
        }

        
        private bool Contains(Edge<T> edge)
        {
            return Edges.Contains(edge);
        }

    }


}
